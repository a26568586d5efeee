// Stand-in for the phone's Silverlight runtime, namespace System.Windows: Application,
// UIElement, FrameworkElement, MessageBox and Clipboard. Elements hold their state and raise
// their events; nothing lays out or draws. See README.md.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using PhoneStandIn;

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }

    public class RoutedEventArgs : EventArgs { }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception exceptionObject) { ExceptionObject = exceptionObject; }
        public Exception ExceptionObject { get; private set; }
        public bool Handled { get; set; }
    }

    public class Application
    {
        public Application() { Current = this; }

        public static Application Current { get; private set; }
        public UIElement RootVisual { get; set; }
        public Interop.SilverlightHost Host { get; } = new Interop.SilverlightHost();
        public Dictionary<object, object> Resources { get; } = new Dictionary<object, object>();
        public List<object> ApplicationLifetimeObjects { get; } = new List<object>();
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        /// <summary>Builds the component's elements from the XAML embedded at that uri.</summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.Load(component, resourceLocator);
        }

        internal bool Handle(Exception exception)
        {
            var args = new ApplicationUnhandledExceptionEventArgs(exception);
            UnhandledException?.Invoke(this, args);
            return args.Handled;
        }
    }

    public class UIElement
    {
        public Visibility Visibility { get; set; }
        public bool IsHitTestVisible { get; set; } = true;
        public Transform RenderTransform { get; set; }
        public Dispatcher Dispatcher { get { return Dispatcher.Current; } }

        public event EventHandler<MouseEventArgs> MouseEnter;
        public event EventHandler<MouseEventArgs> MouseLeave;
        public event EventHandler<MouseEventArgs> MouseMove;
        public event EventHandler<GestureEventArgs> Hold;
        public event EventHandler<ManipulationStartedEventArgs> ManipulationStarted;
        public event EventHandler<ManipulationCompletedEventArgs> ManipulationCompleted;
        public event RoutedEventHandler GotFocus;
        public event RoutedEventHandler LostFocus;
        public event EventHandler<KeyEventArgs> KeyDown;

        /// <summary>Canvas position, set by Canvas.SetLeft and SetTop.</summary>
        internal double CanvasLeft, CanvasTop;
    }

    public class FrameworkElement : UIElement
    {
        public string Name { get; set; }
        public double Height { get; set; } = double.NaN;
        /// <summary>Nothing lays out, so the rendered height is the height that was set.</summary>
        public double ActualHeight { get { return double.IsNaN(Height) ? 0 : Height; } }
        public object DataContext { get; set; }

        public event RoutedEventHandler Loaded;
        public event RoutedEventHandler Unloaded;
        public event EventHandler LayoutUpdated;

        internal FrameworkElement Parent { get; set; }
        /// <summary>The names that the XAML loaded into this element registered.</summary>
        internal Dictionary<string, object> NameScope;

        public object FindName(string name)
        {
            for (FrameworkElement e = this; e != null; e = e.Parent)
            {
                if (e.NameScope != null)
                    return e.NameScope.TryGetValue(name, out object found) ? found : null;
            }
            return null;
        }

        internal virtual IEnumerable<FrameworkElement> Kids { get { return Enumerable.Empty<FrameworkElement>(); } }

        /// <summary>This element and all below it, in XAML order.</summary>
        internal IEnumerable<FrameworkElement> Tree()
        {
            return new[] { this }.Concat(Kids.SelectMany(kid => kid.Tree()));
        }
    }

    public enum MessageBoxButton { OK }

    public enum MessageBoxResult { OK }

    /// <summary>Shows its text on the phone's screen (the shell prints it) and answers OK.</summary>
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, "", MessageBoxButton.OK);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Phone.Current.ShowMessage(caption, messageBoxText);
            return MessageBoxResult.OK;
        }
    }

    /// <summary>The clipboard starts empty, and nothing on this phone copies text into it.</summary>
    public static class Clipboard
    {
        public static bool ContainsText() { return false; }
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
