using Velroren.AvocetVM.UI;

namespace MobileClientObjectsShared.DataModels.Search
{
    /// <summary>
    /// Searchable item model.
    /// </summary>
    public class SearchableItemBase
    {
        /// <summary>
        /// If Set to <c>true</c> Valid Item
        /// </summary>
        public bool ValidItem()
        {
            // Only Id decides validity. A null, empty or whitespace-only Id makes the item
            // invalid, while StopId, Type and Text are never checked.
            return !string.IsNullOrWhiteSpace(Id);
        }

        /// <summary>
        /// As Gets or sets the stop identifier.
        /// </summary>
        /// <value>The stop identifier.</value>
        public string StopId { get; set; }


        /// <summary>
        /// As Gets or sets the equipment identifier.
        /// </summary>
        /// <value>The equipment identifier.</value>
        public string Id { get; set; }

        /// <summary>
        /// As Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public SearchType Type { get; set; }

        /// <summary>
        /// As Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text { get; set; }
    }
}
