// Stand-in for the native engine: IVRevisionControlSystem, the engine's revision control interface (only pointed to).
public struct IVRevisionControlSystem
{
}
