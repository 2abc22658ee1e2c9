// Stand-in for the native engine: the engine's base calls on 3D objects (position, orientation).

public static unsafe class VisBase_cl
{
    public static void Vis_Object3D_SetPosition(VisObject3D_cl* pObject, float x, float y, float z)
    {
        pObject->m_vPosition = new hkvVec3(x, y, z);
    }

    /// <summary>Yaw, pitch and roll in degrees.</summary>
    public static void Vis_Object3D_SetOrientation(VisObject3D_cl* pObject, float yaw, float pitch, float roll)
    {
        pObject->m_vOrientation = new hkvVec3(yaw, pitch, roll);
    }
}
