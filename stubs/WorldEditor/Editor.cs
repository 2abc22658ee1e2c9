// Stand-in for the world editor's plug-in host: loads importer plug-ins and runs an import.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace FENMERIA.WorldEditor.Editor {
    using FENMERIA.WorldEditor.Helper;
    using FENMERIA.WorldEditor.Plugin;

    /// <summary>
    /// The editor an importer plug-in is loaded into: it creates every ImporterPlugin of a plug-in
    /// assembly, calls loadPlugin and setupPlugins, and hands a file to the importer of its extension.
    /// </summary>
    public class Editor {
        private readonly List<ImporterPlugin> m_importers = new List<ImporterPlugin>();

        public void loadPluginAssembly(string assemblyFile) {
            Assembly assembly = Assembly.LoadFrom(assemblyFile);
            foreach (Type type in assembly.GetTypes()) {
                if (type.IsAbstract || !typeof(ImporterPlugin).IsAssignableFrom(type))
                    continue;
                ImporterPlugin importer = (ImporterPlugin)Activator.CreateInstance(type);
                importer.loadPlugin(this);
                importer.setupPlugins();
                m_importers.Add(importer);
            }
        }

        public List<ImporterPlugin> getImporters() {
            return m_importers;
        }

        /// <summary>The first importer that lists the file's extension; null if none does.</summary>
        public ImporterPlugin getImporterFor(string sourceFile) {
            string extension = Path.GetExtension(sourceFile).TrimStart('.');
            foreach (ImporterPlugin importer in m_importers) {
                foreach (string candidate in importer.getFileExtensions()) {
                    if (string.Equals(candidate, extension, StringComparison.OrdinalIgnoreCase))
                        return importer;
                }
            }
            return null;
        }

        /// <summary>Imports the file through the importer of its extension; false if none reads it.</summary>
        public bool importFile(string sourceFile, ImportMesh importMesh) {
            ImporterPlugin importer = getImporterFor(sourceFile);
            return importer != null && importer.importMesh(sourceFile, importMesh);
        }

        public void unloadPlugins() {
            foreach (ImporterPlugin importer in m_importers) {
                if (importer.canUnload())
                    importer.unloadPlugin();
            }
            m_importers.Clear();
        }
    }
}
