namespace selsaNia
{
    public delegate void MouseMoveH();
    public delegate void MouseLeftckH();
    public delegate void MouseLEFT_DOUBLE_CLICKHH();
    public delegate void MouseRightckH();
    public delegate void KeyDownHandler();
}
