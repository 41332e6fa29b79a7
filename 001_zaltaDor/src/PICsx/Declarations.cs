namespace PICsx
{
    public class zpscForm { }
}
