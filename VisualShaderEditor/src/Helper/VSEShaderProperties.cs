using System;
using System.Xml;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using CSharpFramework;
using CSharpFramework.Scene;
using CSharpFramework.BaseTypes;

using ShaderEditorBase.Shader;
using VisualShaderEditor.ShaderEditorSpecific;

namespace VisualShaderEditor.Helper
{
    /// <summary>
    /// Container for all properties that are allowed for a shader vertex and pass type
    /// </summary>
    public class VSEShaderProperties
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public VSEShaderProperties(List<string> VertexShaderOptions)
        {
            _VertexShaderOptions = VertexShaderOptions;
            _VertexShader = _VertexShaderOptions[0]; // Base
        }
        #region Properties
        /// <summary>
        /// Returns a list of vertex shader types that are allowed at the moment.
        /// </summary>
        [Browsable(false)]
        public List<string> VertexShaderOptions
        {
            get { return _VertexShaderOptions; }
        }
        /// <summary>
        /// Vertex shader selection.
        /// </summary>
        [TypeConverter(typeof(ShaderEditorSpecific.DynamicListPropertyConverter)),
            Description("Allows to change the vertex shader to use in the shader. The default value is \"Base\".")]
        public string VertexShader
        {
            get
            {
                return _VertexShader;
            }
            set
            {
                string oldName = _VertexShader;
                _VertexShader = value;
                // Fires only on a real change; the selected material is cleared first so it is not
                // used against a shader in transition.
                if (_VertexShader != oldName)
                {
                    // prevent crashes
                    EditorManager.SelectedMaterial = null;
                    PropertyChangedEvent();
                }
            }
        }
        /// <summary>
        /// Gets or sets whether to create the skinning shader instead of a non-animated shader.
        /// </summary>
        public bool CreateSkinningShader
        {
            get { return _CreateSkinningShader; }
            set
            {
                // Unlike VertexShader, these raise the event even when the value is unchanged.
                _CreateSkinningShader = value;
                PropertyChangedEvent();
            }
        }
        /// <summary>
        /// Gets or sets the pass type of the shader.
        /// </summary>
        [Description("Pass type of the shader. Can be used to account for transparent materials.")]
        public PassType_e PassType
        {
            get { return _PassType; }
            set
            {
                _PassType = value;
                PropertyChangedEvent();
            }
        }
        #endregion
        #region Serialization
        /// <summary>
        /// Write properties to XML file
        /// </summary>
        public void WriteAttributesToXML(XmlWriter writer, ShaderResource resource)
        {
            // Attribute names must match those read in ReadAttributesFromXML.
            writer.WriteStartAttribute("VertexShader");
            writer.WriteValue(_VertexShader);
            writer.WriteEndAttribute();
            writer.WriteStartAttribute("SkinningModel");
            writer.WriteValue(_CreateSkinningShader);
            writer.WriteEndAttribute();
            writer.WriteStartAttribute("PassType");
            writer.WriteValue(this._PassType.ToString());
            writer.WriteEndAttribute();

            // write the pre- and post-render states
            if (resource != null)
            {
                resource.BlendState.WriteAttributesToXML(writer);
                resource.DepthStencilState.WriteAttributesToXML(writer);
                resource.RasterizerState.WriteAttributesToXML(writer);
                resource.TesselationState.WriteAttributesToXML(writer);
            }
        }
        /// <summary>
        /// Read properties from XML file
        /// </summary>
        public void ReadAttributesFromXML(XmlAttributeCollection attributeCollection, ShaderResource resource)
        {
            System.Xml.XmlNode attrib = attributeCollection.GetNamedItem("SkinningModel");
            if (attrib != null)
            {
                _CreateSkinningShader = bool.Parse(attrib.Value);
            }
            attrib = attributeCollection.GetNamedItem("VertexShader");
            if (attrib != null)
            {
                // An older "Skinning" vertex shader value is mapped to skinning enabled on the
                // "Base" vertex shader.
                if (attrib.Value == "Skinning")
                {
                    _CreateSkinningShader = true;
                    _VertexShader = "Base";
                }
                else
                {
                    _VertexShader = attrib.Value;
                }
            }
            else
                _VertexShader = "Base";
            attrib = attributeCollection.GetNamedItem("PassType");
            if (attrib != null)
            {
                string val = attrib.Value;
                // legacy support
                if (val == "Pre_Basepass")
                {
                    val = "Auto";
                }
                else if (val == "Post_Basepass")
                {
                    val = "TransparentPass";
                }
                _PassType = (PassType_e)Enum.Parse(typeof(PassType_e), val);
            }

            // read the pre- and post-render states
            if (resource != null)
            {
                // Failure in one render state stops reading the rest, which keep their current
                // values.
                try
                {
                    resource.BlendState.ReadAttributesFromXML(attributeCollection);
                    resource.DepthStencilState.ReadAttributesFromXML(attributeCollection);
                    resource.RasterizerState.ReadAttributesFromXML(attributeCollection);
                    resource.TesselationState.ReadAttributesFromXML(attributeCollection);
                }
                catch (Exception ex)
                {
                    // don't crash just because somebody added technical values and we don't know what they have been named
                    MessageBox.Show("'Could not read serialized attribute '" + ex.Message + "' - using default value.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }
        #endregion
        /// <summary>
        /// Event handling
        /// </summary>
        public event EventHandler PropertyChanged;
        private void PropertyChangedEvent()
        {
            // Raised with null sender and arguments; handlers must not rely on either.
            if (PropertyChanged != null)
                PropertyChanged(null, null);
        }
        #region Members
        private List<string> _VertexShaderOptions;
        private string _VertexShader;
        private bool _CreateSkinningShader = false;
        private PassType_e _PassType = PassType_e.Auto;
        #endregion
    }
}
