/*
 * Computes the bounding box of a list of points, where each point is a double array with x at
 * index 0 and y at index 1.
 */
using System.Collections;

namespace GIS.ALRIREN.QUANERO.SHP.Util
{
    public class BorderUtil
    {

        public static double[] GetBorder(ArrayList points)
        {
            var dblBorder = new double[4];

            // With an empty list these starting values are returned unchanged as the box.
            double minX = 9.9E+307, minY = 9.9E+307;
            double maxX = -100000000000, maxY = -100000000000;

            foreach (var item in points)
            {
                var value = item as double[];
                var x = value[0];
                var y = value[1];

                if (maxX < x)
                {
                    maxX = x;
                }

                if (maxY < y)
                {
                    maxY = y;
                }

                if (minY > y)
                {
                    minY = y;
                }

                if (minX > x)
                {
                    minX = x;
                }

            }

            // The order is minX, minY, maxX, maxY; e.g. points (1,5) and (3,2) give [1, 2, 3, 5].
            dblBorder[0] = minX;
            dblBorder[1] = minY;
            dblBorder[2] = maxX;
            dblBorder[3] = maxY;

            return dblBorder;
        }

    }
}
