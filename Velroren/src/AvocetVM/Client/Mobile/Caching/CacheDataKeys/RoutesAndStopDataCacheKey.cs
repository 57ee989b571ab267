/*
 * Identifies cached route data per user and route id, and builds keys from Route objects for the
 * user set on the generator. User names are stored upper-cased, so equality and hashing over User
 * and Id ignore the case of the user name. RouteCacheUserComparer matches keys by user alone, so
 * it can gather every cached route of one user.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;
using Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Utilities.Cache;
using TinyIoC;

namespace Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys
{
    /// <summary>
    /// The first key's User must be non-null for Equals, and any hashed key's User must be
    /// non-null.
    /// </summary>
    public class RouteCacheUserComparer : IEqualityComparer<RoutesAndStopDataCacheKey>
    {
        public bool Equals(RoutesAndStopDataCacheKey x, RoutesAndStopDataCacheKey y)
        {
            return x.User.Equals(y.User);
        }

        public int GetHashCode(RoutesAndStopDataCacheKey obj)
        {
            return obj.User.GetHashCode();
        }
    }


    public class RoutesAndStopDataCacheKey : SqliteCacheStorageKeyBase,
        ICacheDataKeyGenerator<RoutesAndStopDataCacheKey, Route>,
        IEqualityComparer<RoutesAndStopDataCacheKey>
    {
        private string _user;
        public string User
        {
            get => _user;
            // Upper-casing here, and not in the comparisons, makes "abc" and "ABC" the same key. A
            // null value stays null.
            set => _user = value?.ToUpper();
        }
        public string Id { get; set; }

        /// <summary>
        /// User comes from this generator and Id from the route. User "ABC" with route id "12"
        /// gives the key (ABC, 12). The route must be non-null.
        /// </summary>
        public RoutesAndStopDataCacheKey CreateKey(Route route)
        {
            return new RoutesAndStopDataCacheKey
            {
                User = User,
                Id = route.Id
            };
        }

        public static bool operator ==(RoutesAndStopDataCacheKey key1, RoutesAndStopDataCacheKey key2)
        {
            if (ReferenceEquals(key1, null) && ReferenceEquals(key2, null))
                return true;
            if (ReferenceEquals(key1, null) || ReferenceEquals(key2, null))
                return false;

            return key1.User == key2.User && key1.Id == key2.Id;
        }

        public static bool operator !=(RoutesAndStopDataCacheKey key1, RoutesAndStopDataCacheKey key2)
        {
            return !(key1 == key2);
        }

        public bool Equals(RoutesAndStopDataCacheKey x, RoutesAndStopDataCacheKey y)
        {
            return x == y;
        }

        public int GetHashCode(RoutesAndStopDataCacheKey obj)
        {
            // Covers the same two fields as equality, and null parts concatenate as empty strings.
            return (obj.User + obj.Id).GetHashCode();
        }

        public override bool Equals(object other)
        {
            return (other as RoutesAndStopDataCacheKey) == this;
        }

        public override int GetHashCode()
        {
            return GetHashCode(this);
        }

        public override string ToString()
        {
            // Yields "RouteId=12 User=ABC". A missing Id leaves a leading space before the User
            // part.
            string result = "";
            if (!string.IsNullOrEmpty(Id))
                result = "RouteId=" + Id;
            if (!string.IsNullOrEmpty(User))
                result += " User=" + User;
            return result;
        }
    }
}
