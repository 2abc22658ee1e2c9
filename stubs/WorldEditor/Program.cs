// Stand-in for the world editor's plug-in host: the example doing the host's part.
using System;

namespace FENMERIA.WorldEditor {
    using FENMERIA.WorldEditor.Helper;
    using FENMERIA.WorldEditor.Plugin;

    /// <summary>
    /// WorldEditor.exe plugin.dll... [file...]: loads the plug-ins, lists their importers,
    /// then imports each file and prints what the ImportMesh received.
    /// </summary>
    static class Program {
        static int Main(string[] args) {
            Editor.Editor editor = new Editor.Editor();
            foreach (string arg in args) {
                if (arg.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
                    editor.loadPluginAssembly(arg);
            }
            foreach (ImporterPlugin importer in editor.getImporters()) {
                Console.WriteLine("{0} {1}.{2} ({3}): {4}", importer.getName(), importer.getMajorVersion(),
                    importer.getMinorVersion(), importer.getFormatName(), string.Join(", ", importer.getFileExtensions()));
            }
            int exitCode = 0;
            foreach (string arg in args) {
                if (arg.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
                    continue;
                ImportMesh mesh = new ImportMesh();
                bool imported = editor.importFile(arg, mesh);
                Console.WriteLine("{0}: {1}, {2} vertices, {3} triangles", arg, imported ? "imported" : "not imported",
                    mesh.getVertexCount(), mesh.getTriangleCount());
                if (!imported)
                    exitCode = 1;
            }
            editor.unloadPlugins();
            return exitCode;
        }
    }
}
