namespace ScreenCapturer
{
    public class Form1 { }
}
