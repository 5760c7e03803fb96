using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace pelvozo
{
    /// <summary>
    /// A BindingList a DataGridView can sort by clicking a column header. The rows given to the
    /// constructor are copied, so the list can grow even when they come as an array.
    /// </summary>
    public class SortableBindingList<T> : BindingList<T>
    {
        private bool isSorted;
        private PropertyDescriptor sortProperty;
        private ListSortDirection sortDirection;

        public SortableBindingList()
        {
        }

        public SortableBindingList(IEnumerable<T> items)
            : base(new List<T>(items ?? new T[0]))
        {
        }

        protected override bool SupportsSortingCore { get { return true; } }
        protected override bool IsSortedCore { get { return isSorted; } }
        protected override PropertyDescriptor SortPropertyCore { get { return sortProperty; } }
        protected override ListSortDirection SortDirectionCore { get { return sortDirection; } }

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            var items = (List<T>)Items;
            // Nulls sort first; values of one comparable type compare themselves, others by text.
            Comparison<T> compare = (a, b) =>
            {
                object x = prop.GetValue(a), y = prop.GetValue(b);
                if (x == null) return y == null ? 0 : -1;
                if (y == null) return 1;
                if (x is IComparable && x.GetType() == y.GetType()) return ((IComparable)x).CompareTo(y);
                return string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCulture);
            };
            items.Sort(direction == ListSortDirection.Ascending ? compare : (a, b) => compare(b, a));

            sortProperty = prop;
            sortDirection = direction;
            isSorted = true;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            isSorted = false;
            sortProperty = null;
        }
    }
}
