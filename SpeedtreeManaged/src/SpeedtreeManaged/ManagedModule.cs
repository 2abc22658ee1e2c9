using CSharpFramework;
using CSharpFramework.Math;
using CSharpFramework.Sensors;
using CSharpFramework.Scene;
using CSharpFramework.Shapes;
using CSharpFramework.Gizmos;

namespace SpeedtreeManaged
{
	/// <summary>
	/// Registers and unregisters the managed components of the engine plugin
	/// </summary>
	public class ManagedModule
	{
		/// <summary>
		/// this function is called when the dll has been loaded
		/// </summary>
		public unsafe static void InitManagedModule()
		{
			// Called once on load so the engine plug-in registers its managed components before
			// shapes are created.
			Module1.VEnginePlugin_SpeedtreeEnginePlugin_RegisterManagedComponents(
				NativeMethods.GetEnginePlugin_SpeedtreeEnginePlugin());
		}

		/// <summary>
		/// this function is called when the dll will be unloaded
		/// </summary>
		public unsafe static void DeInitManagedModule()
		{
			// Mirrors InitManagedModule on unload; it must run against the same engine plug-in
			// that registered the components.
			Module1.VEnginePlugin_SpeedtreeEnginePlugin_UnregisterManagedComponents(
				NativeMethods.GetEnginePlugin_SpeedtreeEnginePlugin());
		}
	}
}
