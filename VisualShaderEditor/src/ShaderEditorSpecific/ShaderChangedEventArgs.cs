using System;
using ShaderEditorBase.Shader;

namespace VisualShaderEditor.ShaderEditorSpecific
{
  /// <summary>
  /// The event of a changed shader resource which can be used to attach to a changed shader resource.
  /// </summary>
  public class ShaderChangedEventArgs : EventArgs
  {
    private ShaderResource _Resource;

    /// <summary>
    /// Stores the given resource as is; handlers read it through the read-only property.
    /// </summary>
    public ShaderChangedEventArgs(ShaderResource Resource)
    {
      _Resource = Resource;
    }

    public ShaderResource Resource
    {
      get { return _Resource; }
    }
  }

}
