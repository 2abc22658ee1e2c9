/*
 * Holds one hardware-skinning flag for a shader, saves and loads it as an XML attribute, and
 * raises PropertyChanged whenever the setter runs, even if the value is unchanged.
 */
namespace VisualShaderEditor.ShaderEditorSpecific
{
    using System;
    using System.ComponentModel;
    using System.Xml;

    public class VSEShaderProperties
    {
        private bool _SkinningModel;

        public event EventHandler PropertyChanged;

        [Description("If set the shader will be created to support hardware skinnable models.")]
        public bool HardwareSkinningShader
        {
            get => _SkinningModel;
            set
            {
                _SkinningModel = value;
                _PropertyChangedEvent();
            }
        }

        public void WriteAttributesToXML(XmlWriter Writer)
        {
            Writer.WriteStartAttribute("SkinningModel");
            // XmlWriter writes a bool as "true" or "false", which bool.Parse reads back.
            Writer.WriteValue(_SkinningModel);
            Writer.WriteEndAttribute();
        }

        /// <summary>
        /// Sets the field directly, so loading raises no PropertyChanged, and a missing attribute
        /// gives false.
        /// </summary>
        public void ReadAttributesFromXML(XmlAttributeCollection Collection)
        {
            XmlNode skin = Collection.GetNamedItem("SkinningModel");

            if (skin != null)
                _SkinningModel = bool.Parse(skin.Value);
            else
                _SkinningModel = false;
        }

        private void _PropertyChangedEvent()
        {
            // Handlers receive a null sender and null args.
            if (PropertyChanged != null)
                PropertyChanged(null, null);
        }
    }
}
