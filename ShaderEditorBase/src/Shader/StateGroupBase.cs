/*
 * Each group writes every field with WriteAttribute and reads it back with ReadAttribute, passing
 * the field's current value as the fallback. Reading over a new group therefore keeps the defaults
 * for any attribute that is missing. Values are written as invariant-culture text and read back by
 * the same rules, so the attribute names used on the write and read sides must match exactly.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;

namespace ShaderEditorBase.Shader
{
	/// <summary>
	/// Base of the render state groups of a shader resource. Each group writes its values as XML
	/// attributes and reads them back; an attribute that is missing keeps the current value, one
	/// that can't be read throws an exception whose message is the attribute's name.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class StateGroupBase
	{
		/// <summary>
		/// Writes attributes only, so the writer must be inside an open start element.
		/// </summary>
		public abstract void WriteAttributesToXML(XmlWriter writer);

		/// <summary>
		/// Fields are assigned one by one. If one attribute throws, the fields read before it have
		/// already changed.
		/// </summary>
		public abstract void ReadAttributesFromXML(XmlAttributeCollection attributes);

		/// <summary>
		/// An empty string leaves the text beside a collapsed group blank in the grid.
		/// </summary>
		public override string ToString()
		{
			return "";
		}

		protected static void WriteAttribute(XmlWriter writer, string name, object value)
		{
			writer.WriteStartAttribute(name);
			// Invariant culture keeps the decimal point: 0.5f is written as "0.5" whatever the
			// user's locale. Bools are written as "True" or "False", and enums as their member
			// names, such as "LessEqual".
			writer.WriteValue(Convert.ToString(value, CultureInfo.InvariantCulture));
			writer.WriteEndAttribute();
		}

		protected static T ReadAttribute<T>(XmlAttributeCollection attributes, string name, T current)
		{
			XmlNode attrib = attributes.GetNamedItem(name);
			// A missing attribute is not an error; the caller's current value is returned
			// unchanged.
			if (attrib == null)
				return current;
			try
			{
				// Enum.Parse matches member names case-sensitively and also accepts numeric text,
				// so "LessEqual" and "3" both parse.
				if (typeof(T).IsEnum)
					return (T)Enum.Parse(typeof(T), attrib.Value);
				// Converts text to the field's type with invariant culture: "True" becomes true
				// and "0.5" becomes 0.5f.
				return (T)Convert.ChangeType(attrib.Value, typeof(T), CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				// Any failure, overflow included, becomes a FormatException carrying only the
				// attribute name; the original exception is dropped.
				throw new FormatException(name);
			}
		}
	}

	/// <summary>
	/// How the pixel shader's output is blended with the render target.
	/// </summary>
	public class StateGroupBlend : StateGroupBase
	{
		private bool _BlendEnable = false;
		/// <summary>
		/// With One and Zero under Add, the result is src*1 + dst*0 = src, so even with blending
		/// enabled the output replaces the target.
		/// </summary>
		private BlendMode_e _SourceBlend = BlendMode_e.One;
		private BlendMode_e _DestinationBlend = BlendMode_e.Zero;
		private BlendOperation_e _BlendOperation = BlendOperation_e.Add;

		[Description("If set, the output is blended with the render target")]
		public bool BlendEnable
		{
			get { return _BlendEnable; }
			set { _BlendEnable = value; }
		}

		[Description("Factor of the shader's output")]
		public BlendMode_e SourceBlend
		{
			get { return _SourceBlend; }
			set { _SourceBlend = value; }
		}

		[Description("Factor of the render target's color")]
		public BlendMode_e DestinationBlend
		{
			get { return _DestinationBlend; }
			set { _DestinationBlend = value; }
		}

		[Description("How the two factored colors are combined")]
		public BlendOperation_e BlendOperation
		{
			get { return _BlendOperation; }
			set { _BlendOperation = value; }
		}

		public override void WriteAttributesToXML(XmlWriter writer)
		{
			// These names must equal the ones read below. If only one side is renamed, reading
			// silently keeps the current value.
			WriteAttribute(writer, "BlendEnable", _BlendEnable);
			WriteAttribute(writer, "SourceBlend", _SourceBlend);
			WriteAttribute(writer, "DestinationBlend", _DestinationBlend);
			WriteAttribute(writer, "BlendOperation", _BlendOperation);
		}

		public override void ReadAttributesFromXML(XmlAttributeCollection attributes)
		{
			// Each field is passed as its own fallback, so an absent attribute leaves it as it is.
			_BlendEnable = ReadAttribute(attributes, "BlendEnable", _BlendEnable);
			_SourceBlend = ReadAttribute(attributes, "SourceBlend", _SourceBlend);
			_DestinationBlend = ReadAttribute(attributes, "DestinationBlend", _DestinationBlend);
			_BlendOperation = ReadAttribute(attributes, "BlendOperation", _BlendOperation);
		}
	}

	/// <summary>
	/// Depth test and depth writing.
	/// </summary>
	public class StateGroupDepthStencil : StateGroupBase
	{
		/// <summary>
		/// By default a pixel passes if it is at or in front of the stored depth, and its depth is
		/// written.
		/// </summary>
		private bool _DepthTestEnable = true;
		private bool _DepthWriteEnable = true;
		private ComparisonFunc_e _DepthComparison = ComparisonFunc_e.LessEqual;

		public bool DepthTestEnable
		{
			get { return _DepthTestEnable; }
			set { _DepthTestEnable = value; }
		}

		public bool DepthWriteEnable
		{
			get { return _DepthWriteEnable; }
			set { _DepthWriteEnable = value; }
		}

		[Description("Test that a pixel's depth must pass against the depth buffer")]
		public ComparisonFunc_e DepthComparison
		{
			get { return _DepthComparison; }
			set { _DepthComparison = value; }
		}

		public override void WriteAttributesToXML(XmlWriter writer)
		{
			WriteAttribute(writer, "DepthTestEnable", _DepthTestEnable);
			WriteAttribute(writer, "DepthWriteEnable", _DepthWriteEnable);
			WriteAttribute(writer, "DepthComparison", _DepthComparison);
		}

		public override void ReadAttributesFromXML(XmlAttributeCollection attributes)
		{
			_DepthTestEnable = ReadAttribute(attributes, "DepthTestEnable", _DepthTestEnable);
			_DepthWriteEnable = ReadAttribute(attributes, "DepthWriteEnable", _DepthWriteEnable);
			_DepthComparison = ReadAttribute(attributes, "DepthComparison", _DepthComparison);
		}
	}

	/// <summary>
	/// Culling, fill mode and depth bias.
	/// </summary>
	public class StateGroupRasterizer : StateGroupBase
	{
		/// <summary>
		/// By default back faces are culled, triangles are filled and no depth bias is applied.
		/// </summary>
		private CullMode_e _CullMode = CullMode_e.Back;
		private FillMode_e _FillMode = FillMode_e.Solid;
		private float _DepthBias = 0.0f;

		public CullMode_e CullMode
		{
			get { return _CullMode; }
			set { _CullMode = value; }
		}

		public FillMode_e FillMode
		{
			get { return _FillMode; }
			set { _FillMode = value; }
		}

		public float DepthBias
		{
			get { return _DepthBias; }
			set { _DepthBias = value; }
		}

		public override void WriteAttributesToXML(XmlWriter writer)
		{
			WriteAttribute(writer, "CullMode", _CullMode);
			WriteAttribute(writer, "FillMode", _FillMode);
			// Written as invariant text, for example "0.001".
			WriteAttribute(writer, "DepthBias", _DepthBias);
		}

		public override void ReadAttributesFromXML(XmlAttributeCollection attributes)
		{
			_CullMode = ReadAttribute(attributes, "CullMode", _CullMode);
			_FillMode = ReadAttribute(attributes, "FillMode", _FillMode);
			_DepthBias = ReadAttribute(attributes, "DepthBias", _DepthBias);
		}
	}

	/// <summary>
	/// Hardware tesselation of the resource's geometry.
	/// </summary>
	public class StateGroupTesselation : StateGroupBase
	{
		/// <summary>
		/// Off by default, with a factor of 1.
		/// </summary>
		private bool _TesselationEnable = false;
		private float _TesselationFactor = 1.0f;

		public bool TesselationEnable
		{
			get { return _TesselationEnable; }
			set { _TesselationEnable = value; }
		}

		public float TesselationFactor
		{
			get { return _TesselationFactor; }
			set { _TesselationFactor = value; }
		}

		public override void WriteAttributesToXML(XmlWriter writer)
		{
			WriteAttribute(writer, "TesselationEnable", _TesselationEnable);
			WriteAttribute(writer, "TesselationFactor", _TesselationFactor);
		}

		public override void ReadAttributesFromXML(XmlAttributeCollection attributes)
		{
			_TesselationEnable = ReadAttribute(attributes, "TesselationEnable", _TesselationEnable);
			// No range is enforced on reading: any float that parses, negatives included, is
			// stored.
			_TesselationFactor = ReadAttribute(attributes, "TesselationFactor", _TesselationFactor);
		}
	}
}
