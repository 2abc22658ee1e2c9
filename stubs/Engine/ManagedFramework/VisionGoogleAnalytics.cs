// Stand-in for the native engine: the analytics hooks of VisionGoogleAnalytics (010); the analytics service is not reached.
namespace ManagedFramework
{
  public unsafe partial class VisionGoogleAnalytics
  {
    private static void VManagedHooks_GoogleAnalytics_DeInitialize()
    {
    }

    private static void VManagedHooks_GoogleAnalytics_RecordView(sbyte* szViewName)
    {
    }

    private static void VManagedHooks_GoogleAnalytics_RecordEvent(sbyte* szCategory, sbyte* szAction, sbyte* szLabel, int iValue)
    {
    }

    private static void VManagedHooks_GoogleAnalytics_SendInitialization()
    {
    }
  }
}
