using System.Collections;

namespace ShaderEditorBase.Shader
{
	/// <summary>
	/// A technique of a shader effect: the shader resources (passes) it draws with, in order.
	/// </summary>
	public class ShaderTechnique
	{
		private string _Name;
		private PassType_e _PassType = PassType_e.Auto;
		private ArrayList _Passes = new ArrayList();

		public ShaderTechnique(string name)
		{
			_Name = name;
		}

		public string Name
		{
			get { return _Name; }
			set { _Name = value; }
		}

		/// <summary>
		/// The render pass the technique is drawn in.
		/// </summary>
		public PassType_e PassType
		{
			get { return _PassType; }
			set { _PassType = value; }
		}

		/// <summary>
		/// The ShaderResource objects of the technique; they belong to the library's shaders.
		/// </summary>
		public ArrayList Passes
		{
			get { return _Passes; }
		}
	}
}
