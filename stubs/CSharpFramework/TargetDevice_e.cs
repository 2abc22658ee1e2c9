// Stand-in for the editor framework: the target platforms an asset profile transforms for.
namespace CSharpFramework
{
  public enum TargetDevice_e
  {
    TARGETDEVICE_DX9 = 0,
    TARGETDEVICE_DX11 = 1,
    TARGETDEVICE_XBOX360 = 2,
    TARGETDEVICE_PS3 = 3,
    TARGETDEVICE_PSP2 = 4,
    TARGETDEVICE_WIIU = 5,
    TARGETDEVICE_IOS = 6,
    TARGETDEVICE_ANDROID = 7
  }
}
