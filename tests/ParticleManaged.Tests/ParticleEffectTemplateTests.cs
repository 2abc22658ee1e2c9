/*
 * Tests the particle editor's bridge between a native effect file and its managed descriptors. A
 * helper builds a native effect with two emitter groups, and the tests import it, unload it,
 * convert curve points both ways, and run an edit through undo and redo. Undo and redo use the
 * editor's global action stack and a static event, so the last test clears the one and detaches
 * from the other when it ends.
 */
using CSharpFramework;
using CSharpFramework.BaseTypes;
using CSharpFramework.Math;
using NUnit.Framework;
using ParticleEditorFramework.Particle;
using ParticleManaged;

namespace ParticleManaged.Tests
{
  /// <summary>
  /// Import of a native effect into descriptors, its unload, and undo/redo of an effect edit.
  /// </summary>
  [TestFixture]
  public class ParticleEffectTemplateTests
  {
    /// <summary>An effect file with the groups "Fire" (an emitter with every field set) and "Smoke".</summary>
    static unsafe VisParticleEffectFile_cl* CreateEffect()
    {
      VisParticleEffectFile_cl* pFile = VisParticleEffectFile_cl.Create("Fire.xml");
      // Each emitter field gets a distinct value so the import test can tell that every field
      // reaches its own managed counterpart.
      VisParticleEmitter_cl* pEmitter = VisParticleEffectFile_cl.AddEmitterGroup(pFile, "Fire")->m_pEmitter;
      pEmitter->m_eType = 3;
      for (int i = 0; i < 4; i++)
        pEmitter->m_ZoneOption[i] = i + 1;
      pEmitter->m_bEmitFromSurface = true;
      pEmitter->fConeAngle = 45;
      pEmitter->m_fMinConeAngle = 10;
      pEmitter->particlesPerSec.Avg = 100; pEmitter->particlesPerSec.Var = 0.5f;
      pEmitter->fixParticleCount.Avg = 20;
      pEmitter->startupFillPercentage.Avg = 0.25f;
      pEmitter->countCurve.m_Points.SetLength(2);
      // The second curve point is (1, 0.75); the first keeps its default.
      pEmitter->countCurve.m_Points.GetAt(1)->x = 1; pEmitter->countCurve.m_Points.GetAt(1)->y = 0.75f;
      pEmitter->fCountLookupTime = 2;
      pEmitter->m_bRandomOffset = true;
      pEmitter->m_szEmitterMask = VString.FromString("Textures\\Mask.dds");
      VisParticleEffectFile_cl.AddEmitterGroup(pFile, "Smoke");
      return pFile;
    }

    [Test]
    public unsafe void ImportCopiesGroupsAndEmitters()
    {
      ParticleEffectTemplate fx = new ParticleEffectTemplate();
      fx.m_pFX = CreateEffect();
      fx.DoImport();

      // Import makes one descriptor per group, in group order.
      Assert.AreEqual(new[] { "Fire", "Smoke" }, fx.Descriptors.ConvertAll(d => d.Name).ToArray());
      ParticleEmitterBase emitter = fx.Descriptors[0].Emitter;
      Assert.AreEqual(3, emitter._type);
      // The four zone options map, in order, to _p0 through _p3.
      Assert.AreEqual(new float[] { 1, 2, 3, 4 }, new[] { emitter._p0, emitter._p1, emitter._p2, emitter._p3 });
      Assert.IsTrue(emitter._bEmitFromSurface);
      Assert.AreEqual(45, emitter._fConeAngle);
      Assert.AreEqual(10, emitter._fMinConeAngle);
      Assert.AreEqual(100, emitter._particlesPerSec.Average);
      Assert.AreEqual(0.5f, emitter._particlesPerSec.Variation);
      Assert.AreEqual(20, emitter._fixParticleCount.Average);
      Assert.AreEqual(0.25f, emitter._startupFillPercentage.Average);
      Assert.AreEqual(2, emitter._countCurve.Points.Count);
      Assert.AreEqual(0.75f, emitter._countCurve.Points[1].Position.Y);
      Assert.AreEqual(2, emitter._fCountLookupTime);
      Assert.IsTrue(emitter._bRandomOffset);
      Assert.AreEqual("Textures\\Mask.dds", emitter._emitterMask);
    }

    [Test]
    public unsafe void ImportWithoutEffectEmptiesTheDescriptors()
    {
      ParticleEffectTemplate fx = new ParticleEffectTemplate();
      fx.m_pFX = CreateEffect();
      fx.DoImport();

      // Importing with no effect clears the descriptors left by the earlier import.
      fx.m_pFX = null;
      fx.DoImport();
      Assert.AreEqual(0, fx.Descriptors.Count);
    }

    [Test]
    public unsafe void UnloadKeepsTheOtherFlags()
    {
      ParticleEffectTemplate fx = new ParticleEffectTemplate();
      fx.m_pFX = CreateEffect();
      // Sets a bit in an int within the effect's base data; after the unload that int must hold
      // exactly that bit.
      int* pFlags = (int*)(fx.m_pFX->m_base.m_data + 20);
      *pFlags |= 2;

      fx.UnloadNativeEffect();

      Assert.AreEqual(2, *pFlags);
    }

    [Test]
    public unsafe void CurveYIsScaledToTheRangeAndBack()
    {
      ParticleEffectTemplate fx = new ParticleEffectTemplate();
      CurvePoint p = new CurvePoint { Position = new Vector2F(0.25f, 0.5f), TangentIn = new Vector2F(1, 0.5f), TangentOut = new Vector2F(2, 0.25f) };
      VCurvePoint2D q;

      // With true, managed values are written to native. The y of 0.5 maps into [10, 30] as 10 +
      // 0.5 * 20 = 20, tangent y values are only scaled (0.5 * 20 = 10, 0.25 * 20 = 5), and x
      // values are copied.
      fx.CurvePoint_Exchange(p, &q, true, 10, 30);
      Assert.AreEqual(new float[] { 0.25f, 20, 1, 10, 2, 5 }, new[] { q.x, q.y, q.TangentIn.x, q.TangentIn.y, q.TangentOut.x, q.TangentOut.y });

      CurvePoint back = new CurvePoint();
      // With false, the values are read back: (20 - 10) / 20 = 0.5, and 10 / 20 and 5 / 20 for the
      // tangents.
      fx.CurvePoint_Exchange(back, &q, false, 10, 30);
      Assert.AreEqual(new float[] { 0.25f, 0.5f, 0.5f, 0.25f }, new[] { back.Position.X, back.Position.Y, back.TangentIn.Y, back.TangentOut.Y });

    }

    [Test]
    public unsafe void UndoAndRedoRestoreTheStoredStates()
    {
      EditorManager.Actions.Clear();
      ParticleEffectTemplate fx = new ParticleEffectTemplate();
      fx.m_pFX = CreateEffect();
      fx.DoImport();
      // Importing alone records no undo step.
      Assert.IsFalse(EditorManager.Actions.CanUndo);

      ParticleEffectTemplate notified = null;
      ParticleEffectChangedAction.ParticleEffectChangedActionDelegate handler = t => notified = t;
      ParticleEffectChangedAction.UndoRedoEvent += handler;
      try
      {
        // an edit: the first group's emission rate goes to the engine, then the change is stored
        StochasticalParam rate = new StochasticalParam();
        rate.Set(300, 0.1f);
        // Writes 300 with variation 0.1 straight into the native emitter; only the store that
        // follows creates the undo step.
        fx.StochasticalParam_Exchange(rate, &fx.m_pFX->m_pGroups[0]->m_pEmitter->particlesPerSec, true);
        fx.StoreCurrentStateForUndo();
        Assert.IsTrue(EditorManager.Actions.CanUndo);

        // Undo restores the native value of 100, re-imports the descriptors and raises
        // UndoRedoEvent with this template.
        EditorManager.Actions.Undo();
        Assert.AreSame(fx, notified);
        Assert.AreEqual(100, fx.m_pFX->m_pGroups[0]->m_pEmitter->particlesPerSec.Avg);
        Assert.AreEqual(100, fx.Descriptors[0].Emitter._particlesPerSec.Average);
        Assert.AreEqual(2, fx.Descriptors.Count);

        // Redo reapplies the edit, and the mask and count curve show that the other emitter fields
        // survive the round trip.
        EditorManager.Actions.Redo();
        Assert.AreEqual(300, fx.Descriptors[0].Emitter._particlesPerSec.Average);
        Assert.AreEqual(0.1f, fx.Descriptors[0].Emitter._particlesPerSec.Variation);
        Assert.AreEqual("Textures\\Mask.dds", fx.Descriptors[0].Emitter._emitterMask);
        Assert.AreEqual(0.75f, fx.Descriptors[0].Emitter._countCurve.Points[1].Position.Y);
      }
      finally
      {
        // The event and the action stack are static, so a left-over handler or action would affect
        // later tests.
        ParticleEffectChangedAction.UndoRedoEvent -= handler;
        EditorManager.Actions.Clear();
      }
    }
  }
}
