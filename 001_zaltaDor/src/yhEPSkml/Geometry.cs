/*
 * A geometry's type and coordinates, where the coordinates deserialize from a flat JSON array of
 * numbers into the list in the same order.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace yhEPSkml
{
    public class Geometry
    {
        string type;
        [JsonProperty("type")]
        public string Type { get { return type; } set { type = value; } }

        List<double> coordinates;
        [JsonProperty("coordinates")]
        public List<double> Coordinates { get { return coordinates; } set { coordinates = value; } }
    }
}
