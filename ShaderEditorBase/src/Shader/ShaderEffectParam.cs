namespace ShaderEditorBase.Shader
{
	/// <summary>
	/// A parameter of a shader effect that materials can set: its name in the shader code, its
	/// value type and the default value as comma-separated components (e.g. "1,0.5,0").
	/// </summary>
	public class ShaderEffectParam
	{
		private string _Name;
		private ValueType_e _ValueType;
		private string _DefaultValue;

		public ShaderEffectParam(string name, ValueType_e valueType, string defaultValue)
		{
			_Name = name;
			_ValueType = valueType;
			_DefaultValue = defaultValue;
		}

		public string Name
		{
			get { return _Name; }
			set { _Name = value; }
		}

		public ValueType_e ValueType
		{
			get { return _ValueType; }
			set { _ValueType = value; }
		}

		public string DefaultValue
		{
			get { return _DefaultValue; }
			set { _DefaultValue = value; }
		}
	}
}
