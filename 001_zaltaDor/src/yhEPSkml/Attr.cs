/*
 * Carries a name, which Json.NET maps to the JSON key "name".
 */
using Newtonsoft.Json;

namespace yhEPSkml
{
    public class Attr
    {
        string name;
        [JsonProperty("name")]
        public string Name { get { return name; } set { name = value; } }
    }
}
