/*
 * Registers a world editor importer plugin for "vscene" files that reports itself as version 7.6.
 * Loading, unloading and plugin setup do nothing, and unloading is always allowed. Importing a
 * mesh passes the source file and target mesh to importByVisSampleApp and returns its result.
 */
using System;
using System.Collections.Generic;

namespace FENMERIA.VisionMeshImport {
    using WorldEditor.Plugin;
    using WorldEditor.Editor;
    using System.Windows.Forms;
    using WorldEditor.Helper;

    public partial class VisionMeshImporter: ImporterPlugin {

        /// <summary>
        /// Together with getMinorVersion this gives 7.6, the same version as the name strings.
        /// </summary>
        override public uint getMajorVersion() {
            return 7;
        }

        override public uint getMinorVersion() {
            return 6;
        }

        override public string getName() {
            return "Vision Engine 7.6 Importer";
        }

        override public void loadPlugin(Editor worldEditor) {
        
        }

        override public bool canUnload() {
            return true;
        }

        override public void unloadPlugin() {
        
        }

        override public string getFormatName() {
            return "Vision Engine 7.6";
        }

        override public List<string> getFileExtensions() {
            // The extension is listed without a leading dot.
            List<string> ret = new List<string>();
            ret.Add("vscene");
            return ret;
        }

        override public void setupPlugins() {

        }

        override public bool importMesh(String sourceFile, ImportMesh importMesh) {
            return importByVisSampleApp(sourceFile, importMesh);
        }
    }
}
