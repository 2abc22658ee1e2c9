// Stand-in for the world editor's plug-in host: the base class of an importer plug-in.
using System;
using System.Collections.Generic;

namespace FENMERIA.WorldEditor.Plugin {
    using FENMERIA.WorldEditor.Helper;

    /// <summary>
    /// An importer the editor loads from a plug-in assembly: it names itself and its format,
    /// lists the file extensions it reads (without a dot) and imports a file into an ImportMesh.
    /// </summary>
    public abstract class ImporterPlugin {
        public abstract uint getMajorVersion();
        public abstract uint getMinorVersion();
        public abstract string getName();
        public abstract void loadPlugin(FENMERIA.WorldEditor.Editor.Editor worldEditor);
        public abstract bool canUnload();
        public abstract void unloadPlugin();
        public abstract string getFormatName();
        public abstract List<string> getFileExtensions();
        public abstract void setupPlugins();
        public abstract bool importMesh(String sourceFile, ImportMesh importMesh);
    }
}
