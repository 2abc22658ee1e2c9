// Stand-in for the native engine: a permutation of a shader variable.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct VVariablePermutation
{
    public int iPermutationIndex;
}
