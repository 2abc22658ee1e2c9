/*
 * Holds where a remote target lives: a hostname, a TCP port and a free-text description. The port
 * is 4223 unless the three-argument constructor supplies one. Valid only checks that a hostname is
 * present, not that it resolves.
 */
using System;

namespace RCHostManaged
{
    public class Target
    {
        private String _Description;
        private String _Hostname;
        private UInt16 _Port = 4223;

        public Target(String Hostname)
        {
            _Hostname = Hostname;
            // Description is set to empty rather than left null, so ToString prints "()" for it.
            _Description = String.Empty;
        }

        public Target(String Description, String Hostname)
        {
            _Description = Description;
            _Hostname = Hostname;
        }

        public Target(String Description, String Hostname, UInt16 Port)
        {
            _Description = Description;
            _Hostname = Hostname;
            _Port = Port;
        }

        public String Description
        {
            get
            {
                return (_Description);
            }
            set
            {
                _Description = value;
            }
        }

        public String  Hostname
        {
            get
            {
                return (_Hostname);
            }
            set
            {
                _Hostname = value;
            }
        }

        public UInt16 Port
        {
            get
            {
                return (_Port);
            }
            set
            {
                _Port = value;
            }
        }
        
        public Boolean Valid
        {
            get
            {
                // Whitespace counts as a hostname here, so "  " is reported as valid.
                return (_Hostname != null && _Hostname != String.Empty);
            }
        }

        public override String ToString()
        {
            // Example: hostname "box" with the default port and an empty description gives
            // "box:4223 ()".
            return (_Hostname + ":" + _Port + " (" + _Description + ")");
        }
    }
}
