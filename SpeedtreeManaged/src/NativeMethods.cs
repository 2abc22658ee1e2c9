/*
 * Declares P/Invoke entry points into the vBase, Vision and SpeedtreeEnginePlugin native
 * libraries, each bound to an exported decorated C++ symbol through EntryPoint rather than to the
 * C# method name. Imports marked ThisCall send their first argument as the native this pointer,
 * while the free and static functions use Cdecl. Every import sets SetLastError, so
 * Marshal.GetLastWin32Error can be read right after a call, and every import suppresses the
 * unmanaged-code security stack walk. All arguments and results are raw pointers or blittable
 * values, so the marshaler passes them through as they are and the caller must keep the pointed-to
 * memory valid for the call.
 */
using System.Security;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

static partial class NativeMethods
{
    /// <summary>
    /// Under ThisCall, p0 is the VPList instance; p1 is marked In and Out, so the callee may both
    /// read and write through it.
    /// </summary>
    [DllImport("vBase", EntryPoint = "?Reset@VPList@@UAAXXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)][MethodImpl(MethodImplOptions.Unmanaged)][SuppressUnmanagedCodeSecurity]
            unsafe    public static extern void VPList_Reset(VPList* p0, [In] [Out] void* p1);

    /// <summary>
    /// Paired with VTreeBillboardGroup_OnDetachedFromManager below, and both take the same two
    /// pointer types in the same order; ThisCall sends p0 as the native this.
    /// </summary>
    [DllImport("SpeedtreeEnginePlugin", EntryPoint = "?OnAttachedToManager@VTreeBillboardGroup@@UAAXPAVVTreeManager@@@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)][MethodImpl(MethodImplOptions.Unmanaged)][SuppressUnmanagedCodeSecurity]
            unsafe    public static extern void VTreeBillboardGroup_OnAttachedToManager(VTreeManager* p0, VTreeBillboardGroup* p1);

    [DllImport("SpeedtreeEnginePlugin", EntryPoint = "?OnDetachedFromManager@VTreeBillboardGroup@@UAAXPAVVTreeManager@@@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)][MethodImpl(MethodImplOptions.Unmanaged)][SuppressUnmanagedCodeSecurity]
            unsafe    public static extern void VTreeBillboardGroup_OnDetachedFromManager(VTreeManager* p0, VTreeBillboardGroup* p1);

    /// <summary>
    /// The returned pointer is unmanaged memory, so the garbage collector does not track it and
    /// nothing on the managed side keeps the object it points to alive.
    /// </summary>
    [DllImport("SpeedtreeEnginePlugin", EntryPoint = "?GetVTable@VTreeBillboardGroup@@UAAPAVIVObjectComponent@@XZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)][MethodImpl(MethodImplOptions.Unmanaged)][SuppressUnmanagedCodeSecurity]
    unsafe public static extern VTreeBillboardGroup* VTreeBillboardGroup_GetVTable(VTreeBillboardGroup* p0);

    /// <summary>
    /// The ??0 decoration marks an MSVC constructor: p0 must point to storage already sized for a
    /// VColorRef, the four bytes are its components, and by MSVC convention the call returns the
    /// same p0.
    /// </summary>
    [DllImport("vBase", EntryPoint = "??0VColorRef@@QAE@EEEE@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)][MethodImpl(MethodImplOptions.Unmanaged)][SuppressUnmanagedCodeSecurity]
    unsafe public static extern VColorRef* VColorRef_Construct(VColorRef* p0, byte p1, byte p2, byte p3, byte p4);

    /// <summary>
    /// p1 is In and Out, so the native code can write its result back into the float buffer the
    /// caller passes.
    /// </summary>
    [DllImport("Vision", EntryPoint = "?yawPitchTweak@VisMath_cl@XWBModelCommon@@SAXPAMPBVVisMatrix3x3_cl@3@@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)][MethodImpl(MethodImplOptions.Unmanaged)][SuppressUnmanagedCodeSecurity]
            unsafe    public static extern void VisMath_YawPitchTweak(VisMath_cl* p0, [In] [Out] float* p1, VisMatrix3x3_cl* p2);

    /// <summary>
    /// All four arguments are raw pointers that are passed without copying; the returned
    /// VTreeObject* is the kind of handle the VTreeObject_* setters below take as their this.
    /// </summary>
    [DllImport("SpeedtreeEnginePlugin", EntryPoint = "?CreateObjectInstance@VTreeModel@@QAEPAVVTreeObject@@PBVVisMatrix3x3_cl@@ABV@@@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)][MethodImpl(MethodImplOptions.Unmanaged)][SuppressUnmanagedCodeSecurity]
    unsafe public static extern VTreeObject* VTreeModel_CreateObjectInstance(VTreeObject* p0, VTreeModel* p1, VisVector_cl* p2, VVertex3f* p3);

    /// <summary>
    /// Cdecl free function that takes an unsigned 32-bit byte count and returns an untyped block of
    /// native memory.
    /// </summary>
    [DllImport("vBase", EntryPoint = "VBaseAlloc_rel", CallingConvention = CallingConvention.Cdecl, SetLastError = true)][MethodImpl(MethodImplOptions.Unmanaged)][SuppressUnmanagedCodeSecurity]
    unsafe public static extern void* VBaseAlloc_rel(uint p0);

    /// <summary>
    /// A byte* maps to the native const char* in the decoration, so the caller must pass a
    /// zero-terminated byte string and not a .NET string.
    /// </summary>
    [DllImport("SpeedtreeEnginePlugin", EntryPoint = "?Find@VTreeManager@@QAEPAVVTreeModel@@PBD@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)][MethodImpl(MethodImplOptions.Unmanaged)][SuppressUnmanagedCodeSecurity]
    unsafe public static extern VTreeModel* VTreeManager_Find(VTreeManager* p0, byte* p1);

    [DllImport("vBase", EntryPoint = "?Delete@VString@@QAEXXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)][MethodImpl(MethodImplOptions.Unmanaged)][SuppressUnmanagedCodeSecurity]
            unsafe    public static extern void VString_Delete(VString* p0);

    /// <summary>
    /// Static member function with no this pointer, which is why it is imported with Cdecl and
    /// takes no arguments.
    /// </summary>
    [DllImport("SpeedtreeEnginePlugin", EntryPoint = "?GetManager@VTreeManager@@SAPAV1@XZ", CallingConvention = CallingConvention.Cdecl, SetLastError = true)][MethodImpl(MethodImplOptions.Unmanaged)][SuppressUnmanagedCodeSecurity]
    unsafe public static extern VTreeManager* VTreeManager_GetManager();

    /// <summary>
    /// p0 is the manager passed as this, and p1 is the tree object to queue for rendering.
    /// </summary>
    [DllImport("SpeedtreeEnginePlugin", EntryPoint = "?AddObjectToRenderList@VTreeManager@@QAEXPAVVTreeObject@@@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)][MethodImpl(MethodImplOptions.Unmanaged)][SuppressUnmanagedCodeSecurity]
            unsafe    public static extern void VTreeManager_AddObjectToRenderList(VTreeManager* p0, VTreeObject* p1);

    /// <summary>
    /// MarshalAs U1 reads the native one-byte bool; without it the default bool marshaling reads a
    /// four-byte BOOL and could pick up stray upper bytes from the return register.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    [DllImport("SpeedtreeEnginePlugin", EntryPoint = "?Trace@VTreeObject@@QBE_NABVVisVector_cl@@0PA UVTraceHitInfo@@@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)][MethodImpl(MethodImplOptions.Unmanaged)][SuppressUnmanagedCodeSecurity]
            unsafe    public static extern bool VTreeObject_Trace(VTreeObject* p0, VisVector_cl* p1, VisVector_cl* p2, VTraceHitInfo* p3);

    /// <summary>
    /// Same one-byte bool marshaling as VTreeObject_Trace; p1 is the bounding box the native side
    /// fills in.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    [DllImport("SpeedtreeEnginePlugin", EntryPoint = "?GetBBox@VTreeModel@@QBE_NPAVVisBoundingBox_cl@@@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)][MethodImpl(MethodImplOptions.Unmanaged)][SuppressUnmanagedCodeSecurity]
            unsafe    public static extern bool VTreeModel_GetBBox(VTreeModel* p0, VisBoundingBox_cl* p1);

    /// <summary>
    /// Free Cdecl function with no arguments that returns the render interface as a raw pointer.
    /// </summary>
    [DllImport("Vision", EntryPoint = "?GetRenderInterface@@YAPAUIVRenderInterface@@XZ", CallingConvention = CallingConvention.Cdecl, SetLastError = true)][MethodImpl(MethodImplOptions.Unmanaged)][SuppressUnmanagedCodeSecurity]
    unsafe public static extern IVRenderInterface* GetRenderInterface();

    [DllImport("Vision", EntryPoint = "?GetCurrentContext@VisRenderContextManager_cl@@SAAAVVisRenderContext_cl@@XZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)][MethodImpl(MethodImplOptions.Unmanaged)][SuppressUnmanagedCodeSecurity]
            unsafe    public static extern VisRenderContext_cl* VisRenderContextManager_GetCurrentContext(VisRenderContextManager_cl* p0);

    /// <summary>
    /// Takes a single uniform factor; EngineInstanceSpeedtree.SetScaling reduces three axis values
    /// to this one float before it calls here.
    /// </summary>
    [DllImport("SpeedtreeEnginePlugin", EntryPoint = "?SetScaling@VTreeObject@@QAEXM@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)][MethodImpl(MethodImplOptions.Unmanaged)][SuppressUnmanagedCodeSecurity]
            unsafe    public static extern void VTreeObject_SetScaling(VTreeObject* p0, float p1);

    /// <summary>
    /// The three floats follow EngineInstanceSpeedtree.SetOrientation, which forwards yaw, pitch
    /// and roll in this order.
    /// </summary>
    [DllImport("SpeedtreeEnginePlugin", EntryPoint = "?SetOrientation@VTreeObject@@QAEXMMM@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)][MethodImpl(MethodImplOptions.Unmanaged)][SuppressUnmanagedCodeSecurity]
            unsafe    public static extern void VTreeObject_SetOrientation(VTreeObject* p0, float p1, float p2, float p3);

    /// <summary>
    /// The const-reference vector parameter is passed as a VisVector_cl pointer.
    /// </summary>
    [DllImport("SpeedtreeEnginePlugin", EntryPoint = "?SetPosition@VTreeObject@@QAEXABVVisVector_cl@@@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)][MethodImpl(MethodImplOptions.Unmanaged)][SuppressUnmanagedCodeSecurity]
            unsafe    public static extern void VTreeObject_SetPosition(VTreeObject* p0, VisVector_cl* p1);

    /// <summary>
    /// EngineInstanceSpeedtree.UpdateLightGridColors is the caller in this code, and it guards
    /// against a null object first.
    /// </summary>
    [DllImport("SpeedtreeEnginePlugin", EntryPoint = "?UpdateWindMatrix@VTreeObject@@QAEXXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)][MethodImpl(MethodImplOptions.Unmanaged)][SuppressUnmanagedCodeSecurity]
    unsafe public static extern void VTreeObject_UpdateWindMatrix(VTreeObject* p0);

    /// <summary>
    /// Both reference parameters, the box and the vector, travel as pointers, and under ThisCall p0
    /// is the visibility object.
    /// </summary>
    [DllImport("Vision", EntryPoint = "?SetVisibilityBBox@VisVisibilityObject_cl@@QAEXABVVisBoundingBox_cl@@ABVVisVector_cl@@@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)][MethodImpl(MethodImplOptions.Unmanaged)][SuppressUnmanagedCodeSecurity]
            unsafe    public static extern void VisVisibilityObject_SetVisibilityBBox(VisVisibilityObject_cl* p0, VisBoundingBox_cl* p1, VisVector_cl* p2);

    [DllImport("Vision", EntryPoint = "?SetPosition2@VisObject3D_cl@@QAEXABVVisVector_cl@@@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)][MethodImpl(MethodImplOptions.Unmanaged)][SuppressUnmanagedCodeSecurity]
            unsafe    public static extern void VisObject3D_SetPosition2(VisObject3D_cl* p0, VisVector_cl* p1);

    [DllImport("vBase", EntryPoint = "VBaseDealloc_rel", CallingConvention = CallingConvention.Cdecl, SetLastError = true)][MethodImpl(MethodImplOptions.Unmanaged)][SuppressUnmanagedCodeSecurity]
    unsafe public static extern void VBaseDealloc_rel([In] [Out] void* p0);
    /// <summary>
    /// Thin internal wrapper that forwards the pointer unchanged to VBaseDealloc_rel and adds no
    /// null check of its own.
    /// </summary>
    internal static unsafe void VBaseDelete([In] [Out] void* @this)
    {
        VBaseDealloc_rel(@this);
    }

    /// <summary>
    /// IVisPlugin_Init and IVisPlugin_DeInit both take the IVisPlugin_cl* that
    /// GetEnginePlugin_SpeedtreeEnginePlugin returns, passed as this.
    /// </summary>
    [DllImport("Vision", EntryPoint = "?Init@IVisPlugin_cl@@QAEXXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)][MethodImpl(MethodImplOptions.Unmanaged)][SuppressUnmanagedCodeSecurity]
            unsafe    public static extern void IVisPlugin_Init(IVisPlugin_cl* p0);

    [DllImport("SpeedtreeEnginePlugin", EntryPoint = "?GetEnginePlugin_SpeedtreeEnginePlugin@@YAPAVIVisPlugin_cl@@XZ", CallingConvention = CallingConvention.Cdecl, SetLastError = true)][MethodImpl(MethodImplOptions.Unmanaged)][SuppressUnmanagedCodeSecurity]
    unsafe public static extern IVisPlugin_cl* GetEnginePlugin_SpeedtreeEnginePlugin();

    [DllImport("Vision", EntryPoint = "?DeInit@IVisPlugin_cl@@QAEXXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)][MethodImpl(MethodImplOptions.Unmanaged)][SuppressUnmanagedCodeSecurity]
            unsafe    public static extern void IVisPlugin_DeInit(IVisPlugin_cl* p0);
}
