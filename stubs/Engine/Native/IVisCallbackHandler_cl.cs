// Stand-in for the native engine: IVisCallbackHandler_cl, the base of objects that the engine's callbacks notify (opaque).
public abstract class IVisCallbackHandler_cl
{
}
