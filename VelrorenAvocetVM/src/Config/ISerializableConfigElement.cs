using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config
{
    /// <summary>
    /// Objects which implement this interface can be serialized
    /// </summary>
    public interface ISerializableConfigElement
    {
        /// <summary>
        /// Returns a tree representation, going into childrens.
        /// You can use GetElementTree.Flatten method to flatten this
        /// tree into a collection if needed.
        /// </summary>
        /// <returns>The tree of the elemement</returns>
        Tree<ISerializableConfigElement> GetElementTree();
    }
}
