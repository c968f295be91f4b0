// Stand-in for the Windows Phone host's XAML loading: builds the stand-in elements that a view
// names, registers x:Name for FindName, hooks event attributes to the component's methods, sets
// plain string properties, records {Binding} and keeps list templates. Styles, resources and
// layout are skipped.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Markup;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class XamlLoader
    {
        private static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

        private static readonly Dictionary<string, Type> Types = typeof(XamlLoader).Assembly.GetExportedTypes().ToDictionary(t => t.Name);

        private static XElement Read(Assembly assembly, string resource)
        {
            using (Stream stream = assembly.GetManifestResourceStream(resource))
            {
                return stream == null ? null : XDocument.Load(stream).Root;
            }
        }

        /// <summary>
        /// The page class that a view's x:Class names, or null where there is no such view.
        /// </summary>
        internal static Type PageType(Assembly assembly, string resource)
        {
            XElement root = Read(assembly, resource);
            return root == null ? null : assembly.GetType((string)root.Attribute(Xaml + "Class"));
        }

        internal static void Load(object component, Uri uri)
        {
            string resource = uri.OriginalString.Substring(uri.OriginalString.IndexOf(";component/", StringComparison.Ordinal) + ";component/".Length);
            XElement root = Read(component.GetType().Assembly, resource);
            if (root == null)
                throw new InvalidOperationException("No XAML resource for " + uri);
            if (!TypeOf(root).IsInstanceOfType(component))
                throw new InvalidOperationException(uri + " does not describe a " + component.GetType().Name);
            FrameworkElement scope = component as FrameworkElement;
            if (scope != null)
                scope.Names = new Dictionary<string, object>();
            Fill(component, root, component, scope == null ? null : scope.Names);
        }

        /// <summary>
        /// Builds one element and what it holds; names go to the given scope, if any.
        /// </summary>
        internal static object Build(XElement element, object component, Dictionary<string, object> names)
        {
            Type type = TypeOf(element);
            if (type == typeof(DataTemplate))
                return new DataTemplate(element.Elements().Single(), component);
            object built = Activator.CreateInstance(type);
            Fill(built, element, component, names);
            return built;
        }

        private static Type TypeOf(XElement element)
        {
            Type type;
            // Elements are matched by local name alone against this assembly's exported types,
            // whereas XAML resolves each element through its xmlns namespace.
            if (!Types.TryGetValue(element.Name.LocalName, out type))
                throw new InvalidOperationException("The host stand-in has no element " + element.Name.LocalName);
            return type;
        }

        private static void Fill(object target, XElement element, object component, Dictionary<string, object> names)
        {
            Type type = target.GetType();
            foreach (XAttribute attribute in element.Attributes())
            {
                string name = attribute.Name.LocalName;
                // Attached properties such as Grid.Row are dropped here, though XAML sets them.
                if (attribute.IsNamespaceDeclaration || name.Contains('.'))
                    continue;
                if (name == "Name" && (attribute.Name.Namespace == Xaml || attribute.Name.Namespace == XNamespace.None))
                {
                    if (target is FrameworkElement)
                        ((FrameworkElement)target).Name = attribute.Value;
                    if (names != null)
                        names[attribute.Value] = target;
                    continue;
                }
                if (attribute.Name.Namespace != XNamespace.None)
                    continue;
                EventInfo handlerEvent = type.GetEvent(name);
                if (handlerEvent != null)
                {
                    MethodInfo method = component.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (method == null)
                        throw new InvalidOperationException(component.GetType().Name + " has no handler " + attribute.Value);
                    handlerEvent.AddEventHandler(target, Delegate.CreateDelegate(handlerEvent.EventHandlerType, component, method));
                    continue;
                }
                PropertyInfo property = type.GetProperty(name);
                if (property == null || !property.CanWrite)
                    continue;
                // Of a {Binding}, only the path is kept; other markup extensions, and values for
                // properties that a string cannot fill, are skipped, whereas XAML applies them and
                // converts values with type converters.
                if (attribute.Value.StartsWith("{Binding", StringComparison.Ordinal))
                    ((FrameworkElement)target).SetBinding(property, BindingPath(attribute.Value));
                else if (!attribute.Value.StartsWith("{", StringComparison.Ordinal) && property.PropertyType.IsAssignableFrom(typeof(string)))
                    property.SetValue(target, attribute.Value);
            }

            foreach (XElement child in element.Elements())
            {
                string name = child.Name.LocalName;
                if (name.Contains('.'))
                {
                    // A property element such as ListBox.ItemTemplate; layout-only ones have no property here.
                    PropertyInfo property = type.GetProperty(name.Substring(name.IndexOf('.') + 1));
                    if (property != null)
                    {
                        foreach (XElement value in child.Elements())
                            Set(target, property, Build(value, component, names));
                    }
                    continue;
                }
                ContentPropertyAttribute content = (ContentPropertyAttribute)Attribute.GetCustomAttribute(type, typeof(ContentPropertyAttribute));
                if (content == null)
                    throw new InvalidOperationException(type.Name + " holds no elements");
                object built = Build(child, component, names);
                Set(target, type.GetProperty(content.Name), built);
                if (built is FrameworkElement && target is FrameworkElement)
                    ((FrameworkElement)built).Parent = (FrameworkElement)target;
            }
        }

        private static void Set(object target, PropertyInfo property, object value)
        {
            IList list = property.GetValue(target) as IList;
            if (list != null)
                list.Add(value);
            else
                property.SetValue(target, value);
        }

        /// <summary>
        /// "{Binding Description}" or "{Binding Path=Description, Mode=TwoWay}" gives Description.
        /// </summary>
        private static string BindingPath(string markup)
        {
            foreach (string part in markup.Substring("{Binding".Length).TrimEnd('}').Split(','))
            {
                string setting = part.Trim();
                if (setting.StartsWith("Path=", StringComparison.Ordinal))
                    return setting.Substring("Path=".Length).Trim();
                if (!setting.Contains('='))
                    return setting;
            }
            return "";
        }
    }
}
