/*
 * Presents a shader resource's pixel-shader samplers and mapped parameters as two ordered,
 * Wii-labelled properties for a property grid. Each property reads and writes straight through to
 * the owning ShaderResource, holding no copy of its own.
 */
using System.ComponentModel;
using System.Collections;
using System.Drawing.Design;

using CSharpFramework.Scene.Effects;
using CSharpFramework.PropertyEditors;
using CSharpFramework.Math;
using CSharpFramework;
using CSharpFramework.Serialization;

namespace ShaderEditorBase.Shader
{
	public class ShaderResourceDisplay_Wii
	{
		/// <summary>
		/// Set once in the constructor; both properties go through it.
		/// </summary>
		private ShaderResource _owner;

		public ShaderResourceDisplay_Wii(ShaderResource owner)
		{
			_owner = owner;
		}

		#region Properties

		[PropertyOrder(1)]
		[TypeConverter(typeof(SamplerArrayObjectConverter))]
		[Editor(typeof(TypedCollectionEditor), typeof(UITypeEditor))]
		[EditableType(typeof(StateGroupSampler))]
		[Description("[Wii] The texture samplers used by this shader")]
		public ArrayList Sampler
		{
			// Returns the owner's list itself, so the collection editor's changes reach the owner
			// directly.
			get { return _owner.Sampler_PS; }
			set { _owner.Sampler_PS = value; }
		}

		[PropertyOrder(2)]
		[TypeConverter(typeof(ShaderResource.MappedParameterTypeConverter))]
		[Description("[Wii] Expose shader specific parameters (samplers, colors or matrices)")]
		public ShaderResource.MappedParameter[] ExposedParameters
		{
			get { return _owner.MappedParameters_PS; }
			set { _owner.MappedParameters_PS = value; }
		}

		#endregion

	}
}
