/*
 * Per-feature properties grouping a type string with nested Style and Attr objects; Json.NET maps
 * each from its lowercase key and leaves absent ones null.
 */
using Newtonsoft.Json;
using System;

namespace yhEPSkml
{
    public class Properties
    {
        string type;
        [JsonProperty("type")]
        public string Type { get { return type; } set { type = value; } }

        Style style;
        [JsonProperty("style")]
        public Style Style { get { return style; } set { style = value; } }

        Attr attr;
        [JsonProperty("attr")]
        public Attr Attr { get { return attr; } set { attr = value; } }
    }
}
