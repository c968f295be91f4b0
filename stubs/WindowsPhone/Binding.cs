// Stand-in for Silverlight's data binding (System.Windows.Data): a {Binding Path} on an element's
// property follows the element's DataContext and that source's PropertyChanged, and writes back on
// UpdateSource.
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace System.Windows.Data
{
    public class BindingExpression
    {
        private readonly FrameworkElement target;
        private readonly PropertyInfo targetProperty;
        private readonly string path;
        private object source;

        internal BindingExpression(FrameworkElement target, PropertyInfo targetProperty, string path)
        {
            this.target = target;
            this.targetProperty = targetProperty;
            this.path = path;
        }

        /// <summary>
        /// Takes the current DataContext as source and copies its value to the target.
        /// </summary>
        internal void Attach()
        {
            object context = target.DataContext;
            if (!ReferenceEquals(context, source))
            {
                if (source is INotifyPropertyChanged)
                    ((INotifyPropertyChanged)source).PropertyChanged -= OnSourceChanged;
                source = context;
                if (source is INotifyPropertyChanged)
                    ((INotifyPropertyChanged)source).PropertyChanged += OnSourceChanged;
            }
            UpdateTarget();
        }

        private PropertyInfo SourceProperty
        {
            get { return source == null ? null : source.GetType().GetProperty(path); }
        }

        private void OnSourceChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == path)
                UpdateTarget();
        }

        private void UpdateTarget()
        {
            object value;
            if (SourceProperty != null && TryConvert(SourceProperty.GetValue(source), targetProperty.PropertyType, out value))
                targetProperty.SetValue(target, value);
        }

        /// <summary>
        /// Writes the target's value to the source property, where it can be set and the value
        /// converts to its type; otherwise the source stays as it was.
        /// </summary>
        public void UpdateSource()
        {
            PropertyInfo property = SourceProperty;
            object value;
            if (property != null && property.CanWrite && TryConvert(targetProperty.GetValue(target), property.PropertyType, out value))
                property.SetValue(source, value);
        }

        private static bool TryConvert(object value, Type type, out object result)
        {
            Type plain = Nullable.GetUnderlyingType(type) ?? type;
            result = value;
            if (value == null)
                return !type.IsValueType || plain != type;
            if (plain.IsInstanceOfType(value))
                return true;
            try
            {
                result = Convert.ChangeType(value, plain, CultureInfo.CurrentCulture);
                return true;
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                return false;
            }
        }
    }
}
