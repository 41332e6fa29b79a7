// Stand-in for the GDAL/OSR C# bindings (OSGeo.OSR), handing on to Debian's libgdal32 through its C API.
namespace OSGeo.OSR
{
}
