/*
 * Gives the tests read access to the native joint behind an EngineInstancePhysXJoint and to values
 * inside its descriptor. A reader delegate is built once from a dynamic method and returns the
 * private m_pJoint field as an IntPtr. Of casts that to a joint pointer, and DescFloat and DescInt
 * read a float or int at an offset into the joint's m_desc.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using PhysXManaged;

namespace PhysXManaged.Tests
{
  /// <summary>
  /// Reads the engine instance's native joint (Mono's reflection reads pointer fields as 0, so a
  /// small IL reader loads the field).
  /// </summary>
  static unsafe class NativeJoint
  {
    /// <summary>
    /// Built once, when the class is first used, and shared by every call to Of.
    /// </summary>
    static readonly Func<EngineInstancePhysXJoint, IntPtr> s_read = CreateReader();

    static Func<EngineInstancePhysXJoint, IntPtr> CreateReader()
    {
      FieldInfo field = typeof(EngineInstancePhysXJoint).GetField("m_pJoint", BindingFlags.NonPublic | BindingFlags.Instance);
      // Owning the dynamic method with EngineInstancePhysXJoint, with visibility checks skipped,
      // is what allows its IL to load the private field.
      DynamicMethod method = new DynamicMethod("ReadJoint", typeof(IntPtr), new[] { typeof(EngineInstancePhysXJoint) }, typeof(EngineInstancePhysXJoint), true);
      ILGenerator il = method.GetILGenerator();
      il.Emit(OpCodes.Ldarg_0);
      il.Emit(OpCodes.Ldfld, field);
      il.Emit(OpCodes.Ret);
      return (Func<EngineInstancePhysXJoint, IntPtr>)method.CreateDelegate(typeof(Func<EngineInstancePhysXJoint, IntPtr>));
    }

    public static vPhysXJoint* Of(EngineInstancePhysXJoint joint)
    {
      // The pointer is null when the engine instance has no native joint yet, as with a world
      // actor alone.
      return (vPhysXJoint*)s_read(joint);
    }

    public static float DescFloat(vPhysXJoint* j, int offset)
    {
      // The offset is added to m_desc before the cast, so it counts in m_desc's own pointer units.
      // j must not be null.
      return *(float*)(j->m_desc + offset);
    }

    public static int DescInt(vPhysXJoint* j, int offset)
    {
      return *(int*)(j->m_desc + offset);
    }
  }
}
