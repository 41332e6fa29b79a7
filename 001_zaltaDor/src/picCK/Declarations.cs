namespace picCK
{
    public class PICPick { }
}
