using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace DORREVEX.XDD.Control
{
    /// <summary>
    /// One value of an enum, for lists and combo boxes.
    /// </summary>
    public class EnumInfo
    {
        /// <summary>
        /// The name of the enum member.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The member's value as int.
        /// </summary>
        public int Value { get; set; }

        public static List<EnumInfo> GetEnumInfos(Type enumType)
        {
            return Enum.GetValues(enumType).Cast<object>().Select(v => new EnumInfo { Name = Enum.GetName(enumType, v), Value = Convert.ToInt32(v) }).ToList();
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Runs the handler on a pool thread for the newest queued item only, until none is left.
    /// </summary>
    public class ListControlAysnHelper
    {
        private readonly object _Lock = new object();
        private object _Item;
        private bool _HasItem;
        private volatile bool _RunStatus;

        /// <summary>
        /// True while the handler runs.
        /// </summary>
        public bool RunStatus
        {
            get { return _RunStatus; }
        }

        public void AddStackItem(object item)
        {
            lock (_Lock)
            {
                _Item = item;
                _HasItem = true;
            }
        }

        public void AsynHandlerEnd(Action<object> handler)
        {
            lock (_Lock)
            {
                if (_RunStatus)
                {
                    return;
                }
                _RunStatus = true;
            }
            ThreadPool.QueueUserWorkItem(_ =>
            {
                while (true)
                {
                    object item;
                    lock (_Lock)
                    {
                        if (!_HasItem)
                        {
                            _RunStatus = false;
                            return;
                        }
                        item = _Item;
                        _HasItem = false;
                    }
                    handler(item);
                }
            });
        }
    }

    /// <summary>
    /// Makes a combo box's new text when a value is picked.
    /// </summary>
    public interface IUpdateDorrevexComboBoxText
    {
        string Update(string text, object oldValue, object newValue);
    }

    /// <summary>
    /// Extra data handed to a page on navigation.
    /// </summary>
    public class NavigationData
    {
        public object CaseInfo { get; set; }
    }

    public class ItemsSourceChangedEventArgs : EventArgs
    {
        public IEnumerable NewItemsSource { get; set; }
    }

    public enum Direction
    {
        Left,
        Right
    }

    public enum EnumSendState
    {
        Send,
        Receiving
    }

    public enum EnumColumnType
    {
        Text
    }

    public enum GridViewConversationContainerMessageType
    {
        Text,
        Image
    }

    public enum GridViewConversationContainerRole
    {
        Me,
        Others
    }
}

namespace DORREVEX.XDD.Control.ManagedWindow
{
    public static class ManagedWindowPlaceholder { }
}

namespace DORREVEX.XDD.Control.ViewModel
{
    public static class ViewModelPlaceholder { }
}
