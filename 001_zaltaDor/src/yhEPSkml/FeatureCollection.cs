/*
 * Top-level JSON object: a type string plus the features array, which Json.NET fills with one
 * Feature per array element.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace yhEPSkml
{
    public class FeatureCollection
    {
        string type;
        [JsonProperty("type")]
        public string Type { get { return type; } set { type = value; } }

        List<Feature> features;
        [JsonProperty("features")]
        public List<Feature> Features { get { return features; } set { features = value; } }
    }
}
