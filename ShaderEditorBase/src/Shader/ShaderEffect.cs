using System.Collections;

namespace ShaderEditorBase.Shader
{
	/// <summary>
	/// A shader effect of a library, as materials pick it: its techniques and the parameters a
	/// material can set.
	/// </summary>
	public class ShaderEffect
	{
		private string _Name;
		private ArrayList _Techniques = new ArrayList();
		private ArrayList _Parameter = new ArrayList();

		public ShaderEffect(string name)
		{
			_Name = name;
		}

		public string Name
		{
			get { return _Name; }
			set { _Name = value; }
		}

		/// <summary>
		/// The ShaderTechnique objects of the effect.
		/// </summary>
		public ArrayList Techniques
		{
			get { return _Techniques; }
		}

		/// <summary>
		/// The ShaderEffectParam objects of the effect.
		/// </summary>
		public ArrayList Parameter
		{
			get { return _Parameter; }
		}

		public void AddTechnique(ShaderTechnique technique)
		{
			_Techniques.Add(technique);
		}
	}
}
