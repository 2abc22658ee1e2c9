/*
 * Tests the Vision scene importer plug-in through the editor host: how it is listed among the
 * importers, and how it imports meshes into an ImportMesh. The scene file is written empty.
 * Instead, the test places a mesh directly into the list that the engine's mesh manager exposes,
 * using raw pointer offsets. TearDown zeroes the count at the same offset, so no later test reads
 * that list.
 */
using System.IO;
using FENMERIA.VisionMeshImport;
using FENMERIA.WorldEditor.Editor;
using FENMERIA.WorldEditor.Helper;
using FENMERIA.WorldEditor.Plugin;
using NUnit.Framework;

namespace VisionMeshImport.Tests
{
    [TestFixture]
    public unsafe class VisionMeshImporterTests
    {
        private Editor _editor;
        private string _sceneFile;

        [SetUp]
        public void SetUp()
        {
            _editor = new Editor();
            _editor.loadPluginAssembly(typeof(VisionMeshImporter).Assembly.Location);
            _sceneFile = Path.Combine(Path.GetTempPath(), "VisionMeshImportTests.vscene");
            // An empty file is enough for importFile to succeed, since the meshes come from the
            // engine state each test sets up.
            File.WriteAllBytes(_sceneFile, new byte[0]);
        }

        [TearDown]
        public void TearDown()
        {
            File.Delete(_sceneFile);
            // Empties the engine's mesh manager again
            *(int*)((byte*)ImportModule.GetMeshManager() + 12 + 4) = 0;
        }

        [Test]
        public void HostListsTheImporterAndItsExtension()
        {
            Assert.That(_editor.getImporters().Count, Is.EqualTo(1));
            ImporterPlugin importer = _editor.getImporters()[0];
            Assert.That(importer.getName(), Is.EqualTo("Vision Engine 7.6 Importer"));
            Assert.That(importer.getFileExtensions(), Is.EqualTo(new[] { "vscene" }));
        }

        [Test]
        public void ImportsTheMeshesTheSceneLoaded()
        {
            // A single triangle whose data lives on this method's stack and is valid only while
            // the test runs; TearDown drops the list count, so nothing reads it afterwards.
            float* positions = stackalloc float[] { 0f, 0f, 0f, 1f, 0f, 0f, 0f, 1f, 0f };
            int* indices = stackalloc int[] { 0, 1, 2 };
            VBaseMesh* mesh = EngineStandIn.New<VBaseMesh>();
            mesh->m_iVertexCount = 3;
            mesh->m_pPositions = positions;
            mesh->m_iTriangleCount = 1;
            mesh->m_pIndices = indices;
            // Two slots, the first freed (null), the second holding the mesh
            VManagedResource** slots = (VManagedResource**)EngineStandIn.Alloc(2 * sizeof(void*));
            slots[1] = (VManagedResource*)mesh;
            byte* list = (byte*)ImportModule.GetMeshManager() + 12;
            *(VManagedResource***)(list + 8) = slots;
            *(int*)(list + 4) = 2;

            ImportMesh importMesh = new ImportMesh();
            // One vertex is already in the target, so the shift of the imported indices can be
            // seen.
            importMesh.addVertex(5f, 5f, 5f);
            Assert.That(_editor.importFile(_sceneFile, importMesh), Is.True);

            // 1 existing + 3 imported vertices; the null slot adds nothing.
            Assert.That(importMesh.getVertexCount(), Is.EqualTo(4));
            Assert.That(importMesh.getTriangleCount(), Is.EqualTo(1));
            // Indices follow the vertices already in the ImportMesh
            Assert.That(importMesh.getTriangle(0), Is.EqualTo(new[] { 1, 2, 3 }));
        }

        [Test]
        public void MissingSceneFileIsNotImported()
        {
            ImportMesh importMesh = new ImportMesh();
            // A file that does not exist returns false and leaves the target without vertices.
            Assert.That(_editor.importFile(Path.Combine(Path.GetTempPath(), "missing.vscene"), importMesh), Is.False);
            Assert.That(importMesh.getVertexCount(), Is.EqualTo(0));
        }
    }
}
