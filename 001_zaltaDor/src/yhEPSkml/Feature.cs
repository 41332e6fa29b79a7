/*
 * One GeoJSON-style feature: Json.NET maps the keys type, properties and geometry onto these
 * fields, and a key missing from the input leaves its field null.
 */
using Newtonsoft.Json;
using System;

namespace yhEPSkml
{
    public class Feature
    {
        string type;
        [JsonProperty("type")]
        public string Type { get { return type; } set { type = value; } }

        Properties properties;
        [JsonProperty("properties")]
        public Properties Properties { get { return properties; } set { properties = value; } }

        Geometry geometry;
        [JsonProperty("geometry")]
        public Geometry Geometry { get { return geometry; } set { geometry = value; } }
    }
}
