using System;
using System.Collections.Generic;

namespace VisualShaderEditor.Helper
{
    /// <summary>
    /// Container for Vertex Shader source code
    /// </summary>
    public class VertexShaderSource
    {
        private ReloadableTextFile _SourceCode;
        private List<String> _InclusionTags = new List<string>();

        /// <summary>
        /// Creates a vertex shader source. Source is expected to contain inclusion tags formatted like
        /// /* Inclusion-Tag:Env_BRDF_Functions_asg */
        /// Format rules:
        /// - Block comment
        /// - Inclusion-Tag: 
        /// - [A-Za-z0-9_]+: the inclusion tag ID
        /// </summary>
        /// <param name="sourceCode"></param>
        public VertexShaderSource(String sourceCode)
        {
            _SourceCode = new ReloadableTextFile(sourceCode);
            ExtractInclusionTags();
        }

        /// <summary>
        /// Reloads the source code
        /// </summary>
        public void Reload()
        {
            _SourceCode.Reload();
            _InclusionTags.Clear();
            ExtractInclusionTags();
        }

        /// <summary>
        /// Detects and stores inclusion tags in the FX file.
        /// </summary>
        private void ExtractInclusionTags()
        {
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("(\\/\\*\\s+Inclusion\\-Tag\\:(?<Tag>\\w+)\\s+\\*\\/)");
            foreach (System.Text.RegularExpressions.Match match in re.Matches(_SourceCode.Text))
            {
                // Tags are stored in source order and duplicates are kept.
                _InclusionTags.Add(match.Groups["Tag"].Value);
            }
        }

        /// <summary>
        /// Gets the vertex shader source code.
        /// </summary>
        public String SourceCode
        {
            get
            {
                return _SourceCode.Text;
            }
        }

        /// <summary>
        /// Gets a list of inclusion tags.
        /// </summary>
        public List<String> InclusionTags
        {
            // Returns the live list, so changes by the caller alter this object's tags.
            get
            {
                return _InclusionTags;
            }
        }
    }
}
