/*
 * Raw-pointer helpers over native engine objects, each working at fixed byte offsets from the
 * pointer it is given. Most read or write one field, or return the address of an embedded member.
 * Outer accessors often add a field offset and hand that address to an inner helper that
 * dereferences the slot, as cke does through ckd and chn through chm. Reference-holding slots (fo,
 * ih, aie) reassign by storing the new pointer, calling boe on it, then releasing the old one.
 * Inline-buffer containers (aho, aif) start with their data pointer aimed at storage inside the
 * object and free it only once it points elsewhere. The rest is small float arithmetic on vectors,
 * quaternions, boxes and rectangles, plus the copy of the native color curve channels into a
 * managed ColorCurves.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{

    /// <summary>
    /// Reads the texture pointer stored at the very start of the gv slot; cfv below does the same
    /// read and cfw uses both.
    /// </summary>
    internal static unsafe VTextureObject* cfu(gv* self) {
            VTextureObject* return_value = *(VTextureObject**)self;
            return return_value;
    }


    internal static unsafe VTextureObject* cfv(gv* self) {
            VTextureObject* return_value = *(VTextureObject**)self;
            return return_value;
    }


    internal static unsafe sbyte* cfw(VisSurfaceTextures_cl* self) {
            sbyte* return_value;
            // The slot at offset 20 is tested before anything else, so an empty slot gives null
            // and buf is never called.
            if (cfu((gv*)((nint)self + 20)) != null) {
                    return_value = buf((VManagedResource*)cfv((gv*)((nint)self + 20)));
                }
            else {
                    return_value = null;
                }
            return return_value;
    }


    internal static unsafe sbyte* cfx(VHashString* self) {
            sbyte* return_value = boh((VString*)self);
            return return_value;
    }


    internal static unsafe sbyte* cfy(VisSurface_cl* self) {
            // The hash string sits inline at offset 72; cfx passes it to boh as a plain VString.
            sbyte* return_value = cfx((VHashString*)((nint)self + 72));
            return return_value;
    }


    internal static unsafe VTechniqueConfig* cfz(VisSurface_cl* self) {
            // This returns an address and copies nothing, so writes through the result change the
            // surface's own config at offset 272.
            VTechniqueConfig* return_value = (VTechniqueConfig*)((nint)self + 272);
            return return_value;
    }


    internal static unsafe void cga(VisSceneLoadedDataObject_cl* self) {
            // cga and cgd both pass the same address on to cih as the base callback data object.
            cih((IVisCallbackDataObject_cl*)self);
    }


    internal static unsafe void cgd(VisEditorModeChangedDataObject_cl* self) {
            cih((IVisCallbackDataObject_cl*)self);
    }


    internal static unsafe void cgg(VManagedResource* self, int iMask) {
            // Clears the bits of iMask in the 16-bit flags at offset 24. Flags 0x0007 with iMask
            // 0x0002 gives 0x0005, and only the low 16 bits of iMask can matter.
            ushort* flags = (ushort*)((nint)self + 24);
            *flags = (ushort)(*flags & ~iMask);
    }


    internal static unsafe VLightGrid_cl* cgh(jt* self) {
            VLightGrid_cl* return_value = *(VLightGrid_cl**)self;
            return return_value;
    }


    internal static unsafe int cgi(VLightmapSceneInfo* self) {
            // cgi reads the int at offset 164 and cgj below reads the neighbouring int at 160.
            int return_value = *(int*)((nint)self + 164);
            return return_value;
    }


    internal static unsafe int cgj(VLightmapSceneInfo* self) {
            int return_value = *(int*)((nint)self + 160);
            return return_value;
    }


    internal static unsafe hkvAlignedBBox* cgl(hkvAlignedBBox* self, hkvVec3* vMin, hkvVec3* vMax) {
            // The min corner at offset 0 and the max corner at 12 go through bqa first, and then
            // cgk sets them from vMin and vMax.
            bqa((hkvVec3*)self);
            bqa((hkvVec3*)((nint)self + 12));
            cgk(self, vMin, vMax);
            return self;
    }


    internal static unsafe int cgm(ju* self) {
            int return_value = *(int*)self;
            return return_value;
    }


    internal static unsafe int cgn(IVisSceneManager_cl* self) {
            // Reads the int at offset 8 of the scene manager through cgm.
            int return_value = cgm((ju*)((nint)self + 8));
            return return_value;
    }


    internal static unsafe VString* cgo(VSearchPath* self) {
            // Returns the address of the string embedded at offset 12; the string itself is not
            // copied.
            VString* return_value = (VString*)((nint)self + 12);
            return return_value;
    }


    internal static unsafe void cgp(VisRenderer_cl* self) {
            *(sbyte*)((nint)self + 7) = 0;
    }


    internal static unsafe VColorRef* cgr(VColorRef* self, VColorRef* other) {
            *(int*)self = *(int*)other;
            VColorRef* return_value = self;
            return return_value;
    }


    internal static unsafe hkvVec2* bqb(hkvVec2* self, hkvInit_None init) {
            // Writes nothing and returns the pointer unchanged; bqc below does the same for a
            // color.
            return self;
    }


    internal static unsafe VColorRef* bqc(VColorRef* self, [MarshalAs(UnmanagedType.U1)] bool bUninitialized) {
            return self;
    }


    internal static unsafe Overlay2DVertex_t* cgt(Overlay2DVertex_t* self) {
            // The vertex holds two hkvVec2 at offsets 0 and 8 and a color at 16. None of these
            // calls writes, so the vertex keeps whatever bytes it had.
            bqb((hkvVec2*)self, bbx);
            bqb((hkvVec2*)((nint)self + 8), bbx);
            bqc((VColorRef*)((nint)self + 16), false);
            return self;
    }


    internal static unsafe VSimpleRenderState_t* cgu(VSimpleRenderState_t* self, int iTransp, int iFlags) {
            *(int*)self = 0;
            *(sbyte*)self = (sbyte)iTransp;
            *(short*)((nint)self + 2) = (short)iFlags;
            return self;
    }


    internal static unsafe void cgv(VisRenderer_cl* self) {
            *(sbyte*)((nint)self + 7) = 1;
    }


    internal static unsafe void cgw(jd* self, sbyte* pStr, int iLength) {
            // A null pStr stores an empty string by writing a terminator at byte 0.
            if (pStr != null) {
                    int iNewSize;
                    // A negative length means the length is unknown, so the copy limit falls back
                    // to 48. Otherwise one byte is added for the terminator: iLength 5 gives a
                    // limit of 6.
                    if (iLength < 0) {
                            iNewSize = 48;
                        }
                    else {
                            iNewSize = iLength + 1;
                        }
                    vstrncpy((sbyte*)self, pStr, (uint)iNewSize);
                }
            else {
                    *(sbyte*)self = 0;
                }
    }


    internal static unsafe jd* cgx(jd* self, sbyte* pStr) {
            // Passes -1, so the copy is capped at 48.
            cgw(self, pStr, -1);
            jd* return_value = self;
            return return_value;
    }


    internal static unsafe void cgy(VisRenderContext_cl* self, sbyte* szNewString) {
            // The string buffer lives inline at offset 312 of the render context.
            cgx((jd*)((nint)self + 312), szNewString);
    }


    internal static float cgz(float t1, float t2) {
            float return_value;
            // Returns t1 only when it is strictly smaller. Equal values, or a NaN on either side,
            // return t2.
            if (t1 < t2) {
                    return_value = t1;
                }
            else {
                    return_value = t2;
                }
            return return_value;
    }


    internal static unsafe int cha(VisRenderContext_cl* self) {
            // Reads the int at offset 472.
            int return_value = *(int*)((nint)self + 472);
            return return_value;
    }


    internal static unsafe void chb(VisRenderContext_cl* self, uint iBitMask) {
            *(int*)((nint)self + 488) = (int)iBitMask;
    }


    internal static unsafe void chd(VisScreenMask_cl* self, float xPos, float yPos) {
            *(float*)((nint)self + 84) = xPos;
            *(float*)((nint)self + 88) = yPos;
    }


    internal static unsafe void che(VisScreenMask_cl* self, float* xSize, float* ySize) {
            *xSize = *(float*)((nint)self + 48);
            *ySize = *(float*)((nint)self + 52);
    }


    internal static unsafe VCallback* chf(VCallback* self, IVisCallbackHandler_cl* pHandler) {
            // Forwards to dmd and returns the callback so calls can be chained; chg does the same
            // with dml.
            dmd(self, pHandler);
            VCallback* return_value = self;
            return return_value;
    }


    internal static unsafe VCallback* chg(VCallback* self, IVisCallbackHandler_cl* pHandler) {
            dml(self, pHandler);
            VCallback* return_value = self;
            return return_value;
    }


    internal static unsafe VManagedResource* chh(IVResourcePreview* self) {
            // The fn slot at offset 12 is read through bom.
            VManagedResource* return_value = bom((fn*)((nint)self + 12));
            return return_value;
    }


    internal static unsafe VisDrawCallInfo_t* chl(VisDrawCallInfo_t* self) {
            *(sbyte*)((nint)self + 12) = 0;
            return self;
    }


    internal static unsafe VDynamicMesh* chm(it* self) {
            VDynamicMesh* return_value = *(VDynamicMesh**)self;
            return return_value;
    }


    internal static unsafe VDynamicMesh* chn(VisBaseEntity_cl* self) {
            // The mesh pointer slot sits at offset 340 of the entity.
            VDynamicMesh* return_value = chm((it*)((nint)self + 340));
            return return_value;
    }


    internal static unsafe VCompiledShaderPass** cho(hg* self) {
            // Reads the pass array pointer at offset 8 of the hg, while chq reads the int at
            // offset 0 of the same hg.
            VCompiledShaderPass** return_value = *(VCompiledShaderPass***)((nint)self + 8);
            return return_value;
    }


    internal static unsafe VCompiledShaderPass** chp(VCompiledTechnique* self) {
            // The compiled technique's hg is embedded at offset 20.
            VCompiledShaderPass** return_value = cho((hg*)((nint)self + 20));
            return return_value;
    }


    internal static unsafe int chq(hg* self) {
            int return_value = *(int*)self;
            return return_value;
    }


    internal static unsafe VCompiledTechnique* chr(fo* self) {
            VCompiledTechnique* return_value = *(VCompiledTechnique**)self;
            return return_value;
    }


    internal static unsafe VisContextCamera_cl* cht(jb* self) {
            VisContextCamera_cl* return_value = *(VisContextCamera_cl**)self;
            return return_value;
    }


    internal static unsafe hkvVec3* chu(VisCamera_cl* self) {
            // The camera's first slot holds the context camera pointer, which czt then reads as a
            // VisObject3D_cl.
            hkvVec3* return_value = czt((VisObject3D_cl*)cht((jb*)self));
            return return_value;
    }


    internal static unsafe uint chv(VisRenderContext_cl* self) {
            uint return_value = (uint)*(int*)((nint)self + 488);
            return return_value;
    }


    internal static unsafe int chw(VisRenderer_cl* self) {
            // Reads the int at offset 52 of the renderer through chx.
            int return_value = chx((jh*)((nint)self + 52));
            return return_value;
    }


    internal static unsafe int chx(jh* self) {
            int return_value = *(int*)self;
            return return_value;
    }


    internal static unsafe void cia(fo* self, VCompiledTechnique* pPtr) {
            // Assigning the pointer already held returns at once, so the object is neither
            // referenced again nor released.
            if (*(VCompiledTechnique**)self == pPtr) {
                    return;
                }
            VCompiledTechnique* pOldPtr = *(VCompiledTechnique**)self;
            *(VCompiledTechnique**)self = pPtr;
            if (pPtr != null) {
                    boe((VRefCounter*)pPtr);
                }
            if (pOldPtr != null) {
                    dng(pOldPtr);
                }
    }


    internal static unsafe fo* cib(fo* self, VCompiledTechnique* pPtr) {
            // Assigns through cia and returns the slot for chaining.
            cia(self, pPtr);
            fo* return_value = self;
            return return_value;
    }


    internal static unsafe void cic(hkvVec2* self, float _x, float _y) {
            float* v = (float*)self;
            v[0] = _x;
            v[1] = _y;
    }


    internal static unsafe hkvVec3* bqa(hkvVec3* self, float xyz) {
            // Sets all three components to the same value and returns the vector; the cie overload
            // with one float does the same without a return.
            float* v = (float*)self;
            v[0] = xyz;
            v[1] = xyz;
            v[2] = xyz;
            return self;
    }


    internal static unsafe void cid(hkvAlignedBBox* self) {
            // The min corner at offset 0 gets the largest float and the max corner at offset 12
            // gets its negative, so the box has min greater than max on every axis.
            cie((hkvVec3*)self, 3.40282E+38f);
            cie((hkvVec3*)((nint)self + 12), -3.40282E+38f);
    }


    internal static unsafe void cie(hkvVec3* self, float xyz) {
            float* v = (float*)self;
            v[0] = xyz;
            v[1] = xyz;
            v[2] = xyz;
    }


    internal static unsafe hkvAlignedBBox* cgl(hkvAlignedBBox* self) {
            // Both corners go through bqa and are then set with cie to the value bpt returns, on
            // every component.
            bqa((hkvVec3*)self);
            bqa((hkvVec3*)((nint)self + 12));
            cie((hkvVec3*)self, bpt());
            cie((hkvVec3*)((nint)self + 12), bpt());
            return self;
    }


    internal static unsafe VisTypedEngineObject_cl* cii(IVObjectComponent* self) {
            // Reads the owner pointer stored at offset 80 of the component.
            VisTypedEngineObject_cl* return_value = *(VisTypedEngineObject_cl**)((nint)self + 80);
            return return_value;
    }


    internal static unsafe sbyte* cij(VisObjectKey_cl* self) {
            sbyte* return_value = boh((VString*)self);
            return return_value;
    }


    internal static float sqrtf(float _X) {
            // Computes in double and narrows to float; a negative input gives NaN.
            float return_value = (float)Math.Sqrt((double)_X);
            return return_value;
    }


    internal static float cik(float f) {
            float return_value = sqrtf(f);
            return return_value;
    }


    internal static unsafe float cil(hkvVec3* self) {
            // Squared length, with cit called on the vector first: (1,2,2) gives 9, and cim below
            // takes its square root to give 3.
            cit(self);
            float* v = (float*)self;
            float return_value = v[0] * v[0] + v[1] * v[1] + v[2] * v[2];
            return return_value;
    }


    internal static unsafe float cim(hkvVec3* self) {
            float return_value = cik(cil(self));
            return return_value;
    }


    internal static unsafe void cin(hkvVec3* self) {
            float* v = (float*)self;
            v[0] = 0f;
            v[1] = 0f;
            v[2] = 0f;
    }


    internal static unsafe void cio(hkvVec3* self, float f) {
            // Scales the vector in place by f.
            cit(self);
            float* v = (float*)self;
            v[0] *= f;
            v[1] *= f;
            v[2] *= f;
    }


    internal static unsafe void ciq(hkvVec3* self, hkvVec3* rhs) {
            // Adds rhs into self in place; rhs is only read. Passing the same vector as both
            // arguments doubles it, while ciu below then gives zero.
            cit(self);
            cit(rhs);
            float* v = (float*)self;
            float* r = (float*)rhs;
            v[0] += r[0];
            v[1] += r[1];
            v[2] += r[2];
    }


    internal static unsafe void ciu(hkvVec3* self, hkvVec3* rhs) {
            cit(self);
            cit(rhs);
            float* v = (float*)self;
            float* r = (float*)rhs;
            v[0] -= r[0];
            v[1] -= r[1];
            v[2] -= r[2];
    }


    internal static unsafe VisRenderContext_cl* ciw(ja* self) {
            // Reads the render context pointer from the first slot of the ja.
            VisRenderContext_cl* return_value = *(VisRenderContext_cl**)self;
            return return_value;
    }


    internal static unsafe hkvVec3* bqa(hkvVec3* self, hkvInit_None init) {
            // The hkvInit_None overload leaves the memory untouched.
            return self;
    }


    internal static unsafe void cie(hkvVec3* self, float _x, float _y, float _z) {
            float* v = (float*)self;
            v[0] = _x;
            v[1] = _y;
            v[2] = _z;
    }


    /// <summary>
    /// The body is empty.
    /// </summary>
    internal static unsafe void cjb(IVConstantBuffer* self) {
    }


    internal static int cjd(int t1, int t2) {
            // Integer min that returns t2 on ties; cje simply forwards here.
            int return_value;
            if (t1 < t2) {
                    return_value = t1;
                }
            else {
                    return_value = t2;
                }
            return return_value;
    }


    internal static int cje(int t1, int t2) {
            int return_value = cjd(t1, t2);
            return return_value;
    }


    internal static unsafe void cjf(gd* self) {
            // Releases the held object through boc only when the slot is non-null. The slot keeps
            // its pointer afterwards.
            if (*(VRefCounter**)self != null) {
                    boc(*(VRefCounter**)self);
                }
    }


    internal static unsafe gd* cjg(gd* self) {
            *(int*)self = 0;
            return self;
    }


    internal static unsafe VConstantBufferRegister* cjh(VConstantBufferRegister* self) {
            *(short*)self = 0;
            *(short*)((nint)self + 2) = -1;
            return self;
    }


    internal static unsafe void cji(VTimeOfDay* self, float fSunRiseTime, float fSunSetTime) {
            *(float*)((nint)self + 156) = fSunRiseTime;
            *(float*)((nint)self + 160) = fSunSetTime;
    }


    internal static unsafe void cjj(VTimeOfDay* self, [MarshalAs(UnmanagedType.U1)] bool bStatus) {
            *(bool*)((nint)self + 165) = bStatus;
    }


    internal static unsafe void cjk(VTimeOfDay* self, float fRange) {
            *(float*)((nint)self + 208) = fRange;
    }


    internal static unsafe void cjl(VTimeOfDay* self, float fRange) {
            *(float*)((nint)self + 228) = fRange;
    }


    internal static unsafe void cjm(VTimeOfDay* self, float fDist) {
            *(float*)((nint)self + 212) = fDist;
    }


    internal static unsafe void cjn(VTimeOfDay* self, float fDist) {
            *(float*)((nint)self + 232) = fDist;
    }


    internal static unsafe void cjo(VTimeOfDay* self, float fDensityScale, float fHalfDensityHeightScale) {
            *(float*)((nint)self + 236) = fDensityScale;
            *(float*)((nint)self + 240) = fHalfDensityHeightScale;
    }


    internal static unsafe float cjp(VTimeOfDay* self) {
            // Evaluates the curve referenced at offset 184 with doa, using the float at offset 152
            // as input. cjq and cjr do the same with the curves at 188 and 192, all with that same
            // input.
            float return_value = doa((VCurve2DBase*)cjv((agk*)((nint)self + 184)), *(float*)((nint)self + 152));
            return return_value;
    }


    internal static unsafe float cjq(VTimeOfDay* self) {
            float return_value = doa((VCurve2DBase*)cjv((agk*)((nint)self + 188)), *(float*)((nint)self + 152));
            return return_value;
    }


    internal static unsafe float cjr(VTimeOfDay* self) {
            float return_value = doa((VCurve2DBase*)cjv((agk*)((nint)self + 192)), *(float*)((nint)self + 152));
            return return_value;
    }


    internal static unsafe VCurvePoint2D* cjs(VCurvePoint2D* self) {
            // The three hkvVec2 at offsets 0, 8 and 16 each go through bqb.
            bqb((hkvVec2*)self);
            bqb((hkvVec2*)((nint)self + 8));
            bqb((hkvVec2*)((nint)self + 16));
            return self;
    }


    internal static unsafe void ExchangeColorCurveData(agj* nativeCurve, CSharpFramework.BaseTypes.ColorCurves managedCurve)
    {
            // The channels are 32 bytes apart inside the VColorCurve: R at 8, G at 40, B at 72 and
            // A at 104. A is handled first, and dnr is called with 24 only after all four channels
            // are done.
            ExchangeCurveData(ckb(cjt(nativeCurve)), managedCurve.ColorCurveA);
            ExchangeCurveData(cka(cjt(nativeCurve)), managedCurve.ColorCurveR);
            ExchangeCurveData(cjz(cjt(nativeCurve)), managedCurve.ColorCurveG);
            ExchangeCurveData(cjy(cjt(nativeCurve)), managedCurve.ColorCurveB);
            dnr(cjt(nativeCurve), 24);
    }


    internal static unsafe VColorCurve* cjt(agj* self) {
            // cjt, cju and cjv each read the pointer held in the first slot of their wrapper; cju
            // and cjv do the same thing.
            VColorCurve* return_value = *(VColorCurve**)self;
            return return_value;
    }


    internal static unsafe VCurve2D* cju(agk* self) {
            VCurve2D* return_value = *(VCurve2D**)self;
            return return_value;
    }


    internal static unsafe VCurve2D* cjv(agk* self) {
            VCurve2D* return_value = *(VCurve2D**)self;
            return return_value;
    }


    internal static unsafe VCurve2DBase* cjy(VColorCurve* self) {
            VCurve2DBase* return_value = (VCurve2DBase*)((nint)self + 72);
            return return_value;
    }


    internal static unsafe VCurve2DBase* cjz(VColorCurve* self) {
            VCurve2DBase* return_value = (VCurve2DBase*)((nint)self + 40);
            return return_value;
    }


    internal static unsafe VCurve2DBase* cka(VColorCurve* self) {
            VCurve2DBase* return_value = (VCurve2DBase*)((nint)self + 8);
            return return_value;
    }


    internal static unsafe VCurve2DBase* ckb(VColorCurve* self) {
            VCurve2DBase* return_value = (VCurve2DBase*)((nint)self + 104);
            return return_value;
    }


    internal static unsafe IVTimeOfDay* ckd(ji* self) {
            IVTimeOfDay* return_value = *(IVTimeOfDay**)self;
            return return_value;
    }


    internal static unsafe IVTimeOfDay* cke(VisRenderer_cl* self) {
            // The time-of-day pointer slot is at offset 68 of the renderer.
            IVTimeOfDay* return_value = ckd((ji*)((nint)self + 68));
            return return_value;
    }


    internal static unsafe jg* ckg(jg* self, IVRendererNode* pPtr) {
            // Forwards to bzx and returns the slot for chaining.
            bzx(self, pPtr);
            jg* return_value = self;
            return return_value;
    }


    internal static unsafe void ckh(hkvMat4* self, hkvMat3* mRot) {
            // Copies the 3x3 into the top-left of the 4x4. The source rows are 12 bytes apart and
            // the destination rows 16, so row 2, column 1 is read from source offset 28 and
            // written to destination offset 36. The remaining elements of self are left alone.
            for (uint row = 0; row < 3u; ++row) {
                    for (uint column = 0; column < 3u; ++column) {
                            *(float*)((nint)self + (int)(row * 16u) + (int)(column * 4u)) = *(float*)((nint)mRot + (int)(row * 12u) + (int)(column * 4u));
                        }
                }
    }


    internal static unsafe void cki(hkvMat4* self, hkvVec3* vTranslation) {
            float* t = (float*)vTranslation;
            float* m = (float*)self;
            // Floats 12 to 14 are the first three slots of the fourth 16-byte group, which ckh
            // never writes.
            m[12] = t[0];
            m[13] = t[1];
            m[14] = t[2];
    }


    internal static unsafe hkvMat4* ckn(hkvMat4* self, hkvMat3* m3x3, hkvVec3* vTranslation) {
            // Forwards to ckm and returns the matrix.
            ckm(self, m3x3, vTranslation);
            return self;
    }


    internal static float ckr(float t) {
            float return_value;
            // Absolute value. -0.0 is not below zero, so it comes back as -0.0, and NaN comes back
            // as NaN.
            if (t < 0f) {
                    return_value = -t;
                }
            else {
                    return_value = t;
                }
            return return_value;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ckt(hkvVec3* self) {
            float* v = (float*)self;
            int bResult;
            // True only when cks accepts all three components; the && stops at the first one it
            // rejects.
            if (cks(v[0]) && cks(v[1]) && cks(v[2])) {
                    bResult = 1;
                }
            else {
                    bResult = 0;
                }
            bool return_value = bResult != 0;
            return return_value;
    }


    internal static unsafe hkvResult* cku(hkvResult* self, hkvResultEnum value) {
            *(int*)self = (int)value;
            return self;
    }


    internal static unsafe hkvResult* ckv(hkvVec3* self, hkvResult* result, float fEpsilon) {
            hkvResult* return_value;
            // The result is failure if cdy reports the vector within fEpsilon or ckt rejects it.
            // cbv runs on the vector only on the success path, and the caller's result struct is
            // both filled and returned.
            if (cdy(self, fEpsilon) || !ckt(self)) {
                    cku(result, hkvResultEnum.HKV_FAILURE);
                    return_value = result;
                }
            else {
                    cbv(self);
                    cku(result, hkvResultEnum.HKV_SUCCESS);
                    return_value = result;
                }
            return return_value;
    }


    internal static unsafe hkvQuat* ckx(hkvQuat* self, hkvQuat* result, hkvQuat* rhs) {
            // The operands are passed to ckz in swapped order, rhs first and self third.
            ckz(rhs, result, self);
            hkvQuat* return_value = result;
            return return_value;
    }


    internal static unsafe void cla(hkvQuat* self) {
            float* q = (float*)self;
            // Only the fourth component is negated; the first three are kept.
            q[3] = -q[3];
    }


    internal static unsafe float clb(hkvQuat* self, hkvQuat* rhs) {
            cle(self);
            cle(rhs);
            float* q = (float*)self;
            float* r = (float*)rhs;
            // Four-component dot product after cle on both inputs; clc passes the same quaternion
            // twice, so (0,0,0,2) gives 4.
            float return_value = q[0] * r[0] + q[1] * r[1] + q[2] * r[2] + q[3] * r[3];
            return return_value;
    }


    internal static unsafe float clc(hkvQuat* self) {
            float return_value = clb(self, self);
            return return_value;
    }


    internal static unsafe void cld(hkvQuat* self) {
            float f2;
            float dot = clc(self);
            // All four components are scaled by cbt of the squared norm.
            f2 = cbt(dot);
            float* q = (float*)self;
            q[0] *= f2;
            q[1] *= f2;
            q[2] *= f2;
            q[3] *= f2;
    }


    internal static unsafe float clf(hkvVec3* self, hkvVec3* rhs) {
            cit(self);
            cit(rhs);
            float* v = (float*)self;
            float* r = (float*)rhs;
            // Three-component dot product after cit on both inputs.
            float return_value = v[0] * r[0] + v[1] * r[1] + v[2] * r[2];
            return return_value;
    }


    internal static unsafe hkvVec3* clg(hkvVec3* self, hkvVec3* result, hkvVec3* rhs) {
            cit(self);
            cit(rhs);
            float* v = (float*)self;
            float* r = (float*)rhs;
            // All three cross-product terms are computed as arguments before bqa writes, so result
            // may be the same memory as self or rhs. (1,0,0) crossed with (0,1,0) gives (0,0,1).
            bqa(result, v[1] * r[2] - v[2] * r[1], v[2] * r[0] - v[0] * r[2], v[0] * r[1] - v[1] * r[0]);
            hkvVec3* return_value = result;
            return return_value;
    }


    internal static unsafe hkvQuat* cli(hkvQuat* self, float fRotation1, float fRotation2, float fRotation3, hkvEulerMode.Enum EulerMode) {
            // Each angle goes through btm before dog builds the quaternion in the given Euler
            // order.
            dog(self, btm(fRotation1), btm(fRotation2), btm(fRotation3), EulerMode);
            hkvQuat* return_value = self;
            return return_value;
    }


    internal static unsafe hkvQuat* clk(hkvQuat* self) {
            float* q = (float*)self;
            // All four components get the value returned by bpt.
            q[0] = bpt();
            q[1] = bpt();
            q[2] = bpt();
            q[3] = bpt();
            return self;
    }


    internal static unsafe hkvVec3* cll(VisObject3D_cl* self, hkvVec3* result) {
            dok(self);
            // dok runs before the 3x3 at offset 152 is read. cll passes index 1 to cln, clm passes
            // 2 and clo passes 0.
            cln((hkvMat3*)((nint)self + 152), result, 1u);
            hkvVec3* return_value = result;
            return return_value;
    }


    internal static unsafe hkvVec3* clm(VisObject3D_cl* self, hkvVec3* result) {
            dok(self);
            cln((hkvMat3*)((nint)self + 152), result, 2u);
            hkvVec3* return_value = result;
            return return_value;
    }


    internal static unsafe hkvVec3* clo(VisObject3D_cl* self, hkvVec3* result) {
            dok(self);
            cln((hkvMat3*)((nint)self + 152), result, 0u);
            hkvVec3* return_value = result;
            return return_value;
    }


    internal static unsafe void clp(VisEditorManager_cl* self, [MarshalAs(UnmanagedType.U1)] bool bStatus) {
            *(bool*)((nint)self + 161) = bStatus;
    }


    internal static unsafe VBitmask* clr(VBitmask* self, VBitmask* bitmask) {
            *(int*)self = *(int*)bitmask;
            return self;
    }


    internal static unsafe ih* clw(ih* self, VisTextureAnimInstance_cl* pPtr) {
            cma(self, pPtr);
            ih* return_value = self;
            return return_value;
    }


    internal static unsafe aho* clx(aho* self, int iInitialSize) {
            *(int*)self = 0x200;
            *(nint*)((nint)self + 516) = (nint)self + 4;
            cmb(self, iInitialSize, false);
            return self;
    }


    internal static unsafe void cly(aho* self) {
            cmc(self);
    }


    internal static unsafe void* clz(aho* self) {
            // Returns whichever buffer is current, either the inline one or one allocated
            // elsewhere.
            void* return_value = *(void**)((nint)self + 516);
            return return_value;
    }


    internal static unsafe void cma(ih* self, VisTextureAnimInstance_cl* pPtr) {
            // Same reassignment as cia, except that the old instance is released through cmk.
            if (*(VisTextureAnimInstance_cl**)self == pPtr) {
                    return;
                }
            VisTextureAnimInstance_cl* pOldPtr = *(VisTextureAnimInstance_cl**)self;
            *(VisTextureAnimInstance_cl**)self = pPtr;
            if (pPtr != null) {
                    boe((VRefCounter*)pPtr);
                }
            if (pOldPtr != null) {
                    cmk(pOldPtr);
                }
    }


    internal static unsafe void cmc(aho* self) {
            nint* psText = (nint*)((nint)self + 516);
            // Frees only a buffer that is non-null and not the inline one, then points back to
            // inline storage and restores 0x200. A buffer already inline is left as it is.
            if (*psText != 0 && *psText != (nint)self + 4) {
                    VBaseDealloc((void*)*psText);
                    *psText = (nint)self + 4;
                    *(int*)self = 0x200;
                }
    }


    internal static unsafe void cme(IVScriptManager* self, float fInterval) {
            *(float*)((nint)self + 20) = 0f;
            *(float*)((nint)self + 24) = fInterval;
    }


    internal static unsafe IVScriptInstance* cmf(IVScriptManager* self) {
            // Reads the script instance through the hz slot at offset 8.
            IVScriptInstance* return_value = cmg((hz*)((nint)self + 8));
            return return_value;
    }


    internal static unsafe IVScriptInstance* cmg(hz* self) {
            IVScriptInstance* return_value = *(IVScriptInstance**)self;
            return return_value;
    }


    internal static unsafe ih* cmh(ih* self) {
            *(int*)self = 0;
            return self;
    }


    internal static unsafe gv* bwh(gv* self) {
            *(int*)self = 0;
            return self;
    }


    internal static unsafe void cmj(VRectanglef* self) {
            // The max corner at offset 8 gets the most negative float and the min corner at 0 the
            // largest, so the rectangle starts with min greater than max.
            cic((hkvVec2*)((nint)self + 8), float.MinValue, float.MinValue);
            cic((hkvVec2*)self, float.MaxValue, float.MaxValue);
    }


    internal static unsafe VRectanglef* bro(VRectanglef* self) {
            // Both corners go through bqb before cmj sets them.
            bqb((hkvVec2*)self);
            bqb((hkvVec2*)((nint)self + 8));
            cmj(self);
            return self;
    }


    internal static unsafe void cml(ih* self) {
            // Releases through cmk only when the slot is non-null, and leaves the pointer in
            // place.
            if (*(VisTextureAnimInstance_cl**)self != null) {
                    cmk(*(VisTextureAnimInstance_cl**)self);
                }
    }


    internal static unsafe aie* cmo(aie* self) {
            *(int*)self = 0;
            return self;
    }


    internal static unsafe void cmp(aie* self) {
            // Releases through boc only when the slot is non-null, and leaves the pointer in
            // place.
            if (*(VRefCounter**)self != null) {
                    boc(*(VRefCounter**)self);
                }
    }


    internal static unsafe aie* cmq(aie* self, VisVisibilityZone_cl* pPtr) {
            cmy(self, pPtr);
            aie* return_value = self;
            return return_value;
    }


    internal static unsafe VisVisibilityZone_cl* cmr(aie* self) {
            // cmr and cms read the same first slot.
            VisVisibilityZone_cl* return_value = *(VisVisibilityZone_cl**)self;
            return return_value;
    }


    internal static unsafe VisVisibilityZone_cl* cms(aie* self) {
            VisVisibilityZone_cl* return_value = *(VisVisibilityZone_cl**)self;
            return return_value;
    }


    internal static unsafe aif* cmt(aif* self, int iBitCount) {
            *(int*)self = iBitCount;
            *(nint*)((nint)self + 4) = (nint)self + 8;
            cna(self, iBitCount, 0);
            return self;
    }


    internal static unsafe void cmu(aif* self) {
            cmz(self);
    }


    internal static unsafe void cmy(aie* self, VisVisibilityZone_cl* pPtr) {
            // Same reassignment as cia, with the old zone released through boc.
            if (*(VisVisibilityZone_cl**)self == pPtr) {
                    return;
                }
            VisVisibilityZone_cl* pOldPtr = *(VisVisibilityZone_cl**)self;
            *(VisVisibilityZone_cl**)self = pPtr;
            if (pPtr != null) {
                    boe((VRefCounter*)pPtr);
                }
            if (pOldPtr != null) {
                    boc((VRefCounter*)pOldPtr);
                }
    }


    internal static unsafe void cmz(aif* self) {
            nint* psArray = (nint*)((nint)self + 4);
            // Frees only heap storage through bpd. In every case it then resets the count to 0 and
            // points back to the inline storage.
            if (*psArray != (nint)self + 8 && *psArray != 0) {
                    bpd((void*)*psArray);
                    *psArray = 0;
                }
            *(int*)self = 0;
            *psArray = (nint)self + 8;
    }


    internal static unsafe int cnb(aif* self) {
            // Number of 32-bit words needed for the bit count, because + binds tighter than >>. 0
            // bits needs 0 words, 32 needs 1 and 33 needs 2.
            int return_value = *(int*)self + 31 >> 5;
            return return_value;
    }


    internal static unsafe uint cnd() {
            // Reads the int at the static bnc and returns it as uint.
            uint return_value = (uint)*(int*)bnc;
            return return_value;
    }


    internal static unsafe ls* cne(ls* self, uint initSize, VisVisibilityZone_cl** defaultElementValue) {
            int* iSize = (int*)((nint)self + 8);
            *iSize = (int)initSize;
            // Each element takes 4 bytes; a size of 0 stores a null data pointer, and cnm then
            // fills in the default value.
            if ((uint)*iSize > 0u) {
                    *(void**)self = VBaseAlloc((uint)(*iSize * 4));
                }
            else {
                    *(void**)self = null;
                }
            cnm(self, defaultElementValue);
            return self;
    }


    internal static unsafe void cnf(ls* self) {
            // Frees only a non-null buffer and always stores null, so a second call only writes
            // null again.
            if (*(void**)self != null) {
                    VBaseDealloc(*(void**)self);
                }
            *(void**)self = null;
    }


    internal static unsafe uint cng(aih* self) {
            // cng reads the count at offset 8 and cnh the data pointer at offset 0.
            uint return_value = (uint)*(int*)((nint)self + 8);
            return return_value;
    }


    internal static unsafe VisContextCamera_cl** cnh(aih* self) {
            VisContextCamera_cl** return_value = *(VisContextCamera_cl***)self;
            return return_value;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool cni(hkvAlignedBBox* self, hkvAlignedBBox* rhs) {
            cey(self);
            float* box = (float*)self;
            float* other = (float*)rhs;
            int bResult;
            // Both boxes hold min x, y, z in floats 0 to 2 and max in 3 to 5, and cey runs on self
            // first. The result is true when rhs lies inside self on every axis, with shared faces
            // counted as inside.
            if (other[0] >= box[0] && other[1] >= box[1] && other[2] >= box[2] && other[3] <= box[3] && other[4] <= box[4] && other[5] <= box[5]) {
                    bResult = 1;
                }
            else {
                    bResult = 0;
                }
            bool return_value = bResult != 0;
            return return_value;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool cnj(hkvAlignedBBox* self, hkvAlignedBBox* rhs) {
            cey(self);
            float* box = (float*)self;
            float* other = (float*)rhs;
            bool return_value;
            // Returns false at the first axis where the boxes are apart. Touching faces count as
            // overlapping: a max of 5 against a min of 5 fails none of the tests.
            if (box[0] > other[3]) {
                    return_value = false;
                }
            else if (box[1] > other[4]) {
                    return_value = false;
                }
            else if (box[2] > other[5]) {
                    return_value = false;
                }
            else if (box[3] < other[0]) {
                    return_value = false;
                }
            else if (box[4] < other[1]) {
                    return_value = false;
                }
            else if (box[5] < other[2]) {
                    return_value = false;
                }
            else {
                    return_value = true;
                }
            return return_value;
    }


    internal static unsafe hkvAlignedBBox* cnk(VisVisibilityZone_cl* self) {
            // The zone's bounding box is stored inline at offset 140.
            hkvAlignedBBox* return_value = (hkvAlignedBBox*)((nint)self + 140);
            return return_value;
    }


    internal static unsafe VisVisibilityZone_cl** cnl(ls* self) {
            VisVisibilityZone_cl** return_value = *(VisVisibilityZone_cl***)self;
            return return_value;
    }


    internal static uint cno(uint iCurrentSize, uint iRequiredSize) {
            // Forwards both sizes to dbo as ints and casts the result back.
            uint return_value = (uint)dbo((int)iCurrentSize, (int)iRequiredSize);
            return return_value;
    }


    internal static unsafe VisVisibilityZone_cl** cnp(ls* self, uint index) {
            uint iSize = (uint)*(int*)((nint)self + 8);
            // An index at or past the size grows the array through cnn to cno(size, index + 1);
            // size 4 with index 4 asks cno for (4, 5).
            if (index >= iSize) {
                    cnn(self, cno(iSize, index + 1u));
                }
            // The data pointer is read after any growth, so the address comes from the storage cnn
            // left in place.
            VisVisibilityZone_cl** return_value = *(VisVisibilityZone_cl***)self + index;
            return return_value;
    }


    internal static unsafe hkvBoundingSphere* cbq(hkvBoundingSphere* self) {
            // Only the vector at offset 0 goes through bqa; the rest of the sphere is left as it
            // was.
            bqa((hkvVec3*)self);
            return self;
    }


}
