/*
 * Material providers that save material data for engine resources. The model and static mesh
 * providers first set texture names from texture paths on their native pointer, then save the
 * file. They return false for a null pointer, and otherwise true only when both steps succeed. The
 * third provider passes no name to its base and leaves saving to the world surface shader
 * assignment.
 */
using System.Windows.Forms;
using System.Drawing.Imaging;
using CSharpFramework;
using CSharpFramework.Dialogs;
using CSharpFramework.Objects;
using CSharpFramework.Math;
using CSharpFramework.Scene;
using CSharpFramework.Serialization;
using CSharpFramework.Actions;
using CSharpFramework.Controls;
using CSharpFramework.UndoRedo;
using ManagedFramework;

namespace ManagedFramework
{
	public class VisionEntityModelInfo :	IMaterialProvider
	{
		public override unsafe bool SaveMaterialInfo ()
		{
			if (m_pModel==null)
				return false;
			bool bResult = Vision.Editor.Manager.VEditorManager.SetTextureNamesFromTexturePath(m_pModel , 0, 0);
			// The save call is the left operand of &&, so it runs even when setting texture names
			// failed.
			return (Vision.Editor.Manager.VEditorManager.SaveModelFile(m_pModel, 0)!=0 && bResult);		
		}

		public unsafe VisModel_cl*			m_pModel;
	}


	public class VisionStaticMeshFileInfo : IMaterialProvider
	{
		public override unsafe bool SaveMaterialInfo () 
		{
			if (m_pMesh==null)
				return false;
			bool bResult = Vision.Editor.Manager.VEditorManager.SetTextureNamesFromTexturePath(m_pMesh , 0, 0);
			return (Vision.Editor.Manager.VEditorManager.SaveStaticMeshFile(m_pMesh, 0)!=0 && bResult);		
		}

		// data:
		public unsafe VisStaticMesh_cl*		m_pMesh;
	}

	public class VisionV3DMaterialProvider : IMaterialProvider
	{
		public VisionV3DMaterialProvider()  : base((string)null)
		{

		}

		public override bool SaveMaterialInfo()
		{

			return VisionEngineManager.SaveWorldSurfaceShaderAssignment();

		}


	}
}
