// Stand-in for the GDAL/OGR/OSR C# bindings: P/Invoke declarations of Debian libgdal32's C API.
using System;
using System.Runtime.InteropServices;

namespace OSGeo
{
    internal static class Native
    {
        private const string Lib = "libgdal.so.32";

        [DllImport(Lib)] internal static extern IntPtr OSRNewSpatialReference(string wkt);
        [DllImport(Lib)] internal static extern void OSRSetAxisMappingStrategy(IntPtr srs, int strategy);
        [DllImport(Lib)] internal static extern int OSRImportFromWkt(IntPtr srs, ref IntPtr input);
        [DllImport(Lib)] internal static extern int OSRImportFromEPSG(IntPtr srs, int code);
        [DllImport(Lib)] internal static extern int OSRImportFromProj4(IntPtr srs, string proj4);
        [DllImport(Lib)] internal static extern int OSRExportToWkt(IntPtr srs, out IntPtr result);
        [DllImport(Lib)] internal static extern int OSRExportToProj4(IntPtr srs, out IntPtr result);
        [DllImport(Lib)] internal static extern IntPtr OSRCloneGeogCS(IntPtr srs);
        [DllImport(Lib)] internal static extern IntPtr OCTNewCoordinateTransformation(IntPtr src, IntPtr dst);
        [DllImport(Lib)] internal static extern int OCTTransform(IntPtr ct, int count, [In, Out] double[] x, [In, Out] double[] y, [In, Out] double[] z);
        [DllImport(Lib)] internal static extern void VSIFree(IntPtr p);
        [DllImport(Lib)] internal static extern IntPtr CPLGetLastErrorMsg();
        [DllImport(Lib)] internal static extern void GDALAllRegister();
        [DllImport(Lib)] internal static extern IntPtr GDALOpen(string path, int access);
        [DllImport(Lib)] internal static extern int GDALGetRasterXSize(IntPtr ds);
        [DllImport(Lib)] internal static extern int GDALGetRasterYSize(IntPtr ds);
        [DllImport(Lib)] internal static extern int GDALGetGeoTransform(IntPtr ds, [Out] double[] transform);
        [DllImport(Lib)] internal static extern void GDALClose(IntPtr ds);

        /// OGRErr other than OGRERR_NONE throws, as the real bindings do.
        internal static int Check(int err)
        {
            if (err != 0)
                throw new ApplicationException("OGR Error: " + err + " " + LastError());
            return err;
        }

        internal static string LastError()
        {
            return Marshal.PtrToStringAnsi(CPLGetLastErrorMsg());
        }

        /// Copies a string that GDAL allocated and frees it.
        internal static string TakeString(IntPtr p)
        {
            string s = Marshal.PtrToStringAnsi(p);
            VSIFree(p);
            return s;
        }
    }
}
