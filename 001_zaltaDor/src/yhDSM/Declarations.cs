namespace yhDSM
{
    public class DSM2Tile { }
}
