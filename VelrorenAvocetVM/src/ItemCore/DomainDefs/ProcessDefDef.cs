/*
 * Gives lazily cached access to the PROCESS_DEF item type definition and its five property
 * definitions. Each is fetched from ItemTypeDefCache on first read and kept in a private field for
 * the life of the instance. Reads can come in any order, and a null result from the cache is not
 * kept, so the cache is called again on the next read.
 */
namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
    public class ProcessDefDef
    {

        public ItemDef Def
        {
            get
            {
                if (_def == null)
                {
                    _def = ItemTypeDefCache.GetItemDef("PROCESS_DEF");
                }
                return _def;
            }
        }
        /// <summary>
        /// AssemblyName, ClassName and MethodName are three separate lookups, so reading one does
        /// not fill the others.
        /// </summary>
        public ItemPropertyDef AssemblyName
        {
            get
            {
                if (_assemblyName == null)
                {
                    _assemblyName = ItemTypeDefCache.GetPropertyDef("PROCESS_DEF", "ASSEMBLY_NAME");
                }
                return _assemblyName;
            }
        }
        public ItemPropertyDef ClassName
        {
            get
            {
                if (_className == null)
                {
                    _className = ItemTypeDefCache.GetPropertyDef("PROCESS_DEF", "CLASS_NAME");
                }
                return _className;
            }
        }
        public ItemPropertyDef Label
        {
            get
            {
                if (_label == null)
                {
                    _label = ItemTypeDefCache.GetPropertyDef("PROCESS_DEF", "LABEL");
                }
                return _label;
            }
        }
        public ItemPropertyDef MethodName
        {
            get
            {
                if (_methodName == null)
                {
                    _methodName = ItemTypeDefCache.GetPropertyDef("PROCESS_DEF", "METHOD_NAME");
                }
                return _methodName;
            }
        }
        /// <summary>
        /// Uses the key NAME under PROCESS_DEF, which is a separate lookup from the NAME key of
        /// other types.
        /// </summary>
        public ItemPropertyDef Name
        {
            get
            {
                if (_name == null)
                {
                    _name = ItemTypeDefCache.GetPropertyDef("PROCESS_DEF", "NAME");
                }
                return _name;
            }
        }
        /// <summary>
        /// Fields start as null, and each getter tests only its own field to choose between calling
        /// the cache and returning the stored object.
        /// </summary>
        private ItemDef _def=null;
        private ItemPropertyDef _assemblyName = null;
        private ItemPropertyDef _className = null;
        private ItemPropertyDef _label = null;
        private ItemPropertyDef _methodName = null;
        private ItemPropertyDef _name = null;
    }
}
