// Stand-in for the outside FRCCoreFile library: splits and joins file paths.
namespace FRCCoreFile {
	public static class FileNameHandle {
		/// The file name without its folder and without its last extension ("dir/dialogs.en" gives "dialogs").
		public static string GetMainFileName(string Path) {
			return System.IO.Path.GetFileNameWithoutExtension(Path);
		}
		/// The folder part of the path, empty for a bare file name.
		public static string GetFileDirectory(string Path) {
			return System.IO.Path.GetDirectoryName(Path);
		}
		/// The file name joined to the folder.
		public static string GetPath(string Directory, string FileName) {
			return System.IO.Path.Combine(Directory, FileName);
		}
	}
}
