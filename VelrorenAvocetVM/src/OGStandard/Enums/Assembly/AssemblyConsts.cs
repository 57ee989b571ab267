/*
 * Holds the assembly names for the client objects, server objects and shared interfaces as
 * compile-time string constants.
 */
namespace Velroren.AvocetVM.OGStandard.Enums.Assembly
{
    public class AssemblyConsts
    {
        public const string ClientObjects = "Velroren.AvocetVM.OGStandardClientObjects";
        public const string ServerObjects = "Velroren.AvocetVM.OGStandardServerObjects";
		public const string SharedInterfaces = "Velroren.AvocetVM.OGStandardSharedInterfaces";
    }
}
