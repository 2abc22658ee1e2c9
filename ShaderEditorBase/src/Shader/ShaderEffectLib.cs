using System.Collections;
using System.Collections.Generic;

namespace ShaderEditorBase.Shader
{
	/// <summary>
	/// A shader library (.ShaderLib file): its effects and the shader resources their techniques
	/// draw with.
	/// </summary>
	public class ShaderEffectLib
	{
		private string _Filename;
		private string _FullPath;
		private List<ShaderEffect> _Effects = new List<ShaderEffect>();
		private ArrayList _Shaders = new ArrayList();

		/// <param name="filename">The library file, project-relative</param>
		public ShaderEffectLib(string filename)
		{
			_Filename = filename;
		}

		/// <summary>
		/// The library file as the project names it (project-relative).
		/// </summary>
		public string Filename
		{
			get { return _Filename; }
			set { _Filename = value; }
		}

		/// <summary>
		/// The absolute path of the library file; empty when only Filename is known.
		/// </summary>
		public string FullPath
		{
			get { return _FullPath; }
			set { _FullPath = value; }
		}

		/// <summary>
		/// The ShaderEffect objects of the library.
		/// </summary>
		public List<ShaderEffect> Effects
		{
			get { return _Effects; }
		}

		/// <summary>
		/// The ShaderResource objects of the library.
		/// </summary>
		public ArrayList Shaders
		{
			get { return _Shaders; }
		}

		public void AddEffect(ShaderEffect effect)
		{
			_Effects.Add(effect);
		}

		public void RemoveEffect(ShaderEffect effect)
		{
			_Effects.Remove(effect);
		}

		public void AddShader(ShaderResource shader)
		{
			_Shaders.Add(shader);
		}

		public void RemoveShader(ShaderResource shader)
		{
			_Shaders.Remove(shader);
		}
	}
}
