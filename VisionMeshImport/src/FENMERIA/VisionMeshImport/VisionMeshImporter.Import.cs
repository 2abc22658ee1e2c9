/*
 * Pulls the geometry of an engine scene into an ImportMesh. A natively allocated sample
 * application loads the scene. Each mesh resource is then appended by importMeshResource, and the
 * terrain by ImportTerrain. Finally the application is destroyed and freed.
 */
using System;
using System.Runtime.InteropServices;

namespace FENMERIA.VisionMeshImport {
    using WorldEditor.Helper;

    public partial class VisionMeshImporter {

        /// <summary>
        /// Loads the scene through the engine's sample application, then hands every mesh resource and
        /// the terrain of the scene to the ImportMesh. False when the scene does not load.
        /// </summary>
        private unsafe bool importByVisSampleApp(String sourceFile, ImportMesh importMesh) {
            VisSampleApp* app = ImportModule.VisSampleApp_Construct((VisSampleApp*)ImportModule.Allocate((uint)sizeof(VisSampleApp)));
            IntPtr szSceneName = Marshal.StringToHGlobalAnsi(sourceFile);
            bool loaded = ImportModule.VisSampleApp_LoadScene(app, (byte*)szSceneName);
            Marshal.FreeHGlobal(szSceneName);
            if (loaded) {
                VResourceManager* meshManager = ImportModule.GetMeshManager();
                int count = ImportModule.VResourceManager_GetResourceCount(meshManager);
                for (int i = 0; i < count; i++) {
                    VBaseMesh* mesh = (VBaseMesh*)ImportModule.GetResourceByIndex(meshManager, i);
                    if (mesh != null) {
                        importMeshResource(mesh, importMesh);
                    }
                }
                VTerrain* terrain = ImportModule.GetTerrain(app);
                if (terrain != null) {
                    // The terrain result replaces the load result, so a failed terrain import
                    // returns false while the meshes already added stay in importMesh.
                    loaded = ImportModule.ImportTerrain(terrain, importMesh);
                }
            }
            // Reached whether or not the scene loaded, so the application is destructed and its
            // memory freed in either case.
            ImportModule.VisSampleApp_Destruct(app);
            ImportModule.delete(app);
            return loaded;
        }

        private unsafe void importMeshResource(VBaseMesh* mesh, ImportMesh importMesh) {
            VisVector_cl pos;
            // Triangle indices are local to the mesh, so they are shifted by the vertex count
            // before it: with 100 vertices already present, triangle 0,1,2 becomes 100,101,102.
            int first = importMesh.getVertexCount();
            int vertexCount = ImportModule.VBaseMesh_GetVertexCount(mesh);
            for (int i = 0; i < vertexCount; i++) {
                ImportModule.VBaseMesh_GetVertexPosition(mesh, i, &pos);
                importMesh.addVertex(pos.x, pos.y, pos.z);
            }
            int a, b, c;
            int triangleCount = ImportModule.VBaseMesh_GetTriangleCount(mesh);
            for (int i = 0; i < triangleCount; i++) {
                ImportModule.VBaseMesh_GetTriangleIndices(mesh, i, &a, &b, &c);
                importMesh.addTriangle(first + a, first + b, first + c);
            }
        }
    }
}
