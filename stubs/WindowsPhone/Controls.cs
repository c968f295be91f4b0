// Stand-in for the Silverlight controls of the Windows Phone host (System.Windows.Controls): they
// hold their text, values and items, and raise their events when the host's input reaches them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Markup;

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        public bool IsEnabled { get; set; } = true;

        public bool Focus()
        {
            // Always true here, and no focus moves; in Silverlight the result says whether focus
            // was set.
            return true;
        }
    }

    [ContentProperty("Children")]
    public class Panel : FrameworkElement
    {
        public IList<UIElement> Children { get; } = new List<UIElement>();

        internal override IEnumerable<FrameworkElement> LogicalChildren
        {
            get { return Children.OfType<FrameworkElement>(); }
        }
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    [ContentProperty("Content")]
    public class ContentControl : Control
    {
        public object Content { get; set; }

        internal override IEnumerable<FrameworkElement> LogicalChildren
        {
            get { return Content is FrameworkElement ? new[] { (FrameworkElement)Content } : Enumerable.Empty<FrameworkElement>(); }
        }
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        internal void RaiseClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
    }

    public class TextBox : Control
    {
        public static readonly DependencyProperty TextProperty = new DependencyProperty("Text");

        public string Text { get; set; } = "";
    }

    public class PasswordBox : Control
    {
        public string Password { get; set; } = "";
    }

    public class ListBox : Control
    {
        public IEnumerable ItemsSource { get; set; }

        public DataTemplate ItemTemplate { get; set; }

        public object SelectedValue { get; set; }

        /// <summary>
        /// Empty here, as nothing is laid out; Silverlight scrolls the item into view.
        /// </summary>
        public void ScrollIntoView(object item)
        {
        }
    }
}
