namespace yhAttribute
{
    // 工程列表中的一项
    public class leaf
    {
        public string _Name;
    }

    public delegate void delegate_1(int count);
}
