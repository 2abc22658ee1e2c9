using System;
using System.Windows.Forms;

namespace VisualShaderEditor.ShaderSpecialization
{
    /// <summary>
    /// A code fragment of a shader command.
    /// </summary>
    public class ShaderCommandCodeFragment : ICloneable
    {
        private string _PreambleSourceCode;
        private System.Collections.Generic.Dictionary<string, string> _Attributes;        
        private string[] _AdditionalInclusionTags;
        private string _AdditionalInclusionTagsAsString;

        /// <summary>
        /// Null or empty inclusion tags leave the tag array null, and HasAdditionalInclusionTags
        /// then returns false.
        /// </summary>
        public ShaderCommandCodeFragment(string PreambleSourceCode, string AdditionalInclusionTags)
		{
            _PreambleSourceCode = PreambleSourceCode;

            _Attributes = new System.Collections.Generic.Dictionary<string, string>();          

            if (!string.IsNullOrEmpty(AdditionalInclusionTags))
                _AdditionalInclusionTags = AdditionalInclusionTags.Split(new char[] { ',' });

            // The unsplit string is kept so Clone can rebuild the tag array from it.
            _AdditionalInclusionTagsAsString = AdditionalInclusionTags;
		}

        /// <summary>
        /// Sets an attribute of this shader slot
        /// </summary>
        /// <param name="Attribute">The attribute</param>
        /// <param name="Value">The value</param>
        public void SetAttribute(string Attribute, string Value)
        {
            // An existing attribute is overwritten.
            _Attributes[Attribute] = Value;
        }

        /// <summary>
        /// Gets an attribute if it exists, otherwise returns ""
        /// </summary>
        /// <param name="Attribute">The attribute</param>
        /// <returns></returns>
        public string GetAttribute(string Attribute)
        {
            // A missing attribute returns an empty string, not null.
            if (_Attributes.ContainsKey(Attribute))
                return _Attributes[Attribute];
            else
                return "";
        }

        /// <summary>
        /// Checks if an attribute exists
        /// </summary>
        /// <param name="Attribute">The attribute</param>
        /// <returns></returns>
        public bool HasAttribute(string Attribute)
        {
            return _Attributes.ContainsKey(Attribute);
        }

        /// <summary>
        /// Gets / Sets the preamble source code
        /// </summary>
        public string PreambleSourceCode
        {
            get
            {
                return _PreambleSourceCode;
            }

            set
            {
                _PreambleSourceCode = value;
            }
        }

        /// <summary>
        /// Gets if additional inclusion tags are defined
        /// </summary>
        public bool HasAdditionalInclusionTags
        {
            get
            {
                return (_AdditionalInclusionTags != null && _AdditionalInclusionTags.Length > 0);
            }
        }   

        /// <summary>
        /// Gets the additional inclusion tags as string array
        /// </summary>
        public string[] AdditionalInclusionTags
        {
            get
            {
                return _AdditionalInclusionTags;
            }
        }

        public object Clone()
        {
            ShaderCommandCodeFragment Clone = new ShaderCommandCodeFragment(_PreambleSourceCode, _AdditionalInclusionTagsAsString);
            // The clone gets its own copy of the attribute dictionary, so SetAttribute on one is not
            // seen by the other.
            Clone._Attributes = new System.Collections.Generic.Dictionary<string, string>(_Attributes);
            return Clone;
        }
    }
}
