/*
 * Serializable pairing of a display name and a directory path, with a parameterless constructor
 * and settable properties so XML serialization can rebuild it.
 */
using System;

namespace vFileServeBase
{
    [Serializable()]
    public class RootDir
    {
        private string _Name;
        private string _Path;


        public RootDir() { }

        public RootDir(string name, string path)
        {
            Name = name;
            Path = path;
        }

        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }

        public string Path
        {
            get
            {
                return _Path;
            }
            set
            {
                _Path = value;
            }
        }

        /// <summary>
        /// Always returns "..." and is excluded from XML output, so it never appears in saved data.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public string Dots
        {
            get
            {
                return "...";
            }
        }
    }
}
