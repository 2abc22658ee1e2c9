// Stand-in for the editor framework: the property grid's slider editor of a float property and the range attribute that configures it (the stand-in edits the value as text).
using System;
using System.Drawing.Design;

namespace CSharpFramework.PropertyEditors
{
  /// <summary>The range and tick count of the slider of a float property.</summary>
  [AttributeUsage(AttributeTargets.Property)]
  public class SliderRangeAttribute : Attribute
  {
    public SliderRangeAttribute(float min, float max, int ticks)
    {
      Min = min;
      Max = max;
      Ticks = ticks;
    }

    public float Min { get; private set; }

    public float Max { get; private set; }

    public int Ticks { get; private set; }
  }

  public class SliderEditor : UITypeEditor
  {
  }
}
