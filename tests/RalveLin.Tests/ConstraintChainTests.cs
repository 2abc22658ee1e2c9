/*
 * Builds Havok constraint chains between anchor shapes and checks their per-type states. A chain
 * creates its native object only once it has two anchors, and the chosen type and state are then
 * written into the native chain and its descriptor. State properties are checked for their
 * defaults and ranges. They are also round-tripped through BinaryFormatter, including a save with
 * no values at all, so the load falls back to defaults. SaveAndLoad is internal so the constraint
 * state tests can reuse it.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using CSharpFramework.Math;
using CSharpFramework.Shapes;
using NUnit.Framework;
using RalveLin;

namespace RalveLin.Tests
{
  /// <summary>
  /// Constraint chains (EngineInstanceHavokConstraintChain) and their states.
  /// </summary>
  [TestFixture]
  public unsafe class ConstraintChainTests
  {
    static Shape3D AnchorShape(float x)
    {
      Shape3D shape = new Shape3D("Anchor");
      shape.Position = new Vector3F(x, 0, 0);
      return shape;
    }

    /// <summary>
    /// Serialises the object into memory and rewinds the stream before reading, so the result is a
    /// separate copy built by the object's own loading code.
    /// </summary>
    internal static T SaveAndLoad<T>(T obj)
    {
      BinaryFormatter formatter = new BinaryFormatter();
      using (MemoryStream stream = new MemoryStream())
      {
        formatter.Serialize(stream, obj);
        stream.Position = 0;
        return (T)formatter.Deserialize(stream);
      }
    }

    [Test]
    public void ChainBetweenTwoAnchorsIsBuiltFromTypeAndState()
    {
      EngineInstanceHavokConstraintChain chain = new EngineInstanceHavokConstraintChain(new Shape3D("Chain"));
      StiffSpringConstraintChainState state = new StiffSpringConstraintChainState();
      state.LinkPivotOffset = 0.4f;
      chain.SetConstraintChainType(HavokConstraintChainType_e.StiffSpring, state);
      chain.AddWorldAnchor(1, AnchorShape(0));
      // With only one anchor there is no native chain yet, and the link count and approximation
      // error read as zero.
      Assert.AreEqual(IntPtr.Zero, chain.GetNativeObject());
      Assert.AreEqual(0u, chain.GetNumLinks());
      Assert.AreEqual(0f, chain.GetApproximationError());

      chain.AddWorldAnchor(2, AnchorShape(10));
      vHavokConstraintChain* pChain = (vHavokConstraintChain*)chain.GetNativeObject();
      Assert.IsTrue(pChain != null);
      Assert.IsTrue(chain.IsConfigurationValid());
      Assert.AreEqual((int)HavokConstraintChainType_e.StiffSpring, pChain->m_iType);
      // The stiff-spring link pivot offset of 0.4 is expected at descriptor offset 144. The second
      // pivot's x of 10 comes from the second anchor's position.
      Assert.AreEqual(0.4f, *(float*)(pChain->m_desc + 144));
      Assert.AreEqual(10f, ((vHavokConstraintChainDesc*)pChain->m_desc)->m_vSecondPivot.x);
      // Writing the native link count directly shows that GetNumLinks reads it from the native
      // chain: 12 in, 12 out.
      pChain->m_iNumLinks = 12;
      Assert.AreEqual(12u, chain.GetNumLinks());

      BallAndSocketConstraintChainState ballState = new BallAndSocketConstraintChainState();
      ballState.MaximumLastLinkGap = 0.3f;
      chain.SetConstraintChainType(HavokConstraintChainType_e.BallAndSocket, ballState);
      // The native pointer is read again after the type changes. The ball-and-socket gap of 0.3 is
      // then expected at the same offset, 144.
      pChain = (vHavokConstraintChain*)chain.GetNativeObject();
      Assert.AreEqual((int)HavokConstraintChainType_e.BallAndSocket, pChain->m_iType);
      Assert.AreEqual(0.3f, *(float*)(pChain->m_desc + 144));
    }

    [Test]
    public void ChainStatesStartFromTheNativeDefaultsAndKeepTheirRanges()
    {
      BallAndSocketConstraintChainState ballState = new BallAndSocketConstraintChainState();
      Assert.AreEqual(0.05f, ballState.MaximumLastLinkGap);
      ballState.MaximumLastLinkGap = 1.2f;
      // A gap of 1.2 is not kept; the property then reads 0.
      Assert.AreEqual(0f, ballState.MaximumLastLinkGap);

      StiffSpringConstraintChainState springState = new StiffSpringConstraintChainState();
      Assert.AreEqual(0.25f, springState.LinkPivotOffset);
      springState.LinkPivotOffset = 0.7f;
      // The pivot offset stays within 0 to 0.5: 0.7 reads as 0.5 and -1 as 0.
      Assert.AreEqual(0.5f, springState.LinkPivotOffset);
      springState.LinkPivotOffset = -1f;
      Assert.AreEqual(0f, springState.LinkPivotOffset);
    }

    [Test]
    public void ChainStatesSaveAndLoadWithDefaultsForMissingValues()
    {
      BallAndSocketConstraintChainState ballState = new BallAndSocketConstraintChainState();
      ballState.MaximumLastLinkGap = 0.5f;
      Assert.AreEqual(0.5f, SaveAndLoad(ballState).MaximumLastLinkGap);
      StiffSpringConstraintChainState springState = new StiffSpringConstraintChainState();
      springState.LinkPivotOffset = 0.1f;
      Assert.AreEqual(0.1f, SaveAndLoad(springState).LinkPivotOffset);

      // A file written before the value existed loads the default.
      Assert.AreEqual(0.25f, SaveAndLoad(new WithoutValues<StiffSpringConstraintChainState>(springState)).Value.LinkPivotOffset);
      Assert.AreEqual(0.05f, SaveAndLoad(new WithoutValues<BallAndSocketConstraintChainState>(ballState)).Value.MaximumLastLinkGap);
    }

    /// <summary>Saves a chain state with none of its values, as an older file holds it.</summary>
    [Serializable]
    class WithoutValues<T> : ISerializable where T : ConstraintChainStateBase
    {
      /// <summary>
      /// Only used after loading. What is saved for it is the empty surrogate, not this object.
      /// </summary>
      public T Value;

      public WithoutValues(T value)
      {
        Value = value;
      }

      /// <summary>
      /// Called by BinaryFormatter when loading; reading "Value" gives the T that the surrogate's
      /// type entry produced.
      /// </summary>
      WithoutValues(SerializationInfo info, StreamingContext context)
      {
        Value = (T)info.GetValue("Value", typeof(T));
      }

      public void GetObjectData(SerializationInfo info, StreamingContext context)
      {
        // The real value is left out. The surrogate is written in its place so that only T's type
        // is recorded.
        info.AddValue("Value", new Surrogate());
      }

      [Serializable]
      class Surrogate : ISerializable
      {
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
          // SetType makes the formatter build a T on load from this info, which holds no entries,
          // so T's loading code finds none of its saved values.
          info.SetType(typeof(T));
        }
      }
    }
  }
}
