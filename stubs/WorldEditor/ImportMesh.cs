// Stand-in for the world editor's plug-in host: the mesh an importer fills.
using System.Collections.Generic;

namespace FENMERIA.WorldEditor.Helper {
    /// <summary>
    /// Vertex positions and triangles (three vertex indices each) that an import hands to the editor.
    /// </summary>
    public class ImportMesh {
        private readonly List<float> m_positions = new List<float>();
        private readonly List<int> m_indices = new List<int>();

        /// <summary>Adds a vertex and returns its index.</summary>
        public int addVertex(float x, float y, float z) {
            m_positions.Add(x);
            m_positions.Add(y);
            m_positions.Add(z);
            return m_positions.Count / 3 - 1;
        }

        public void addTriangle(int a, int b, int c) {
            m_indices.Add(a);
            m_indices.Add(b);
            m_indices.Add(c);
        }

        public int getVertexCount() {
            return m_positions.Count / 3;
        }

        public int getTriangleCount() {
            return m_indices.Count / 3;
        }

        /// <summary>The three vertex indices of a triangle.</summary>
        public int[] getTriangle(int index) {
            return m_indices.GetRange(index * 3, 3).ToArray();
        }
    }
}
