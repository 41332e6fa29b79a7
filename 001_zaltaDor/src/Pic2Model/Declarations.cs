namespace Pic2Model
{
    public class Pic2ModelForm1 { }
}
