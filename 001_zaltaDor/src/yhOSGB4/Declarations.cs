namespace yhOSGB4
{
    public class OSGB2Tile { }
}
