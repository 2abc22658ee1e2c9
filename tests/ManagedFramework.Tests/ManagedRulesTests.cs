/*
 * Tests what the managed editor layer computes around engine calls: the command strings a platform
 * manager sends, engine-to-editor type and curve conversion, picking-mask sizing and Lua symbol
 * listing. Each test builds engine structures through unsafe pointers and checks the managed
 * result field by field. Some tests touch static state, such as the sent-command list,
 * EditorManager.ActiveView and the global script manager, so they clear or reset it where it
 * matters.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using CSharpFramework;
using CSharpFramework.BaseTypes;
using CSharpFramework.Math;
using CSharpFramework.Scene;
using ManagedFramework;
using NUnit.Framework;

namespace ManagedFramework.Tests
{
  /// <summary>The rules 010 computes in managed code: platform commands, type and curve conversions, overview zoom, script symbols.</summary>
  [TestFixture]
  public unsafe class ManagedRulesTests
  {
    /// <summary>
    /// Returns a pointer to an ANSI copy of the string in unmanaged memory, which is the form the
    /// Lua field-name arguments below take.
    /// </summary>
    static sbyte* Ansi(string s)
    {
      return (sbyte*)Marshal.StringToHGlobalAnsi(s);
    }

    [Test]
    public void Platform_BuildsItsCommands_AndRestartsOnlyALoadedScene()
    {
      // The command list is static and shared by all platform instances, so it is cleared first to
      // keep the exact comparison at the end free of other tests' commands.
      vPlatformStubBase.SentCommands.Clear();
      VisionPlatformManager platform = new VisionPlatformManager();
      Assert.IsFalse(platform.IsInitialized());
      // With no scene loaded, restart reports false and sends nothing, as the empty list confirms.
      Assert.IsFalse(platform.CanRestart());
      Assert.IsFalse(platform.RestartCurrentScene());
      CollectionAssert.IsEmpty(vPlatformStubBase.SentCommands);

      Assert.IsTrue(platform.LoadScene("C:\\My Scenes", "Crossing"));
      Assert.IsTrue(platform.IsInitialized());
      Assert.IsTrue(platform.SetEditorMode(EditorManager.Mode.Simulate));
      Assert.IsTrue(platform.SetSharedDirectory("D:\\common"));
      Assert.IsTrue(platform.AddSharedDirectory("E:\\more"));
      Assert.IsTrue(platform.CanRestart());

      // Restart takes the camera from the active view, so a view is set for that one call and
      // removed afterwards.
      EditorManager.ActiveView = new VisionViewBase { CameraPosition = new Vector3F(1.5f, 2, 3), CameraAngles = new Vector3F(90, 0, 0) };
      Assert.IsTrue(platform.RestartCurrentScene());
      EditorManager.ActiveView = null;

      // Restart resends the stored LaunchScene and then the camera as position followed by angles.
      // The folder containing a space is quoted while the shared directories are not, and Simulate
      // is sent as mode 1.
      CollectionAssert.AreEqual(new[] {
        "LaunchScene \"C:\\My Scenes\" Crossing",
        "SetEditorMode 1",
        "SetCommonDir D:\\common",
        "AddCommonDir E:\\more",
        "LaunchScene \"C:\\My Scenes\" Crossing",
        "SetCamera 1.5 2 3 90 0 0" }, vPlatformStubBase.SentCommands);
    }

    [Test]
    public void Platform_MessageCallback_RaisesRemoteMessageSent()
    {
      VisionPlatformManager platform = new VisionPlatformManager();
      List<string> received = new List<string>();
      platform.RemoteMessageSent += (s, message) => received.Add(message);
      Assert.IsTrue(platform.RegisterMessageCallback());
      // The message is delivered through the most recently created connection.
      List<IntPtr> connections = vPlatformStubBase.Connections;
      ((vPlatformStubBase*)connections[connections.Count - 1])->ReceiveMessage("scene loaded");
      CollectionAssert.AreEqual(new[] { "scene loaded" }, received);
    }

    [Test]
    public void ConvertValueType_ColorHintWins_TexturesAreFileNames_UnknownIsNull()
    {
      Assert.AreEqual(typeof(Color4F), ConversionUtils.ConvertValueType(VValueType_e.VSP_FLOAT, VDisplayHintFlags_e.VDP_DISPHINT_COLOR_RGBA));
      Assert.AreEqual(typeof(float), ConversionUtils.ConvertValueType(VValueType_e.VSP_FLOAT, VDisplayHintFlags_e.VDP_DISPHINT_NONE));
      Assert.AreEqual(typeof(string), ConversionUtils.ConvertValueType(VValueType_e.VSP_TEXTURE_CUBE, VDisplayHintFlags_e.VDP_DISPHINT_NONE));
      Assert.AreEqual(typeof(Vector3F), ConversionUtils.ConvertType(VulpType_e.VULPTYPE_VECTOR_3F, VDisplayHintFlags_e.VDP_DISPHINT_NONE));
      Assert.AreEqual(typeof(Color4F), ConversionUtils.ConvertType(VulpType_e.VULPTYPE_VECTOR_3F, VDisplayHintFlags_e.VDP_DISPHINT_COLOR_RGBA));
      // A colour hint turns both a float and a 3-float vector into Color4F, but an integer keeps
      // its type.
      Assert.AreEqual(typeof(int), ConversionUtils.ConvertType(VulpType_e.VULPTYPE_SIGNED_INT32, VDisplayHintFlags_e.VDP_DISPHINT_COLOR_RGBA), "only 3-float vectors take the colour hint");
      Assert.AreEqual(typeof(ShaderEffectConfig), ConversionUtils.ConvertType(VulpType_e.VULPTYPE_EFFECT, VDisplayHintFlags_e.VDP_DISPHINT_NONE));
    }

    [Test]
    public void Curves_ScaleYIntoTheRange_TangentsWithoutOffset_AndBack()
    {
      CurvePoint p = new CurvePoint();
      p.Position = new Vector2F(0.25f, 0.5f);
      p.TangentIn = new Vector2F(0.1f, 0.5f);
      p.TangentOut = new Vector2F(0.2f, -0.25f);
      VCurvePoint2D q;
      // The position's y of 0.5 maps into [2, 6] as 2 + 0.5 * (6 - 2) = 4, and x stays 0.25.
      // Tangents get no offset and are only scaled: 0.5 * 4 = 2 and -0.25 * 4 = -1.
      ConversionUtils.CurvePointToVCurvePoint2D(p, &q, 2.0f, 6.0f);
      Assert.AreEqual(0.25f, q.m_Position.x);
      Assert.AreEqual(4.0f, q.m_Position.y);
      Assert.AreEqual(2.0f, q.m_TangentIn.y);
      Assert.AreEqual(-1.0f, q.m_TangentOut.y);

      CurvePoint back = new CurvePoint();
      // The reverse undoes both steps: (4 - 2) / 4 = 0.5 for the position, and 2 / 4 and -1 / 4
      // for the tangents.
      ConversionUtils.VCurvePoint2DToCurvePoint(back, &q, 2.0f, 6.0f);
      Assert.AreEqual(0.5f, back.Position.Y);
      Assert.AreEqual(0.5f, back.TangentIn.Y);
      Assert.AreEqual(-0.25f, back.TangentOut.Y);
    }

    [Test]
    public void ColorCurves_AreCopiedPerChannelAndIndex()
    {
      VColorCurve* pCurve = EngineStandIn.New<VColorCurve>();
      // Only green gets points, so the test can tell that channels are not mixed: red must stay
      // empty and green keeps its y at the same index.
      pCurve->m_GreenCurve.m_Points.SetLength(2);
      pCurve->m_GreenCurve.m_Points.GetAt(1)->m_Position.y = 0.75f;
      CurveDefinition def = new CurveDefinition();
      ConversionUtils.VColorCurveToColorCurves(def, pCurve);
      Assert.AreEqual(0, def.Curves.ColorCurveR.Points.Count);
      Assert.AreEqual(2, def.Curves.ColorCurveG.Points.Count);
      Assert.AreEqual(0.75f, def.Curves.ColorCurveG.Points[1].Position.Y);
    }

    [Test]
    public void ShaderEffect_FlagsAndConfigRoundTrip()
    {
      ShaderEffectConfig config = new ShaderEffectConfig((ISceneObject)null);
      Assert.IsTrue(ConversionUtils.GetShaderEffect(config, true, true) == null, "no effect");

      config.EffectLibrary = "Shaders\\Water.ShaderLib";
      config.EffectName = "Waves";
      config.ParseParameterString("Speed=2;Tint=0,0,1;");
      VCompiledEffect* pFX = ConversionUtils.GetShaderEffect(config, true, true);
      // With both flags true, m_iFlags is 3; with only the first true, it is 1.
      Assert.AreEqual(3, pFX->m_iFlags);
      Assert.AreEqual(1, ConversionUtils.GetShaderEffect(config, true, false)->m_iFlags);

      // Library, effect name and every parameter are read back from the compiled effect alone, and
      // a null effect gives a null config.
      ShaderEffectConfig read = ConversionUtils.GetShaderEffectConfig(null, null, pFX);
      Assert.AreEqual("Shaders\\Water.ShaderLib", read._libFilename);
      Assert.AreEqual("Waves", read._effectName);
      Assert.AreEqual("0,0,1", read.Parameters["Tint"]);
      Assert.IsNull(ConversionUtils.GetShaderEffectConfig(null, null, null));
    }

    [Test]
    public void PickingHelper_HalvesLargeTextures_OrClipsAWindowInPixelMode()
    {
      EnginePickingHelper helper = new EnginePickingHelper();
      helper.m_pMask = EngineStandIn.New<VisScreenMask_cl>();
      helper.m_fTexSizeX = 300.0f;
      helper.m_fTexSizeY = 200.0f;
      helper.Helper_SetVisibleRect(0, 0, 1, 1);
      Assert.AreEqual(300.0f, helper.m_pMask->m_fSizeX);
      Assert.AreEqual(1.0f, helper.m_fZoomX);

      helper.m_fTexSizeX = 2000.0f;
      helper.m_fTexSizeY = 1000.0f;
      // A 2000 x 1000 texture gets a 500 x 250 mask, a quarter on each side, which the zoom of
      // 0.25 reports, whereas 300 x 200 fitted at zoom 1.
      helper.Helper_SetVisibleRect(0, 0, 1, 1);
      Assert.AreEqual(500.0f, helper.m_pMask->m_fSizeX);
      Assert.AreEqual(250.0f, helper.m_pMask->m_fSizeY);
      Assert.AreEqual(0.25f, helper.m_fZoomX);

      // In pixel mode at zoom 2, the 512-pixel mask shows 512 / 2 = 256 texels. The expected
      // offset 872 and U1 1128 span those texels around texel 1000, the middle of the 2000-wide
      // texture.
      helper.SetUsePixelSize(true);
      helper.SetZoom(2.0f);
      helper.Helper_SetVisibleRect(0.5f, 0.5f, 0.5f, 0.5f);
      Assert.AreEqual(512.0f, helper.m_pMask->m_fSizeX);
      Assert.AreEqual(2.0f, helper.m_fZoomX);
      Assert.AreEqual(872.0f / 2000.0f, helper.m_fOfsX, 1e-6f);
      Assert.AreEqual(1128.0f, helper.m_pMask->m_fU1);

      // A window at 0 would start below texel 0, so the offset is held at 0.
      helper.Helper_SetVisibleRect(0.0f, 0.0f, 0.0f, 0.0f);
      Assert.AreEqual(0.0f, helper.m_fOfsX, "the window is clamped at the low edge");
      helper.DeInit();
      Assert.IsTrue(helper.m_pMask == null);
    }

    [Test]
    public void Scripts_ListMetatableFunctionsOnceWithoutInternals_AndTypedGlobals()
    {
      lua_State* L = VScriptResourceManager.GlobalManager()->m_pLuaState;
      LuaNative.lua_createtable(L, 0, 0);
      AddFunction(L, "SetPosition");
      AddFunction(L, "__index");
      AddFunction(L, "_private");
      LuaNative.lua_pushnumber(L, 1);
      LuaNative.lua_setfield(L, -2, Ansi("count"));
      // lua_setfield pops the top value into the table at the given index. Each function therefore
      // lands in the new table, and the table then goes into the registry under a class name.
      LuaNative.lua_setfield(L, LuaNative.LUA_REGISTRYINDEX, Ansi("VisObject3D_cl"));
      LuaNative.lua_createtable(L, 0, 0);
      AddFunction(L, "SetPosition");
      LuaNative.lua_setfield(L, LuaNative.LUA_REGISTRYINDEX, Ansi("VisBaseEntity_cl"));
      // A registry entry that is a function rather than a table must be skipped by the scan.
      LuaNative.lua_pushcclosure(L, (IntPtr)1, 0);
      LuaNative.lua_setfield(L, LuaNative.LUA_REGISTRYINDEX, Ansi("loose"));

      SymbolCollection functions = ScriptManager.GetFunctionsFromMetaTables();
      // SetPosition is in both tables but is listed once. __index is dropped, the
      // single-underscore name is kept, and the number field is left out because it is not a
      // function.
      CollectionAssert.AreEqual(new[] { "SetPosition", "_private" }, functions.ConvertAll(s => s.Name));
      Assert.AreEqual(SymbolType.FUNCTION, functions[0].Type);
      // The scan must leave the Lua stack empty, as it found it.
      Assert.AreEqual(0, LuaNative.lua_gettop(L));

      LuaNative.lua_createtable(L, 0, 0);
      LuaNative.lua_setfield(L, LuaNative.LUA_GLOBALSINDEX, Ansi("Game"));
      LuaNative.lua_pushnumber(L, 3);
      LuaNative.lua_setfield(L, LuaNative.LUA_GLOBALSINDEX, Ansi("G_Count"));
      SymbolCollection globals = ScriptManager.GetGlobalSymbols();
      // A table global is reported as TABLE and a number as VARIABLE; no other global may appear.
      CollectionAssert.AreEqual(new[] { new SymbolInfo("Game", SymbolType.TABLE), new SymbolInfo("G_Count", SymbolType.VARIABLE) }, globals);

      ScriptManager.SetThinkInterval(0.25f);
      Assert.AreEqual(0.25f, VScriptResourceManager.GlobalManager()->m_ScriptManager.m_fThinkInterval);
      string file = null;
      Assert.IsFalse(ScriptManager.GetSceneScriptFile(ref file), "no scene script");
    }

    /// <summary>
    /// Stores a C closure with no upvalues under the given name in the table just below it; the
    /// caller must have that table on top of the stack.
    /// </summary>
    static void AddFunction(lua_State* L, string name)
    {
      LuaNative.lua_pushcclosure(L, (IntPtr)1, 0);
      LuaNative.lua_setfield(L, -2, Ansi(name));
    }
  }
}
