/*
 * Keeps an observable collection in ascending CompareTo order by overriding insertion. The index a
 * caller passes, including the one from Add and the constructor's 0, is ignored.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace StockManager.Model
{
    public class SortedObservableCollection<T> : ObservableCollection<T> where T : IComparable
    {
        public SortedObservableCollection(IEnumerable<T> items)
        {
            foreach (var item in items)
                InsertItem(0, item);
        }
        protected override void InsertItem(int index, T item)
        {
            for (int i = 0; i < base.Count; i++)
            {
                int result = base[i].CompareTo(item);

                // Inserts before the first element that compares as exactly 1, which places the
                // new item after any equal ones.
                if (result == 1)
                {
                    base.InsertItem(i, item);
                    return;
                }
            }
            base.InsertItem(base.Count, item);
        }
    }
}
