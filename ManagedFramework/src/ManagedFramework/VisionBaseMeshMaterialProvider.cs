using System;
using CSharpFramework.Scene;
using CSharpFramework.Serialization;
using CSharpFramework.Math;

namespace ManagedFramework {
    /// <summary>
    /// Class that implements the IMaterialProvider for VBaseMesh based resources
    /// </summary>
    public class VisionBaseMeshMaterialProvider : IMaterialProvider
    {
        public string m_sMeshFileName; // relative path
        public unsafe VBaseMesh* m_pBaseMesh;

        public System.ValueType m_TimeStamp;
        public uint m_uiAssetLookupHash;

        /// <summary>
        /// The mesh pointer is read for the file name and kept in m_pBaseMesh for members
        /// that dereference it.
        /// </summary>
        public unsafe VisionBaseMeshMaterialProvider(VBaseMesh* pMesh) : base(ConversionUtils.VStringToString(pMesh->FileName))
        {
            bool isInitSuccess = false;
            try
            {
                m_sMeshFileName = ConversionUtils.VStringToString(((VManagedResource*)pMesh)->FileName);
                m_pBaseMesh = pMesh;
                m_TimeStamp = new DateTime();

                m_uiAssetLookupHash = 0;

                isInitSuccess = true;
            }
            finally
            {
                if (!isInitSuccess)
                    Dispose();
            }
        }

        /// <summary>
        /// Static geometry meshes are listed under "Meshes", every other mesh type under "Models".
        /// </summary>
        public override unsafe string CategoryName
        {
            get
            {
                string text;
                if (m_pBaseMesh->GetCustomMeshType() == VMeshType_e.VMESH_STATICGEOMETRY)
                    text = "Meshes";
                else
                    text = "Models";
                
                return text;
            }
        }
    }
}
