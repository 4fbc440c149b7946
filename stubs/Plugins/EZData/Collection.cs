// Stand-in for the EZData binding plugin: an observable list of contexts with a selection.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace EZData
{
    /// <summary>
    /// The untyped side of a collection, as list bindings see it.
    /// </summary>
    public abstract class Collection
    {
        public event ItemInsertDelegate OnItemInsert;
        public event ItemRemoveDelegate OnItemRemove;
        public event ItemsClearDelegate OnItemsClear;
        public event SelectionChangeDelegate OnSelectionChange;

        int _selectedIndex = -1;

        /// <summary>
        /// The fewest slots a list shows, even when it holds fewer items; 0 shows just the items.
        /// </summary>
        public int DisplayCount { get; set; }

        public abstract int ItemsCount { get; }

        public abstract Context GetBaseItem(int index);

        /// <summary>Replaces the items with those of other (the same item contexts), as a clear and inserts.</summary>
        internal abstract void CopyItemsFrom(Collection other);

        public int SelectedIndex
        {
            get { return _selectedIndex; }
        }

        public Context SelectedBaseItem
        {
            get { return GetBaseItem(_selectedIndex); }
        }

        /// <summary>Selects the item at index; an index outside the list clears the selection.</summary>
        public void SelectItem(int index)
        {
            if (index < 0 || index >= ItemsCount)
                index = -1;
            SetSelectedIndex(index);
        }

        protected void SetSelectedIndex(int index)
        {
            if (_selectedIndex == index)
                return;
            _selectedIndex = index;
            SelectionChangeDelegate handler = OnSelectionChange;
            if (handler != null)
                handler();
        }

        /// <summary>Keeps the selection on the same item after the list changed; no event.</summary>
        protected void MoveSelectedIndex(int index)
        {
            _selectedIndex = index;
        }

        protected void RaiseItemInsert(int position, Context item)
        {
            ItemInsertDelegate handler = OnItemInsert;
            if (handler != null)
                handler(position, item);
        }

        protected void RaiseItemRemove(int position)
        {
            ItemRemoveDelegate handler = OnItemRemove;
            if (handler != null)
                handler(position);
        }

        protected void RaiseItemsClear()
        {
            ItemsClearDelegate handler = OnItemsClear;
            if (handler != null)
                handler();
        }
    }

    public class Collection<T> : Collection where T : Context
    {
        readonly List<T> _items = new List<T>();
        readonly ReadOnlyCollection<T> _readOnlyItems;

        /// <summary>When set, the first item added to an unselected collection gets selected.</summary>
        readonly bool _autoSelect;

        public Collection() : this(true)
        {
        }

        public Collection(bool autoSelect)
        {
            _autoSelect = autoSelect;
            _readOnlyItems = _items.AsReadOnly();
        }

        public ReadOnlyCollection<T> Items
        {
            get { return _readOnlyItems; }
        }

        public override int ItemsCount
        {
            get { return _items.Count; }
        }

        public override Context GetBaseItem(int index)
        {
            return GetItem(index);
        }

        internal override void CopyItemsFrom(Collection other)
        {
            Clear();
            for (int i = 0; i < other.ItemsCount; ++i)
            {
                T item = other.GetBaseItem(i) as T;
                if (item != null)
                    Add(item);
            }
            if (other.SelectedIndex >= 0 && other.SelectedIndex < ItemsCount)
                SelectItem(other.SelectedIndex);
        }

        public T GetItem(int index)
        {
            if (index < 0 || index >= _items.Count)
                return null;
            return _items[index];
        }

        public T SelectedItem
        {
            get { return GetItem(SelectedIndex); }
        }

        public void Add(T item)
        {
            Insert(_items.Count, item);
        }

        public void Insert(int position, T item)
        {
            _items.Insert(position, item);
            if (SelectedIndex >= position)
                MoveSelectedIndex(SelectedIndex + 1);
            RaiseItemInsert(position, item);
            if (_autoSelect && SelectedIndex < 0)
                SetSelectedIndex(position);
        }

        public bool Remove(T item)
        {
            int index = _items.IndexOf(item);
            if (index < 0)
                return false;
            RemoveAt(index);
            return true;
        }

        public void RemoveAt(int position)
        {
            int selected = SelectedIndex;
            _items.RemoveAt(position);
            RaiseItemRemove(position);

            if (selected > position)
            {
                MoveSelectedIndex(selected - 1);
            }
            else if (selected == position)
            {
                // The selected item is gone: an auto-selecting collection keeps the same slot.
                int next = (_autoSelect && _items.Count > 0) ? Math.Min(position, _items.Count - 1) : -1;
                MoveSelectedIndex(-2);
                SetSelectedIndex(next);
            }
        }

        public void Clear()
        {
            _items.Clear();
            RaiseItemsClear();
            SetSelectedIndex(-1);
        }
    }
}
