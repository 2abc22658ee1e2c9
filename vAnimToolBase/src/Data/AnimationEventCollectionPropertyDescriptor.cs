/*
 * Exposes one element of an AnimationEventCollection as a property-grid entry. It is bound to a
 * captured collection and position rather than to the component the grid passes in.
 */
using System;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.ComponentModel;

namespace vAnimToolBase.Data
{
    public class AnimationEventCollectionPropertyDescriptor : PropertyDescriptor
    {
        private AnimationEventCollection collection;

        /// <summary>
        /// Position read by every accessor. Nothing here checks it against the collection's count,
        /// so a descriptor made before elements are removed can point past the end.
        /// </summary>
        private int index = -1;

        /// <summary>
        /// The base name and Name both come from the position, so index 2 gives "#2". The label the
        /// grid shows comes from DisplayName instead.
        /// </summary>
        public AnimationEventCollectionPropertyDescriptor(AnimationEventCollection coll, int idx) :
            base("#" + idx.ToString(), null)
        {
            collection = coll;
            index = idx;
        }

        public override AttributeCollection Attributes
        {
            get
            {
                return new AttributeCollection(null);
            }
        }

        public override bool CanResetValue(object component)
        {
            return true;
        }

        public override Type ComponentType
        {
            get
            {
                return collection.GetType();
            }
        }

        public override string DisplayName
        {
            get
            {
                // Labels the entry with the event's own name, looked up again on each call, so a
                // renamed event shows its new name.
                AnimationEvent TransEvent = collection[index];
                return TransEvent.EventName;
            }
        }

        public override object GetValue(object component)
        {
            // The component argument is ignored; the value is whatever element sits at the
            // captured index of the captured collection.
            return collection[index];
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override string Name
        {
            get
            {
                return "#" + index.ToString();
            }
        }

        public override Type PropertyType
        {
            get { return collection[index].GetType(); }
        }

        public override void ResetValue(object component)
        { }

        public override bool ShouldSerializeValue(object component)
        {
            return true;
        }

        public override void SetValue(object component, object value)
        { }
    }
}
