// Namespaces that the files import and that hold no type of their own yet.
namespace VisualShaderEditor.DataStructures { }
namespace VisualShaderEditor.ShaderSpecialization.Types { }
namespace VisualShaderEditor.ShaderSpecialization.Nodes.ShaderInput.Parameter { }
namespace VisualShaderEditor.ShaderSpecialization.Nodes.ShaderInput.Texture { }
