/*
 * Converts single points between a geographic and a projected coordinate system held in static
 * fields shared by all callers. The systems default to WGS84 geographic and a WGS84 UTM zone 50
 * projection. They can be replaced from WKT strings, or from two text files through InitPath or
 * ChangePath. Each conversion builds a fresh ProjNet transformation from the systems current at
 * that moment, so changing a system affects every later call.
 */
using System;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using ProjNet.IO.CoordinateSystems;
using ICoordinateSystem = ProjNet.CoordinateSystems.CoordinateSystem;
using System.IO;
using GIS.ALRIREN.QUANERO.SHP.SHP;
using GIS.ALRIREN.QUANERO.Common;
using GIS.ALRIREN.QUANERO.Common.SHP;

namespace GIS.ALRIREN.QUANERO.SHP.Util
{
    public class CoordTransform
    {
        /// <summary>
        /// 初始化地理系统与投影系统
        /// </summary>
        public static void InitPath()
        {
            // isRelease starts false, so by default the files are read from the debug
            // configuration folder.
            if (isRelease)
            {
                ChangePath(LBasePath.CONFIG_PATH + "GeogCStoProjCS.txt", LBasePath.CONFIG_PATH + "ProjCStoGeogCS.txt");
            }
            else
            {
                ChangePath(LBasePath.CONFIG_DEBUG_PATH + "GeogCStoProjCS.txt", LBasePath.CONFIG_DEBUG_PATH + "ProjCStoGeogCS.txt");
            }    

            WGS84prjStr = "GEOGCS[\"GCS_WGS_1984\", DATUM[\"D_WGS_1984\", SPHEROID[\"WGS_1984\",6378137,298.257223563]], PRIMEM[\"Greenwich\",0], UNIT[\"Degree\",0.017453292519943295]]";
        }

        private static ICoordinateSystem geoCS = GeographicCoordinateSystem.WGS84;

        private static ICoordinateSystem proCS = ProjectedCoordinateSystem.WGS84_UTM(50, false);

        private static bool isRelease = false;

        /// <summary>
        /// WKT text of the WGS 1984 geographic system, exposed for callers; InitPath resets it to
        /// the same text.
        /// </summary>
        public static string WGS84prjStr = "GEOGCS[\"GCS_WGS_1984\", DATUM[\"D_WGS_1984\", SPHEROID[\"WGS_1984\",6378137,298.257223563]], PRIMEM[\"Greenwich\",0], UNIT[\"Degree\",0.017453292519943295]]";


        /// <summary>
        /// 设置投影坐标
        /// </summary>
        /// <param name="prjStr"></param>
        public static void SetProCS(string prjStr)
        {
            // The as cast leaves proCS null if the WKT parses to something other than a coordinate
            // system.
            CoordTransform.proCS = CoordinateSystemWktReader.Parse(prjStr) as ICoordinateSystem;
        }

        /// <summary>
        /// 设置地理坐标
        /// </summary>
        /// <param name="geoStr"></param>
        public static void SetGeoCS(string geoStr)
        {
            // As with SetProCS, geoCS becomes null if the parsed WKT is not a coordinate system.
            CoordTransform.geoCS = CoordinateSystemWktReader.Parse(geoStr) as ICoordinateSystem;
        }


/// <summary>
/// 改变投影结果，这里使用的是txt的文件
/// </summary>
        public static void ChangePath(string geoToPrj, string prjToGeo)
        {
            // The first file sets the geographic system and the second sets the projected one. If
            // the second file fails to open or parse, the geographic system has already been
            // replaced.
            using (StreamReader g_p = new StreamReader(geoToPrj))
            {
                geoCS = CoordinateSystemWktReader.Parse(g_p.ReadToEnd()) as ICoordinateSystem;
                g_p.Close();
            }

            using (StreamReader p_g = new StreamReader(prjToGeo))
            {
                proCS = CoordinateSystemWktReader.Parse(p_g.ReadToEnd()) as ICoordinateSystem;
                p_g.Close();
            }

        }


        /// <summary>
        /// 投影到地理坐标系
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public static EVPoint ProToGeo(EVPoint position)
        {
            System.GC.Collect();//gc回收


            // The input array is [X, Y]; the first two values of the transformed array become the
            // returned point.
            var point = new double[2]{ position.X, position.Y };

            double[] geoArry = null; ;

            lock (CoordTransform.proCS)
            {
                // Builds a projected-to-geographic transformation from the current fields on every
                // call.
                ICoordinateTransformation trans = new CoordinateTransformationFactory().CreateFromCoordinateSystems(proCS, geoCS);
                geoArry = trans.MathTransform.Transform(point);
            }



            EVPoint point2d = new EVPoint(geoArry[0], geoArry[1]);
            return point2d;
        }



        /// <summary>
        /// 把地理坐标系 转为 投影坐标系
        /// [转换类系数不可少]
        /// </summary>
        /// <param name="geoPosition"></param>
        /// <returns></returns>
        public static EVPoint GeoToPro(EVPoint geoPosition)
        {
            System.GC.Collect();//gc回收


            // Same steps as ProToGeo in the opposite direction, geographic to projected.
            var point = new double[] { geoPosition.X, geoPosition.Y };

            double[] prjPoint;

            //数值矩阵计算 
            lock (proCS)
            {
                ICoordinateTransformation trans = new CoordinateTransformationFactory().CreateFromCoordinateSystems(geoCS, proCS);
                prjPoint = trans.MathTransform.Transform(point);
            }

            return new EVPoint( prjPoint[0]  , prjPoint[1]); 
        }



    }
}
