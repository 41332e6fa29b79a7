// Stand-in for the GDAL C# bindings (OSGeo.GDAL), handing on to Debian's libgdal32 through its C API.
namespace OSGeo.GDAL
{
}
