// Stand-in for the native engine: VRCSFileStatus, the revision control status of one file.
public unsafe struct VRCSFileStatus
{
    public int m_iMode;
    public sbyte* m_szOwner;
    public sbyte* m_szWorkspace;

    public static int Mode_get(VRCSFileStatus* pStatus)
    {
        return pStatus->m_iMode;
    }

    public static sbyte* Owner_get(VRCSFileStatus* pStatus)
    {
        return pStatus->m_szOwner;
    }

    public static sbyte* Workspace_get(VRCSFileStatus* pStatus)
    {
        return pStatus->m_szWorkspace;
    }
}
