using System;
using System.Collections.Generic;
using System.IO;

namespace vFileServeBase
{
    /// <summary>
    /// A path as a device names it: ":root/dir/file" starts with the name of one of the root
    /// directories, followed by a path below it. Either slash separates the parts.
    /// </summary>
    public class VisionPath
    {
        private readonly string _path;

        public VisionPath(string path)
        {
            _path = (path ?? "").Replace('\\', '/');
        }

        /// <summary>
        /// Appends a relative path; a path that names a root itself replaces the base.
        /// </summary>
        public static VisionPath Combine(VisionPath basePath, string path)
        {
            VisionPath relative = new VisionPath(path);
            if (relative._path.StartsWith(":") || basePath._path.Length == 0)
                return relative;
            return new VisionPath(basePath._path.TrimEnd('/') + "/" + relative._path.TrimStart('/'));
        }

        /// <summary>
        /// Maps the path onto the directory of the root it names (root names compare without
        /// case). Returns null for a path outside every root: one that names no root, names an
        /// unknown root, or climbs above its root with "..".
        /// </summary>
        public string ToNativePath(IList<RootDir> rootDirs)
        {
            if (!_path.StartsWith(":"))
                return null;

            string[] parts = _path.Substring(1).Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                return null;

            RootDir root = null;
            foreach (RootDir rootDir in rootDirs)
            {
                if (string.Equals(rootDir.Name, parts[0], StringComparison.OrdinalIgnoreCase))
                {
                    root = rootDir;
                    break;
                }
            }
            if (root == null || string.IsNullOrEmpty(root.Path))
                return null;

            List<string> below = new List<string>();
            for (int i = 1; i < parts.Length; i++)
            {
                if (parts[i] == ".")
                    continue;
                if (parts[i] == "..")
                {
                    if (below.Count == 0)
                        return null;
                    below.RemoveAt(below.Count - 1);
                    continue;
                }
                below.Add(parts[i]);
            }

            string nativeRoot = root.Path.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
            return below.Count == 0 ? nativeRoot : Path.Combine(nativeRoot, string.Join(Path.DirectorySeparatorChar.ToString(), below.ToArray()));
        }
    }
}
