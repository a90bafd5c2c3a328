/*
 * Lets a bound grid sort the list by any column. ApplySortCore orders the wrapped List<T> by the
 * column's property values, refills it in place and raises one Reset so the grid redraws.
 * RemoveSortCore only clears the sort flags and leaves the item order as it is. AddRange appends
 * many items with change events switched off, then announces them with one reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace FormCustom
{
    /// <summary>A <see cref="BindingList{T}"/> that a grid can sort by clicking a column header.</summary>
    public class SortableBindingList<T> : BindingList<T>
    {
        private bool _isSorted;
        private ListSortDirection _sortDirection;
        private PropertyDescriptor _sortProperty;

        /// <summary>
        /// Returning true is what makes the base class accept a sort request and route it to
        /// ApplySortCore.
        /// </summary>
        protected override bool SupportsSortingCore => true;
        protected override bool IsSortedCore => _isSorted;
        protected override ListSortDirection SortDirectionCore => _sortDirection;
        protected override PropertyDescriptor SortPropertyCore => _sortProperty;

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            // Items is the list the BindingList wraps; when that is not a List<T>, the sort is
            // skipped and the previous sort state stays.
            var items = Items as List<T>;
            if (items == null)
                return;
            // Comparer<object>.Default compares the boxed values through IComparable, so the
            // column's values must be mutually comparable. OrderBy is stable, so equal keys keep
            // their current relative order.
            var sorted = direction == ListSortDirection.Ascending
                ? items.OrderBy(i => prop.GetValue(i), Comparer<object>.Default).ToList()
                : items.OrderByDescending(i => prop.GetValue(i), Comparer<object>.Default).ToList();
            // Clear and AddRange act on the inner list directly, so no per-item events fire; the
            // single Reset below tells the grid to reload every row.
            items.Clear();
            items.AddRange(sorted);
            _sortProperty = prop;
            _sortDirection = direction;
            _isSorted = true;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        /// <summary>Appends the items, raising one reset for them all (a grid that pages its rows in grows so).</summary>
        public void AddRange(IEnumerable<T> items)
        {
            // The previous setting is restored rather than forced on, so a caller that had events
            // off keeps them off.
            var raise = RaiseListChangedEvents;
            RaiseListChangedEvents = false;
            foreach (var item in items)
                Add(item);
            RaiseListChangedEvents = raise;
            ResetBindings();
        }

        protected override void RemoveSortCore()
        {
            _isSorted = false;
            _sortProperty = null;
        }
    }
}
