using System;

namespace Velroren.AvocetVM.ItemCore
{
	/// <summary>
	/// An exception to specify that a given link type is missing from a given collection.
	/// </summary>
	public class ItemLinkDefMissingException : Exception
	{
		/// <summary>
		/// Constructor using the parameters necessary to construct an appropriate message.
		/// </summary>
		/// <param name="linkType">Link type.</param>
		/// <param name="fromType">From type.</param>
		/// <param name="toType">To type.</param>
		/// <param name="connType">Concrete type.</param>
		public ItemLinkDefMissingException(string linkType, string fromType, string toType, string connType)
			: base("LINK_TYPE=" + linkType + ", FROM_TYPE=" + fromType +  ", TO_TYPE=" + toType +  
						", CONN_TYPE=" + connType + " is missing from this instance.")
		{
		}
	}
}
