/*
 * Holds one texture sampler's settings: eight fields behind properties that a property grid lists
 * in the order PropertyOrder gives. WriteAttributesToXML and ReadAttributesFromXML store and
 * restore these fields as XML attributes through the base class helpers. Each field has its own
 * attribute name, and both methods use the same eight names. When read, each field passes its
 * current value to ReadAttribute along with its attribute name.
 */
using System.ComponentModel;
using System.Xml;

using CSharpFramework;

namespace ShaderEditorBase.Shader
{
	/// <summary>
	/// One texture sampler of a shader resource: the name the shader code uses, the kind of texture
	/// bound to it, and its addressing and filtering.
	/// </summary>
	public class StateGroupSampler : StateGroupBase
	{
		/// <summary>
		/// The defaults are an unnamed sampler on a 2D texture with no custom file, wrapping on all
		/// three axes, linear filtering and texture index 0.
		/// </summary>
		private string _SamplerName = "";
		private TextureType_e _TextureType = TextureType_e.D2;
		private string _CustomTextureFilename = "";
		private TextureAddressMode_e _TextureAddressModeU = TextureAddressMode_e.Wrap;
		private TextureAddressMode_e _TextureAddressModeV = TextureAddressMode_e.Wrap;
		private TextureAddressMode_e _TextureAddressModeW = TextureAddressMode_e.Wrap;
		private FilterMode_e _FilterMode = FilterMode_e.MinMagMipLinear;
		private uint _TextureIndex = 0;

		/// <summary>
		/// PropertyOrder numbers 1 to 8 fix the order of these properties in the grid, independent
		/// of declaration order.
		/// </summary>
		[PropertyOrder(1)]
		[Description("Name of the sampler in the shader code")]
		public string SamplerName
		{
			get { return _SamplerName; }
			set { _SamplerName = value; }
		}

		[PropertyOrder(2)]
		[DisplayName("TextureType")]
		[Description("Kind of texture bound to the sampler")]
		public TextureType_e eTextureType
		{
			get { return _TextureType; }
			set { _TextureType = value; }
		}

		/// <summary>
		/// An empty string is the default, and it is written and read like any other value.
		/// </summary>
		[PropertyOrder(3)]
		[Description("Texture file bound to the sampler; empty for the material's own texture")]
		public string CustomTextureFilename
		{
			get { return _CustomTextureFilename; }
			set { _CustomTextureFilename = value; }
		}

		[PropertyOrder(4)]
		public TextureAddressMode_e TextureAddressModeU
		{
			get { return _TextureAddressModeU; }
			set { _TextureAddressModeU = value; }
		}

		[PropertyOrder(5)]
		public TextureAddressMode_e TextureAddressModeV
		{
			get { return _TextureAddressModeV; }
			set { _TextureAddressModeV = value; }
		}

		[PropertyOrder(6)]
		public TextureAddressMode_e TextureAddressModeW
		{
			get { return _TextureAddressModeW; }
			set { _TextureAddressModeW = value; }
		}

		[PropertyOrder(7)]
		public FilterMode_e FilterMode
		{
			get { return _FilterMode; }
			set { _FilterMode = value; }
		}

		/// <summary>
		/// This is unsigned, so a negative index can't be set.
		/// </summary>
		[PropertyOrder(8)]
		[Description("Index of the material's texture for auxiliary textures")]
		public uint TextureIndex
		{
			get { return _TextureIndex; }
			set { _TextureIndex = value; }
		}

		/// <summary>
		/// A list or grid that shows the sampler as text shows its shader-side name, which is empty
		/// for a new sampler.
		/// </summary>
		public override string ToString()
		{
			return _SamplerName;
		}

		/// <summary>
		/// The attribute names here must stay equal to those in ReadAttributesFromXML, or a saved
		/// value is not found again when the file is read.
		/// </summary>
		public override void WriteAttributesToXML(XmlWriter writer)
		{
			WriteAttribute(writer, "name", _SamplerName);
			WriteAttribute(writer, "type", _TextureType);
			WriteAttribute(writer, "texture", _CustomTextureFilename);
			WriteAttribute(writer, "addressU", _TextureAddressModeU);
			WriteAttribute(writer, "addressV", _TextureAddressModeV);
			WriteAttribute(writer, "addressW", _TextureAddressModeW);
			WriteAttribute(writer, "filter", _FilterMode);
			WriteAttribute(writer, "index", _TextureIndex);
		}

		/// <summary>
		/// Each field is assigned the helper's result, so the read order doesn't matter; only the
		/// attribute names tie each value to its field.
		/// </summary>
		public override void ReadAttributesFromXML(XmlAttributeCollection attributes)
		{
			_SamplerName = ReadAttribute(attributes, "name", _SamplerName);
			_TextureType = ReadAttribute(attributes, "type", _TextureType);
			_CustomTextureFilename = ReadAttribute(attributes, "texture", _CustomTextureFilename);
			_TextureAddressModeU = ReadAttribute(attributes, "addressU", _TextureAddressModeU);
			_TextureAddressModeV = ReadAttribute(attributes, "addressV", _TextureAddressModeV);
			_TextureAddressModeW = ReadAttribute(attributes, "addressW", _TextureAddressModeW);
			_FilterMode = ReadAttribute(attributes, "filter", _FilterMode);
			_TextureIndex = ReadAttribute(attributes, "index", _TextureIndex);
		}
	}
}
