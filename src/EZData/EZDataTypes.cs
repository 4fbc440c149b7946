/*
 * Callback delegates and a binding interface for a data-binding layer. List-change delegates pass
 * positions as ints, and IBinding exposes its referenced paths and contexts along with a
 * context-change hook.
 */
using System.Collections.Generic;

namespace EZData
{
    public delegate void Command();

    public delegate void NotifyPropertyChanged();

    public delegate void VariableContextChangeDelegate();

    public delegate void ItemInsertDelegate(int position, Context insertedItem);

    public delegate void ItemRemoveDelegate(int position);

    public delegate void ItemsClearDelegate();

    public delegate void ItemsReorderDelegate(int oldPosition, int newPosition);

    public delegate void SelectionChangeDelegate();

    public interface IBinding
    {
        void OnContextChange();
        IList<string> ReferencedPaths { get; }
        IList<NguiDataContext> ReferencedContexts { get; }
    }
}
