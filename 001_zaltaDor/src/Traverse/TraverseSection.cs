/*
 * Collects 3D points, each carrying two extra values, into a traverse section, then sums
 * straight-line distances between consecutive points to give the section's length and its inverse
 * as a weight.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Traverse {
public class TraverseSection{
public long Index;

public List<Point> listP = new List<Point>();

public double HorizontalTotal;

public double HorizontalWeight;

public double MajorTotal;

public double MajorWeight;

public double FinalTotal;

public double FinalWeight;

[MethodImpl(MethodImplOptions.NoInlining)]
public TraverseSection() { }
[MethodImpl(MethodImplOptions.NoInlining)]
public void addPoint(double x, double y, double z, double th, double czh) { listP.Add(new Point(x, y, z, th, czh)); }
[MethodImpl(MethodImplOptions.NoInlining)]
public double GetMajorTotal() {
MajorTotal = 0;
// Starting at 1 pairs each point with the one before it, so fewer than two points leave the total
// at 0.
for (int i = 1; i < listP.Count; i++) {
double dx = listP[i].X - listP[i - 1].X, dy = listP[i].Y - listP[i - 1].Y, dz = listP[i].Z - listP[i - 1].Z;
// Example: points (0,0,0) and (3,4,12) add 13.
MajorTotal += System.Math.Sqrt(dx * dx + dy * dy + dz * dz);
}
return MajorTotal;
}
/// <summary>
/// Recomputes the total first, so a total of 4 gives 0.25, and a total of 0 gives positive
/// infinity.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
public double GetMajorWeight() { MajorWeight = 1 / GetMajorTotal(); return MajorWeight; }
}

public class Point {
public double X;

public double Y;

public double Z;

public double Th;

public double CZh;

[MethodImpl(MethodImplOptions.NoInlining)]
public Point(double x, double y, double z, double th, double czh) { X = x; Y = y; Z = z; Th = th; CZh = czh; }
}
}
