// Stand-in for the native engine: the math helpers of the editor's engine layer.
using System;

public static unsafe class VMathHelpers
{
    /// <summary>
    /// The rotation by the Euler angles in degrees: yaw about Z, then pitch about Y, then roll
    /// about X (R = Rz(yaw) Ry(pitch) Rx(roll)), stored column by column.
    /// </summary>
    public static void CreateRotationMatrix(hkvMat3* destmat, float fRoll, float fPitch, float fYaw)
    {
        double y = fYaw * Math.PI / 180.0, p = fPitch * Math.PI / 180.0, r = fRoll * Math.PI / 180.0;
        double cy = Math.Cos(y), sy = Math.Sin(y), cp = Math.Cos(p), sp = Math.Sin(p), cr = Math.Cos(r), sr = Math.Sin(r);
        float* m = destmat->m_ElementsCM;
        m[0] = (float)(cy * cp); m[1] = (float)(sy * cp); m[2] = (float)(-sp);
        m[3] = (float)(cy * sp * sr - sy * cr); m[4] = (float)(sy * sp * sr + cy * cr); m[5] = (float)(cp * sr);
        m[6] = (float)(cy * sp * cr + sy * sr); m[7] = (float)(sy * sp * cr - cy * sr); m[8] = (float)(cp * cr);
    }
}
