// Stand-in for the native engine: the engine's scalar math helpers.
public static class vMath
{
    public static float Max(float a, float b)
    {
        return a > b ? a : b;
    }
}
