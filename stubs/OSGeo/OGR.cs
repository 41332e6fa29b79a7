// Stand-in for the GDAL/OGR C# bindings: namespace OSGeo.OGR (nothing in it is called).
namespace OSGeo.OGR
{
    internal static class Ogr
    {
    }
}
