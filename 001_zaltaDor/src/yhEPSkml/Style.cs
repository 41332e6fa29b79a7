/*
 * Style data holding an integer pixelSize, which stays 0 when the JSON omits it.
 */
using Newtonsoft.Json;

namespace yhEPSkml
{
    public class Style
    {
        int pixelSize;
        [JsonProperty("pixelSize")]
        public int PixelSize { get { return pixelSize; } set { pixelSize = value; } }
    }
}
