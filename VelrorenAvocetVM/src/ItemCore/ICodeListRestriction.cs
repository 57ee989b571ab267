namespace Velroren.AvocetVM.ItemCore
{
    /// <summary>
    /// an interface to restrict the search result in a specified column using a specified code table.
    /// </summary>
    public interface ICodeListRestriction
    {
        /// <summary>
        /// the column to be restricted
        /// </summary>
        string Column { get; }
        /// <summary>
        /// the code table that restrict the column
        /// </summary>
        string CodeList { get; }

        /// <summary>
        /// check if does the code table contains the specified value.
        /// </summary>
        /// <param name="codeValue">the value to check</param>
        /// <returns>true, if the code table contains the value; otherwise false.</returns>
        bool Contains(string codeValue);
    }
}
