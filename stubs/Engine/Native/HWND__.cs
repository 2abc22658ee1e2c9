// Stand-in for the native engine: HWND__, what a window handle points to (opaque).
public struct HWND__
{
    public int unused;
}
