using System;

namespace ShaderEditorBase.Shader
{
	/// <summary>
	/// What a sampler's texture is: one of the material's textures, a texture file of its own, or a
	/// texture of a special shape. The preview loads Cubemap and Texture3D as cube and volume
	/// textures and every other type as a 2D texture.
	/// </summary>
	public enum TextureType_e
	{
		/// <summary>The material's base texture.</summary>
		TT_COLOR = 0,
		/// <summary>The material's normal map.</summary>
		TT_NORMAL = 1,
		/// <summary>The material's specular map.</summary>
		TT_SPECULAR = 2,
		/// <summary>A 2D texture file that the sampler names.</summary>
		Custom_Texture = 3,
		/// <summary>An auxiliary texture of the material.</summary>
		Auxiliary_Texture = 4,
		/// <summary>A plain 2D texture.</summary>
		D2 = 5,
		Cubemap = 6,
		Texture3D = 7
	}

	/// <summary>
	/// How a sampler addresses texture coordinates outside [0,1].
	/// </summary>
	public enum TextureAddressMode_e
	{
		Wrap = 0,
		Mirror = 1,
		Clamp = 2,
		Border = 3
	}

	/// <summary>
	/// Texture filtering of a sampler.
	/// </summary>
	public enum FilterMode_e
	{
		MinMagMipPoint = 0,
		MinMagLinearMipPoint = 1,
		MinMagMipLinear = 2,
		Anisotropic = 3
	}

	/// <summary>
	/// The platforms a shader resource is compiled for, one bit each. The bits 0x010 and 0x100 are
	/// not used; the Wii has no compiled shaders (its samplers and parameters only).
	/// </summary>
	[Flags]
	public enum TargetPlatformSupport_e
	{
		TPS_NONE = 0,
		TPS_MS_DX9 = 0x001,
		TPS_MS_DX10 = 0x002,
		TPS_MS_DX11 = 0x004,
		TPS_WII = 0x008,
		TPS_GLES2 = 0x020,
		TPS_XBOX360 = 0x040,
		TPS_PS3 = 0x080,
		TPS_PSP2 = 0x200
	}

	/// <summary>
	/// Options handed to the shader compiler.
	/// </summary>
	[Flags]
	public enum CompileFlags_e
	{
		CF_NONE = 0
	}

	/// <summary>
	/// Type of a shader parameter's value.
	/// </summary>
	public enum ValueType_e
	{
		VT_FLOAT = 0,
		VT_FLOAT2 = 1,
		VT_FLOAT3 = 2,
		VT_FLOAT4 = 3,
		VT_FLOAT4X4 = 4,
		VT_TEXTURE = 5
	}

	/// <summary>
	/// Lowest pixel shader model a resource needs.
	/// </summary>
	public enum PixelShaderModel_e
	{
		PS_20 = 0,
		PS_20b = 1,
		PS_30 = 2,
		PS_40 = 3,
		PS_50 = 4
	}

	/// <summary>
	/// Lowest vertex shader model a resource needs.
	/// </summary>
	public enum VertexShaderModel_e
	{
		VS_20 = 0,
		VS_30 = 1,
		VS_40 = 2,
		VS_50 = 3
	}

	/// <summary>
	/// The vertex streams a shader reads, one bit each. STATIC_BITS are the streams that every
	/// static mesh has.
	/// </summary>
	[Flags]
	public enum StreamBits_e
	{
		STREAM_POSITION = 0x01,
		STREAM_NORMAL = 0x02,
		STREAM_COLOR = 0x04,
		STREAM_TEXCOORD0 = 0x08,
		STREAM_TEXCOORD1 = 0x10,
		STREAM_TANGENT = 0x20,
		STATIC_BITS = STREAM_POSITION | STREAM_NORMAL | STREAM_TEXCOORD0
	}

	/// <summary>
	/// What the engine tracks for a resource: TB_MASK_ENABLE puts the resource's StreamMask in
	/// force, otherwise every stream is bound.
	/// </summary>
	[Flags]
	public enum TrackingBits_e
	{
		TB_NONE = 0,
		TB_MASK_ENABLE = 0x01
	}

	/// <summary>
	/// The render pass a technique is drawn in.
	/// </summary>
	public enum PassType_e
	{
		Auto = 0,
		TransparentPass = 1
	}

	public enum BlendMode_e
	{
		Zero = 0,
		One = 1,
		SrcColor = 2,
		InvSrcColor = 3,
		SrcAlpha = 4,
		InvSrcAlpha = 5,
		DestColor = 6,
		InvDestColor = 7,
		DestAlpha = 8,
		InvDestAlpha = 9
	}

	public enum BlendOperation_e
	{
		Add = 0,
		Subtract = 1,
		ReverseSubtract = 2,
		Min = 3,
		Max = 4
	}

	public enum ComparisonFunc_e
	{
		Never = 0,
		Less = 1,
		Equal = 2,
		LessEqual = 3,
		Greater = 4,
		NotEqual = 5,
		GreaterEqual = 6,
		Always = 7
	}

	public enum CullMode_e
	{
		None = 0,
		Front = 1,
		Back = 2
	}

	public enum FillMode_e
	{
		Solid = 0,
		Wireframe = 1
	}
}
