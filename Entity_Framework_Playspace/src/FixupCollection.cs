/*
 * An observable collection that silently ignores inserts of items it already holds, and clears
 * itself by removing items one at a time.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Entity_Framework_Playspace
{
    public class FixupCollection<T> : ObservableCollection<T>
    {
        protected override void ClearItems()
        {
            // Copying first avoids changing the collection while enumerating it.
            new List<T>(this).ForEach(t => Remove(t));
        }

        protected override void InsertItem(int index, T item)
        {
            if (!Contains(item))
            {
                base.InsertItem(index, item);
            }
        }
    }
}
