namespace CoordConvert
{
    /// <summary>
    /// Conversion for the Xian80 datum; adds no members to the base.
    /// </summary>
    public class GSCoordConvertionClass_Xian80 : ProjectionConversion2, IProjectionConversion2
    {
    }
}
