/*
 * Layer file format versions. Each getter call builds a new Version, so compare versions with ==
 * or CompareTo, not by reference.
 */
using System;

namespace Velroren.AvocetVM.Layer
{
    public static class LayerFileFormatVersions
    {
        public static Version LatestVersion
        {
            get{return V3;}
        }

        public static Version V3
        {
            get
            {
                return new Version(3, 0, 0, 0);
            }
        }
    }
}
