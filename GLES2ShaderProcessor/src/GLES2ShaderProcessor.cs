using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;

namespace GLES2ShaderProcessor
{
    class GLES2ShaderProcessor
    {
        string[] _Lines = null;
        string _OutputFileName;
        string _ShaderFileName = null;
        string[] _CompilerArgs = null;

        Dictionary<int, int> _RegisterToUniformBuffer = new Dictionary<int, int>();
        Dictionary<int, int> _SamplerToProgramIndex = new Dictionary<int, int>();

        // Regex to process regular constants and textures
        Regex _RegisterRegex = new Regex("(?<Type>[samplerotCUBEubeDfx423]*)\\s+(?<Name>[\\w_\\[\\]\\* ]+)\\s{0,16}\\:\\s{0,16}register\\s{0,16}\\(\\s{0,16}(?<RegisterPrefix>[cs]{1})(?<RegisterIndex>[0-9]{1,3})\\s{0,16}\\)", RegexOptions.Singleline);

        // Regex to process constants declared without a register.
        Regex _NoRegisterRegex = new Regex("^\\s*(?<Type>[samplerotCUBEubeDfx423]*)\\s+(?<Name>[\\w_\\[\\]]+)\\s*;\\s*$", RegexOptions.Singleline);

        List<string> _ConstantsWhichAreArrays = new List<string>(4);

        /// <summary>
        /// A pre-processor for HLSL constant and sampler declarations.
        /// 
        /// 1.  Remove the register declarations from constants; samplers get a TEXUNIT specifier with their register number.
        /// 2.  Record the register number of every constant and sampler, and write the list to a binary file.
        /// 
        /// </summary>
        /// <param name="FileName">Full path to the shader which is getting pre-processed.</param>
        /// <param name="OutputFile">Full path to the file which gets the serialized binary register list.</param>
        /// <param name="CompilerArgs">The arguments passed to the tool.</param>
        public GLES2ShaderProcessor(string FileName, string OutputFile, string[] CompilerArgs)
        {
            _ShaderFileName = FileName;
            _OutputFileName = OutputFile;
            _CompilerArgs = CompilerArgs;
        }

        public void Process()
        {
            Dictionary<string, int> RegisterNames = new Dictionary<string, int>(32);
            Dictionary<string, int> ConstantBufferNames = new Dictionary<string, int>(32);

            // Used to keep track of the order of the constants without a register in the shader code
            List<string> ConstantBufferOrder = new List<string>(32);

            // This reads the whole shader into _Lines, which the loop below rewrites in place.
            while (true)
            {
                try
                {
                    _Lines = File.ReadAllLines(_ShaderFileName);
                    break;
                }
                catch (FileNotFoundException)
                {
                    // FileNotFoundException and DirectoryNotFoundException derive from
                    // IOException, so they must be rethrown before the IOException catch.
                    // Otherwise a missing path would retry forever.
                    throw;
                }
                catch (DirectoryNotFoundException)
                {
                    throw;
                }
                catch (IOException)
                {
                    // Any other IOException, such as the file being locked by another process,
                    // just retries the read.
                    continue;
                }
            }

            for (int Index = 0; Index < _Lines.Length; Index++)
            {
                // Skip comments
                if (_Lines[Index].Trim().StartsWith("//"))
                {
                    continue;
                }
                else if (_RegisterRegex.IsMatch(_Lines[Index]))
                {
                    Match M = _RegisterRegex.Match(_Lines[Index]);
                    if (M.Groups["RegisterPrefix"].Value == "c")
                    {
                        string Name = M.Groups["Name"].Value;
                        string OrigName = Name;

                        bool FoundArrayMatch = Name.IndexOf("[") != -1 && Name.IndexOf("]") != -1;

                        if (FoundArrayMatch)
                        {
                            // An array declaration like "Bones[4]" is recorded under "Bones",
                            // while the output line keeps the full "Bones[4]".
                            Name = Name.Substring(0, Name.IndexOf("[")).Trim();
                        }

                        // If a name is declared again, the first register number seen is kept.
                        if (!RegisterNames.ContainsKey(Name.Trim()))
                        {
                            // If this is the first time we've seen this constant, make a note of it's register number
                            RegisterNames.Add(Name.Trim(), int.Parse(M.Groups["RegisterIndex"].Value));
                        }

                        // The register binding is removed from the shader line; the type and
                        // original name (with any array suffix) are kept.
                        _Lines[Index] = M.Groups["Type"].Value + " " + OrigName + ";";

                        if (FoundArrayMatch)
                        {
                            _ConstantsWhichAreArrays.Add(Name);
                        }
                    }
                    else if (M.Groups["RegisterPrefix"].Value == "s")
                    {
                        if (!RegisterNames.ContainsKey(M.Groups["Name"].Value.Trim()))
                        {
                            // Unlike constants, samplers already have unique names, so we don't have to do any manipulation to them - just make
                            // a note of their register
                            RegisterNames.Add(M.Groups["Name"].Value.Trim(), int.Parse(M.Groups["RegisterIndex"].Value));
                        }

                        // Re-build the declaration, including the TEXUNIT specifier
                        _Lines[Index] = M.Groups["Type"].Value + " " +
                                        M.Groups["Name"].Value + " : TEXUNIT" + M.Groups["RegisterIndex"].Value + ";";
                    }
                }
                else if (_NoRegisterRegex.IsMatch(_Lines[Index]))
                {
                    Match M = _NoRegisterRegex.Match(_Lines[Index]);
                    string Name = M.Groups["Name"].Value;

                    bool FoundArrayMatch = Name.IndexOf("[") != -1 && Name.IndexOf("]") != -1;

                    if (FoundArrayMatch)
                    {
                        Name = Name.Substring(0, Name.IndexOf("[")).Trim();
                    }

                    ConstantBufferOrder.Add(Name);

                    if (FoundArrayMatch)
                    {
                        _ConstantsWhichAreArrays.Add(Name);
                    }
                }
            }

            // Now, we serialize our constant and sampler lists with an exact binary order, so that the NativeES2Shader can load it                        
            List<byte> BinaryData = new List<byte>(1024 * 32);

            // Unlike D3DES2_ConstantDesc, we don't write out the constant's type, since we don't need it for *any* reason
            //
            // int32 - numconstants
            // null-terminated char[128] - constant name, null padded
            // int32 - register number

            BinaryData.AddRange(BitConverter.GetBytes(RegisterNames.Count));
            // Records are written in the dictionary's enumeration order. Each one holds a padded
            // name followed by an int32 register from BitConverter, in machine byte order.
            foreach (KeyValuePair<string, int> KVP in RegisterNames)
            {
                byte[] NameBytes = null;
                if (KVP.Key.Length <= 127)
                {
                    NameBytes = System.Text.Encoding.ASCII.GetBytes(KVP.Key);
                }
                else
                {
                    NameBytes = System.Text.Encoding.ASCII.GetBytes(KVP.Key.Substring(0, 127));
                }

                int Length = NameBytes.Length;

                BinaryData.AddRange(NameBytes);

                // Because names are cut to 127 characters and ASCII writes one byte per character,
                // at least one zero byte always follows the name. For example, a 5-character name
                // gives 5 bytes plus 123 zeros, so each record is 128 + 4 = 132 bytes.
                byte[] NameBuffer = new byte[128 - Length];
                BinaryData.AddRange(NameBuffer);
                BinaryData.AddRange(BitConverter.GetBytes(KVP.Value));
            }

            // This retries the writes on IOException until they succeed, the same way the read does.
            // The table is written first, so a failed run leaves the shader as it was.
            while (true)
            {
                try
                {
                    File.WriteAllBytes(_OutputFileName, BinaryData.ToArray());
                    File.WriteAllLines(_ShaderFileName, _Lines);
                    break;
                }
                catch (FileNotFoundException)
                {
                    throw;
                }
                catch (DirectoryNotFoundException)
                {
                    throw;
                }
                catch (IOException)
                {
                    continue;
                }
            }
        }
    }
}
