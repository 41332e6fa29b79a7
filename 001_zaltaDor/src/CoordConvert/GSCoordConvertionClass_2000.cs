namespace CoordConvert
{
    /// <summary>
    /// Conversion for the 2000 datum; adds no members to the base.
    /// </summary>
    public class GSCoordConvertionClass_2000 : ProjectionConversion2, IProjectionConversion2
    {
    }
}
