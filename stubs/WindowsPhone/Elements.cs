// Stand-in for the Silverlight element tree of the Windows Phone host (System.Windows): names,
// inherited data contexts, bindings, routed key handlers and the Loaded and Tap events. Nothing is
// laid out or drawn.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml.Linq;

namespace System.Windows
{
    public class DependencyObject
    {
    }

    /// <summary>
    /// Names the CLR property of an element that a binding targets.
    /// </summary>
    public sealed class DependencyProperty
    {
        internal DependencyProperty(string name)
        {
            Name = name;
        }

        internal string Name { get; private set; }
    }

    public sealed class RoutedEvent
    {
        internal RoutedEvent()
        {
        }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedPropertyChangedEventArgs<T> : RoutedEventArgs
    {
        public RoutedPropertyChangedEventArgs(T oldValue, T newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public T OldValue { get; private set; }
        public T NewValue { get; private set; }
    }

    public delegate void RoutedPropertyChangedEventHandler<T>(object sender, RoutedPropertyChangedEventArgs<T> e);

    public class UIElement : DependencyObject
    {
        public static readonly RoutedEvent KeyDownEvent = new RoutedEvent();

        private readonly List<Tuple<RoutedEvent, Delegate, bool>> handlers = new List<Tuple<RoutedEvent, Delegate, bool>>();

        public event EventHandler<GestureEventArgs> Tap;

        public void AddHandler(RoutedEvent routedEvent, Delegate handler, bool handledEventsToo)
        {
            handlers.Add(Tuple.Create(routedEvent, handler, handledEventsToo));
        }

        /// <summary>
        /// Only handlers added to this element through AddHandler run, and the event stops here;
        /// Silverlight's KeyDown bubbles on to the parent elements.
        /// </summary>
        internal void RaiseKeyDown(KeyEventArgs e)
        {
            foreach (Tuple<RoutedEvent, Delegate, bool> handler in handlers.Where(h => h.Item1 == KeyDownEvent).ToList())
            {
                if (!e.Handled || handler.Item3)
                {
                    ((KeyEventHandler)handler.Item2)(this, e);
                }
            }
        }

        /// <summary>
        /// Only this element's Tap handlers run; in the Windows Phone host, Tap is routed on to the
        /// parents.
        /// </summary>
        internal void RaiseTap()
        {
            Tap?.Invoke(this, new GestureEventArgs());
        }
    }

    public class FrameworkElement : UIElement
    {
        private object dataContext;
        private bool hasDataContext;
        private readonly Dictionary<string, BindingExpression> bindings = new Dictionary<string, BindingExpression>();

        /// <summary>
        /// The names of a loaded component (page or template root), for FindName.
        /// </summary>
        internal Dictionary<string, object> Names;

        internal FrameworkElement Parent;

        public string Name { get; set; }

        public event RoutedEventHandler Loaded;

        /// <summary>
        /// Inherited from the parent until set here; setting it restarts the bindings below.
        /// </summary>
        public object DataContext
        {
            get { return hasDataContext ? dataContext : Parent?.DataContext; }
            set
            {
                dataContext = value;
                hasDataContext = true;
                RefreshBindings();
            }
        }

        public object FindName(string name)
        {
            for (FrameworkElement element = this; element != null; element = element.Parent)
            {
                if (element.Names != null)
                {
                    object found;
                    return element.Names.TryGetValue(name, out found) ? found : null;
                }
            }
            return null;
        }

        public BindingExpression GetBindingExpression(DependencyProperty dp)
        {
            BindingExpression binding;
            return bindings.TryGetValue(dp.Name, out binding) ? binding : null;
        }

        internal void SetBinding(PropertyInfo property, string path)
        {
            BindingExpression binding = new BindingExpression(this, property, path);
            bindings[property.Name] = binding;
            binding.Attach();
        }

        internal virtual IEnumerable<FrameworkElement> LogicalChildren
        {
            get { return Enumerable.Empty<FrameworkElement>(); }
        }

        private void RefreshBindings()
        {
            foreach (BindingExpression binding in bindings.Values)
            {
                binding.Attach();
            }
            foreach (FrameworkElement child in LogicalChildren)
            {
                child.RefreshBindings();
            }
        }

        internal void RaiseLoaded()
        {
            Loaded?.Invoke(this, new RoutedEventArgs());
        }
    }

    /// <summary>
    /// The XAML of a list's rows, built anew for each row with the page's handlers hooked.
    /// </summary>
    public class DataTemplate : DependencyObject
    {
        private readonly XElement content;
        private readonly object component;

        internal DataTemplate(XElement content, object component)
        {
            this.content = content;
            this.component = component;
        }

        public DependencyObject LoadContent()
        {
            return (DependencyObject)XamlLoader.Build(content, component, null);
        }
    }
}

namespace System.Windows.Markup
{
    /// <summary>
    /// Names the property that takes an element's XAML children.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
