namespace Velroren.AvocetVM.Enums.Downtime
{
    /// <summary>
    /// Used to priortize what data takes precedence when calculate System DTM.
    /// </summary>
    public enum DowntimeCalculationPriority
    {
        /// <summary>
        /// Duration data take precedence and will be used for calculating system DTM.
        /// </summary>
        Duration,
        /// <summary>
        /// End Datetime data take precedence and will be used for calculating system DTM.
        /// </summary>
        EndDatetime
    }
}
