// Stand-in for the editor framework: a shader effect assignment (library, effect name, parameter values).
using System;
using System.Collections.Generic;
using System.Text;

namespace CSharpFramework.Scene
{
  [Serializable]
  public class ShaderEffectConfig
  {
    public const string NO_EFFECT = "<no effect>";

    public string _libFilename = "";
    public string _effectName = NO_EFFECT;
    Dictionary<string, string> _parameters = new Dictionary<string, string>();

    public ShaderEffectConfig(ISceneObject owner)
    {
      Owner = owner;
    }

    [field: NonSerialized]
    public ISceneObject Owner { get; set; }

    public string EffectLibrary
    {
      get { return _libFilename; }
      set { _libFilename = value; }
    }

    public string EffectName
    {
      get { return _effectName; }
      set { _effectName = value; }
    }

    /// <summary>The parameter values by name.</summary>
    public Dictionary<string, string> Parameters
    {
      get { return _parameters; }
    }

    /// <summary>The parameters as "name=value;" pairs.</summary>
    public string ParameterString
    {
      get
      {
        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<string, string> p in _parameters)
          sb.Append(p.Key).Append('=').Append(p.Value).Append(';');
        return sb.ToString();
      }
      set { ParseParameterString(value); }
    }

    /// <summary>Hands the effect and its parameters to the engine (the stand-in engine has none).</summary>
    public void UpdateEffect()
    {
    }

    /// <summary>Starts an empty parameter list for the current effect.</summary>
    public void BuildParameterList()
    {
      _parameters.Clear();
    }

    /// <summary>Takes the values of a "name=value;" string into the parameter list.</summary>
    public void ParseParameterString(string paramString)
    {
      if (string.IsNullOrEmpty(paramString))
        return;
      foreach (string pair in paramString.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
      {
        int iEq = pair.IndexOf('=');
        if (iEq > 0)
          _parameters[pair.Substring(0, iEq).Trim()] = pair.Substring(iEq + 1);
      }
    }
  }
}
