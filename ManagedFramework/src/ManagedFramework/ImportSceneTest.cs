/*
 * Starts the engine, loads scenes by index from zero until LoadSceneNumber returns false, and
 * processes pending events after each load.
 */
using System;
using System.Windows.Forms;
using NUnit.Framework;
using CSharpFramework;
using CSharpFramework.Controls;
using CSharpFramework.Dialogs;
using static CSharpFramework.TestManager;
using CSharpFramework.Scene;

namespace ManagedFramework
{
	[TestFixture]
	public partial class ImportSceneTest
	{
		[Test]
		public void ImportScenes()
		{
			EditorManager.EngineManager.InitEngine();

			// Iterate through all scenes;

			try
			{

				int i = 0;
				while (LoadSceneNumber(i++))
				{
					Helpers.ProcessEvents();
				}

			}
			catch(Exception ex)
			{
				// Shut the engine down before rethrowing, so a failed load does not leave it
				// running.
				EditorManager.EngineManager.DeInitEngine();
				throw ex;
			}

			EditorManager.EngineManager.DeInitEngine();
		}
	}
}
