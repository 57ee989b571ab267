namespace Velroren.AvocetVM.Config
{
	/// <summary>
	/// General Config settings document names
	/// </summary>
	public static class ConfigFileDocName
    {
        ///<summary>Diagram config name</summary>
		public const string Diagram = "diagramConfig";

        ///<summary>Diagram WPF config name</summary>
        public const string DiagramWPF = "diagramConfigWPF";

        /// <summary>PS config</summary>
        public const string PipesimConfig = "pipesimConfig";

        /// <summary>Transaction rollup definitions</summary>
        public const string TransactionRollup = "transactionRollupConfig";

        /// <summary>Item Definitions</summary>
        public const string BuildOFMProject = "OFMConfig";

        ///<summary>Data Transfer config name</summary>
        public const string DataTransferConfig = "DataTransferConfig";

        /// <summary>Service loop control</summary>
        public const string ServiceConfig = "ServiceConfig";

        ///<summary>Data InUse config name</summary>
        public const string DataInUse = "dataInUseConfig";
    }
}
