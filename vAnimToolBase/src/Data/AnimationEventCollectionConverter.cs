/*
 * Shows an AnimationEventCollection in a property grid as its element count, so three events read
 * as "3". The expandable base still lets the grid open the collection, and any other value or
 * target type goes to the base converter.
 */
using System;
using System.Xml.XPath;
using System.Xml.Serialization;

using System.ComponentModel;
using System.Globalization;

namespace vAnimToolBase.Data
{
    public class AnimationEventCollectionConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is AnimationEventCollection)
            {
                AnimationEventCollection Collection = (AnimationEventCollection)value;
                return Collection.Count.ToString();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
