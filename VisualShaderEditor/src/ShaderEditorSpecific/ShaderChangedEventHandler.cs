/*
 * Declares a severity enum for shader messages and the delegate signatures used to announce
 * compile-state, shader, object, load and dirty-flag changes.
 */
using VisualShaderEditor.Helper;

namespace VisualShaderEditor.ShaderEditorSpecific {
  public enum ShaderErrorType { SHADER_MESSAGE, SHADER_WARNING, SHADER_ERROR }

  /// <summary>
  /// Takes no arguments, so handlers must read the current compile state themselves.
  /// </summary>
  public delegate void ShaderCompileStateChanged();

  public delegate void ShaderChangedEvent(ShaderChangedEventArgs Event);
  public delegate void ShaderObjectChanged(ShaderObjectChangedEventArgs args);
  public delegate void ShaderLoaded(string FileName);
  public delegate void DirtyFlagChanged(bool DirtyFlag);
}
