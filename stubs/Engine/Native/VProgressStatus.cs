// Stand-in for the native engine: VProgressStatus, the progress of a long engine call (percentage and abort request).
public class VProgressStatus
{
    private float m_fPercentage;
    private bool m_bAbortRequested;

    /// <summary>Stores the progress in percent that GetPercentageStatus reads back.</summary>
    public void SetProgress(float fPercentage)
    {
        m_fPercentage = fPercentage;
    }

    public float GetPercentageStatus()
    {
        return m_fPercentage;
    }

    public void RequestAbort()
    {
        m_bAbortRequested = true;
    }

    public bool AbortIsRequested()
    {
        return m_bAbortRequested;
    }
}
