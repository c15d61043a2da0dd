// Stand-in for the Windows Phone runtime: System.Windows, with Application.LoadComponent building a
// view from its embedded XAML. It draws nothing.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Xml.Linq;

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs { }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception exceptionObject) { ExceptionObject = exceptionObject; }
        public Exception ExceptionObject { get; }
        public bool Handled { get; set; }
    }

    public static class MessageBox
    {
        /// <summary>
        /// Writes the text to the console and returns nothing, where the platform's MessageBox
        /// shows a dialog and returns the button pressed.
        /// </summary>
        public static void Show(string messageBoxText) => Console.WriteLine(messageBoxText);
    }

    public class UIElement
    {
        public Dispatcher Dispatcher { get; } = Dispatcher.Current;
    }

    public class FrameworkElement : UIElement
    {
        internal readonly OrderedDictionary<string, object> names = new OrderedDictionary<string, object>();
        // The view that this element was loaded into: its x:Name scope.
        internal FrameworkElement Scope;

        public event RoutedEventHandler Loaded;

        public object FindName(string name) => names.GetValueOrDefault(name);

        // The host's part: the view's named elements in the order of its XAML.
        public IEnumerable<KeyValuePair<string, object>> NamedElements => names;

        internal void OnLoaded() => Loaded?.Invoke(this, new RoutedEventArgs());
    }

    public class Application
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        public Application()
        {
            Current = this;
            Dispatcher.Current = new Dispatcher();
        }

        public static Application Current { get; private set; }
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;
        public SilverlightHost Host { get; } = new SilverlightHost();
        public UIElement RootVisual { get; set; }
        // The host sets PhoneLightThemeVisibility to Visible for the light theme.
        public Dictionary<object, object> Resources { get; } = new Dictionary<object, object> { ["PhoneLightThemeVisibility"] = Visibility.Collapsed };
        public IList ApplicationLifetimeObjects { get; } = new List<object>();

        internal void OnUnhandledException(ApplicationUnhandledExceptionEventArgs e) => UnhandledException?.Invoke(this, e);

        // resourceLocator is "/Assembly;component/View.xaml".
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string[] parts = resourceLocator.OriginalString.TrimStart('/').Split(";component/");
            Build(Xaml(Assembly.Load(parts[0]), parts[1]), component, component);
        }

        internal static XElement Xaml(Assembly assembly, string path)
        {
            using Stream stream = assembly.GetManifestResourceStream(path);
            return stream == null ? null : XElement.Load(stream);
        }

        private static object Build(XElement element, object target, object component)
        {
            object obj = target ?? Activator.CreateInstance(TypeOf(element.Name));
            if (obj is FrameworkElement fe && component is FrameworkElement scope)
                fe.Scope = scope;
            foreach (XAttribute a in element.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name != X + "Class"))
            {
                EventInfo ev = obj.GetType().GetEvent(a.Name.LocalName);
                PropertyInfo p = obj.GetType().GetProperty(a.Name.LocalName);
                if (a.Name == X + "Name")
                    ((FrameworkElement)component).names.Add(a.Value, obj);
                else if (ev != null)
                    ev.AddEventHandler(obj, Delegate.CreateDelegate(ev.EventHandlerType, component, a.Value));
                else
                    p.SetValue(obj, Parse(p.PropertyType, a.Value));
            }
            foreach (XElement child in element.Elements())
            {
                // A property element (Owner.Property) names its property; other children go to the content property.
                string[] name = child.Name.LocalName.Split('.');
                PropertyInfo p = obj.GetType().GetProperty(name.Length == 2 ? name[1] : obj.GetType().GetCustomAttribute<ContentPropertyAttribute>().Name);
                foreach (XElement item in name.Length == 2 ? child.Elements() : new[] { child })
                {
                    object value = Build(item, null, component);
                    if (p.GetValue(obj) is IList list)
                        list.Add(value);
                    else
                        p.SetValue(obj, value);
                }
            }
            return obj;
        }

        private static Type TypeOf(XName name)
        {
            string ns = name.NamespaceName;
            // Types are looked up only in this assembly, and the ;assembly= part of a
            // clr-namespace is dropped, where XAML loads the named assembly.
            string[] namespaces = ns.StartsWith("clr-namespace:") ? new[] { ns.Substring(14).Split(';')[0] } : new[] { "System.Windows.Controls", "System.Windows" };
            return namespaces.Select(n => typeof(Application).Assembly.GetType(n + "." + name.LocalName)).First(t => t != null);
        }

        private static object Parse(Type type, string text)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(Uri))
                return new Uri(text, UriKind.RelativeOrAbsolute);
            // Attribute text becomes only a Uri, an enum or an IConvertible value, so
            // Foreground="Red" fails and {Binding} in a string property stays literal, where XAML
            // applies type converters and markup extensions.
            return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }
}

namespace System.Windows.Markup
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) { Name = name; }
        public string Name { get; }
    }
}

namespace System.Windows.Threading
{
    using System.Collections.Concurrent;
    using System.Threading;

    public class Dispatcher
    {
        // The running Application's dispatcher; each new Application starts a new one.
        internal static Dispatcher Current;
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        public void BeginInvoke(Action a) => queue.Add(a);

        // The host's part: runs the queue in order on the calling thread, the UI thread, until done()
        // holds. Returns false when the queue stays empty for timeout milliseconds first. An exception
        // from an action raises Application.UnhandledException and, left unhandled, ends the app.
        public bool Run(Func<bool> done, int timeout = Timeout.Infinite)
        {
            while (!done())
            {
                if (!queue.TryTake(out Action action, timeout))
                    return false;
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    var args = new ApplicationUnhandledExceptionEventArgs(e);
                    Application.Current.OnUnhandledException(args);
                    if (!args.Handled)
                        throw;
                }
            }
            return true;
        }
    }
}
