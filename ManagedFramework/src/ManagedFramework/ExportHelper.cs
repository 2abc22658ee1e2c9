/*
 * Public class with no state and only an empty parameterless constructor.
 */
using CSharpFramework.Resources;

namespace ManagedFramework
{
  public class ExportHelper
  {
    public ExportHelper() {}
  }
}
