/*
 * Groups a survey's traverse sections with its position, elevation, closure and accuracy figures
 * as public fields that callers read and assign directly.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Surveying {

    class SurveyData {
        public object Tag;
public List<Traverse.TraverseSection> Sections;
public double Northing;
public double Easting;
public double Elevation;
public double ClosureError;

public double TotalLength;

public double Precision;

public double Scale;

public double Tolerance;

[MethodImpl(MethodImplOptions.NoInlining)]
public SurveyData(string source) { }
}
}
