/*
 * Material provider for one custom surface texture set of a mesh, registered as a variant of the
 * owning mesh material provider. It keeps a native texture set pointer, starting at null and
 * assigned through the public field, and releases it on disposal. Material lookup by native
 * surface first asks the base provider, then matches the surface's slot in the texture set to the
 * material at the same index.
 */
using System;
using CSharpFramework.Math;
using CSharpFramework.Scene;
using CSharpFramework.Serialization;

namespace ManagedFramework {
    /// <summary>
    /// Material provider for a custom surface texture set of a mesh. The owning mesh material provider
    /// is the variant owner.
    /// </summary>
    public class CustomMaterialSetProvider : IMaterialProvider
    {
        /// <summary>
        /// If any assignment throws, the finally block disposes the partly built object before the
        /// exception propagates.
        /// </summary>
        public unsafe CustomMaterialSetProvider(VisionBaseMeshMaterialProvider owner, string name) : base(name)
        {
            bool isInitSuccess = false;
            try
            {
                VariantOwner = owner;

                _Owner = owner;
                m_pTextureSet = null;

                isInitSuccess = true;
            }
            finally
            {
                if (!isInitSuccess)
                    Dispose();
            }
        }

        public VisionBaseMeshMaterialProvider _Owner;
        public unsafe VisSurfaceTextureSet_cl* m_pTextureSet;
        /// <summary>
        /// Releases this provider's reference to the texture set and nulls the pointer, so a
        /// repeated dispose does not release it twice. The base class is disposed last.
        /// </summary>
        public override unsafe void DisposeObject()
        {
            if (m_pTextureSet !=null)
            {
                m_pTextureSet->VRelease();
                m_pTextureSet = null;
            }
            
            base.DisposeObject();
        }

        public override bool SupportsVariants
        {
            get
            {
                bool isTrueFlag = false;
                return isTrueFlag;
            }
        }

        /// <summary>
        /// The base lookup runs first. Failing that, the surface at slot i of the texture set is
        /// matched to material i.
        /// </summary>
        public override unsafe Material FindMaterialByNativePtr(IntPtr nativeSrf)
        {
            Material tmpMat = null;
            tmpMat = base.FindMaterialByNativePtr(nativeSrf);
            if (tmpMat!=null)
                return tmpMat;

            VisSurface_cl* pSurf = (VisSurface_cl*)nativeSrf.ToPointer();
            if (m_pTextureSet!=null)
            {
                VisSurface_cl** ppSurfaces = m_pTextureSet->SurfaceArray();
                // The scan is bounded by the smaller count. For example, 5 surfaces and 3
                // materials check only slots 0 to 2, so MaterialList is never indexed past its
                // end.
                int i, iMax = Math.Min(m_pTextureSet->GetSurfaceCount()
                    ,base.MaterialCount);
                for (i = 0; i < iMax; i++)
                {
                    if (ppSurfaces!=null && (ppSurfaces[i])==pSurf)
                        return base.MaterialList[i];
                }
            }
            return null; // not found
        }

        /// <summary>
        /// Returns the stored pointer as is; no reference is added here, so callers must not
        /// release it on the provider's behalf.
        /// </summary>
        public unsafe VisSurfaceTextureSet_cl* GetTextureSet()
        {
            VisSurfaceTextureSet_cl* tmp = this.m_pTextureSet;
            return tmp;
        }
    }
}
