namespace yhZC
{
    public class yhZC
    {
        public string key;

        public yhZC(string key)
        {
            this.key = key;
        }
    }
}
