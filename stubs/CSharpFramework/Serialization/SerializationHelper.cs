// Stand-in for the editor framework: reads and writes serialized objects (scenes) as binary files.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace CSharpFramework.Serialization
{
  public static partial class SerializationHelper
  {
    public static void SaveObject(string fileName, object obj)
    {
      using (FileStream stream = File.Create(fileName))
        new BinaryFormatter().Serialize(stream, obj);
    }

    public static object LoadObject(string fileName)
    {
      using (FileStream stream = File.OpenRead(fileName))
      {
        BinaryFormatter formatter = new BinaryFormatter();
        formatter.Binder = new LoadedAssemblyBinder();
        return formatter.Deserialize(stream);
      }
    }

    /// <summary>
    /// Resolves the saved types against the loaded assemblies, so types of plug-ins that the
    /// editor loaded from their own folder are found.
    /// </summary>
    class LoadedAssemblyBinder : SerializationBinder
    {
      public override Type BindToType(string assemblyName, string typeName)
      {
        string name = new AssemblyName(assemblyName).Name;
        foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
          if (assembly.GetName().Name == name)
            return assembly.GetType(typeName, true);
        return Type.GetType(typeName + ", " + assemblyName, true);
      }
    }
  }
}
