/*
 * Static init and deinit entry points each pass the Speedtree5 engine plugin object from Module1
 * to one static call.
 */
namespace Speedtree5Managed
{
	public class ManagedModule
	{
		static public unsafe void InitManagedModule()
		{
			Speedtree5Managed.Module1.go(Speedtree5Managed.Module1.GetEnginePlugin_Speedtree5EnginePlugin());
		}

		static public unsafe void DeInitManagedModule()
		{
			Speedtree5Managed.Module1.gn(Speedtree5Managed.Module1.GetEnginePlugin_Speedtree5EnginePlugin());
		}
	}
}
