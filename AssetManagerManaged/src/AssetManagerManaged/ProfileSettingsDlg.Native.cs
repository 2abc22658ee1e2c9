using System;

namespace AssetManagerManaged
{
  public partial class ProfileSettingsDlg
  {
    /// <summary>Creates the native profile settings page in the given window; Modifiable says whether it may change the profiles.</summary>
    unsafe private void Init(IntPtr hWndHost)
    {
      m_pProfileSettingsDlg = Module1.CreateProfileSettingsDlg((HWND__*)hWndHost.ToPointer(), m_bModifiable);
    }
  }
}
