/*
 * Enumerates the two things a search can target: stops or equipment.
 */
namespace MobileClientObjectsShared.DataModels.Search
{
    public enum SearchType
    {
        Stop,
        Equipment
    }
}
