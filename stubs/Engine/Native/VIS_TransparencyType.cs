// Stand-in for the native engine: the transparency types of a screen mask (only the one the code names).
public enum VIS_TransparencyType
{
    VIS_TRANSP_COLORKEY = 1
}
