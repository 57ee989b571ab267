/*
 * A serializable route with an id, name, hash and an ordered list of stops. The parameterless
 * constructor leaves Id and Name null but always starts with an empty, non-null Stops list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;


namespace Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops
{
    [Serializable]
    public class Route
    {
        public Route() : this(null, null) { }

        public Route(string id, string name)
        {
            this.Id = id;
            this.Name = name;
            this.Stops = new List<Stop>();
        }

        public string Id { get; set; }

        public string Name { get; set; }

        public string RouteHash { get; set; }

        public List<Stop> Stops { get; set; }

        /// <summary>
        /// Returns the first stop whose Id equals stopId, or null when there is none.
        /// </summary>
        public Stop this[string stopId] => this.Stops.FirstOrDefault(x => x.Id == stopId);

        public override string ToString()
        {
            return Name;
        }
    }
}
