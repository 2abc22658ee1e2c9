// Stand-in for the native engine: a random value given by its average and variation.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct VisStochasticalParam_cl
{
    public float Avg;
    public float Var;
}
