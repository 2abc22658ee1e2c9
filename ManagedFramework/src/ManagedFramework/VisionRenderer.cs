/*
 * Serializable renderer for a scene object; it adds only constructors that forward to the base
 * renderer.
 */
using System;
using System.Windows.Forms;
using Vision.Runtime;
using Vision.Editor;
using CSharpFramework;
using CSharpFramework.Scene;
using CSharpFramework.View;
using CSharpFramework.Sensors;
using CSharpFramework.Visitors;
using CSharpFramework.Objects;
using CSharpFramework.Dialogs;
using CSharpFramework.Actions;
using System.Runtime.Serialization;
using CSharpFramework.Serialization;

namespace ManagedFramework
{
	[Serializable]
	public class VisionRenderer : CSharpFramework.Scene.Renderer
	{
		/// <summary>
		/// Deserialization constructor, used when a saved renderer is restored from serialized
		/// data.
		/// </summary>
		public VisionRenderer(SerializationInfo info, StreamingContext context) : base (info, context)    
		{
		}

		public VisionRenderer (ISceneObject pOwner) : base (pOwner)
		{
		}
	}
}
