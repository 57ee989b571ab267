namespace Velroren.AvocetVM.Layer
{
    /// <summary>
    /// Provides qualification for elements whose name and label properties must
    /// be tied to a specific culture. 
    /// </summary>
    public interface ICultureLayerDefElement
    {
        /// <summary>
        /// Culture that this element's name and label belong to.
        /// </summary>
        string Culture
        {
            get;
            set;
        }
    }
}
