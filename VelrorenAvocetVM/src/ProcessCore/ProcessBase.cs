using System;
using System.Collections.Generic;
using System.Linq;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.ProcessCore
{
    /// <summary>
    /// A ProcessCore.NamespaceDoc to satisfy the dox
    /// </summary>
    class NamespaceDoc
    {

    }

    /// <summary>
    /// Defines the process types that should be processed within the specified context.
    /// </summary>
    public class TypeToProcess
    {
        /// <summary>
        /// Creates an instance of a TypeToProcess object
        /// </summary>
        public TypeToProcess()
        {
            // Defaults to "Type", the literal interpretation.
            ProcessTypeAs = "Type";
        }

        /// <summary>
        /// Creates and initializes and instance of a TypeToProcess object
        /// </summary>
        /// <param name="type">The sub type or item type to process within the context</param>
        public TypeToProcess(string type)
        {
            this.Type = type;
            ProcessTypeAs = "Type";
        }

        /// <summary>
        /// Creates and initializes and instance of a TypeToProcess object
        /// </summary>
        /// <param name="type">The sub type or item type to process within the context</param>
        /// <param name="typeToProcessContentsOrType">Specifies if the type should be interpreted literally (Type) or if the
        /// type should be treated as a collection and the contents of the collection processed as types (Contents)</param>
        public TypeToProcess(string type, string typeToProcessContentsOrType)
        {
            this.Type = type;

            // Only "Type" and "Contents" are accepted (case-sensitive); anything else throws.
            if (typeToProcessContentsOrType != "Type" &&
                typeToProcessContentsOrType != "Contents")
            {
                throw new System.Exception(Resources.ResMgr.GetStringFormat("Process.InvalidTypeToProcessContentsOrType", "Invalid TypeToProcessContentsOrType constant : {0}", typeToProcessContentsOrType));
            }

            this.ProcessTypeAs = typeToProcessContentsOrType;
        }

        /// <summary>
        /// The sub type or item type that should processed within the current context
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// Specifies if the type should be interpreted literally (Type) or if the
        /// type should be treated as a collection and the contents of the collection processed as types (Contents)
        /// </summary>
        public string ProcessTypeAs { get; set; }

        /// <summary>
        /// Given a collection of TypeToProcess pull out the unique list of Types specified for a given TypeToProcessContents or TypeToProcessTypes
        /// </summary>
        /// <param name="source">The TypeToProcess collection holding the Types</param>
        /// <param name="typeToProcessContentsOrType">What type of types you want from the collection, Contents or Type</param>
        /// <returns>A unique list of Types meeting the provided set</returns>
        public static List<TypeToProcess> GetUniqueTypes(List<TypeToProcess> source, string typeToProcessContentsOrType)
        {
            // Duplicates are matched on Type only, and the first entry for each Type is kept.
            // Example: [A/Type, A/Type, B/Contents] with "Type" gives [A].
            List<TypeToProcess> retVal = new List<TypeToProcess>();

            foreach(TypeToProcess process in source)
            {
                if (process.ProcessTypeAs == typeToProcessContentsOrType)
                {
                    bool exists = false;
                    
                    // A linear scan per item, so the cost grows with the square of the number of
                    // entries.
                    for (int i = 0; i < retVal.Count; i++)
                    {
                        if (retVal[i].Type == process.Type) { exists = true; break; }
                    }

                    if (exists == false)
                    {
                        retVal.Add(process);
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Given a collection of TypeToProcess pull out a simple string collection of the Types.
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static List<string> GetTypeList(List<TypeToProcess> source)
        {
            // Keeps duplicates and null Types, in source order.
            List<string> retVal = new List<string>();

            foreach (TypeToProcess process in source)
            {
                retVal.Add(process.Type);
            }

            return retVal;
        }

    }

    /// <summary>
    /// ProcessBase - Represents Shared Client/Server Process behavior
    /// </summary>
    public abstract class ProcessBase : BackgroundTaskBase, IProcess, IBackgroundWorker
    {
        private IProcessHost _processHost;

        /// <summary>
        /// Creates an instances of the ProcessBase object.
        /// </summary>
        public ProcessBase()
        {
        }

        /// <summary>
        /// Returns the process host interface that owns the instance of the processor
        /// </summary>
        public IProcessHost ProcessHost
        {
            get { return _processHost; }
            set { _processHost = value; }
        }

        /// <summary>
        /// Returns a collection of TypeToProcess objects that identify the sub type item types
        /// that should registered for processing with the current context as specified by the
        /// navigatorType.
        /// </summary>
        /// <param name="navigatorType"></param>
        /// <returns></returns>
        public virtual List<TypeToProcess> GetTypesToProcess(string navigatorType)
        {
            // The base class registers no types; subclasses override this to register theirs.
            return new List<TypeToProcess>();
        }

        /// <summary>
        /// Indicates if the process should handle the cancellation of the process
        /// </summary>
        public bool HandleCancelled { get; set; }

    }
}
