// Stand-in for the native engine: the result of loading a data directory as an asset library.
public enum allatorAssetLibraryLoadResult
{
    ASSET_LIB_SUCCESS = 0,
    ASSET_LIB_DIRECTORY_NOT_FOUND = 1,
    ASSET_LIB_ALREADY_LOADED = 2
}
