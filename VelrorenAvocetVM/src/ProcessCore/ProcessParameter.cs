using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.ProcessCore
{
    /// <summary>
    /// ProcessParameter - Represents the information required to perform a persisted process
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType("GetKnownTypes")]
    public class ProcessParameter
    {
        object[] _parameters;

        object[] _extendedParameters;

        Item _appServerItem;

        Item _processItem;

        DateTime _startDate;

        DateTime _endDate;

        string _appServer;

        string _cacheId;

        string _description;

        List<ItemSelection> _navItemIds;

        bool _debug;

        string _processGroupId;

        string _procGroupRunId;

        string _procRunId;

        bool _crashed;

        /// <summary>
        /// A new parameter counts as succeeded until Fail or Crash is called.
        /// </summary>
        bool _succeeded = true;

        string _resultMessage = string.Empty;

        /// <summary>
        /// To handle serialization, so ProcessParameter can be passed across the WCF boundary.
        /// </summary>
        public ProcessParameter()
        {
        }
        /// <summary>
        /// Creates an instance of a ProcessParameter object with the specified parameters
        /// </summary>
        /// <param name="processItem">The process to execute</param>
        /// <param name="startDate">The date the process will execute against</param>
        /// <param name="endDate">The end date the process will execute against.  In most cases, return data is only valid through end date.</param>
        /// <param name="appServer">The application server to execute the process against</param>
        /// <param name="description">Description of the instance of the process</param>
        /// <param name="navItemIds">The collection of Item IDs for the items the process instance relates to</param>
        /// <param name="processGroupId">The process group id the instance is a part of.</param>
        /// <param name="debug">Indicates if the process instance is in debug mode</param>
        /// <param name="parameters">A collection of arbitrary parameters</param>
        public ProcessParameter(Item processItem, 
                         DateTime startDate,
                         DateTime endDate,
                         string appServer,
                         string description,
                         List<ItemSelection> navItemIds,
                         string processGroupId,
                         bool debug,
                         params object[] parameters)
        {
            // CacheId and both run Ids start as empty strings, and no app server item is set.
            _Initialize(processItem, startDate, endDate, appServer, string.Empty, description, navItemIds, processGroupId, string.Empty, debug, string.Empty, null, parameters);
        }

        void _Initialize(Item processItem,
                        DateTime startDate,
                        DateTime endDate,
                        string appServer,
                        string cacheId,
                        string description,
                        List<ItemSelection> navItemIds,
                        string processGroupItemId,
                        string processGroupRunId,
                        bool debug,
                        string processRunId,
                        Item appServerItem,
                        params object[] parameters)
        {
            _processItem = processItem;
            _startDate = startDate;
            _endDate = endDate;
            _appServer = appServer;
            _cacheId = cacheId;
            _description = description;
            _navItemIds = navItemIds;
            _processGroupId = processGroupItemId;
            _procGroupRunId = processGroupRunId;
            _debug = debug;
            _procRunId = processRunId;
            _parameters = parameters;
            _appServerItem = appServerItem;
        }

        /// <summary>
        /// Creates an instance of a ProcessParameter object with the specified parameters
        /// </summary>
        /// <param name="processItem">The process to execute</param>
        /// <param name="startDate">The date the process will execute against</param>
        /// <param name="endDate">The end date the process will execute against.  In most cases, return data is only valid through end date.</param>
        /// <param name="description">Description of the instance of the process</param>
        /// <param name="navItemIds">The collection of Item IDs for the items the process instance relates to</param>
        /// <param name="processGroupId">The process group id the instance is a part of.</param>
        /// <param name="debug">Indicates if the process instance is in debug mode</param>
        /// <param name="appServerItem">The item that represents the application server</param>
        /// <param name="parameters">A collection of arbitrary parameters</param>
        public ProcessParameter(Item processItem,
                         DateTime startDate,
                         DateTime endDate,
                         string description,
                         List<ItemSelection> navItemIds,
                         string processGroupId,
                         bool debug,
                         Item appServerItem,
                         params object[] parameters)
        {
            // AppServer starts empty, then the item is assigned through the setter,
            // which derives AppServer from NAME.
            _Initialize(processItem, startDate, endDate, string.Empty, string.Empty, description, navItemIds, processGroupId, string.Empty, debug, string.Empty, appServerItem, parameters);
            ApplicationServerItem = appServerItem;
        }

        /// <summary>
        /// This is for serialization - this method allows us to add custom (run-time, not compile-time) types as parameters
        /// to instances of Process executions
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<Type> GetKnownTypes()
        {
            return KnownTypesProvider.GetKnownTypes();
        }

        /// <summary>
        /// Arbirtrairy collection of "other" ie non-ProcessParameters objects collection.  Used to allow future flexibility 
        /// in arguments
        /// </summary>
        [DataMember]
        public object[] Parameters 
        { 
            get { return _parameters; } 
            set { _parameters = value; }
        }

        /// <summary>
        /// Arbirtrairy collection of "extended" parameters objects collection.
        /// </summary>
        [DataMember]
        public object[] ExtendedParameters
        {
            get { return _extendedParameters; }
            set { _extendedParameters = value; }
        }

        /// <summary>
        /// The application server item the process should execute within the context of the specified app server
        /// </summary>
        [DataMember]
        public Item ApplicationServerItem
        {
            get { return _appServerItem; }
            set 
            {   _appServerItem = value;
                if (_appServerItem != null)
                {
                    // AppServer is taken from the item's NAME property as of the item's Start.
                    // Setting the item to null leaves the earlier AppServer in place.
                    _appServer = _appServerItem.GetPropertyString("NAME", _appServerItem.Start);
                }
            }
        }

        /// <summary>
        /// The process item to execute.  Must define a runtimeTypeAssemblyQualifiedName 
        /// that references the IProcess implemenation to execute.
        /// </summary>
        [DataMember]
        public Item ProcessItem       
        { 
            get { return _processItem; }
            set { _processItem = value; }
        }

        /// <summary>
        /// The date the process should be executed for.
        /// </summary>
        [DataMember]
        public DateTime StartDate       
        { 
            get { return _startDate; }
            set { _startDate = value; }

        }

        /// <summary>
        /// The end date the process should be exectued through.
        /// </summary>
        [DataMember]
        public DateTime EndDate         
        { 
            get { return _endDate; }
            set { _endDate = value; }
        }

        /// <summary>
        /// The name of the application server to run the process against
        /// </summary>
        [DataMember]
        public string AppServer         
        { 
            get { return _appServer; }
            set { _appServer = value; }
        }

        [DataMember]
        public string CacheId
        {
            get { return _cacheId; }
            set { _cacheId = value; }
        }
        /// <summary>
        /// The name of the instance of the process
        /// </summary>
        [DataMember]
        public string Description      
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// The collection of Items the instance of the process is applicable to
        /// </summary>
        [DataMember]
        public List<ItemSelection> NavItemIds    
        {
            get { return _navItemIds; }
            set { _navItemIds = value; }
        }

        /// <summary>
        /// To indicate if the process instance should be run in debug or not
        /// </summary>
        [DataMember]
        public bool Debug              
        {
            get { return _debug; }
            set { _debug = value; }
        }

        /// <summary>
        /// The process group id the instance of the process is a part of
        /// </summary>
        [DataMember]
        public string ProcessGroupId    
        {
            get { return _processGroupId; }
            set { _processGroupId = value; }
        }

        /// <summary>
        /// The run id of the instance of the process group
        /// </summary>
        [DataMember]
        public string ProcessGroupRunId    
        {
            get { return _procGroupRunId; }
            set { _procGroupRunId = value; }
        }

        /// <summary>
        /// The run id of the instance of the process
        /// </summary>
        [DataMember]
        public string ProcessRunId    
        {
            get { return _procRunId; }
            set { _procRunId = value; }
        }

        /// <summary>
        /// A failure that is not a crash: Crashed is cleared in case it was set earlier.
        /// </summary>
        public void Fail(string message)
        {
            _succeeded = false;
            _crashed = false;
            _resultMessage = message;
        }

        /// <summary>
        /// Sets both flags; a crash always counts as not succeeded.
        /// </summary>
        public void Crash(string message)
        {
            _succeeded = false;
            _crashed = true;
            _resultMessage = message;
        }

        /// <summary>
        /// Indicates if the process has failed in such as way that the process can no longer run
        /// by itself without crashing the process
        /// </summary>
        [DataMember]
        public bool Crashed
        {
            get { return _crashed; }
            set { _crashed = value; }
        }

        [DataMember]
        public bool Succeeded
        {
            get { return _succeeded; }
            set { _succeeded = value; }
        }

        /// <summary>
        /// The result message produced by the process instance upon the completion of its execution
        /// </summary>
        [DataMember]
        public string ResultMessage
        {
            get { return _resultMessage; }
            set { _resultMessage = value; }
        }
    }
}
