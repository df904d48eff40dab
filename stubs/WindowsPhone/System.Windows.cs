// Stand-in for the Windows Phone platform (System.Windows), written from the app's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Microsoft.Phone.Controls;

namespace System.Windows
{
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs
    {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
    }

    public class Settings
    {
        /// <summary>
        /// Setting this has no effect in this stub; the platform shows a frame-rate counter.
        /// </summary>
        public bool EnableFrameRateCounter { get; set; }
    }

    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }

    public class Application
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        public static Application Current { get; private set; }
        public Dictionary<object, object> Resources { get; } = new Dictionary<object, object>();
        public List<object> ApplicationLifetimeObjects { get; } = new List<object>();
        public SilverlightHost Host { get; } = new SilverlightHost();
        public object RootVisual { get; set; }
        /// <summary>
        /// This stub never raises it, while the platform raises it for an exception the app does
        /// not handle.
        /// </summary>
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public Application()
        {
            Current = this;
        }

        /// <summary>
        /// Reads a view embedded in an assembly; null when there is none of that name.
        /// </summary>
        internal static XElement View(Assembly assembly, string name)
        {
            var lStream = assembly.GetManifestResourceStream(name);
            return lStream == null ? null : XElement.Load(lStream);
        }

        /// <summary>
        /// Builds the view "/Assembly;component/Name.xaml" onto the component.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string[] lParts = resourceLocator.OriginalString.TrimStart('/').Split(";component/");
            Build(component, View(Assembly.Load(lParts[0]), lParts[1]), component);
        }

        private static object Create(XElement element, object component)
        {
            string lNamespace = element.Name.NamespaceName.StartsWith("clr-namespace:")
                ? element.Name.NamespaceName.Substring("clr-namespace:".Length).Split(';')[0] : "System.Windows.Controls";
            Type lType = AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(lNamespace + "." + element.Name.LocalName)).First(t => t != null);
            object lObject = Activator.CreateInstance(lType);
            Build(lObject, element, component);
            return lObject;
        }

        private static void Build(object target, XElement element, object component)
        {
            foreach (XAttribute lAttribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                EventInfo lEvent = target.GetType().GetEvent(lAttribute.Name.LocalName);
                if (lAttribute.Name == X + "Name" && component is PhoneApplicationPage lPage)
                {
                    lPage.Names[lAttribute.Value] = target;
                }
                else if (lEvent != null)
                {
                    MethodInfo lHandler = component.GetType().GetMethod(lAttribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    lEvent.AddEventHandler(target, Delegate.CreateDelegate(lEvent.EventHandlerType, component, lHandler));
                }
                else if (lAttribute.Name.Namespace == XNamespace.None)
                {
                    // An attribute that names no property of the target throws
                    // NullReferenceException here, where the platform's XAML parser throws
                    // XamlParseException.
                    target.GetType().GetProperty(lAttribute.Name.LocalName).SetValue(target, Value(lAttribute.Value));
                }
            }
            foreach (XElement lChild in element.Elements())
            {
                string[] lProperty = lChild.Name.LocalName.Split('.');
                if (lProperty.Length == 2)
                {
                    object lCollection = target.GetType().GetProperty(lProperty[1]).GetValue(target);
                    foreach (XElement lItem in lChild.Elements())
                    {
                        string lKey = (string)lItem.Attribute(X + "Key");
                        if (lKey != null)
                            ((IDictionary)lCollection)[lKey] = Create(lItem, component);
                        else
                            ((IList)lCollection).Add(Create(lItem, component));
                    }
                }
                else if (target.GetType().GetProperty("Children")?.GetValue(target) is IList lChildren)
                {
                    lChildren.Add(Create(lChild, component));
                }
                else
                {
                    target.GetType().GetProperty("Content").SetValue(target, Create(lChild, component));
                }
            }
        }

        /// <summary>
        /// A string, or "{Binding Path, Source={StaticResource key}}" read once, now.
        /// </summary>
        private static object Value(string text)
        {
            // Only this exact binding form is read; any other text, such as a binding with Path=
            // or a Mode, is set as the literal string, where the platform parses it as markup.
            Match lBinding = Regex.Match(text, @"^\{Binding (\w+), Source=\{StaticResource (\w+)\}\}$");
            if (!lBinding.Success)
                return text;
            object lSource = Current.Resources[lBinding.Groups[2].Value];
            return lSource.GetType().GetProperty(lBinding.Groups[1].Value).GetValue(lSource);
        }
    }
}

namespace System.ComponentModel
{
    public static class DesignerProperties
    {
        /// <summary>
        /// There is no designer here.
        /// </summary>
        public static bool IsInDesignTool
        {
            get { return false; }
        }
    }
}
