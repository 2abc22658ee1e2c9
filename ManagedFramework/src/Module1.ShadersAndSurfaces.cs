/*
 * Reads and writes fields of native engine objects at fixed byte offsets, alongside small vector,
 * matrix, container and reference-slot helpers. Most methods cast the incoming pointer to a byte
 * pointer so a field can be reached by offset, then return the field's value, return its address,
 * or overwrite it in place. Container helpers share a four-int header whose element count sits at
 * byte 4; the init methods zero that header, and the append methods use the count as the new
 * element's index. A managed InitSkyWorker is reachable from native memory through a GCHandle
 * stored as an int, which must be created by crd, read by crf and released once by cre.
 */
using System;

internal unsafe partial class Module1
{

    internal static hkvAlignedBBox* cnq(VVisibilityData* @this)
    {
        // Returns the address of the box embedded at byte 4, not a copy, so writes through the
        // result change the visibility data itself and the pointer is only valid while that object
        // lives.
        hkvAlignedBBox* func_result = default(hkvAlignedBBox*);
        func_result = (hkvAlignedBBox*)((byte*)@this + 4);
        return func_result;
    }
    internal static int cnr(VisStaticGeometryInstance_cl* @this)
    {
        int func_result = default(int);
        // The field is a 16-bit short; reading it into an int sign-extends it, so a stored -1
        // comes back as -1 rather than 65535.
        func_result = *(short*)((byte*)@this + 146);
        return func_result;
    }
    internal static int cns(VisVisibilityZone_cl* @this)
    {
        int func_result = default(int);
        func_result = *(int*)((byte*)@this + 84);
        return func_result;
    }
    internal static void cnt(VisPortal_cl* @this, VisVisibilityZone_cl* pRoom)
    {
        *(int*)((byte*)@this + 144) = (int)pRoom;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool cnu(VisPortal_cl* @this)
    {
        int func_result = default(int);
        // Tests the pointer slot that cnt writes; any nonzero value counts as set, so the result
        // is only as current as the last cnt call.
        if (0 != *(int*)((byte*)@this + 144))
        {
            func_result = 1;
        }
        else
        {
            func_result = 0;
        }
        return func_result != 0;
    }
    internal static void cnv(VisPortal_cl* @this, VisVisibilityZone_cl* pRoom)
    {
        *(int*)((byte*)@this + 140) = (int)pRoom;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool cnw(VisPortal_cl* @this)
    {
        int func_result = default(int);
        // Same nonzero test as cnu, but on the slot at byte 140 that cnv writes.
        if (0 != *(int*)((byte*)@this + 140))
        {
            func_result = 1;
        }
        else
        {
            func_result = 0;
        }
        return func_result != 0;
    }
    internal static void cny(VisPortal_cl* @this)
    {
        *(short*)((byte*)@this + 150) = (short)(*(short*)((byte*)@this + 150) + 1);
    }
    internal static VisVisibilityZone_cl* cod(IVisSceneManager_cl* @this, int iZoneIndex)
    {
        VisVisibilityZone_cl* func_result = default(VisVisibilityZone_cl*);
        // Forwards to coc on the member that starts at byte 8 of the scene manager, passing the
        // zone index through unchanged.
        func_result = coc((ju*)((byte*)@this + 8), iZoneIndex);
        return func_result;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool cof(ShaderCombo* lhs, ShaderCombo* rhs)
    {
        int func_result = default(int);
        // Two combos are equal only when both their first and second 32-bit words match; nothing
        // past byte 8 takes part in the comparison.
        if (*(int*)lhs == *(int*)rhs && *(int*)((byte*)lhs + 4) == *(int*)((byte*)rhs + 4))
        {
            func_result = 1;
        }
        else
        {
            func_result = 0;
        }
        return func_result != 0;
    }
    internal static sbyte* col(hs* @this)
    {
        sbyte* func_result = default(sbyte*);
        // Returns the object's own address reinterpreted as a character pointer, so the text is
        // read from the start of the object with no copy.
        func_result = (sbyte*)@this;
        return func_result;
    }
    internal static sbyte* com(hs* @this)
    {
        sbyte* func_result = default(sbyte*);
        func_result = (sbyte*)@this;
        return func_result;
    }
    internal static int con(aik* @this)
    {
        int func_result = default(int);
        // Forwards to cot, which reads the count stored at byte 4 of the container header.
        func_result = cot(@this);
        return func_result;
    }
    internal static int coo(aij* @this)
    {
        int func_result = default(int);
        func_result = cox(@this);
        return func_result;
    }
    internal static int cop(ail* @this)
    {
        int func_result = default(int);
        func_result = cpc(@this);
        return func_result;
    }
    internal static void coq(ail* @this)
    {
        cpd(@this);
    }
    internal static int cor(aim* @this)
    {
        int func_result = default(int);
        func_result = cpi(@this);
        return func_result;
    }
    internal static int cos(ain* @this)
    {
        int func_result = default(int);
        func_result = cpn(@this);
        return func_result;
    }
    internal static int cot(aik* @this)
    {
        int func_result = default(int);
        func_result = *(int*)((byte*)@this + 4);
        return func_result;
    }
    internal static VPermutationVariableInstance* cou(aik* @this, int nIndex)
    {
        VPermutationVariableInstance* func_result = default(VPermutationVariableInstance*);
        func_result = cpq(@this, nIndex);
        return func_result;
    }
    internal static aij* cov(aij* @this)
    {
        *(int*)@this = 0;
        *(int*)((byte*)@this + 12) = 0;
        *(int*)((byte*)@this + 8) = 0;
        *(int*)((byte*)@this + 4) = 0;
        return @this;
    }
    internal static int cox(aij* @this)
    {
        int func_result = default(int);
        func_result = *(int*)((byte*)@this + 4);
        return func_result;
    }
    internal static int* coz(aij* @this, int nIndex)
    {
        int* func_result = default(int*);
        func_result = cps(@this, nIndex);
        return func_result;
    }
    internal static int* duj(aij* @this, int nIndex)
    {
        int* func_result = default(int*);
        func_result = cpr(@this, nIndex);
        return func_result;
    }
    internal static ail* cpa(ail* @this)
    {
        *(int*)@this = 0;
        *(int*)((byte*)@this + 12) = 0;
        *(int*)((byte*)@this + 8) = 0;
        *(int*)((byte*)@this + 4) = 0;
        return @this;
    }
    internal static int cpc(ail* @this)
    {
        int func_result = default(int);
        func_result = *(int*)((byte*)@this + 4);
        return func_result;
    }
    internal static void cpd(ail* @this)
    {
        // Passes start index 0, -1 and true to cpt; the result depends entirely on cpt.
        cpt(@this, 0, -1, true);
    }
    internal static VString* cpe(ail* @this, int nIndex)
    {
        VString* func_result = default(VString*);
        func_result = cpu(@this, nIndex);
        return func_result;
    }
    internal static int cpf(ail* @this, VString* newElement)
    {
        int func_result = default(int);
        // The element count at byte 4 is read before cpv runs, so the returned value is the index
        // the new element was given; with three elements present, cpv is called with index 3 and 3
        // is returned.
        int iIndex = 0;
        iIndex = *(int*)((byte*)@this + 4);
        cpv(@this, iIndex, newElement);
        func_result = iIndex;
        return func_result;
    }
    internal static aim* cpg(aim* @this)
    {
        *(int*)@this = 0;
        *(int*)((byte*)@this + 12) = 0;
        *(int*)((byte*)@this + 8) = 0;
        *(int*)((byte*)@this + 4) = 0;
        return @this;
    }
    internal static int cpi(aim* @this)
    {
        int func_result = default(int);
        func_result = *(int*)((byte*)@this + 4);
        return func_result;
    }
    internal static VVariablePermutation* cpk(aim* @this, int nIndex)
    {
        VVariablePermutation* func_result = default(VVariablePermutation*);
        func_result = cpw(@this, nIndex);
        return func_result;
    }
    internal static ain* cpl(ain* @this)
    {
        *(int*)@this = 0;
        *(int*)((byte*)@this + 12) = 0;
        *(int*)((byte*)@this + 8) = 0;
        *(int*)((byte*)@this + 4) = 0;
        return @this;
    }
    internal static int cpn(ain* @this)
    {
        int func_result = default(int);
        func_result = *(int*)((byte*)@this + 4);
        return func_result;
    }
    internal static ShaderCombo* cpo(ain* @this, int nIndex)
    {
        ShaderCombo* func_result = default(ShaderCombo*);
        func_result = cpy(@this, nIndex);
        return func_result;
    }
    internal static int cpp(ain* @this, ShaderCombo* newElement)
    {
        int func_result = default(int);
        int iIndex = 0;
        // Same append pattern as cpf: the count read here becomes both the target index handed to
        // cpz and the return value.
        iIndex = *(int*)((byte*)@this + 4);
        cpz(@this, iIndex, newElement);
        func_result = iIndex;
        return func_result;
    }
    internal static void cpx(VVariablePermutation* pElements, int nCount)
    {
        // Post-decrement runs the loop exactly nCount times: with nCount 2 the test sees 2 and
        // then 1, and stops at 0. A negative count never reaches zero through decrement alone.
        while (0 != nCount--)
        {
            // Flags 0 make cqb run the element's cleanup without freeing it, because the elements
            // live inside one block owned by the caller; each element takes 24 bytes.
            cqb(pElements, 0);
            pElements = (VVariablePermutation*)((byte*)pElements + 24);
        }
    }
    internal static void cqa(ShaderCombo* pElements, int nCount)
    {
        while (0 != nCount--)
        {
            pElements = (ShaderCombo*)((byte*)pElements + 24);
        }
    }
    internal static void* cqb(VVariablePermutation* @this, uint @__flags)
    {
        void* func_result = default(void*);
        cqc(@this);
        // Bit 0 of the flags decides whether the object's memory is released after cleanup; cpx
        // passes 0 so array elements are only cleaned.
        if (0 != (@__flags & 1))
        {
            delete(@this);
        }
        func_result = @this;
        return func_result;
    }
    internal static void cqc(VVariablePermutation* @this)
    {
        // Cleanup consists of handing the member that starts at byte 8 to cqd.
        cqd((aik*)((byte*)@this + 8));
    }
    internal static void cqg(VPermutationVariableInstance* pElements, int nCount)
    {
        while (0 != nCount--)
        {
            pElements = (VPermutationVariableInstance*)((byte*)pElements + 80);
        }
    }
    internal static void cqj(int* pElements, int nCount)
    {
        while (0 != nCount--)
        {
            pElements = (int*)((byte*)pElements + 4);
        }
    }
    internal static void* cqk(VString* @this, uint @__flags)
    {
        void* func_result = default(void*);
        // Cleans up the string through cys first; the memory itself is released only when bit 0 of
        // the flags is set.
        cys(@this);
        if (0 != (@__flags & 1))
        {
            delete(@this);
        }
        func_result = @this;
        return func_result;
    }
    internal static void cql(VString* pElements, int nCount)
    {
        while (0 != nCount--)
        {
            // Cleans each string in place with flags 0 and steps 4 bytes to the next one, so the
            // array block itself stays with the caller.
            cqk(pElements, 0);
            pElements = (VString*)((byte*)pElements + 4);
        }
    }
    internal static sbyte* cqn(VStrList* @this, int i)
    {
        sbyte* func_result = default(sbyte*);
        // cqm yields the address of list slot i; dereferencing that gives the stored character
        // pointer, so the list keeps ownership of the text.
        func_result = *(sbyte**)cqm((VPList*)@this, i);
        return func_result;
    }
    internal static int cqo(VStrList* @this)
    {
        int func_result = default(int);
        func_result = bpj((VPList*)@this);
        return func_result;
    }
    internal static VStrList* bpu(VStrList* @this)
    {
        // Runs cze on the list viewed as its VPList base and returns the same pointer so the call
        // can be chained.
        cze((VPList*)@this);
        return @this;
    }
    internal static void cqt(VSkyLayer* @this, float fSpeedU, float fSpeedV)
    {
        // Passes the U and V speeds on to cic, applied to the two-float member at byte 60.
        cic((hkvVec2*)((byte*)@this + 60), fSpeedU, fSpeedV);
    }
    internal static void cqu(VSkyLayer* @this, float fScaleU, float fScaleV)
    {
        *(float*)((byte*)@this + 44) = fScaleU;
        *(float*)((byte*)@this + 48) = fScaleV;
    }
    internal static void cqv(VSkyLayer* @this, float heightScale)
    {
        *(float*)((byte*)@this + 32) = heightScale;
    }
    internal static void cqw(VSkyLayer* @this, float heightPos)
    {
        *(float*)((byte*)@this + 36) = heightPos;
    }
    internal static void cqx(VSkyLayer* @this, float intensity)
    {
        *(float*)((byte*)@this + 24) = intensity;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool cqy(VTimeOfDay* @this)
    {
        bool func_result = default(bool);
        // A nonzero byte at offset 165 reads as true.
        func_result = *(byte*)((byte*)@this + 165) != 0;
        return func_result;
    }
    internal static void crc(ManagedFramework.SkyWorkerCallbackHandler* @this, IVisCallbackDataObject_cl* pData)
    {
        {
            VisProgressDataObject_cl* pProgress = (VisProgressDataObject_cl*)pData;
            // The progress value is the float at byte 12 of the callback data, which is forwarded
            // to the managed worker recovered through the GCHandle slot at byte 8 of the handler.
            crf((aip*)((byte*)@this + 8)).UpdateProgress(*(float*)((byte*)pProgress + 12));
        }
    }
    internal static aip* crd(aip* @__that, ManagedFramework.InitSkyWorker t)
    {
        // A normal GCHandle keeps the worker from being collected while native code holds it; the
        // handle's pointer value is narrowed to a 32-bit int and stored in the first word of the
        // slot.
        System.IntPtr ptr = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(t);
        *(int*)@__that = (int)ptr.ToPointer();

        return @__that;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Security.SecurityCritical()]
    internal static void cre(aip* @__that)
    {
        // Rebuilds the handle from the stored int, frees it, and zeroes the slot; converting a
        // zero pointer back into a GCHandle throws, so crf must not run after cre, and cre must
        // run only once per crd.
        IntPtr ptr = new IntPtr(*(int*)@__that);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)ptr;
        handle.Free();
        *(int*)@__that = (int)0;
    }

    [System.Security.SecuritySafeCritical()]
    internal static ManagedFramework.InitSkyWorker crf(aip* @__that)
    {
        ManagedFramework.InitSkyWorker func_result = default(ManagedFramework.InitSkyWorker);
        // Converts the stored int back into the handle and returns its target without freeing it;
        // the slot must still hold a live handle from crd.
        IntPtr ptr = new IntPtr(*(int*)@__that);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)ptr;
        func_result = (ManagedFramework.InitSkyWorker)handle.Target;
        return func_result;
    }
    internal static VCallback* duh(VCallback* @this, IVisCallbackHandler_cl* pHandler)
    {
        VCallback* func_result = default(VCallback*);
        // Forwards the handler to dmd and returns the callback pointer so the call can be chained.
        dmd(@this, pHandler);
        func_result = @this;
        return func_result;
    }
    internal static VCallback* dui(VCallback* @this, IVisCallbackHandler_cl* pHandler)
    {
        VCallback* func_result = default(VCallback*);
        // Forwards the handler to dml and returns the callback pointer so the call can be chained.
        dml(@this, pHandler);
        func_result = @this;
        return func_result;
    }
    internal static hkBool* hkTestReport(hkBool* @this, uint cond, sbyte* desc, sbyte* file, int line)
    {
        hkBool* func_result = default(hkBool*);
        dqa(@this, false);
        func_result = @this;
        return func_result;
    }
    internal static IVObjectComponent* crg(CSharpFramework.Shapes.ShapeLink pLink, VType* pReqType)
    {
        IVObjectComponent* func_result = default(IVObjectComponent*);
        int iID = 0;
        // The shape link's CustomID is the key used to find the engine component.
        iID = pLink.CustomID;
        ManagedFramework.IEngineInstanceObject3D pOwner = null;
        pOwner = ((CSharpFramework.Shapes.ShapeBase)pLink.OwnerShape)._engineInstance as ManagedFramework.IEngineInstanceObject3D;
        // Returns null when the owning shape's engine instance is not a 3D object instance.
        if (pOwner == null)
        {
            func_result = null;
        }
        else
        {

            VisObject3D_cl* pObj3D = (VisObject3D_cl*)pOwner.GetObject3D();
            if (pObj3D == null)
            {
                func_result = null;
            }
            else
            {
                IVObjectComponent* pComp = default(IVObjectComponent*);
                // Looks first among the components of the 3D object itself; a hit there is
                // returned without visiting any sub-components.
                pComp = dri(bnu((VisTypedEngineObject_cl*)pObj3D), iID, pReqType);
                if (pComp != null)
                {
                    func_result = pComp;
                }
                else
                {
                    int iCount = 0;
                    // Falls back to each of the object's components in turn and searches the
                    // components of each; the first match found is returned, and null results when
                    // none matches.
                    iCount = ccg(bnu((VisTypedEngineObject_cl*)pObj3D));
                    for (int i = 0; i < iCount; ++i)
                    {
                        pComp = cce(bnu((VisTypedEngineObject_cl*)pObj3D), i);
                        IVObjectComponent* pSubComp = dri(bnu((VisTypedEngineObject_cl*)pComp), iID, pReqType);
                        if (pSubComp != null)
                        {
                            return pSubComp;
                        }
                    }
                    func_result = null;
                }
            }
        }
        return func_result;
    }
    internal static hkvVec4* crh(hkvVec4* @this, VColorRef* cr)
    {
        hkvVec4* func_result = default(hkvVec4*);
        // Each colour byte is divided by 255 to give a value from 0 to 1, with byte 2 first, byte
        // 1 second and byte 0 third, plus a fixed 1.0 as the fourth value; bytes 255, 128 and 0 at
        // offsets 2, 1 and 0 give about 1.0, 0.502, 0.0 and 1.0.
        caw(@this, *((byte*)cr + 2) / 255.0f, *((byte*)cr + 1) / 255.0f, *((byte*)cr + 0) / 255.0f, 1.0f);
        func_result = @this;
        return func_result;
    }
    internal static VCompiledEffect* crk(gd* @this)
    {
        VCompiledEffect* func_result = default(VCompiledEffect*);
        // Reads the pointer stored in the first word of the wrapper.
        func_result = *(VCompiledEffect**)@this;
        return func_result;
    }
    internal static VShaderEffectLib* crl(io* @this)
    {
        VShaderEffectLib* func_result = default(VShaderEffectLib*);
        func_result = *(VShaderEffectLib**)@this;
        return func_result;
    }
    internal static void crn(agt* @this)
    {
        // Forwards to crr, which releases any heap buffer and returns to inline storage.
        crr(@this);
    }
    internal static sbyte* cro(agt* @this)
    {
        sbyte* func_result = default(sbyte*);
        // Returns the current character pointer, which points either at the inline buffer at byte
        // 4 or at separately allocated memory.
        func_result = *(sbyte**)((byte*)@this + 260);
        return func_result;
    }
    internal static sbyte* crp(aho* @this)
    {
        sbyte* func_result = default(sbyte*);
        func_result = *(sbyte**)((byte*)@this + 516);
        return func_result;
    }
    internal static void crr(agt* @this)
    {
        // Frees only when the pointer is set and does not point at the inline buffer; the inline
        // buffer spans bytes 4 to 259, which is why the capacity word is reset to 256 once the
        // pointer goes back to it.
        if (0 != *(int*)((byte*)@this + 260) && !(*(byte**)((byte*)@this + 260) == (byte*)@this + 4))
        {
            VBaseDealloc(*(void**)((byte*)@this + 260));
            *(int*)((byte*)@this + 260) = (int)((byte*)@this + 4);
            *(int*)@this = 256;
        }
    }
    internal static int crs(VCurve2DBase* @this)
    {
        int func_result = default(int);
        // The int at byte 4 is read as the point count, and the pointer at byte 8 as the point
        // array that crt returns.
        func_result = *(int*)((byte*)@this + 4);
        return func_result;
    }
    internal static VCurvePoint2D* crt(VCurve2DBase* @this)
    {
        VCurvePoint2D* func_result = default(VCurvePoint2D*);
        func_result = *(VCurvePoint2D**)((byte*)@this + 8);
        return func_result;
    }
    internal static VShaderEffectResource* cru(hh* @this)
    {
        VShaderEffectResource* func_result = default(VShaderEffectResource*);
        func_result = *(VShaderEffectResource**)@this;
        return func_result;
    }
    internal static VVariableAttributeInfo* crx(VVariableAttributeInfo* @this)
    {
        *(sbyte*)@this = 0;
        *(sbyte*)((byte*)@this + 1) = 0;
        *(sbyte*)((byte*)@this + 2) = 0;
        return @this;
    }
    internal static sbyte* strchr(sbyte* _Str, int _Ch)
    {
        sbyte* func_result = default(sbyte*);
        func_result = duk(_Str, _Ch);
        return func_result;
    }
    internal static VSerializationContext* cry(VSerializationContext* @this, VSerializationContext.VSerializationType eType, VArchive* pArchive)
    {
        *(int*)@this = (int)eType;
        *(int*)((byte*)@this + 4) = (int)pArchive;
        return @this;
    }
    internal static sbyte* crz(VStrList* @this, int i)
    {
        sbyte* func_result = default(sbyte*);
        func_result = cqn(@this, i);
        return func_result;
    }
    internal static VShaderEffectLib* csa(VShaderEffectResource* @this)
    {
        VShaderEffectLib* func_result = default(VShaderEffectLib*);
        // Reads the library pointer stored at byte 16 of the resource.
        func_result = *(VShaderEffectLib**)((byte*)@this + 16);
        return func_result;
    }
    internal static void csb(float* v1, float* v2)
    {
        float @__t = default(float);
        // Exchanges two floats through a temporary; passing the same address twice leaves the
        // value unchanged.
        @__t = *v1;
        *v1 = *v2;
        *v2 = @__t;
    }
    internal static void csc(hkvMat3* @this)
    {
        // Swaps the off-diagonal pairs of the 3x3 float array: indices 1 and 3, 2 and 6, and 5 and
        // 7. The diagonal at indices 0, 4 and 8 stays put, so the matrix is transposed in place.
        csb((float*)((byte*)@this + 4), (float*)((byte*)@this + 12));
        csb((float*)((byte*)@this + 8), (float*)((byte*)@this + 24));
        csb((float*)((byte*)@this + 20), (float*)((byte*)@this + 28));
    }
    internal static void ckm(hkvMat4* @this, float c0r0, float c1r0, float c2r0, float c3r0, float c0r1, float c1r1, float c2r1, float c3r1, float c0r2, float c1r2, float c2r2, float c3r2, float c0r3, float c1r3, float c2r3, float c3r3, hkvMat4.Layout layout)
    {
        // In the RowMajor branch the element for column c and row r lands at float index c*4+r, so
        // c1r0 goes to index 4 (byte 16); the other branch copies the sixteen values in argument
        // order, putting c1r0 at index 1.
        if (layout == hkvMat4.Layout.RowMajor)
        {

            {
                *(float*)@this = c0r0;
                *(float*)((byte*)@this + 16) = c1r0;
                *(float*)((byte*)@this + 32) = c2r0;
                *(float*)((byte*)@this + 48) = c3r0;
                *(float*)((byte*)@this + 4) = c0r1;
                *(float*)((byte*)@this + 20) = c1r1;
                *(float*)((byte*)@this + 36) = c2r1;
                *(float*)((byte*)@this + 52) = c3r1;
                *(float*)((byte*)@this + 8) = c0r2;
                *(float*)((byte*)@this + 24) = c1r2;
                *(float*)((byte*)@this + 40) = c2r2;
                *(float*)((byte*)@this + 56) = c3r2;
                *(float*)((byte*)@this + 12) = c0r3;
                *(float*)((byte*)@this + 28) = c1r3;
                *(float*)((byte*)@this + 44) = c2r3;
                *(float*)((byte*)@this + 60) = c3r3;
            }
        }
        else
        {

            {
                *(float*)@this = c0r0; *(float*)((byte*)@this + 4) = c1r0; *(float*)((byte*)@this + 8) = c2r0; *(float*)((byte*)@this + 12) = c3r0;
                *(float*)((byte*)@this + 16) = c0r1; *(float*)((byte*)@this + 20) = c1r1; *(float*)((byte*)@this + 24) = c2r1; *(float*)((byte*)@this + 28) = c3r1;
                *(float*)((byte*)@this + 32) = c0r2; *(float*)((byte*)@this + 36) = c1r2; *(float*)((byte*)@this + 40) = c2r2; *(float*)((byte*)@this + 44) = c3r2;
                *(float*)((byte*)@this + 48) = c0r3; *(float*)((byte*)@this + 52) = c1r3; *(float*)((byte*)@this + 56) = c2r3; *(float*)((byte*)@this + 60) = c3r3;
            }
        }
    }
    internal static void cse(hkvMat3* @this, float c0r0, float c1r0, float c2r0, float c0r1, float c1r1, float c2r1, float c0r2, float c1r2, float c2r2, hkvMat3.Layout layout)
    {
        // Same rule as ckm for 3x3: in the RowMajor branch column c and row r land at float index
        // c*3+r, so c1r0 goes to index 3 (byte 12); the other branch stores the arguments in
        // order.
        if (layout == hkvMat3.Layout.RowMajor)
        {

            {
                *(float*)@this = c0r0;
                *(float*)((byte*)@this + 12) = c1r0;
                *(float*)((byte*)@this + 24) = c2r0;
                *(float*)((byte*)@this + 4) = c0r1;
                *(float*)((byte*)@this + 16) = c1r1;
                *(float*)((byte*)@this + 28) = c2r1;
                *(float*)((byte*)@this + 8) = c0r2;
                *(float*)((byte*)@this + 20) = c1r2;
                *(float*)((byte*)@this + 32) = c2r2;
            }
        }
        else
        {

            {
                *(float*)@this = c0r0; *(float*)((byte*)@this + 4) = c1r0; *(float*)((byte*)@this + 8) = c2r0;
                *(float*)((byte*)@this + 12) = c0r1; *(float*)((byte*)@this + 16) = c1r1; *(float*)((byte*)@this + 20) = c2r1;
                *(float*)((byte*)@this + 24) = c0r2; *(float*)((byte*)@this + 28) = c1r2; *(float*)((byte*)@this + 32) = c2r2;
            }
        }
    }
    internal static void csh(VTerrainDecorationInstance* @this)
    {
        // Runs the reference-slot cleanup on the model slot at byte 56 of the decoration instance.
        csj((ajl*)((byte*)@this + 56));
    }
    [System.Runtime.CompilerServices.SpecialName()]
    internal static ajl* csi(ajl* @__that, ajl* other)
    {
        *(int*)@__that = 0;
        csk(@__that, csl(other));

        return @__that;

    }
    internal static void csj(ajl* @this)
    {
        // Hands the held model to czi only when the slot is nonzero; the slot itself keeps its
        // value afterwards.
        if (0 != *(int*)@this)
        {
            czi(*(VManagedResource**)@this);
        }
    }
    internal static void csk(ajl* @this, IVTerrainDecorationModel* pPtr)
    {
        // Assigning the pointer the slot already holds returns early, so the same object is never
        // passed to both das and czi in one call.
        if (*(IVTerrainDecorationModel**)@this == pPtr)
        {
            return;
        }
        IVTerrainDecorationModel* pOld = *(IVTerrainDecorationModel**)@this;
        *(IVTerrainDecorationModel**)@this = pPtr;
        if (pPtr != null)
        {
            das((VManagedResource*)pPtr);
        }
        if (pOld != null)
        {
            czi((VManagedResource*)pOld);
        }
    }
    internal static IVTerrainDecorationModel* csl(ajl* @this)
    {
        IVTerrainDecorationModel* func_result = default(IVTerrainDecorationModel*);
        func_result = *(IVTerrainDecorationModel**)@this;
        return func_result;
    }
    internal static void csm(hkvVec2* outres, hkvVec2* lhs, hkvVec2* rhs)
    {
        csn(lhs);
        csn(rhs);
        // All four input components are copied into locals before either output is written, which
        // lets the in-place overload pass the same vector as output and left operand.
        float lhs_0 = *(float*)lhs; float lhs_1 = *(float*)((byte*)lhs + 4); float rhs_0 = *(float*)rhs; float rhs_1 = *(float*)((byte*)rhs + 4); *(float*)outres = cgz(lhs_0, rhs_0); *(float*)((byte*)outres + 4) = cgz(lhs_1, rhs_1);
    }
    internal static void csm(hkvVec2* @this, hkvVec2* rhs)
    {
        // Uses this vector as both output and left operand; the reads-before-writes order in the
        // three-argument form keeps this correct.
        csm(@this, @this, rhs);
    }
    internal static void cso(hkvVec2* outres, hkvVec2* lhs, hkvVec2* rhs)
    {
        csn(lhs);
        csn(rhs);
        float lhs_0 = *(float*)lhs; float lhs_1 = *(float*)((byte*)lhs + 4); float rhs_0 = *(float*)rhs; float rhs_1 = *(float*)((byte*)rhs + 4); *(float*)outres = cev(lhs_0, rhs_0); *(float*)((byte*)outres + 4) = cev(lhs_1, rhs_1);
    }
    internal static void cso(hkvVec2* @this, hkvVec2* rhs)
    {
        // In-place form of cso, relying on the same reads-before-writes order as csm.
        cso(@this, @this, rhs);
    }
    internal static void csp(VRectanglef* @this, hkvVec2* p)
    {
        // The first vector of the rectangle (bytes 0 to 7) goes through csm with the point, and
        // the second (bytes 8 to 15) goes through cso.
        csm((hkvVec2*)@this, p);
        cso((hkvVec2*)((byte*)@this + 8), p);
    }
    internal static int csq(int iValue)
    {
        int func_result = default(int);
        // Keeps the low 12 bits; 0x1234 gives 0x234.
        func_result = iValue & 4095;
        return func_result;
    }
    internal static uint csr(int iValue)
    {
        uint func_result = default(uint);
        // Keeps bits 12 to 15 only; 0x1234 gives 0x1000, and any bits above 15 are dropped.
        func_result = (uint)(iValue & 61440);
        return func_result;
    }
    internal static void csu(VisMBVertexDescriptor_t* @this)
    {
        *(short*)@this = 0;
        *(short*)((byte*)@this + 40) = -1;
        *(short*)((byte*)@this + 6) = -1;
        *(short*)((byte*)@this + 4) = -1;
        *(short*)((byte*)@this + 2) = -1;
        // Sixteen shorts starting at byte 8 end at byte 39, filling the gap up to the short at
        // byte 40 exactly.
        for (int i = 0; i < 16; ++i)
        {
            *(short*)((byte*)@this + 8 + i * 2) = -1;
        }
        *(int*)((byte*)@this + 44) = 0;
        *(sbyte*)((byte*)@this + 43) = 0;
        *(sbyte*)((byte*)@this + 42) = unchecked((sbyte)255);
    }
    internal static VisMBVertexDescriptor_t* csv(VisMBVertexDescriptor_t* @this)
    {
        VisMBVertexDescriptor_t* func_result = default(VisMBVertexDescriptor_t*);
        // Constructor-style wrapper: runs csu on the memory and returns the same pointer.
        csu(@this);
        func_result = @this;
        return func_result;
    }
    internal static VisStaticSubmesh_cl* csw(VisStaticSubmeshInstance_cl* @this)
    {
        VisStaticSubmesh_cl* func_result = default(VisStaticSubmesh_cl*);
        // Reads the pointer at byte 168; csx then follows the pointer at byte 48 of that submesh
        // to reach its mesh.
        func_result = *(VisStaticSubmesh_cl**)((byte*)@this + 168);
        return func_result;
    }
    internal static VisStaticMesh_cl* csx(VisStaticSubmesh_cl* @this)
    {
        VisStaticMesh_cl* func_result = default(VisStaticMesh_cl*);
        func_result = *(VisStaticMesh_cl**)((byte*)@this + 48);
        return func_result;
    }
    internal static hkvVec4* csy(VisStaticGeometryInstance_cl* @this)
    {
        hkvVec4* func_result = default(hkvVec4*);
        // Returns the address of the four-float member at byte 112, not a copy of it.
        func_result = (hkvVec4*)((byte*)@this + 112);
        return func_result;
    }
    internal static int ctb(VisSurfaceTextureSet_cl* @this)
    {
        int func_result = default(int);
        // The count is a 16-bit short widened to int with sign extension.
        func_result = *(short*)((byte*)@this + 16);
        return func_result;
    }
    internal static int ctc(VBaseSubmesh* @this)
    {
        int func_result = default(int);
        func_result = *(short*)((byte*)@this + 54);
        return func_result;
    }
    internal static VisSurfaceTextureSet_cl* ctd(jr* @this)
    {
        VisSurfaceTextureSet_cl* func_result = default(VisSurfaceTextureSet_cl*);
        func_result = *(VisSurfaceTextureSet_cl**)@this;
        return func_result;
    }
    internal static VisSurfaceTextureSet_cl* cte(VisBaseEntity_cl* @this)
    {
        VisSurfaceTextureSet_cl* func_result = default(VisSurfaceTextureSet_cl*);
        // The texture set is reached through the wrapper at byte 412 of the entity, whose first
        // word holds the pointer.
        func_result = ctd((jr*)((byte*)@this + 412));
        return func_result;
    }
    internal static void ctf(VisScreenMask_cl* @this, float uLower, float vLower, float uUpper, float vUpper)
    {
        *(float*)((byte*)@this + 64) = uLower;
        *(float*)((byte*)@this + 68) = vLower;
        *(float*)((byte*)@this + 56) = uUpper;
        *(float*)((byte*)@this + 60) = vUpper;
    }
    internal static float floorf(float _X)
    {
        float func_result = default(float);
        // Computed in double precision and narrowed back to float.
        func_result = (float)System.Math.Floor((double)_X);
        return func_result;
    }
    internal static void cth(VisScreenMask_cl* @this, float* xPos, float* yPos, float* zVal)
    {
        *xPos = *(float*)((byte*)@this + 84);
        *yPos = *(float*)((byte*)@this + 88);
        if (zVal != null)
        {
            *zVal = *(float*)((byte*)@this + 72);
        }
    }
    internal static void cti(VisScreenMask_cl* @this, int visible)
    {
        // Any nonzero visible value becomes the all-bits mask 0xFFFFFFFF handed to cak; zero
        // becomes 0.
        cak(@this, visible != 0 ? 0xFFFFFFFF : 0);
    }
    internal static VisMeshBuffer_cl* ctk(im* @this)
    {
        VisMeshBuffer_cl* func_result = default(VisMeshBuffer_cl*);
        func_result = *(VisMeshBuffer_cl**)@this;
        return func_result;
    }
    internal static VisMeshBuffer_cl* ctl(VBaseMesh* @this)
    {
        VisMeshBuffer_cl* func_result = default(VisMeshBuffer_cl*);
        // The mesh buffer is reached through the wrapper at byte 76 of the mesh, whose first word
        // holds the pointer.
        func_result = ctk((im*)((byte*)@this + 76));
        return func_result;
    }
    internal static float powf(float _X, float _Y)
    {
        float func_result = default(float);
        // Computed in double precision and narrowed back to float.
        func_result = (float)System.Math.Pow((double)_X, (double)_Y);
        return func_result;
    }
    internal static float ctn(float @base, float exponent)
    {
        float func_result = default(float);
        func_result = powf(@base, exponent);
        return func_result;
    }
    internal static float cto(float t)
    {
        float func_result = default(float);
        // Both 0.0 and -0.0 return 0; a NaN fails both comparisons and so returns 1.0.
        if (t == 0.0f)
        {
            func_result = 0.0f;
        }
        else
        {
            func_result = t < 0.0f ? -1.0f : 1.0f;
        }
        return func_result;
    }
    internal static float acosf(float _X)
    {
        float func_result = default(float);
        func_result = (float)System.Math.Acos((double)_X);
        return func_result;
    }
    internal static float ctt(float f)
    {
        float func_result = default(float);
        // The arc cosine in radians is multiplied by 180/pi to give degrees; 0 gives 90, and
        // inputs outside -1 to 1 give NaN.
        func_result = acosf(f) * 57.295776879285511049127964177684f;
        return func_result;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool ctv(hkvResult* @this, hkvResultEnum e)
    {
        int func_result = default(int);
        // True only when the stored result code equals the given enum value.
        if (*(int*)@this == (int)e)
        {
            func_result = 1;
        }
        else
        {
            func_result = 0;
        }
        return func_result != 0;
    }
    internal static float ctw(hkvVec2* @this, hkvVec2* rhs)
    {
        float func_result = default(float);
        csn(@this);
        csn(rhs);
        // Dot product of the two vectors; (1, 2) and (3, 4) give 11.
        float rhs_0 = *(float*)rhs; float rhs_1 = *(float*)((byte*)rhs + 4); func_result = *(float*)@this * rhs_0 + *(float*)((byte*)@this + 4) * rhs_1;
        return func_result;
    }
    internal static void ctx(hkvVec2* @this, float f)
    {
        csn(@this);
        // Divides by multiplying each component by the reciprocal; f of 0 makes the reciprocal
        // infinite, so the components become infinite or NaN.
        float fInv = 1 / f;
        *(float*)@this = *(float*)@this * fInv; *(float*)((byte*)@this + 4) = *(float*)((byte*)@this + 4) * fInv;
    }
    internal static float cty(hkvVec2* @this)
    {
        float func_result = default(float);
        csn(@this);
        // Squared length with no square root; (3, 4) gives 25.
        func_result = *(float*)@this * *(float*)@this + *(float*)((byte*)@this + 4) * *(float*)((byte*)@this + 4);
        return func_result;
    }
    internal static void ctz(hkvVec2* @this, hkvVec2* rhs)
    {
        csn(@this);
        csn(rhs);
        // Subtracts rhs from this vector in place, one component at a time.
        float rhs_0 = *(float*)rhs; float rhs_1 = *(float*)((byte*)rhs + 4); *(float*)@this = *(float*)@this - rhs_0; *(float*)((byte*)@this + 4) = *(float*)((byte*)@this + 4) - rhs_1;
    }
    internal static float cub(hkvPlane* @this, hkvVec3* vPoint)
    {
        float func_result = default(float);
        cua(@this);
        // The first three floats of the plane go to clf together with the point, and the float at
        // byte 12 is added to the result.
        func_result = clf((hkvVec3*)@this, vPoint) + *(float*)((byte*)@this + 12);
        return func_result;
    }
    internal static hkvPlane* cec(hkvPlane* @this)
    {
        hkvPlane* func_result = default(hkvPlane*);
        // The first three floats go through bqa and then cie with bpt(), and the float at byte 12
        // is also set from bpt().
        bqa((hkvVec3*)@this);
        cie((hkvVec3*)@this, bpt());
        *(float*)((byte*)@this + 12) = bpt();
        func_result = @this;
        return func_result;
    }
    internal static void cue(VBaseMesh* @this, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bStatus)
    {
        *(bool*)((byte*)@this + 87) = bStatus;
    }
    internal static void cuf(VBaseMesh* @this, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bStatus)
    {
        *(bool*)((byte*)@this + 86) = bStatus;
    }
    internal static void cug(jn* @this, VisShaderSet_cl* pPtr)
    {
        // Same reference-slot rule as csk: the early return stops one set from going to both boe
        // and boc, and the new set is handed to boe before the old one goes to boc.
        if (*(VisShaderSet_cl**)@this == pPtr)
        {
            return;
        }
        VisShaderSet_cl* pOld = *(VisShaderSet_cl**)@this;
        *(VisShaderSet_cl**)@this = pPtr;
        if (pPtr != null)
        {
            boe((VRefCounter*)pPtr);
        }
        if (pOld != null)
        {
            boc((VRefCounter*)pOld);
        }
    }
    internal static jn* cuh(jn* @this, VisShaderSet_cl* pPtr)
    {
        jn* func_result = default(jn*);
        cug(@this, pPtr);
        func_result = @this;
        return func_result;
    }
    internal static void cui(VDynamicMesh* @this, VisShaderSet_cl* pSet)
    {
        // Swaps the shader set held in the slot at byte 280 of the mesh, going through the same
        // reference handling as cug.
        cuh((jn*)((byte*)@this + 280), pSet);
    }
    internal static void cuj(VTypedObject* @this, VObjectFlags_e eFlag)
    {
        *(int*)((byte*)@this + 8) = *(int*)((byte*)@this + 8) | (int)eFlag;
    }
    internal static void cus(VPrefabInstanceInfo* @this)
    {
        // Releases the array held at byte 8 of the prefab info through cuu.
        cuu((ajs*)((byte*)@this + 8));
    }
    internal static ajs* cut(ajs* @this, uint initSize, VTypedObject** defaultElementValue)
    {
        *(int*)((byte*)@this + 8) = (int)initSize;
        if ((uint)*(int*)((byte*)@this + 8) > 0)
        {
            *(int*)@this = (int)VBaseAlloc((uint)(*(int*)((byte*)@this + 8) * 4));
        }
        else
        {
            *(int*)@this = 0;
        }
        cuv(@this, defaultElementValue);
        return @this;
    }
    internal static void cuu(ajs* @this)
    {
        // Deallocates only a non-null buffer and then nulls the pointer, so a second call does
        // nothing.
        if (0 != *(int*)@this)
        {
            VBaseDealloc(*(void**)@this);
        }
        *(int*)@this = 0;
    }
    internal static int cuw(VChunkFile* @this)
    {
        int func_result = default(int);
        // Returns 1 only when the int at byte 8 is 4 or 5, and 0 for every other value.
        if (*(int*)((byte*)@this + 8) != 5 && *(int*)((byte*)@this + 8) != 4)
        {
            func_result = 0;
        }
        else
        {
            func_result = 1;
        }
        return func_result;
    }
    internal static VLightGrid_cl* cux(VisRenderLoopHelper_cl* @this)
    {
        VLightGrid_cl* func_result = default(VLightGrid_cl*);
        // Forwards to cgh on the member at byte 4 of the helper.
        func_result = cgh((jt*)((byte*)@this + 4));
        return func_result;
    }
    internal static void cvd(VisEditorManager_cl* @this, IVisSceneExporterFactory_cl* pFactory)
    {
        *(int*)((byte*)@this + 192) = (int)pFactory;
    }
    internal static IVisSceneExporterFactory_cl* cve(VisEditorManager_cl* @this)
    {
        IVisSceneExporterFactory_cl* func_result = default(IVisSceneExporterFactory_cl*);
        func_result = *(IVisSceneExporterFactory_cl**)((byte*)@this + 192);
        return func_result;
    }
    internal static void cvf(VisSurface_cl.VisSurface_DataToLoad* @this)
    {
        // When the pointer at byte 12296 no longer points at the inline block at byte 12300, the
        // separate block is passed to bpd before the pointer is reset to inline storage.
        if (*(byte**)((byte*)@this + 12296) != (byte*)@this + 12300)
        {
            bpd(*(void**)((byte*)@this + 12296));
        }
        *(int*)((byte*)@this + 12296) = (int)((byte*)@this + 12300);
        // Four 4097-byte records follow byte 12300 and end at 28688, which is the next field
        // zeroed.
        for (int i = 0; i < 4; ++i)
        {
            buj((gw*)(*(byte**)((byte*)@this + 12296) + i * 4097));
        }
        *(int*)@this = 0;
        *(int*)((byte*)@this + 28688) = 0;
        // The remaining records are each 4097 bytes apart (4, 4101, 8198 and 34071, 38168, 42265),
        // with the two single-byte-cleared members at 32789 and 33046 in between.
        buj((gw*)((byte*)@this + 4));
        buj((gw*)((byte*)@this + 4101));
        buj((gw*)((byte*)@this + 8198));
        buj((gw*)((byte*)@this + 28692));
        cvh((jj*)((byte*)@this + 32789));
        cvj((jk*)((byte*)@this + 33046));
        buj((gw*)((byte*)@this + 34071));
        buj((gw*)((byte*)@this + 38168));
        buj((gw*)((byte*)@this + 42265));
    }
    internal static void cvg(VisSurface_cl.VisSurface_DataToLoad* @this)
    {
        // Forwards to cvf, which frees any separate block and resets every member.
        cvf(@this);
    }
    internal static void cvh(jj* @this)
    {
        *(sbyte*)@this = 0;
    }
    internal static jj* cvi(jj* @this)
    {
        jj* func_result = default(jj*);
        // Constructor-style wrapper: clears the first byte through cvh and returns the same
        // pointer.
        cvh(@this);
        func_result = @this;
        return func_result;
    }
    internal static void cvj(jk* @this)
    {
        *(sbyte*)@this = 0;
    }
}
