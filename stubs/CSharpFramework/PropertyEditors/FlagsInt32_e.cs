// Stand-in for the editor framework: a 32-bit mask that the property grid edits bit by bit.
using System;

namespace CSharpFramework.PropertyEditors
{
  [Flags]
  public enum FlagsInt32_e
  {
  }
}
