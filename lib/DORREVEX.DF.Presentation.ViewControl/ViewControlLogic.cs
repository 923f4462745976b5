using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.ViewControl
{
    /// <summary>
    /// Ticking in trees of any item type.
    /// </summary>
    public class ViewControlLogic
    {
        private ViewControlLogic()
        {
        }

        public static ViewControlLogic Single { get; } = new ViewControlLogic();

        /// <summary>
        /// Ticks the item and all below it, then sets each ancestor from its children.
        /// </summary>
        public void SetChecked<T>(T item, bool? value, Action<T, bool?> action, Func<T, bool?> predicate, Func<T, IEnumerable<T>> childrenKey, Func<T, T> parentKey) where T : class
        {
            new[] { item }.SetValueEx(childrenKey, i => action(i, value));
            for (var parent = parentKey(item); parent != null; parent = parentKey(parent))
            {
                action(parent, childrenKey(parent).GetNodeState(predicate));
            }
        }
    }

    /// <summary>
    /// Moves the selected rows of a grid's items.
    /// </summary>
    public static class GridViewItemsSourceMoveHelper
    {
        public static void MoveUp<T>(ObservableCollection<T> source, IList selectedItems)
        {
            var floor = 0;
            foreach (var index in SelectedIndexes(source, selectedItems))
            {
                if (index > floor)
                {
                    source.Move(index, index - 1);
                    floor = index;
                }
                else
                {
                    floor = index + 1;
                }
            }
        }

        public static void MoveDown<T>(ObservableCollection<T> source, IList selectedItems)
        {
            var ceiling = source.Count - 1;
            foreach (var index in Enumerable.Reverse(SelectedIndexes(source, selectedItems)))
            {
                if (index < ceiling)
                {
                    source.Move(index, index + 1);
                    ceiling = index;
                }
                else
                {
                    ceiling = index - 1;
                }
            }
        }

        public static void MoveTop<T>(ObservableCollection<T> source, IList selectedItems)
        {
            var target = 0;
            foreach (var index in SelectedIndexes(source, selectedItems))
            {
                source.Move(index, target++);
            }
        }

        public static void MoveBottom<T>(ObservableCollection<T> source, IList selectedItems)
        {
            var target = source.Count - 1;
            foreach (var index in Enumerable.Reverse(SelectedIndexes(source, selectedItems)))
            {
                source.Move(index, target--);
            }
        }

        private static List<int> SelectedIndexes<T>(ObservableCollection<T> source, IList selectedItems)
        {
            return selectedItems.OfType<T>().Select(source.IndexOf).Where(i => i >= 0).Distinct().OrderBy(i => i).ToList();
        }
    }
}
