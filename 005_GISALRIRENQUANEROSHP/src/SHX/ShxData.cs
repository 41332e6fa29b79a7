namespace GIS.ALRIREN.QUANERO.SHP.SHX
{
    public class ShxData
    {
        /// <summary>
        /// Offset and length are counted in 16-bit words, as in the file.
        /// </summary>
        public int Offset; //偏移量，以16bit为单位
        public int ContentLength;//内容长度
    }
}
