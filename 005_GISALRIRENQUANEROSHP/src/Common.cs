using System;
using System.IO;

namespace GIS.ALRIREN.QUANERO.SHP
{
    public static class Common
    {
        /// <summary> 读取4个字节并反转（大端序转小端序） </summary>
        public static byte[] ReadSwapRead(BinaryReader reader)
        {
            byte[] bytes = reader.ReadBytes(4);
            Array.Reverse(bytes);
            return bytes;
        }
    }
}
