using System;
using System.Runtime.InteropServices;

namespace SpeedtreeManaged
{
  public partial class EngineInstanceSpeedtree
  {
    /// <summary>
    /// Replaces the native tree by a tree of the model file; without a file there is no tree. The
    /// shape sets position, orientation, scaling, mask and wind offset again after this call.
    /// </summary>
    public unsafe void SetModelFile(string filename)
    {
      RemoveInstance();
      if (string.IsNullOrEmpty(filename))
      {
        return;
      }
      IntPtr szFilename = Marshal.StringToHGlobalAnsi(filename);
      VTreeModel* pModel = NativeMethods.VTreeManager_Find(NativeMethods.VTreeManager_GetManager(), (byte*) szFilename);
      Marshal.FreeHGlobal(szFilename);
      if (pModel == null)
      {
        return;
      }
      VisVector_cl vPos = new VisVector_cl();
      VVertex3f vOrientation = new VVertex3f();
      VTreeObject* pTreeObj = (VTreeObject*) NativeMethods.VBaseAlloc_rel((uint) sizeof(VTreeObject));
      m_pTreeObj = NativeMethods.VTreeModel_CreateObjectInstance(pTreeObj, pModel, &vPos, &vOrientation);
    }

    /// <summary>
    /// Deletes the native tree, if there is one.
    /// </summary>
    public unsafe void RemoveInstance()
    {
      VTreeObject* pTreeObj = m_pTreeObj;
      if (pTreeObj != null)
      {
        m_pTreeObj = null;
        NativeMethods.VBaseDelete(pTreeObj);
      }
    }

    public override unsafe void SetPosition(float x, float y, float z)
    {
      VTreeObject* pTreeObj = m_pTreeObj;
      if (pTreeObj != null)
      {
        VisVector_cl vPos = new VisVector_cl();
        vPos.x = x;
        vPos.y = y;
        vPos.z = z;
        NativeMethods.VTreeObject_SetPosition(pTreeObj, &vPos);
      }
    }
  }
}
