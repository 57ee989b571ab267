using System;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Resources
{
    /// <summary>
    /// The key of one resource string: the {AppId, Culture, Id} combination.
    /// </summary>
    [Serializable]
    public class ResourceHashKey : TripleKey
    {
        public ResourceHashKey(string appId, string culture, string id)
            : base(appId, culture, id)
        {
        }

        public string AppId { get { return First; } set { First = value; } }

        public string Culture { get { return Second; } }
    }
}
