using System.IO;


namespace VisualShaderEditor.Helper {
    /// <summary>
    /// Erweiterung der FileInfo, um auch desses Text verwalten zu können
    /// </summary>
    public class ReloadableTextFile {
        #region properties

        private FileInfo _fileInfo;
        private string _fileContent;

        public FileInfo FileInfo {
            get{ return _fileInfo; }
        }

        public string Text {
            get { return _fileContent; }
        }
        #endregion

        #region methods

        /// <summary>
        /// Standardkonstruktor
        /// </summary>
        /// <param name="fullPath">vollständiger Pfadname der Datei</param>
        public ReloadableTextFile(string fullPath)
            : this(new FileInfo(fullPath)) {}

        /// <summary>
        /// KOnstruktor mitinitalem Dateinamen
        /// </summary>
        /// <param name="file">Verweis auf Datei</param>
        public ReloadableTextFile(FileInfo file) {
            _fileInfo = file;
            // Reading in the constructor means a new instance always holds text, and a missing or
            // unreadable file fails here instead of leaving Text null.
            Reload();
        }

        /// <summary>
        /// Datei neu einlesen
        /// </summary>
        public void Reload() {
            // The whole file is replaced at once, so Text never mixes old and new contents; the
            // path is taken from the stored FileInfo, which is not refreshed here.
            _fileContent = File.ReadAllText(_fileInfo.FullName);
        }
        #endregion
    }
}
