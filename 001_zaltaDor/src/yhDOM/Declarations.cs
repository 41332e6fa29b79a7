namespace yhDOM
{
    public class LAS2Tile { }
    public class DOM2Tile { }
}
