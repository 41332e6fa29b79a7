namespace CoordConvert
{
    /// <summary>
    /// Conversion for the Xian84 datum; adds no members to the base.
    /// </summary>
    public class GSCoordConvertionClass_Xian84 : ProjectionConversion2, IProjectionConversion2
    {
    }
}
