/*
 * The data model of one shader in a library, edited through a property grid. The attributes set
 * the grid's row order, hide the code strings and masks, and choose converters. The sampler list
 * is shown by SamplerArrayObjectConverter, and the mapped parameters by the nested
 * MappedParameterTypeConverter. A new resource targets AllCompiledPlatforms, the lowest shader
 * models and the static vertex streams, and has stream tracking off.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;

using CSharpFramework;
using CSharpFramework.PropertyEditors;

namespace ShaderEditorBase.Shader
{
	/// <summary>
	/// A shader of a library: the vertex and pixel shader code, the render states, samplers and
	/// exposed parameters it is drawn with, and the platforms it is compiled for.
	/// </summary>
	public class ShaderResource
	{
		/// <summary>
		/// Every platform that has compiled shaders.
		/// </summary>
		public const TargetPlatformSupport_e AllCompiledPlatforms = (TargetPlatformSupport_e)743;

		private string _Name;
		/// <summary>
		/// The source texts start empty rather than null.
		/// </summary>
		private string _VertexShaderSource = "";
		private string _VertexShaderEntry = "vs_main";
		private string _PixelShaderSource = "";
		private string _PixelShaderEntry = "ps_main";
		/// <summary>
		/// The four state groups are created with the resource and have only getters, so they are
		/// never replaced. Edits and loading change their fields in place.
		/// </summary>
		private StateGroupBlend _BlendState = new StateGroupBlend();
		private StateGroupDepthStencil _DepthStencilState = new StateGroupDepthStencil();
		private StateGroupRasterizer _RasterizerState = new StateGroupRasterizer();
		private StateGroupTesselation _TesselationState = new StateGroupTesselation();
		private ArrayList _Sampler_PS = new ArrayList();
		/// <summary>
		/// Starts as an empty array, not null, so the converter shows "(none)".
		/// </summary>
		private MappedParameter[] _MappedParameters_PS = new MappedParameter[0];
		/// <summary>
		/// STATIC_BITS is position, normal and texcoord0. The mask only applies once TrackingMask
		/// holds TB_MASK_ENABLE, and the line below leaves that off.
		/// </summary>
		private StreamBits_e _StreamMask = StreamBits_e.STATIC_BITS;
		private TrackingBits_e _TrackingMask = TrackingBits_e.TB_NONE;
		private TargetPlatformSupport_e _TargetPlatforms = AllCompiledPlatforms;
		private PixelShaderModel_e _PixelShaderMinimumTarget = PixelShaderModel_e.PS_20;
		private VertexShaderModel_e _VertexShaderMinimumTarget = VertexShaderModel_e.VS_20;

		public ShaderResource(string name)
		{
			_Name = name;
		}

		#region Properties

		[PropertyOrder(1)]
		[ReadOnly(true)]
		[Description("Name of the shader in its library")]
		public string Name
		{
			get { return _Name; }
			set { _Name = value; }
		}

		/// <summary>
		/// Kept out of the property grid, like the entry names and both masks.
		/// </summary>
		[Browsable(false)]
		public string VertexShaderSource
		{
			get { return _VertexShaderSource; }
			set { _VertexShaderSource = value; }
		}

		[Browsable(false)]
		public string VertexShaderEntry
		{
			get { return _VertexShaderEntry; }
			set { _VertexShaderEntry = value; }
		}

		[Browsable(false)]
		public string PixelShaderSource
		{
			get { return _PixelShaderSource; }
			set { _PixelShaderSource = value; }
		}

		[Browsable(false)]
		public string PixelShaderEntry
		{
			get { return _PixelShaderEntry; }
			set { _PixelShaderEntry = value; }
		}

		[PropertyOrder(2)]
		[Description("The platforms the shader is compiled for")]
		public TargetPlatformSupport_e TargetPlatforms
		{
			get { return _TargetPlatforms; }
			set { _TargetPlatforms = value; }
		}

		[PropertyOrder(3)]
		[Description("Lowest pixel shader model the shader runs on")]
		public PixelShaderModel_e PixelShaderMinimumTarget
		{
			get { return _PixelShaderMinimumTarget; }
			set { _PixelShaderMinimumTarget = value; }
		}

		[PropertyOrder(4)]
		[Description("Lowest vertex shader model the shader runs on")]
		public VertexShaderModel_e VertexShaderMinimumTarget
		{
			get { return _VertexShaderMinimumTarget; }
			set { _VertexShaderMinimumTarget = value; }
		}

		/// <summary>
		/// The converter shows the count and per-sampler rows. The collection editor is given
		/// StateGroupSampler as its entry type.
		/// </summary>
		[PropertyOrder(5)]
		[TypeConverter(typeof(SamplerArrayObjectConverter))]
		[Editor(typeof(TypedCollectionEditor), typeof(UITypeEditor))]
		[EditableType(typeof(StateGroupSampler))]
		[Description("The texture samplers used by the pixel shader")]
		public ArrayList Sampler_PS
		{
			get { return _Sampler_PS; }
			// Replaces the whole list. Descriptors made earlier by SamplerArrayObjectConverter
			// still hold the old list.
			set { _Sampler_PS = value; }
		}

		[PropertyOrder(6)]
		[TypeConverter(typeof(MappedParameterTypeConverter))]
		[Description("Expose shader specific parameters of the pixel shader (samplers, colors or matrices)")]
		public MappedParameter[] MappedParameters_PS
		{
			get { return _MappedParameters_PS; }
			set { _MappedParameters_PS = value; }
		}

		/// <summary>
		/// Shown on the properties panel's blending tab.
		/// </summary>
		[Browsable(false)]
		public StateGroupBlend BlendState
		{
			get { return _BlendState; }
		}

		/// <summary>
		/// With no converter here, each state group takes the ExpandableObjectConverter of
		/// StateGroupBase. Its empty ToString leaves the collapsed row's value text blank.
		/// </summary>
		[PropertyOrder(7)]
		public StateGroupDepthStencil DepthStencilState
		{
			get { return _DepthStencilState; }
		}

		[PropertyOrder(8)]
		public StateGroupRasterizer RasterizerState
		{
			get { return _RasterizerState; }
		}

		[PropertyOrder(9)]
		public StateGroupTesselation TesselationState
		{
			get { return _TesselationState; }
		}

		/// <summary>
		/// The vertex streams the shader reads; in force while TrackingMask holds TB_MASK_ENABLE.
		/// </summary>
		[Browsable(false)]
		public StreamBits_e StreamMask
		{
			get { return _StreamMask; }
			set { _StreamMask = value; }
		}

		[Browsable(false)]
		public TrackingBits_e TrackingMask
		{
			get { return _TrackingMask; }
			set { _TrackingMask = value; }
		}

		[PropertyOrder(10)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Description("The Wii's samplers and exposed parameters")]
		public ShaderResourceDisplay_Wii Wii
		{
			// Every read builds a new wrapper over this resource; nothing is cached in a field.
			get { return new ShaderResourceDisplay_Wii(this); }
		}

		#endregion

		#region Nested types

		/// <summary>
		/// A shader parameter exposed to the material: its name in the shader code, its type and
		/// its value as comma-separated components.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public class MappedParameter : ShaderEffectParam
		{
			/// <summary>
			/// A new entry starts with an empty name and value and type VT_FLOAT4.
			/// </summary>
			public MappedParameter()
				: base("", ValueType_e.VT_FLOAT4, "")
			{
			}

			public override string ToString()
			{
				// The name becomes the entry's row text in the grid.
				return Name;
			}
		}

		/// <summary>
		/// Shows an array of mapped parameters as the list of their names and expands to the
		/// single parameters.
		/// </summary>
		public class MappedParameterTypeConverter : ArrayConverter
		{
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				MappedParameter[] parameters = value as MappedParameter[];
				// For example, parameters named "A", null and "B" give "A, , B", and an empty
				// array gives "(none)". A null array, or a non-string destination, goes to the
				// base converter.
				if (destinationType == typeof(string) && parameters != null)
				{
					string[] names = new string[parameters.Length];
					for (int i = 0; i < parameters.Length; i++)
						names[i] = parameters[i] != null ? parameters[i].Name : "";
					return parameters.Length == 0 ? "(none)" : string.Join(", ", names);
				}
				// Expansion into the single parameters comes from the ArrayConverter base.
				return base.ConvertTo(context, culture, value, destinationType);
			}
		}

		#endregion
	}
}
