// Preview effect of a shader command: draws the command's first output on a quad.
%Defines%
float PreviewTime;
float TimeOfDay;
float4 gFogColor;

struct PS_IN
{
  float4 ProjPos : POSITION;
  float2 UV0     : TEXCOORD0;
  float4 Color   : COLOR0;
};

%GlobalDefinitions%

float4 PreviewPS(PS_IN In) : COLOR0
{
  float4 Result = float4(0.0, 0.0, 0.0, 1.0);
%PreviewCode%
  return %PreviewResult%;
}

technique PreviewShader
{
  pass P0
  {
    PixelShader = compile ps_2_0 PreviewPS();
  }
}
