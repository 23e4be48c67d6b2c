// Stand-in of the phone platform: Silverlight's Application, the phone's dark theme, and the XAML
// reader behind LoadComponent. It creates the elements and sets the members that the stand-in
// types have; layout, fonts, attached properties and bindings are skipped, as nothing is drawn.
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using System.Xml.Linq;

namespace System.Windows
{
    public class Application
    {
        public static Application Current { get; private set; }

        public ResourceDictionary Resources { get; } = new ResourceDictionary { Parent = Theme };

        public Application()
        {
            Current = this;
        }

        // The phone's dark theme with one fixed accent colour.
        internal static readonly ResourceDictionary Theme = new ResourceDictionary();

        static Application()
        {
            var colors = new[] { ("Accent", Color.FromArgb(255, 0x1B, 0xA1, 0xE2)),
                ("Foreground", Color.FromArgb(255, 255, 255, 255)), ("Background", Color.FromArgb(255, 0, 0, 0)) };
            foreach (var (name, color) in colors)
            {
                Theme["Phone" + name + "Color"] = color;
                Theme["Phone" + name + "Brush"] = new SolidColorBrush(color);
            }
        }

        /// <summary>
        /// Reads the embedded XAML named by "/Assembly;component/File.xaml" onto the component.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string[] parts = resourceLocator.OriginalString.TrimStart('/').Split(";component/");
            var root = (FrameworkElement)component;
            Xaml.Fill(root, Xaml.Read(Assembly.Load(parts[0]), parts[1]), root);
        }
    }

    internal static class Xaml
    {
        internal const string X = "http://schemas.microsoft.com/winfx/2006/xaml";
        const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        static readonly string[] ContentProperties = { "Children", "KeyFrames", "Buttons", "Content" };

        internal static XElement Read(Assembly assembly, string name)
        {
            using var stream = assembly.GetManifestResourceStream(name)
                ?? throw new InvalidOperationException("no XAML resource " + name + " in " + assembly.GetName().Name);
            return XElement.Load(stream);
        }

        static Type TypeOf(XName name)
        {
            string ns = name.NamespaceName;
            Type type = ns == Presentation
                ? typeof(Xaml).Assembly.GetTypes().FirstOrDefault(t => t.IsPublic && t.Name == name.LocalName
                    && t.Namespace.StartsWith("System.Windows"))
                : AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(
                    ns.Substring("clr-namespace:".Length).Split(';')[0] + "." + name.LocalName)).FirstOrDefault(t => t != null);
            return type ?? throw new InvalidOperationException("unknown XAML element " + name);
        }

        /// <summary>
        /// Sets the element's attributes, names and content on the object; events go to the root's
        /// methods, x:Name to the root's FindName.
        /// </summary>
        internal static void Fill(object target, XElement element, FrameworkElement root)
        {
            Type type = target.GetType();
            foreach (XAttribute attribute in element.Attributes())
            {
                string name = attribute.Name.LocalName, value = attribute.Value;
                if (attribute.IsNamespaceDeclaration || attribute.Name.Namespace == X || name.Contains('.')
                    || (value.StartsWith("{") && !value.StartsWith("{StaticResource ")))
                {
                    continue;
                }
                EventInfo e = type.GetEvent(name);
                PropertyInfo property = type.GetProperty(name);
                if (e != null)
                {
                    e.AddEventHandler(target, Delegate.CreateDelegate(e.EventHandlerType, root, value));
                }
                else if (property != null && property.CanWrite)
                {
                    property.SetValue(target, Convert(value, property.PropertyType, root));
                }
            }
            string xName = (string)element.Attribute(XName.Get("Name", X));
            if (xName != null)
            {
                root.Names[xName] = target;
            }
            // A template's content is never read here, so no item visuals are built from it,
            // unlike the phone, which builds them from the template for each item.
            if (target is DataTemplate)
            {
                return;
            }
            foreach (XElement child in element.Elements())
            {
                string name = child.Name.LocalName;
                if (!name.Contains('.'))
                {
                    // The content property is the first of Children, KeyFrames, Buttons and
                    // Content that the type has, where the phone's XAML reader takes the property
                    // named by the type's ContentProperty attribute.
                    Add(target, ContentProperties.Select(p => type.GetProperty(p)).First(p => p != null), child, root);
                }
                else if (type.GetProperty(name.Substring(name.IndexOf('.') + 1)) is PropertyInfo property)
                {
                    foreach (XElement item in child.Elements())
                    {
                        Add(target, property, item, root);
                    }
                }
            }
        }

        static void Add(object target, PropertyInfo property, XElement element, FrameworkElement root)
        {
            object item = Activator.CreateInstance(TypeOf(element.Name));
            Fill(item, element, root);
            object current = property.GetValue(target);
            if (current is ResourceDictionary resources)
            {
                resources[(string)element.Attribute(XName.Get("Key", X)) ?? (string)element.Attribute(XName.Get("Name", X))] = item;
            }
            else if (current is IList list)
            {
                list.Add(item);
            }
            else
            {
                property.SetValue(target, item);
            }
        }

        static object Convert(string value, Type type, FrameworkElement root)
        {
            if (value.StartsWith("{StaticResource "))
            {
                // Only the root's resources and their parents are searched, skipping the resources
                // of any element in between, which Silverlight searches first.
                return root.Resources[value.Substring(16).TrimEnd('}')];
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, value);
            }
            if (type == typeof(Uri))
            {
                return new Uri(value, UriKind.RelativeOrAbsolute);
            }
            // XAML's type converters are not applied here, so a string such as a colour for a
            // brush is not turned into one.
            return type == typeof(object) ? value
                : System.Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.InvariantCulture);
        }
    }
}
