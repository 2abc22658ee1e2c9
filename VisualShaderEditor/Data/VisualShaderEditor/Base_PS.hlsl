// Base pixel shader of the Visual Shader Editor: the generated code goes into ps_main.
%Defines%
struct PS_IN
{
  float4 ProjPos : POSITION;
  float2 UV0     : TEXCOORD0;
  float4 Color   : COLOR0;
};

%GlobalDefinitions%

float4 ps_main(PS_IN In) : COLOR0
{
  float4 Result = float4(0.0, 0.0, 0.0, 1.0);
%PixelShaderCode%
  return Result;
}
