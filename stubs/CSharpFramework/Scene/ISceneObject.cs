// Stand-in for the editor framework: an object of the scene that owns other scene objects.
namespace CSharpFramework.Scene
{
  public interface ISceneObject
  {
  }
}
