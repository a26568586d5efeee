// Stand-in for the phone's Silverlight input, navigation and threading: System.Windows.Input,
// System.Windows.Navigation and System.Windows.Threading. Navigation and dispatcher work run on
// the phone's one dispatcher, which the phone (PhoneStandIn.Phone) drains after each gesture and
// while time passes. See README.md.
using System;
using System.Collections.Generic;
using Microsoft.Phone.Controls;

namespace System.Windows.Input
{
    public class MouseEventArgs : RoutedEventArgs { }

    public class GestureEventArgs : RoutedEventArgs { }

    public class ManipulationStartedEventArgs : RoutedEventArgs { }

    public class ManipulationCompletedEventArgs : RoutedEventArgs { }

    public enum Key { Enter }

    public class KeyEventArgs : RoutedEventArgs
    {
        internal KeyEventArgs(Key key) { Key = key; }

        public Key Key { get; private set; }
    }

    public class InputScope
    {
        public List<InputScopeName> Names { get; } = new List<InputScopeName>();
    }

    public class InputScopeName
    {
        public InputScopeNameValue NameValue { get; set; }
    }

    public enum InputScopeNameValue { FullFilePath }
}

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
        internal NavigationEventArgs(Uri uri) { Uri = uri; }

        public Uri Uri { get; private set; }
    }

    public class NavigationFailedEventArgs : EventArgs
    {
        internal NavigationFailedEventArgs(Exception exception) { Exception = exception; }

        public Exception Exception { get; private set; }
        public bool Handled { get; set; }
    }

    /// <summary>The frame's navigation: asynchronous, as on the phone, it runs on the dispatcher
    /// after the calling handler returns.</summary>
    public sealed class NavigationService
    {
        private readonly PhoneApplicationFrame frame;

        internal NavigationService(PhoneApplicationFrame frame) { this.frame = frame; }

        public bool CanGoBack { get { return frame.BackStack.Count > 0; } }

        public bool Navigate(Uri source)
        {
            frame.Dispatcher.BeginInvoke(() => frame.Show(source));
            return true;
        }

        public void GoBack()
        {
            if (!CanGoBack) throw new InvalidOperationException("There is no page to go back to.");
            frame.Dispatcher.BeginInvoke(() => { if (CanGoBack) frame.Back(); });
        }
    }
}

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        /// <summary>The dispatcher of the app that runs now; each launch of the phone makes a new one.</summary>
        internal static Dispatcher Current;

        internal readonly Queue<Action> Work = new Queue<Action>();
        internal readonly List<DispatcherTimer> Timers = new List<DispatcherTimer>();
        internal TimeSpan Now;

        public void BeginInvoke(Action a) { Work.Enqueue(a); }
    }

    /// <summary>Ticks on its dispatcher each Interval while the phone's time passes.</summary>
    public class DispatcherTimer
    {
        private readonly Dispatcher dispatcher = Dispatcher.Current;
        internal TimeSpan Due;

        public TimeSpan Interval { get; set; }
        public event EventHandler Tick;

        public void Start()
        {
            Due = dispatcher.Now + Interval;
            if (!dispatcher.Timers.Contains(this)) dispatcher.Timers.Add(this);
        }

        public void Stop() { dispatcher.Timers.Remove(this); }
    }
}
