// Stand-in for the phone's XAML reader (behind Application.LoadComponent): creates the elements
// of an embedded .xaml, sets the attributes the stand-in types hold, places children and property
// elements, registers x:Name and hooks each event attribute to its handler on the page or App.
// An unknown element, a missing handler or an attribute it can't place fails the load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using Microsoft.Phone.Shell;

namespace PhoneStandIn
{
    internal sealed class XamlLoader
    {
        private const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        /// <summary>Attributes that only lay out or paint: nothing draws, so they are dropped.</summary>
        private static readonly string[] LayoutOnly =
        {
            "Margin", "Width", "Height", "HorizontalAlignment", "VerticalAlignment", "Stretch", "TextWrapping",
            "Background", "Style", "SupportedOrientations", "Orientation", "HorizontalScrollBarVisibility",
            "VerticalScrollBarVisibility", "IconUri", "IsVisible", "IsMenuEnabled",
        };

        private readonly object component;
        private readonly Uri uri;
        private readonly Dictionary<string, object> names = new Dictionary<string, object>();

        private XamlLoader(object component, Uri uri)
        {
            this.component = component;
            this.uri = uri;
        }

        public static void Load(object component, Uri uri)
        {
            XElement root = Read(component.GetType().Assembly, uri);
            var loader = new XamlLoader(component, uri);
            Type rootType = loader.Resolve(root.Name);
            if (!rootType.IsInstanceOfType(component))
                throw new InvalidOperationException(uri + ": " + component.GetType().Name + " is no " + rootType.Name);
            loader.Fill(component, root);
            if (component is FrameworkElement element) element.NameScope = loader.names;
        }

        /// <summary>The page class named by x:Class of the XAML at uri (a query is ignored).</summary>
        public static Type PageType(Assembly assembly, Uri uri)
        {
            return assembly.GetType((string)Read(assembly, uri).Attribute(X + "Class"), true);
        }

        /// <summary>The root element of the XML that the assembly embeds at uri.</summary>
        internal static XElement Read(Assembly assembly, Uri uri)
        {
            string path = uri.OriginalString.Split('?')[0];
            int component = path.IndexOf(";component/", StringComparison.Ordinal);
            // The path left after ";component/" is read as a manifest resource name in this stub,
            // whereas Silverlight looks the XAML up in the assembly's compiled .g.resources.
            if (component >= 0) path = path.Substring(component + ";component/".Length);
            using (var stream = assembly.GetManifestResourceStream(path.TrimStart('/')))
            {
                if (stream == null) throw new InvalidOperationException("Nothing is embedded at " + uri);
                return XDocument.Load(stream).Root;
            }
        }

        private Type Resolve(XName name)
        {
            string ns = name.NamespaceName;
            string[] clrNamespaces = ns == Presentation
                ? new[] { "System.Windows.Controls", "System.Windows.Shapes", "System.Windows" }
                : ns.StartsWith("clr-namespace:") ? new[] { ns.Substring("clr-namespace:".Length).Split(';')[0] } : new string[0];
            foreach (string clr in clrNamespaces)
            {
                // Types are looked up only in this assembly, and the ";assembly=" part of a
                // clr-namespace is dropped, whereas Silverlight's XAML reader loads the named
                // assembly to find the type.
                Type type = typeof(XamlLoader).Assembly.GetType(clr + "." + name.LocalName);
                if (type != null) return type;
            }
            throw new InvalidOperationException(uri + ": unknown element " + name.LocalName + " (" + ns + ")");
        }

        private object Create(XElement element)
        {
            object created = Activator.CreateInstance(Resolve(element.Name));
            Fill(created, element);
            return created;
        }

        private void Fill(object target, XElement element)
        {
            foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
                Set(target, element, attribute);
            foreach (XElement child in element.Elements())
            {
                string local = child.Name.LocalName;
                if (local.Contains('.'))
                    SetPropertyElement(target, local.Substring(local.IndexOf('.') + 1), child.Elements().Select(Create));
                else
                    AddContent(target, Create(child));
            }
        }

        private void Set(object target, XElement element, XAttribute attribute)
        {
            string name = attribute.Name.LocalName;
            if (attribute.Name.Namespace == X)
            {
                if (name == "Name")
                {
                    if (names.ContainsKey(attribute.Value)) throw new InvalidOperationException(uri + ": the name " + attribute.Value + " is used twice");
                    names[attribute.Value] = target;
                    if (target is FrameworkElement named) named.Name = attribute.Value;
                }
                return;
            }
            EventInfo evt = target.GetType().GetEvent(name);
            if (evt != null)
            {
                MethodInfo handler = component.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (handler == null)
                    throw new InvalidOperationException(uri + ": " + component.GetType().Name + " has no handler " + attribute.Value + " for " + element.Name.LocalName + "." + name);
                evt.AddEventHandler(target, Delegate.CreateDelegate(evt.EventHandlerType, component, handler));
                return;
            }
            // Attached properties such as Grid.Row or Canvas.Left are dropped here, so this load
            // never sets UIElement's CanvasLeft and CanvasTop, whereas Silverlight applies
            // attached properties written in XAML.
            PropertyInfo property = name.Contains('.') ? null : target.GetType().GetProperty(name);
            if (property != null && property.CanWrite)
                property.SetValue(target, Convert(attribute.Value, property.PropertyType));
            else if (!LayoutOnly.Contains(name) && !name.StartsWith("Grid.") && !name.StartsWith("Canvas."))
                throw new InvalidOperationException(uri + ": the stand-in can't place " + name + " on " + element.Name.LocalName);
        }

        private static object Convert(string value, Type type)
        {
            // This stub can read attribute text only as string, object, double, bool, an enum or
            // ImageSource and throws for anything else, whereas Silverlight's XAML reader also
            // converts other types such as int, Brush or Uri through their type converters.
            if (type == typeof(string) || type == typeof(object)) return value;
            if (type == typeof(double)) return double.Parse(value, CultureInfo.InvariantCulture);
            if (type == typeof(bool) || type == typeof(bool?)) return bool.Parse(value);
            if (type.IsEnum) return Enum.Parse(type, value);
            if (type == typeof(ImageSource)) return new BitmapImage(new Uri(value, UriKind.Relative));
            throw new InvalidOperationException("The stand-in can't read \"" + value + "\" as " + type.Name);
        }

        private void SetPropertyElement(object target, string name, IEnumerable<object> values)
        {
            PropertyInfo property = target.GetType().GetProperty(name);
            if (property == null)
                throw new InvalidOperationException(uri + ": " + target.GetType().Name + " has no property " + name);
            foreach (object value in values)
            {
                if (property.CanWrite) property.SetValue(target, value);
                else ((IList)property.GetValue(target)).Add(value);
            }
        }

        private void AddContent(object parent, object child)
        {
            if (parent is Panel panel) panel.Children.Add((UIElement)child);
            else if (parent is ContentControl control && control.Content == null) control.Content = child;
            else if (parent is ApplicationBar bar) bar.Buttons.Add(child);
            else throw new InvalidOperationException(uri + ": " + parent.GetType().Name + " can't hold " + child.GetType().Name);
            if (parent is FrameworkElement owner && child is FrameworkElement element) element.Parent = owner;
        }
    }
}
