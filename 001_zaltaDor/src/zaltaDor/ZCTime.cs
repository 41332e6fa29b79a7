namespace zaltaDor
{
    public static class ZCTime
    {
        // 注册状态，未注册的副本为 false
        public static bool isSQ;

        public static void getNetSQ()
        {
            isSQ = SystemInfo.Computer.isRz();
        }
    }
}
