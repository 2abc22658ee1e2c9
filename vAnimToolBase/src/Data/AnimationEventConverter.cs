/*
 * Shows an AnimationEvent in a property grid under its EventName while keeping it expandable into
 * its own properties. Any other value or target type is handled by the base converter.
 */
using System;
using System.Xml.XPath;
using System.Xml.Serialization;

using System.ComponentModel;
using System.Globalization;

namespace vAnimToolBase.Data
{
    public class AnimationEventConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is AnimationEvent)
            {
                AnimationEvent Event = (AnimationEvent)value;
                return Event.EventName;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
