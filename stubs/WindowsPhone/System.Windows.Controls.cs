// Stand-in for the Windows Phone platform (System.Windows.Controls), written from the app's callers.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace System.Windows.Controls
{
    public class StackPanel
    {
        public List<object> Children { get; } = new List<object>();
    }

    public class TextBlock
    {
        public string Text { get; set; } = string.Empty;
    }

    public class TextBox
    {
        public string Text { get; set; } = string.Empty;
    }

    public class Button
    {
        public object Content { get; set; }
        public event RoutedEventHandler Click;

        /// <summary>
        /// The phone's tap.
        /// </summary>
        public void Tap()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class ListBox
    {
        private object selectedItem;

        public IEnumerable ItemsSource { get; set; }
        public string SelectedValuePath { get; set; }

        /// <summary>
        /// -1 once the selected row has left the list.
        /// </summary>
        public int SelectedIndex
        {
            // Throws when ItemsSource is null, where the platform's ListBox gives -1.
            get { return ItemsSource.Cast<object>().ToList().IndexOf(selectedItem); }
            set { selectedItem = value < 0 ? null : ItemsSource.Cast<object>().ElementAt(value); }
        }

        public object SelectedValue
        {
            get { return selectedItem?.GetType().GetProperty(SelectedValuePath).GetValue(selectedItem); }
        }
    }
}
