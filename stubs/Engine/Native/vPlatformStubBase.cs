// Stand-in for the native engine: the connection to a remote device (vRemote); the device is not reached, the commands sent are recorded.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>What the device calls back with a message.</summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void vPlatformMessageCallback([MarshalAs(UnmanagedType.LPStr)] string message);

[StructLayout(LayoutKind.Sequential)]
public unsafe struct vPlatformStubBase
{
    public int m_iMachineType;
    public IntPtr m_pfnMessageCallback;

    /// <summary>The commands sent to devices, oldest first.</summary>
    public static readonly List<string> SentCommands = new List<string>();

    /// <summary>The connections made, oldest first.</summary>
    public static readonly List<IntPtr> Connections = new List<IntPtr>();

    public static vPlatformStubBase* Connect(int iMachineType)
    {
        vPlatformStubBase* p = EngineStandIn.New<vPlatformStubBase>();
        p->m_iMachineType = iMachineType;
        Connections.Add((IntPtr)p);
        return p;
    }

    public bool SendCommand(sbyte* szCommand)
    {
        SentCommands.Add(new string(szCommand));
        return true;
    }

    public void SetMessageCallback(IntPtr pfnCallback)
    {
        m_pfnMessageCallback = pfnCallback;
    }

    /// <summary>The device sent a message: the installed callback gets it.</summary>
    public void ReceiveMessage(string message)
    {
        if (m_pfnMessageCallback != IntPtr.Zero)
            Marshal.GetDelegateForFunctionPointer(m_pfnMessageCallback, typeof(vPlatformMessageCallback)).DynamicInvoke(message);
    }
}
