/*
 * Adds sorting by a bound property to BindingList<T>. ApplySortCore sorts the underlying items in
 * place with a SortableBindingListComparer and raises a Reset change, and any other kind of list
 * change marks the list as unsorted again. The comparer reads both property values through the
 * PropertyDescriptor and compares them with the default comparer for the property's type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;

namespace vFileServeBase
{
    public class SortableBindingListComparer<T> : IComparer<T>
    {
        IComparer backend;
        public PropertyDescriptor Descriptor;
        public ListSortDirection Direction;

        public SortableBindingListComparer( PropertyDescriptor descriptor, ListSortDirection direction )
        {
            this.Descriptor = descriptor;
            this.Direction = direction;
            // Gets Comparer<PropertyType>.Default through reflection, since the property type is
            // known only at run time, and holds it as a non-generic IComparer.
            this.backend = typeof(Comparer<>).MakeGenericType( new Type[]{descriptor.PropertyType} ).InvokeMember( "Default", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.GetProperty, null, null, null ) as IComparer;
        }

        public int Compare( T x, T y )
        {
            object a = Descriptor.GetValue( x );
            object b = Descriptor.GetValue( y );
            // Descending order comes from swapping the arguments rather than negating the result.
            if( Direction == ListSortDirection.Ascending )
                return backend.Compare( a, b );
            else
                return backend.Compare( b, a );
        }
    }

    public class SortableBindingList<T> : BindingList<T>
    {
        bool _sorted;
        ListSortDirection _lastDir;
        PropertyDescriptor _lastDesc;
        /// <summary>
        /// Holds one comparer per property type. Because a comparer depends only on the type, its
        /// Descriptor and Direction are overwritten on each sort, so properties of the same type
        /// share one instance.
        /// </summary>
        Dictionary<Type, SortableBindingListComparer<T>> cachedComparers = new Dictionary<Type, SortableBindingListComparer<T>>();

        protected override void OnListChanged( ListChangedEventArgs e )
        {
            // Adds, removes and item changes may break the order, so they clear the sorted flag;
            // Reset events, including the one raised by sorting, leave it set.
            if( e.ListChangedType != ListChangedType.Reset )
            {
                _sorted = false;
            }
            base.OnListChanged( e );
        }

        protected override void RemoveSortCore ()
        {
            _sorted = false;
            _lastDesc = base.SortPropertyCore;
            _lastDir = base.SortDirectionCore;
            this.OnListChanged( new ListChangedEventArgs( ListChangedType.Reset, -1 ) );
        }

        /// <summary>
        /// Sorts Items in place, which requires the backing store to be a List&lt;T&gt;, then
        /// raises Reset so bound views reload everything.
        /// </summary>
        protected override void ApplySortCore( PropertyDescriptor desc, ListSortDirection dir )
        {
            SortableBindingListComparer<T> comparer = null;
            if( !cachedComparers.TryGetValue( desc.PropertyType, out comparer ) )
            {
                comparer = new SortableBindingListComparer<T>( desc, dir );
                cachedComparers.Add( desc.PropertyType, comparer );
            }

            _lastDesc = desc;
            _lastDir = dir;
            comparer.Descriptor = _lastDesc;
            comparer.Direction = _lastDir;

            _sorted = true;
            (Items as List<T>).Sort( comparer );
            this.OnListChanged( new ListChangedEventArgs( ListChangedType.Reset, -1 ) );
        }

        protected override bool IsSortedCore
        {
            get
            {
                return _sorted;
            }
        }

        protected override PropertyDescriptor SortPropertyCore
        {
            get
            {
                return _lastDesc;
            }
        }

        protected override bool SupportsSortingCore
        {
            get
            {
                return true;
            }
        }

        protected override ListSortDirection SortDirectionCore
        {
            get
            {
                return _lastDir;
            }
        }
    }
}
