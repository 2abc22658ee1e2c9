// Base vertex shader of the Visual Shader Editor.
%Defines%
float4x4 matMVP : register(c8);

struct VS_IN
{
  float3 ObjPos : POSITION;
  float2 UV0    : TEXCOORD0;
  float4 Color  : COLOR0;
};

struct VS_OUT
{
  float4 ProjPos : POSITION;
  float2 UV0     : TEXCOORD0;
  float4 Color   : COLOR0;
};

VS_OUT vs_main(VS_IN In)
{
  VS_OUT Out;
  Out.ProjPos = mul(matMVP, float4(In.ObjPos, 1.0));
  Out.UV0 = In.UV0;
  Out.Color = In.Color;
  /* Inclusion-Tag:VertexShaderCode */
  return Out;
}
