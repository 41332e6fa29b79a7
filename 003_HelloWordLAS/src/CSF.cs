/*
 * Clusters 3D points by density. Run first gives each point a list of every point within
 * densityThreshold and marks it core when that list reaches minPoints, then starts a cluster from
 * each core point that has no label yet. ExpandCluster labels the neighbours of every core point
 * it reaches, and it carries on only through neighbours that are core themselves; other points it
 * reaches get the label but are not expanded. The points in the caller's list hold all the shared
 * state: Neighbors, IsCorePoint and ClusterId are filled in place.
 */
using System;

using System.Collections.Generic;

namespace HelloWordLAS
{
    public class Point
    {
        public double X { get; set; } // 三维坐标中的X坐标
        public double Y { get; set; } // 三维坐标中的Y坐标
        public double Z { get; set; } // 三维坐标中的Z坐标

        public bool IsCorePoint { get; set; }
        public bool IsNoise { get; set; }
        public int ClusterId { get; set; }
        /// <summary>
        /// Filled by CalculateLocalDensity. It includes the point itself, since its distance to
        /// itself is 0 and passes the test whenever densityThreshold is not negative.
        /// </summary>
        public List<Point> Neighbors { get; set; }

        public Point(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
            IsCorePoint = false;
            IsNoise = false;
            // -1 means not yet in any cluster, and ExpandCluster labels only points still at -1.
            ClusterId = -1;
            Neighbors = new List<Point>();
        }
    }



    public class CSFAlgorithm
    {
        private List<Point> points;
        /// <summary>
        /// A radius in the points' own units, compared with the straight 3D distance.
        /// </summary>
        private double densityThreshold;
        private int minPoints;

        public CSFAlgorithm(double densityThreshold, int minPoints)
        {
            this.densityThreshold = densityThreshold;
            this.minPoints = minPoints;
        }

        /// <summary>
        /// Every neighbour list must be complete before clustering starts, so the two passes cannot
        /// be merged. The first pass compares every pair, so it costs n squared distance
        /// computations.
        /// </summary>
        public void Run(List<Point> inputPoints)
        {
            points = inputPoints;

            // 计算每个点的局部密度值
            for (int i = 0; i < points.Count; i++)
            {
                Point point = points[i];
                CalculateLocalDensity(point);
            }

            // 执行聚类
            for (int i = 0; i < points.Count; i++)
            {
                Point point = points[i];
                if (point.IsCorePoint && point.ClusterId == -1)
                {
                    // The cluster id is the core point's index, so ids are not consecutive. A core
                    // point already reached from an earlier cluster keeps that cluster.
                    ExpandCluster(point, i);
                }
            }
        }

        private void CalculateLocalDensity(Point point)
        {
            foreach (Point neighbor in points)
            {
                if (CalculateDistance(point, neighbor) <= densityThreshold)
                {
                    point.Neighbors.Add(neighbor);
                }
            }

            // Example: with minPoints 3, a point with two other points in range counts 3 with
            // itself and becomes core.
            if (point.Neighbors.Count >= minPoints)
            {
                point.IsCorePoint = true;
            }
        }

        /// <summary>
        /// Core points reached are kept on a stack of their own and expanded in turn, so a large
        /// cluster does not deepen the call stack.
        /// </summary>
        private void ExpandCluster(Point point, int clusterId)
        {
            point.ClusterId = clusterId;
            Stack<Point> pending = new Stack<Point>();
            pending.Push(point);

            while (pending.Count > 0)
            {
                foreach (Point neighbor in pending.Pop().Neighbors)
                {
                    if (!neighbor.IsNoise && neighbor.ClusterId == -1)
                    {
                        neighbor.ClusterId = clusterId;
                        if (neighbor.IsCorePoint)
                        {
                            pending.Push(neighbor);
                        }
                    }
                }
            }
        }

        private double CalculateDistance(Point p1, Point p2)
        {
            double dx = p1.X - p2.X;
            double dy = p1.Y - p2.Y;
            double dz = p1.Z - p2.Z;

            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }


    }
}
