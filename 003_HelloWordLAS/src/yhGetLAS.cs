/*
 * Reads a LAS point cloud one point at a time through LibLAS and writes a derived output: a text
 * listing, a thinned copy, coordinates moved to another reference system, or a copy filtered by
 * class. Each public routine opens the source, prints its header offsets and point count, and
 * reports progress every 10000 points as a whole percentage of the header count. Errors in the
 * main body of each routine are caught and printed inside it, and the finally blocks close
 * whatever writer was opened. projCV and the nested Point with CalculateDistance are helpers for
 * the conversion and thinning routines.
 */
using System;
using HelloWordLAS;

namespace HelloWordLAS
{
    public class yhGetLAS
    {
        /// <summary>
        /// Writes one line per point as "index,,x,y,z", where index counts from 0 in file order and
        /// the field between the two commas is left empty.
        /// </summary>
        public static void yhGetDat(string SrcLas, string TarLas)
        {
            System.IO.StreamWriter SW = null;
            try
            {
                LibLAS.LASReader lasRead = new LibLAS.LASReader(SrcLas);
                LibLAS.LASPoint p;

                // get and display file reader header
                LibLAS.LASHeader h = lasRead.GetHeader();
                Console.WriteLine(h.SoftwareId);
                Console.WriteLine(string.Format("OffsetX:{0}", h.GetOffsetX()));
                Console.WriteLine(string.Format("OffsetY:{0}", h.GetOffsetY()));
                Console.WriteLine(string.Format("OffsetZ:{0}", h.GetOffsetZ()));

                // traverse the points of the lasreader
                Int64 PosPoint = 0;
                Int64 TolPoint = h.PointRecordsCount;

                double SrcX = 0;
                double SrcY = 0;
                double SrcZ = 0;
                Console.WriteLine("Number of points in file= {0}", h.PointRecordsCount);
                // false overwrites any existing file at TarLas instead of appending to it.
                SW = new System.IO.StreamWriter(TarLas, false);
                while (lasRead.GetNextPoint())
                {
                    // Get the latest point from the reader
                    p = lasRead.GetPoint();
                    SW.WriteLine(PosPoint.ToString() + ",," + p.X.ToString() + "," + p.Y.ToString() + "," + p.Z.ToString());

                    PosPoint++;
                    // Progress uses the header count as denominator; the reader stops at that count,
                    // so a count of zero reads no points and the line after the loop prints 100%.
                    // Example: 30000 of 120000 points prints 25%.
                    if (PosPoint % 10000 == 0) Console.WriteLine((PosPoint * 100 / TolPoint).ToString() + "%");

                }
                // Whole-number division truncates, so 119999 points of 120000 print 99%.
                Console.WriteLine((TolPoint > 0 ? PosPoint * 100 / TolPoint : 100).ToString() + "%");

            }
            catch (LibLAS.LASException e)
            {
                Console.WriteLine("\nLASException! Msg: {0}", e.Message);
            }
            catch (System.SystemException e)
            {
                Console.WriteLine("\nException! Msg: {0}", e.Message);
            }
            catch
            {
                Console.WriteLine("Unknown exception caught");
            }
            finally
            {
                if (SW != null) SW.Close();
            }
        }


        //抽稀函数
        public static void yhGetDat(double cjjj, double gccz, string SrcLas, string TarLas)
        {
            // Thins by distance to the last kept point, not to the previous point. A point is kept
            // if it is the first one, or lies at least cjjj away in the XY plane, or differs in
            // height by more than gccz. Kept points go both to the text file TarLas and to the LAS
            // file TarLas plus ".las", which is built with the source header.
            System.IO.StreamWriter SW = null;
            LibLAS.LASWriter lasWrite = null;
            try
            {
                LibLAS.LASReader lasRead = new LibLAS.LASReader(SrcLas);
                LibLAS.LASPoint p;
                LibLAS.LASHeader h = lasRead.GetHeader();
                Console.WriteLine(h.SoftwareId);
                Console.WriteLine(string.Format("OffsetX:{0}", h.GetOffsetX()));
                Console.WriteLine(string.Format("OffsetY:{0}", h.GetOffsetY()));
                Console.WriteLine(string.Format("OffsetZ:{0}", h.GetOffsetZ()));

                lasWrite = new LibLAS.LASWriter(TarLas+".las", h, LibLAS.LASReadWriteMode.Write);

                Int64 PosPoint = 0;
                Int64 TolPoint = h.PointRecordsCount;
                double SrcX = 0;
                double SrcY = 0;
                double SrcZ = 0;
                Console.WriteLine("Number of points in file= {0}", h.PointRecordsCount);
                SW = new System.IO.StreamWriter(TarLas, false);
                //加密点云抽稀
                while (lasRead.GetNextPoint()) {
                    p = lasRead.GetPoint();
                    // Example: cjjj is 0.5, gccz is 0.2 and the last kept point is (0,0,10). Point
                    // (0.3,0.4,10.1) lies 0.5 away, so it is kept and becomes the new reference.
                    // Point (0.6,0.4,10.1) is then 0.3 away with a height difference of 0, so it
                    // is dropped.
                    if (PosPoint == 0 || CalculateDistance(new Point(p.X, p.Y), new Point(SrcX, SrcY)) >= cjjj || Math.Abs(p.Z - SrcZ) > gccz)
                    {
                        // The index written is the point's position in the source, so a thinned
                        // file shows gaps in its indices.
                        SW.WriteLine(PosPoint.ToString() + ",," + p.X.ToString() + "," + p.Y.ToString() + "," + p.Z.ToString());

                        // Only kept points update the reference, so a run of close points is
                        // measured against the same kept point and cannot creep away from it step
                        // by step.
                        SrcX = p.X;
                        SrcY = p.Y;
                        SrcZ = p.Z;
                        lasWrite.WritePoint(p);
                    }

                    PosPoint++;
                    if (PosPoint % 10000 == 0) Console.WriteLine((PosPoint * 100 / TolPoint).ToString() + "%");

                }
                Console.WriteLine((TolPoint > 0 ? PosPoint * 100 / TolPoint : 100).ToString() + "%");

            }
            catch (LibLAS.LASException e)
            {
                Console.WriteLine("\nLASException! Msg: {0}", e.Message);
            }
            catch (System.SystemException e)
            {
                Console.WriteLine("\nException! Msg: {0}", e.Message);
            }
            catch
            {
                Console.WriteLine("Unknown exception caught");
            }
            finally
            {
                if (SW != null) SW.Close();
                if (lasWrite != null) lasWrite.Dispose();
            }
        }
        //坐标转换
        public static void yhCV(string wktSource,string wktTarget, string SrcLas, string TarLas)
        {
            // Converts each point's X and Y from the system described by wktSource to the one
            // described by wktTarget and writes space-separated "x y z" lines to TarLas plus
            // ".txt"; Z is copied unchanged.
            System.IO.StreamWriter SW = null;
            try
            {
                LibLAS.LASReader lasRead = new LibLAS.LASReader(SrcLas);
                LibLAS.LASPoint p;

                // get and display file reader header
                LibLAS.LASHeader h = lasRead.GetHeader();
                Console.WriteLine(h.SoftwareId);
                Console.WriteLine(string.Format("OffsetX:{0}", h.GetOffsetX()));
                Console.WriteLine(string.Format("OffsetY:{0}", h.GetOffsetY()));
                Console.WriteLine(string.Format("OffsetZ:{0}", h.GetOffsetZ()));


                SW = new System.IO.StreamWriter(TarLas + ".txt", false);
                // traverse the points of the lasreader
                Int64 PosPoint = 0;
                Int64 TolPoint = h.PointRecordsCount;
                double SrcX = 0;
                double SrcY = 0;
                double SrcZ = 0;
                Console.WriteLine("Number of points in file= {0}", h.PointRecordsCount);
                while (lasRead.GetNextPoint())
                {
                    // Get the latest point from the reader
                    p = lasRead.GetPoint();
                    SrcX = p.X;
                    SrcY = p.Y;
                    SrcZ = p.Z;
                    // projCV is called once per point, and each call parses both WKT strings
                    // again.
                    double[] CrdsPoint=projCV(SrcX, SrcY, wktSource, wktTarget);

                    p.X = CrdsPoint[0];
                    p.Y = CrdsPoint[1];
                    SW.WriteLine(CrdsPoint[0].ToString() + " " + CrdsPoint[1].ToString() + " " + p.Z.ToString());


                    PosPoint++;
                    if (PosPoint % 10000 == 0) Console.WriteLine((PosPoint * 100 / TolPoint).ToString() + "%");

                }
                Console.WriteLine((TolPoint > 0 ? PosPoint * 100 / TolPoint : 100).ToString() + "%");
            }
            catch (LibLAS.LASException e)
            {
                Console.WriteLine("\nLASException! Msg: {0}", e.Message);
            }
            catch (System.SystemException e)
            {
                Console.WriteLine("\nException! Msg: {0}", e.Message);
            }
            catch
            {
                Console.WriteLine("Unknown exception caught");
            }
            finally
            {
                if (SW != null) SW.Close();
            }
        }

        //根据wkt因子转换坐标
        private static double[] projCV(double x, double y, string wktSource, string wktTarget)
        {
            // 创建CoordinateSystem对象
            ProjNet.CoordinateSystems.CoordinateSystem sourceCS = ProjNet.IO.CoordinateSystems.CoordinateSystemWktReader.Parse(wktSource) as ProjNet.CoordinateSystems.CoordinateSystem; ;
            // Builds a ProjNet transformation from the two WKT definitions on every call and
            // applies it to the single pair (x, y). The returned array holds the converted X at
            // index 0 and Y at index 1, which is how yhCV reads it.
            ProjNet.CoordinateSystems.CoordinateSystem targetCS = ProjNet.IO.CoordinateSystems.CoordinateSystemWktReader.Parse(wktTarget) as ProjNet.CoordinateSystems.CoordinateSystem; ;

            // 使用源和目标坐标系统创建ICoordinateTransformation对象
            ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation transformation =
                new ProjNet.CoordinateSystems.Transformations.CoordinateTransformationFactory()
                .CreateFromCoordinateSystems(sourceCS, targetCS);

            // 源坐标
            double[] sourceCoord = new double[] { x, y };

            // 转换坐标
            double[] transformedCoord = transformation.MathTransform.Transform(sourceCoord);
            return transformedCoord;
        }


        /// <summary>
        /// A planar point used by the thinning test. Inside yhGetLAS the name Point refers to this
        /// nested class, not to the 3D Point of the clustering code.
        /// </summary>
        public class Point
        {
            public Point(double x, double y)
            {
                X = x;
                Y = y;
            }
            public double X { get; set; } // 二维坐标中的X坐标
            public double Y { get; set; } // 二维坐标中的Y坐标

        }

        // 计算两个二维平面点的欧几里得距离
        public static double CalculateDistance(Point point1, Point point2)
        {
            // Euclidean distance in the XY plane; for example, (0,0) and (3,4) give sqrt(9+16) =
            // 5.
            double term1 = Math.Pow(point2.X - point1.X, 2);
            double term2 = Math.Pow(point2.Y - point1.Y, 2);
            double distance = Math.Sqrt(term1 + term2);
            return distance;
        }



        //点云分类
        public static void yhGetClassification(int Classification, string SrcLas, string TarLas)
        {
            // Copies to TarLas, with the source header, every point whose Classification equals
            // the given code, or every point when the code is negative.
            LibLAS.LASWriter lasWrite = null;
            try
            {
                LibLAS.LASReader lasRead = new LibLAS.LASReader(SrcLas);
                LibLAS.LASPoint p;

                // get and display file reader header
                LibLAS.LASHeader h = lasRead.GetHeader();
                Console.WriteLine(h.SoftwareId);
                Console.WriteLine(string.Format("OffsetX:{0}", h.GetOffsetX()));
                Console.WriteLine(string.Format("OffsetY:{0}", h.GetOffsetY()));
                Console.WriteLine(string.Format("OffsetZ:{0}", h.GetOffsetZ()));

                lasWrite = new LibLAS.LASWriter(TarLas, h, LibLAS.LASReadWriteMode.Write);

                // traverse the points of the lasreader
                Int64 PosPoint = 0;
                Int64 TolPoint = h.PointRecordsCount;
                Console.WriteLine("Number of points in file= {0}", h.PointRecordsCount);
                while (lasRead.GetNextPoint())
                {
                    // Get the latest point from the reader
                    p = lasRead.GetPoint();
                    // The counter moves before the test, so it counts points read rather than
                    // points written, and progress reflects the whole input.
                    PosPoint++;
                    // Example: code 2 copies only points of class 2, and code -1 copies all
                    // points.
                    if ((p.Classification == Classification) || (Classification < 0)) lasWrite.WritePoint(p);
                    if (PosPoint % 10000 == 0) Console.WriteLine((PosPoint * 100 / TolPoint).ToString() + "%");

                }
                Console.WriteLine((TolPoint > 0 ? PosPoint * 100 / TolPoint : 100).ToString() + "%");
            }
            catch (LibLAS.LASException e)
            {
                Console.WriteLine("\nLASException! Msg: {0}", e.Message);
            }
            catch (System.SystemException e)
            {
                Console.WriteLine("\nException! Msg: {0}", e.Message);
            }
            catch
            {
                Console.WriteLine("Unknown exception caught");
            }
            finally
            {
                if (lasWrite != null) lasWrite.Dispose();
            }
        }


    }
}
