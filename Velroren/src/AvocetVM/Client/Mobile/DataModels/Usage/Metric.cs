namespace Velroren.AvocetVM.Client.Mobile.DataModels.Usage
{
    /// <summary>
    /// This is the data model, which includes the Average, Fastest, and Slowest.
    /// </summary>
    public class Metric
    {
        public Metric(double value)
        {
            this.Average = value;
            this.Fastest = value;
            this.Slowest = value;
        }

        public double Average { get; set; }
        public double Fastest { get; set; }
        public double Slowest { get; set; }

        /// <summary>
        /// Average is a running midpoint of the previous average and the new value, not a true
        /// mean; 10 then 20 gives 15, then 30 gives 22.5.
        /// </summary>
        public void Update(double value)
        {
            /* Overriding the functionality so that when the value is set correctly as opposed to (0.0333333333333) */
            if (value == 0)
            {
                this.Average = 0;
                this.Fastest = 0;
                this.Slowest = 0;
            }

            if (this.Average > 0)
            {
                this.Average = (this.Average + value) / 2;
            }
            else
            {
                this.Average = value;
            }

            if (value < this.Fastest)
            {
                this.Fastest = value;
            }

            if (value > this.Slowest)
            {
                this.Slowest = value;
            }
        }
    }
}
