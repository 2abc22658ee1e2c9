/*
 * Wraps a list of samplers so that a property grid can show it and edit it in place. ConvertTo
 * gives the collapsed row its count text. GetProperties gives one descriptor per list entry, and
 * each descriptor reads and writes its slot of that same list by index. The component argument the
 * grid passes in is ignored by every descriptor.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

namespace ShaderEditorBase.Shader
{
	/// <summary>
	/// Shows a list of StateGroupSampler objects as the number of samplers and expands to one
	/// property per sampler, named after the sampler.
	/// </summary>
	public class SamplerArrayObjectConverter : TypeConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			ArrayList samplers = value as ArrayList;
			// The singular form is used only for exactly one sampler: 0 gives "0 samplers" and 3
			// gives "3 samplers". Any other destination type, or a value that is not an ArrayList,
			// goes to the base converter.
			if (destinationType == typeof(string) && samplers != null)
				return samplers.Count == 1 ? "1 sampler" : samplers.Count + " samplers";
			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// Always true, so the grid offers to expand even an empty list, which then expands to
		/// nothing.
		/// </summary>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			ArrayList samplers = value as ArrayList;
			PropertyDescriptorCollection properties = new PropertyDescriptorCollection(null);
			// A null value, or one that is not an ArrayList, gives an empty collection rather than
			// null.
			if (samplers == null)
				return properties;
			// Each descriptor keeps the list and a position in it, not the sampler, so it shows
			// whatever object sits at that position.
			for (int i = 0; i < samplers.Count; i++)
				properties.Add(new SamplerPropertyDescriptor(samplers, i));
			return properties;
		}

		/// <summary>
		/// Property of one list entry; its name is the sampler's name, or its index if it has none.
		/// </summary>
		private class SamplerPropertyDescriptor : PropertyDescriptor
		{
			private ArrayList _List;
			private int _Index;

			/// <summary>
			/// The label is worked out once, here, so renaming a sampler does not change it until
			/// new descriptors are made. The attribute makes each entry expandable in turn.
			/// </summary>
			public SamplerPropertyDescriptor(ArrayList list, int index)
				: base(EntryName(list, index), new Attribute[] { new TypeConverterAttribute(typeof(ExpandableObjectConverter)) })
			{
				_List = list;
				_Index = index;
			}

			private static string EntryName(ArrayList list, int index)
			{
				StateGroupSampler sampler = list[index] as StateGroupSampler;
				// For example, an unnamed sampler at index 2 is labelled "[2]". An entry that is
				// not a StateGroupSampler gets its index label too.
				return (sampler != null && sampler.SamplerName.Length > 0) ? sampler.SamplerName : "[" + index + "]";
			}

			public override Type ComponentType { get { return typeof(ArrayList); } }
			public override bool IsReadOnly { get { return false; } }
			public override Type PropertyType { get { return typeof(StateGroupSampler); } }
			public override bool CanResetValue(object component) { return false; }
			public override void ResetValue(object component) { }
			public override bool ShouldSerializeValue(object component) { return false; }

			public override object GetValue(object component)
			{
				return _List[_Index];
			}

			public override void SetValue(object component, object value)
			{
				// Puts the new object into the list slot; it does not copy values into the old
				// sampler.
				_List[_Index] = value;
			}
		}
	}
}
