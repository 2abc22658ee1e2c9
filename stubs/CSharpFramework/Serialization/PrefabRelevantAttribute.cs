// Stand-in for the editor framework: marks whether a property is stored with a prefab.
using System;

namespace CSharpFramework.Serialization
{
  [AttributeUsage(AttributeTargets.Property)]
  public class PrefabRelevantAttribute : Attribute
  {
    public PrefabRelevantAttribute(bool bRelevant)
    {
      Relevant = bRelevant;
    }

    public bool Relevant { get; private set; }
  }
}
