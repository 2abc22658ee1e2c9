/*
 * Turns a string property into a fixed drop-down in the property grid, whose entries
 * GetStandardValues reads from the VertexShaderOptions of the VSEShaderProperties being edited.
 */
using System;
using System.ComponentModel;
using VisualShaderEditor.Helper;

namespace VisualShaderEditor.ShaderEditorSpecific
{
    /// <summary>
    /// Shows a string property as a drop-down of the vertex shaders the VSEShaderProperties offer.
    /// </summary>
    public class DynamicListPropertyConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Returning true here makes the grid show a pick-only list, so text outside the options
        /// cannot be typed.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // A null context or any other instance type yields an empty list instead of failing.
            VSEShaderProperties properties = context != null ? context.Instance as VSEShaderProperties : null;
            return new StandardValuesCollection(properties != null ? properties.VertexShaderOptions : new System.Collections.Generic.List<string>());
        }
    }
}
