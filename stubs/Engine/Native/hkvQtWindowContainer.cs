// Stand-in for the native engine: hkvQtWindowContainer, a native widget placed into a window of the application.
using System;

public unsafe struct hkvQtWindowContainer
{
    public HWND__* m_hParent;
    /// <summary>GCHandle of the stand-in's widget; zero once the container is destroyed.</summary>
    public IntPtr m_hWidget;
    public int m_iWidth;
    public int m_iHeight;
}
