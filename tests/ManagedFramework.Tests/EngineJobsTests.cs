/*
 * Tests drive managed editor classes against native structs allocated through EngineStandIn, then
 * read the raw fields of those structs through pointers to check what each managed call wrote.
 * Several tests assign EditorManager.EngineManager and call InitEngine or DeInitEngine, so this
 * static editor state is shared across tests; the view test clears ActiveView before it ends.
 */
using System;
using System.Runtime.InteropServices;
using CSharpFramework;
using CSharpFramework.Math;
using CSharpFramework.Scene;
using CSharpFramework.Shapes;
using ManagedFramework;
using NUnit.Framework;

namespace ManagedFramework.Tests
{
  /// <summary>The jobs that run through the engine stand-in: view, gizmo, engine-backed shapes, visibility, logs, resources.</summary>
  [TestFixture]
  public unsafe class EngineJobsTests
  {
    class TestInstance : IEngineInstanceObject3D
    {
      public VisObject3D_cl* m_pObject;

      public override void* GetObject3D()
      {
        return m_pObject;
      }
    }

    static TestInstance NewInstance()
    {
      return new TestInstance { m_pObject = (VisObject3D_cl*)EngineStandIn.Alloc(256) };
    }

    [Test]
    public void View_IsCreatedThroughTheEngineManager_AndRotatesAndRendersItsCamera()
    {
      VisionEngineManager manager = new VisionEngineManager();
      EditorManager.EngineManager = manager;
      using (VisionView view = new VisionView())
      {
        EditorManager.ActiveView = view;
        Assert.AreSame(manager, view.EngineManager);
        Assert.IsInstanceOf<VisionGizmo>(view.Gizmo);

        // Before InitEngine no frame is rendered, so the view stays dirty.
        view.UpdateView(true);
        Assert.IsTrue(view.Dirty, "no frame before the engine runs");

        // The camera exists only while the engine is initialized; DeInitEngine sets it back to
        // null.
        Assert.IsTrue(manager.InitEngine());
        Assert.IsTrue(view.m_pCamera != null);
        // Rotations add per axis: (10, 5, 0) plus (2, 0, 1) gives (12, 5, 1), and the cached
        // perspective orientation follows the camera angles.
        view.RotateCamera(10.0f, 5.0f, 0.0f);
        view.RotateCamera(2.0f, 0.0f, 1.0f);
        Assert.AreEqual(new Vector3F(12.0f, 5.0f, 1.0f), view.CameraAngles);
        Assert.AreEqual(new Vector3F(12.0f, 5.0f, 1.0f), view.m_cachedPerspectiveOrientation);

        view.UpdateView(true);
        Assert.IsFalse(view.Dirty);
        manager.DeInitEngine();
        Assert.IsTrue(view.m_pCamera == null);
        EditorManager.ActiveView = null;
      }
    }

    [Test]
    public void Gizmo_DragModeCreatesTheEntity_OriginMovesIt_AndMakeLocalProjects()
    {
      VisionGizmo gizmo = new VisionGizmo();
      gizmo.Visible = true;
      ShapeDragMode changedTo = ShapeDragMode.DRAG_NONE;
      gizmo.GizmoChanged += (s, e) => changedTo = e.DragMode;

      // Setting DragMode raises GizmoChanged with the new mode and leaves a visible native entity
      // behind.
      gizmo.DragMode = ShapeDragMode.MOVE;
      Assert.AreEqual(ShapeDragMode.MOVE, changedTo);
      VisObject3D_cl* pEntity = (VisObject3D_cl*)gizmo.GetEntity();
      Assert.IsTrue(pEntity != null);
      Assert.AreEqual(1, pEntity->m_bVisible);

      // SetOrigin writes straight into the entity's position, so y reads back as 2.
      gizmo.SetOrigin(1.0f, 2.0f, 3.0f);
      Assert.AreEqual(2.0f, pEntity->m_vPosition.y);

      hkvVec3 delta = new hkvVec3(1.0f, 2.0f, 0.0f), axisX = new hkvVec3(1, 0, 0), axisY = new hkvVec3(0, 1, 0);
      // With delta (1, 2, 0), axes X and Y and slots 0 and 2, the result is (1, 0, 2): the X part
      // lands in slot 0, the Y part in slot 2, and slot 1 is zero.
      VisionGizmo.MakeLocal(&delta, &axisX, &axisY, 0, 2);
      Assert.AreEqual(new hkvVec3(1.0f, 0.0f, 2.0f), delta);
      gizmo.Dispose();
      Assert.IsTrue(gizmo.GetEntity() == null);
    }

    [Test]
    public void EngineInstance_ParentsIdsComponentsAndVisibility()
    {
      TestInstance child = NewInstance(), parent = NewInstance();
      // Attaching sets the native parent pointer to the parent's object, and detaching clears it.
      child.OnAttachToParent(parent);
      Assert.IsTrue(child.m_pObject->m_pParent == parent.m_pObject);
      child.OnDetachFromParent();
      Assert.IsTrue(child.m_pObject->m_pParent == null);

      // The unsigned 64-bit id is stored unchanged in the signed native field.
      child.SetUniqueID(0x1234567890UL);
      Assert.AreEqual(0x1234567890L, child.m_pObject->m_base.m_iUniqueID);

      // Each RecomputeVisibility call increments the native update counter once.
      child.RecomputeVisibility();
      Assert.AreEqual(1, child.m_pObject->m_iVisibilityUpdates);

      ShapeComponent component = new ShapeComponent("VisTriggerSourceComponent_cl");
      string error = null;
      Assert.IsTrue(child.SupportsComponents);
      Assert.IsTrue(child.CanAttachComponent(component, ref error));
      child.OnAttachComponent(component);
      Assert.AreEqual(1, child.m_pObject->m_base.m_Components.Count());
      // An already attached component cannot be attached again, and CanAttachComponent fills in a
      // non-empty error.
      Assert.IsFalse(child.CanAttachComponent(component, ref error));
      Assert.IsNotEmpty(error);
      child.OnRemoveComponent(component);
      Assert.AreEqual(0, child.m_pObject->m_base.m_Components.Count());

      // Without a native object an instance supports no components and refuses any attach.
      TestInstance none = new TestInstance();
      Assert.IsFalse(none.SupportsComponents);
      Assert.IsFalse(none.CanAttachComponent(component, ref error));
    }

    [Test]
    public void TriggerLinks_KeepMatchingLinks_AddNewOnes_AndRemoveStaleOnes()
    {
      TestInstance instance = NewInstance();
      Shape3D owner = new Shape3D("owner");
      ShapeComponent source = new ShapeComponent("VisTriggerSourceComponent_cl");
      ShapeComponent target = new ShapeComponent("VisTriggerTargetComponent_cl");
      instance.OnAttachComponent(source);
      instance.OnAttachComponent(target);
      IVObjectComponent* pSource = (IVObjectComponent*)source.NativePtr;
      // The native source gets the name OnOpen so the link with that name and the component's id
      // counts as matching.
      pSource->m_ComponentName.m_pString = (sbyte*)Marshal.StringToHGlobalAnsi("OnOpen");

      LinkCollection sources = new LinkCollection(), targets = new LinkCollection(), biDir = new LinkCollection();
      LinkSourceTriggerComponent stale = new LinkSourceTriggerComponent(owner, "Gone", "-1");
      LinkSourceTriggerComponent kept = new LinkSourceTriggerComponent(owner, "OnOpen", pSource->m_iComponentID.ToString());
      LinkTarget other = new LinkTarget(owner, "Other", "x");
      sources.Add(stale);
      sources.Add(kept);
      sources.Add(other);
      biDir.Add(new LinkTargetTriggerComponent(owner, "Bi", "y"));

      // GetNativeLinks keeps matching trigger source links and non-trigger links in order, drops
      // the stale one, adds one target link per native target component with its id as the string
      // id, and empties the bidirectional list.
      instance.GetNativeLinks(owner, sources, targets, biDir);

      CollectionAssert.AreEqual(new ShapeLink[] { kept, other }, sources);
      Assert.AreEqual(1, targets.Count);
      Assert.IsInstanceOf<LinkTargetTriggerComponent>(targets[0]);
      Assert.AreEqual(((IVObjectComponent*)target.NativePtr)->m_iComponentID.ToString(), targets[0].PrimaryStringId);
      Assert.AreEqual(0, biDir.Count);
    }

    [Test]
    public void VisibilityBuilder_BuildsOneNativeZonePerShape_OrCompleteVisibilityWhenOff()
    {
      EditorManager.EngineManager = new VisionEngineManager();
      EditorManager.EngineManager.InitEngine();
      IScene scene = new IScene();
      VisibilityZoneShape zoneA = new VisibilityZoneShape("A"), zoneB = new VisibilityZoneShape("B");
      zoneA.SetParent(scene.ActiveLayer.Root);
      zoneB.SetParent(scene.ActiveLayer.Root);
      IVisSceneManager_cl* pManager = IVisSceneManager_cl.GetGlobalManager();

      using (VisionVisibilityBuilder builder = new VisionVisibilityBuilder())
      {
        // Reset collects the zone shapes of the scene, and ApplyToEngine creates one native zone
        // per shape, gives each shape its own pointer and marks the scene manager finished.
        Assert.IsTrue(builder.Reset(scene));
        Assert.IsTrue(builder.ApplyToEngine());
        Assert.AreEqual(2, pManager->m_iZoneCount);
        Assert.AreEqual(1, pManager->m_bFinished);
        Assert.AreNotEqual(IntPtr.Zero, zoneA.NativeZonePointer);
        Assert.AreNotEqual(zoneA.NativeZonePointer, zoneB.NativeZonePointer);

        // With UseInEngine off, applying removes every native zone and clears the shapes'
        // pointers.
        builder.UseInEngine = false;
        Assert.IsTrue(builder.ApplyToEngine());
        Assert.AreEqual(0, pManager->m_iZoneCount);
        Assert.AreEqual(IntPtr.Zero, zoneA.NativeZonePointer);
      }
      EditorManager.EngineManager.DeInitEngine();
      // After DeInitEngine there is no engine, so ApplyToEngine returns false.
      using (VisionVisibilityBuilder builder = new VisionVisibilityBuilder())
        Assert.IsFalse(builder.ApplyToEngine(), "no engine");
    }

    [Test]
    public void ShaderLog_IsCopiedAndCleared()
    {
      LogPassThrough* pLog = EngineStandIn.New<LogPassThrough>();
      pLog->m_Messages.Add("first");
      pLog->m_Messages.Add("second");
      System.Collections.ArrayList lines = new System.Collections.ArrayList();
      // SyncLog copies the native messages in order and then empties the native list.
      ShaderFunctions.SyncLog(pLog, lines);
      CollectionAssert.AreEqual(new[] { "first", "second" }, lines);
      Assert.AreEqual(0, pLog->m_Messages.m_iCount);
    }

    [Test]
    public void ResourceInfo_TakesNameManagerAndSizes()
    {
      // A null resource gives null; without a resource manager the asset type is null, and with
      // one it is "ResourceManager | " followed by the manager's name.
      Assert.IsNull(VisionAssetManager.GetResourceInfo(null));
      VManagedResource* pRes = EngineStandIn.New<VManagedResource>();
      pRes->FileName.m_pString = (sbyte*)Marshal.StringToHGlobalAnsi("Textures\\a.dds");
      pRes->m_iSysMemSize = 10;
      pRes->m_iGPUMemSize = 20;
      Assert.IsNull(VisionAssetManager.GetResourceInfo(pRes).AssetType);

      pRes->pResourceManager = EngineStandIn.New<VResourceManager>();
      pRes->pResourceManager->m_szManagerName.m_pString = (sbyte*)Marshal.StringToHGlobalAnsi("Textures");
      CSharpFramework.AssetManagement.AssetInfo info = VisionAssetManager.GetResourceInfo(pRes);
      Assert.AreEqual("Textures\\a.dds", info.FileName);
      Assert.AreEqual("ResourceManager | Textures", info.AssetType);
      Assert.AreEqual(10, info.ResourceSysMemSize);
      Assert.AreEqual(20, info.ResourceGPUMemSize);
    }

    [Test]
    public void MaterialSet_FindsTheMaterialOfTheSurfaceByIndex()
    {
      VBaseMesh* pMesh = EngineStandIn.New<VBaseMesh>();
      VisionBaseMeshMaterialProvider owner = new VisionBaseMeshMaterialProvider(pMesh);
      Assert.AreEqual("Meshes", owner.CategoryName);

      // Surfaces match materials by index: with two materials and three surfaces, surface 1 gives
      // m1 and surface 2 gives nothing.
      CustomMaterialSetProvider set = new CustomMaterialSetProvider(owner, "Variant");
      set.MaterialList.Add(new Material(set, "m0"));
      set.MaterialList.Add(new Material(set, "m1"));
      VisSurfaceTextureSet_cl* pSet = EngineStandIn.New<VisSurfaceTextureSet_cl>();
      pSet->m_iRefCount = 1;
      pSet->m_iSurfaceCount = 3;
      pSet->m_ppSurfaces = (VisSurface_cl**)EngineStandIn.Alloc(3 * sizeof(void*));
      for (int i = 0; i < 3; i++)
        pSet->m_ppSurfaces[i] = EngineStandIn.New<VisSurface_cl>();
      set.m_pTextureSet = pSet;

      Assert.AreEqual("m1", set.FindMaterialByNativePtr((IntPtr)pSet->m_ppSurfaces[1]).Name);
      Assert.IsNull(set.FindMaterialByNativePtr((IntPtr)pSet->m_ppSurfaces[2]), "only as many surfaces as materials");
      // Dispose releases the texture set, dropping its reference count from 1 to 0.
      set.Dispose();
      Assert.AreEqual(0, pSet->m_iRefCount);
    }

    [Test]
    public void RendererNodes_APostprocessorIsEnabledOnlyWithAnActiveNativeComponent()
    {
      VisionRendererNodeManager nodes = new VisionRendererNodeManager();
      ShapeComponent postprocessor = new ShapeComponent("VPostProcessGlow");
      // A postprocessor is enabled only when it has a native component whose m_bActive is set; no
      // pointer or an inactive component both give false.
      Assert.IsFalse(nodes.GetPostprocessorEnabled(postprocessor));

      VPostProcessingBaseComponent* pComponent = EngineStandIn.New<VPostProcessingBaseComponent>();
      postprocessor.NativePtr = (IntPtr)pComponent;
      Assert.IsFalse(nodes.GetPostprocessorEnabled(postprocessor));
      pComponent->m_bActive = 1;
      Assert.IsTrue(nodes.GetPostprocessorEnabled(postprocessor));
    }
  }
}
