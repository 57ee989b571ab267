/*
 * Compile-time string constants naming the program's assemblies. Because they are const, each
 * value is copied into every calling assembly at build time, so changing one means rebuilding
 * those callers.
 */
namespace Velroren.AvocetVM.Enums.Assembly
{
    public class AssemblyConsts
    {
        public const string ConfigTools = "Velroren.AvocetVM.ConfigTools";
        public const string ClientObjects = "Velroren.AvocetVM.ClientObjects";
        public const string ServerObjects = "Velroren.AvocetVM.ServerObjects";
        /// <summary>
        /// Unlike the others, this value has no namespace prefix.
        /// </summary>
        public const string AvocetWebServerObjects = "AvocetWeb";
        public const string MobileServerObjects = "Velroren.AvocetVM.MobileServerObjects";
        public const string SharedInterfaces = "Velroren.AvocetVM.SharedInterfaces";
        public const string BatchSupport = "Velroren.AvocetVM.BatchSupport";
        public const string UpgradeServer = "Velroren.AvocetVM.UpgradeServerObjects";
    }
}
