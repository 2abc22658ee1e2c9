/*
 * Checks ImportModule's native helpers on engine structs that each test builds in place, either as
 * stack values written through float or byte pointers or from EngineStandIn. The expected values
 * are worked out by hand from the inputs: a row-major matrix with its translation in the fourth
 * column, a box stored as two padded points, and a terrain split into sectors that share border
 * samples.
 */
using FENMERIA.WorldEditor.Helper;
using NUnit.Framework;

namespace VisionMeshImport.Tests
{
    [TestFixture]
    public unsafe class ImportModuleTests
    {
        [Test]
        public void TransformByMatrixUsesRowsAndTranslation()
        {
            VisMatrix4x4_cl matrix;
            // The 16 floats are written row by row, so each row of the table below becomes one row
            // of the matrix.
            float* m = (float*)&matrix;
            float[] rows = { 0f, -1f, 0f, 10f,
                             1f, 0f, 0f, 20f,
                             0f, 0f, 2f, 30f,
                             0f, 0f, 0f, 1f };
            for (int i = 0; i < 16; i++) m[i] = rows[i];
            VisVector_cl vector;
            vector.x = 1f;
            vector.y = 2f;
            vector.z = 3f;

            // The helper returns the pointer it was given, so the transform overwrites the vector
            // in place.
            Assert.That(ImportModule.TransformByMatrix(&vector, &matrix) == &vector, Is.True);

            // Each output is a row dotted with (1, 2, 3) plus that row's translation: x = -1*2 +
            // 10 = 8, y = 1*1 + 20 = 21, z = 2*3 + 30 = 36; the fourth float is expected to be 1.
            float* v = (float*)&vector;
            Assert.That(new[] { v[0], v[1], v[2], v[3] }, Is.EqualTo(new[] { 8f, 21f, 36f, 1f }));
        }

        [Test]
        public void InitBoundingBoxStoresMinAndMaxWithOnes()
        {
            VisBoundingBox_cl box;
            float* values = (float*)&box;

            ImportModule.InitBoundingBox(&box, -1f, -2f, -3f, 4f, 5f, 6f);

            // The box is read as eight floats: the minimum, then a 1, then the maximum, then a 1.
            Assert.That(new[] { values[0], values[1], values[2], values[3], values[4], values[5], values[6], values[7] },
                Is.EqualTo(new[] { -1f, -2f, -3f, 1f, 4f, 5f, 6f, 1f }));
        }

        [Test]
        public void TerrainSectorsShareTheirBorderSamples()
        {
            // 2 x 2 sectors over 8 x 8 samples: 4 samples per sector, inner sectors read a fifth
            VTerrain* terrain = EngineStandIn.New<VTerrain>();
            byte* config = (byte*)terrain + 108;
            *(int*)(config + 12) = 2;
            *(int*)(config + 16) = 2;
            *(int*)(config + 136) = 8;
            *(int*)(config + 140) = 8;
            ImportMesh importMesh = new ImportMesh();

            Assert.That(ImportModule.ImportTerrain(terrain, importMesh), Is.True);

            // 5 x 5 + 4 x 5 + 5 x 4 + 4 x 4 samples; the triangles cover all 7 x 7 cells with no gap
            Assert.That(importMesh.getVertexCount(), Is.EqualTo(81));
            // Each direction's 7 cells split 4 + 3, giving 16 + 12 + 12 + 9 = 49 cells across the
            // four sectors, two triangles each.
            Assert.That(importMesh.getTriangleCount(), Is.EqualTo(2 * 7 * 7));
            // The last column's sector starts after the first sector's 25 vertices, 4 samples wide
            Assert.That(importMesh.getTriangle(32), Is.EqualTo(new[] { 25, 26, 29 }));
        }
    }
}
