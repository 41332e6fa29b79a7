/*
 * Byte-order helpers: one packs an int's bytes in reversed order into a 64-bit value, and the
 * other returns a reversed copy of a byte array.
 */
using System;

namespace GIS.ALRIREN.QUANERO.SHP.Util
{
    public static class ByteTransUtil
    {
        public  static UInt64 big2little(int code) {  
        UInt64 b =0;  
        byte[] temp=new byte[8];

        for (int i=0;i<8;i++)
        {
            temp[i] = 0;
            // Takes bytes from the least significant end and shifts earlier ones left, so
            // 0x01020304 becomes 0x0403020100000000.
            long value = ((long)code >> i*8) & 0xFF;
            b <<= 8;
             b =b | (UInt64)(value);
        }
        return  b;
        
        }


        public static Byte[] little2big(byte[] lbt) {
            Byte[] btn;
            btn = new byte[lbt.Length];
            for (int i = 0; i < lbt.Length;i++ )
            {
                btn[i] = (Byte)lbt[lbt.Length-1-i];
            }
            return btn;
        }
    }
}
