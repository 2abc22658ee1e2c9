// Base vertex shader of the Visual Shader Editor.
%Defines%
float4x4 matMVP : register(c8);
#ifdef SKINNING
float4x3 matBones[32] : register(c20);
#endif

struct VS_IN
{
  float3 ObjPos : POSITION;
  float2 UV0    : TEXCOORD0;
  float4 Color  : COLOR0;
#ifdef SKINNING
  float4 BoneIndices : BLENDINDICES;
  float4 BoneWeights : BLENDWEIGHT;
#endif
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
#ifdef SKINNING
  float3 SkinnedPos = 0;
  for (int i = 0; i < 4; i++)
    SkinnedPos += mul(float4(In.ObjPos, 1.0), matBones[(int)In.BoneIndices[i]]) * In.BoneWeights[i];
  In.ObjPos = SkinnedPos;
#endif
  Out.ProjPos = mul(matMVP, float4(In.ObjPos, 1.0));
  Out.UV0 = In.UV0;
  Out.Color = In.Color;
  /* Inclusion-Tag:VertexShaderCode */
  return Out;
}
