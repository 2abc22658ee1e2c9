using System.Collections.Generic;

using CSharpFramework;
using PhysXManaged;

using PhysXEditorPlugin.Tests;
using PhysXEditorPlugin.Shapes;


namespace PhysXEditorPlugin
{
  public class EditorPlugin : IEditorPluginModule
  {
#region Constructor

    // only assign metadata here - don't do any other stuff. Constructor order is not well-defined.
    public EditorPlugin()
    {
      _version = 0;
      // Metadata only; setup runs in InitPluginModule because the order in which plugin
      // constructors run is not fixed.
      _name = "PhysXEditorPlugin";
    }

    public static EditorPluginInfo EDITOR_PLUGIN_INFO = new EditorPluginInfo();
    #endregion

    #region EditorPlugin overrides
    IShapeCreatorPlugin[] creators;

    // Init code
    public override bool InitPluginModule()
    {
      // Shapes from this plugin report EDITOR_PLUGIN_INFO, which declares the native plugin they
      // depend on.
      EDITOR_PLUGIN_INFO.NativePluginNames = new string[] { "vPhysX" };

      // any general init API calls here...for now just call the DLL init code to initialize PhysX subsystem
      ManagedModule.InitManagedModule();

      // Initalize Shape Creators
      creators = new IShapeCreatorPlugin[] {
        new PhysXJointAnchorShapeCreator(),
        new PhysXJointBaseShapeCreator(),
      };

      // The same creator instances are kept in the field so DeInitPluginModule can remove exactly
      // these objects.
      foreach (IShapeCreatorPlugin c in creators)
        EditorManager.ShapeCreatorPlugins.Add(c);
      
      // Add PhysX Tests NUnit Test Suite
      NUnit.Core.TestSuite testSuite = new NUnit.Core.TestSuite("PhysX Plugin Tests");
      testSuite.Add(new NUnit.Core.TestFixture(typeof(JointShapeTest)));
      TestManager.TestSuites.Add( testSuite );
      return true;
    }

    // DeInit code
    public override bool DeInitPluginModule()
    {
      // The managed module is shut down before the creators are removed, which is the reverse of
      // the setup order.
      ManagedModule.DeInitManagedModule();

      foreach (IShapeCreatorPlugin c in creators)
        EditorManager.ShapeCreatorPlugins.Remove(c);
      return true;
    }
    #endregion
  };
}
