// Stand-in for the native engine: display hints of an engine variable or shader parameter.
[System.Flags]
public enum VDisplayHintFlags_e
{
    VDP_DISPHINT_NONE = 0,
    VDP_DISPHINT_COLOR_RGBA = 0x0001,
    VDP_DISPHINT_REFERENCED_BY_ENTITYKEY = 0x0002
}
