/*
 * Static entry points that run the native framework's one-time initialisation and teardown.
 */
using static ManagedFramework.NativeMethods;

namespace ManagedFramework
{
  public class ManagedFramework
  {
    unsafe public static void OneTimeInit()
    {
      ManagedFramework_OneTimeInit();
    }
    unsafe public static void OneTimeDeInit()
    {
      ManagedFramework_OneTimeDeInit();
    }
  }
}
