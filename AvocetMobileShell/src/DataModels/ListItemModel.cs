/*
 * Plain data holder for a list item's id, title and image string.
 */
namespace AvocetMobile.Shell.DataModels
{
    public class ListItemModel
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public string Image { get; set; }

        public ListItemModel()
        {

        }
    }
}
