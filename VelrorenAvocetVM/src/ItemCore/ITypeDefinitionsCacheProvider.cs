using System.Collections.Generic;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.ItemCore
{
	/// <summary>
	/// The interface for type definitions list cache provider, which get type definition data from database
	/// during initialization.
	/// </summary>
	public interface ITypeDefinitionsCacheProvider
	{
		/// <summary>
		/// The WithoutSubtypes form leaves out subtype definitions.
		/// </summary>
		TypeDefinitions GetFullTypes(List<string> types);

		TypeDefinitions GetFullTypesWithoutSubtypes(List<string> types);

		/// <summary>
		/// Applies a result obtained from GetFullTypes or GetFullTypesWithoutSubtypes to the cache.
		/// </summary>
		void ApplyTypeDefinitions(TypeDefinitions result);

	}
}
