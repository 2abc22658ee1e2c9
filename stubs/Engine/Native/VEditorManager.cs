// Stand-in for the native engine: the editor's model and mesh file calls (no file is written by the stand-in).
namespace Vision.Editor.Manager
{
    public static unsafe class VEditorManager
    {
        public static bool SetTextureNamesFromTexturePath(VisModel_cl* pModel, int iFlags, int iReserved)
        {
            return false;
        }

        public static bool SetTextureNamesFromTexturePath(VisStaticMesh_cl* pMesh, int iFlags, int iReserved)
        {
            return false;
        }

        public static int SaveModelFile(VisModel_cl* pModel, int iFlags)
        {
            return 0;
        }

        public static int SaveStaticMeshFile(VisStaticMesh_cl* pMesh, int iFlags)
        {
            return 0;
        }
    }
}
