// Stand-in for the phone itself: starts the app, turns gestures, keys and passing time into the
// events the phone raises, runs the dispatcher and its layout pass, and shows what the screen
// shows. The shell (stubs/Shell) and the tests drive the app through it. See README.md.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml.Linq;
using Microsoft.Devices.Radio;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;

namespace PhoneStandIn
{
    public sealed class Phone
    {
        private readonly Dispatcher dispatcher = new Dispatcher();
        private readonly Action<string> output;
        private Control focused;

        private Phone(string storeFolder, Action<string> output)
        {
            StoreFolder = storeFolder;
            this.output = output ?? (text => { });
        }

        /// <summary>The phone the app runs on now.</summary>
        public static Phone Current { get; private set; }

        /// <summary>The app's isolated-storage folder ("isostore:").</summary>
        public string StoreFolder { get; private set; }
        public PhoneApplicationFrame Frame { get; private set; }
        public PhoneApplicationPage Page { get { return Frame?.Page; } }
        public bool Closed { get; private set; }
        public bool InForeground { get; private set; } = true;
        public List<string> Messages { get; } = new List<string>();
        public List<EmailComposeTask> MailDrafts { get; } = new List<EmailComposeTask>();
        public int MarketplaceOpened { get; private set; }

        /// <summary>Starts the app as the phone does: creates it, raises Launching and shows the
        /// page that the default task of the app's manifest (WMAppManifest.xml) names. What the phone shows besides the page (message boxes, the mail draft, the
        /// Marketplace) goes to output.</summary>
        public static Phone Launch(Func<Application> createApp, string storeFolder, Action<string> output = null)
        {
            var phone = new Phone(Path.GetFullPath(storeFolder), output);
            Current = phone;
            Dispatcher.Current = phone.dispatcher;
            FMRadio.Instance = new FMRadio();
            PhoneApplicationService.Current = null;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Directory.CreateDirectory(phone.StoreFolder);
            phone.Run(() =>
            {
                Application app = createApp();
                Events.Raise(PhoneApplicationService.Current, "Launching", new LaunchingEventArgs());
                phone.Frame.Service.Navigate(new Uri("/" + FirstPage(app.GetType().Assembly), UriKind.Relative));
            });
            return phone;
        }

        public FMRadio Radio { get { return FMRadio.Instance; } }

        private static string FirstPage(Assembly app)
        {
            XElement manifest = XamlLoader.Read(app, new Uri("/WMAppManifest.xml", UriKind.Relative));
            return (string)manifest.Descendants().Single(e => e.Name.LocalName == "DefaultTask").Attribute("NavigationPage");
        }

        /// <summary>The named element on the page shown now.</summary>
        public T Find<T>(string name) where T : class
        {
            return Page?.FindName(name) as T ?? throw new ArgumentException("No " + typeof(T).Name + " named " + name + " on this page");
        }

        /// <summary>Whether a finger can reach the element: it and all it sits in are visible and
        /// take touches, and the app is in the foreground.</summary>
        public bool CanTouch(string name)
        {
            for (FrameworkElement e = Find<FrameworkElement>(name); e != null; e = e.Parent)
            {
                if (e.Visibility != Visibility.Visible || !e.IsHitTestVisible) return false;
            }
            return InForeground && !Closed;
        }

        /// <summary>Finger down and up: MouseEnter, a Button's Click or a CheckBox's toggle, MouseLeave.</summary>
        public bool Tap(string name)
        {
            return Touch(name, e =>
            {
                Events.Raise(e, "MouseEnter", new MouseEventArgs());
                if (e is CheckBox box) box.IsChecked = box.IsChecked != true;
                if (e is ButtonBase) Events.Raise(e, "Click", new RoutedEventArgs());
                Events.Raise(e, "MouseLeave", new MouseEventArgs());
            });
        }

        public bool Press(string name) { return Touch(name, e => Events.Raise(e, "MouseEnter", new MouseEventArgs())); }

        public bool Release(string name) { return Touch(name, e => Events.Raise(e, "MouseLeave", new MouseEventArgs())); }

        public bool Hold(string name)
        {
            return Touch(name, e =>
            {
                Events.Raise(e, "MouseEnter", new MouseEventArgs());
                Events.Raise(e, "Hold", new GestureEventArgs());
                Events.Raise(e, "MouseLeave", new MouseEventArgs());
            });
        }

        /// <summary>A drag on the element: its ScrollViewer scrolls sideways by pixels, then a layout pass runs.</summary>
        public bool Swipe(string name, double pixels)
        {
            return Touch(name, e =>
            {
                Events.Raise(e, "ManipulationStarted", new ManipulationStartedEventArgs());
                Events.Raise(e, "MouseMove", new MouseEventArgs());
                FrameworkElement viewer = e;
                while (!(viewer is ScrollViewer)) viewer = viewer.Parent ?? throw new ArgumentException(name + " is in no ScrollViewer");
                var scroll = (ScrollViewer)viewer;
                scroll.ScrollToHorizontalOffset(scroll.HorizontalOffset + pixels);
                Settle();
                Events.Raise(e, "ManipulationCompleted", new ManipulationCompletedEventArgs());
                Events.Raise(e, "MouseLeave", new MouseEventArgs());
            });
        }

        /// <summary>Focuses the text box and sets its text, as typing on the keyboard does.</summary>
        public bool Type(string name, string text)
        {
            return Touch(name, e =>
            {
                var box = (TextBox)e;
                box.Focus();
                box.Text = text;
            });
        }

        public bool Key(string name, string key)
        {
            var pressed = (System.Windows.Input.Key)Enum.Parse(typeof(System.Windows.Input.Key), key);
            return Touch(name, e => Events.Raise(e, "KeyDown", new KeyEventArgs(pressed)));
        }

        /// <summary>Chooses item in the list picker, then the finger lifts (MouseLeave).</summary>
        public bool Pick(string name, string item)
        {
            return Touch(name, e =>
            {
                var picker = (ListPicker)e;
                picker.SelectedItem = picker.ItemsSource.Cast<object>().FirstOrDefault(i => Convert.ToString(i) == item)
                    ?? throw new ArgumentException(item + " is not in " + name);
                Events.Raise(e, "MouseLeave", new MouseEventArgs());
            });
        }

        /// <summary>The application bar button with that text.</summary>
        public bool Bar(string text)
        {
            Check();
            var button = Page.ApplicationBar?.Buttons.OfType<ApplicationBarIconButton>().FirstOrDefault(b => b.Text == text)
                ?? throw new ArgumentException("No application bar button " + text);
            if (!InForeground) return false;
            Run(() => Events.Raise(button, "Click", EventArgs.Empty));
            return true;
        }

        /// <summary>The hardware Back key: while the app is in the background it comes back
        /// (Activated) and no page sees the key; else the page may cancel it, then the frame goes
        /// back, or the app closes on the first page.</summary>
        public void Back()
        {
            Check();
            if (!InForeground)
            {
                Resume();
                return;
            }
            Run(() =>
            {
                var args = new CancelEventArgs();
                Events.Raise(Page, "BackKeyPress", args);
                if (args.Cancel) return;
                if (Frame.BackStack.Count > 0) Frame.Back();
                else Close();
            });
        }

        /// <summary>The Start key: the app leaves the foreground.</summary>
        public void Start()
        {
            Check();
            if (InForeground) Run(Deactivate);
        }

        /// <summary>Coming back to the app.</summary>
        public void Resume()
        {
            Check();
            if (InForeground) return;
            InForeground = true;
            Run(() => Events.Raise(PhoneApplicationService.Current, "Activated", new ActivatedEventArgs()));
        }

        /// <summary>The phone's own tuning window (the volume keys) retunes the receiver.</summary>
        public void Tune(double megahertz)
        {
            Check();
            Run(() => FMRadio.Instance.Frequency = megahertz);
        }

        /// <summary>Time passes: due timers tick (while the app is in the foreground), each followed
        /// by queued work and a layout pass.</summary>
        public void Wait(int milliseconds)
        {
            Check();
            TimeSpan end = dispatcher.Now + TimeSpan.FromMilliseconds(milliseconds);
            while (!Closed && InForeground)
            {
                DispatcherTimer timer = dispatcher.Timers.Where(t => t.Due <= end).OrderBy(t => t.Due).FirstOrDefault();
                if (timer == null) break;
                dispatcher.Now = timer.Due;
                timer.Due += timer.Interval > TimeSpan.Zero ? timer.Interval : TimeSpan.FromMilliseconds(1);
                Run(() => Events.Raise(timer, "Tick", EventArgs.Empty));
            }
            dispatcher.Now = end;
        }

        /// <summary>The app ends (Closing), as when the user leaves it for good.</summary>
        public void Quit()
        {
            if (!Closed) Run(Close);
        }

        /// <summary>The screen: the page's class, each visible named element in XAML order with its
        /// text, image path or check state, the application bar, then the receiver.</summary>
        public string Screen()
        {
            var screen = new StringBuilder();
            if (Closed) screen.AppendLine("(app closed)");
            else if (!InForeground) screen.AppendLine("(app in the background)");
            else if (Page != null)
            {
                screen.AppendLine(Page.GetType().Name);
                Describe(Page, screen);
                if (Page.ApplicationBar != null)
                    screen.AppendLine("  bar: " + string.Join(" | ", Page.ApplicationBar.Buttons.OfType<ApplicationBarIconButton>().Select(b => b.Text)));
            }
            screen.Append("radio: " + FMRadio.Instance.PowerMode + ", " + FMRadio.Instance.Frequency.ToString("0.0##", CultureInfo.InvariantCulture) + " MHz");
            return screen.ToString();
        }

        private static void Describe(FrameworkElement element, StringBuilder screen)
        {
            if (element.Visibility != Visibility.Visible) return;
            if (element.Name != null)
            {
                string detail =
                    element is TextBlock block ? "\"" + block.Text + "\"" :
                    element is TextBox box ? "[" + box.Text + "]" :
                    element is Image image ? (image.Source as BitmapImage)?.UriSource?.OriginalString :
                    element is CheckBox check ? (check.IsChecked == true ? "[x] " : "[ ] ") + check.Content :
                    element is ButtonBase button ? "(" + button.Content + ")" :
                    element is ListPicker picker ? picker.Header + ": " + picker.SelectedItem + " of " + string.Join(", ", picker.ItemsSource?.Cast<object>() ?? new object[0]) :
                    element is ScrollViewer scroll ? "offset " + scroll.HorizontalOffset.ToString("0.##", CultureInfo.InvariantCulture) : null;
                screen.AppendLine("  " + element.Name + (string.IsNullOrEmpty(detail) ? "" : ": " + detail.Replace("\r\n", "\n").Replace("\n", "\n      ")));
            }
            foreach (FrameworkElement kid in element.Kids) Describe(kid, screen);
        }

        private bool Touch(string name, Action<FrameworkElement> gesture)
        {
            Check();
            FrameworkElement element = Find<FrameworkElement>(name);
            if (!CanTouch(name)) return false;
            Run(() => gesture(element));
            return true;
        }

        private void Check()
        {
            if (Closed) throw new InvalidOperationException("The app is closed.");
        }

        /// <summary>Runs a piece of the phone's work, then the queued work and layout.</summary>
        private void Run(Action work)
        {
            Guard(work);
            Settle();
        }

        /// <summary>An exception out of the app goes to Application.UnhandledException; if that does
        /// not handle it, the app ends and the exception comes out of the phone.</summary>
        private void Guard(Action work)
        {
            try
            {
                work();
            }
            catch (Exception e)
            {
                if (Closed || Application.Current == null || Application.Current.Handle(e)) return;
                Closed = true;
                output("app crashed: " + e.Message);
                ExceptionDispatchInfo.Capture(e).Throw();
            }
        }

        /// <summary>Runs the dispatcher's queued work, then a layout pass: pending scroll offsets
        /// apply and LayoutUpdated is raised on the page's elements; again while work is queued.</summary>
        private void Settle()
        {
            for (int pass = 0; pass < 100 && !Closed; pass++)
            {
                while (dispatcher.Work.Count > 0 && !Closed) Guard(dispatcher.Work.Dequeue());
                if (Page == null || Closed) return;
                List<FrameworkElement> tree = Page.Tree().ToList();
                foreach (ScrollViewer scroll in tree.OfType<ScrollViewer>()) scroll.ApplyPendingOffsets();
                foreach (FrameworkElement element in tree) Guard(() => Events.Raise(element, "LayoutUpdated", EventArgs.Empty));
                if (dispatcher.Work.Count == 0) return;
            }
        }

        private void Deactivate()
        {
            InForeground = false;
            Events.Raise(PhoneApplicationService.Current, "Deactivated", new DeactivatedEventArgs());
        }

        private void Close()
        {
            Events.Raise(PhoneApplicationService.Current, "Closing", new ClosingEventArgs());
            Closed = true;
        }

        internal void Adopt(PhoneApplicationFrame frame)
        {
            if (Frame == null) Frame = frame;
        }

        internal void Focus(Control control)
        {
            if (focused == control) return;
            Control old = focused;
            focused = control;
            if (old != null) Events.Raise(old, "LostFocus", new RoutedEventArgs());
            if (control != null) Events.Raise(control, "GotFocus", new RoutedEventArgs());
        }

        internal static void RaiseInTree(FrameworkElement root, string name, EventArgs args)
        {
            foreach (FrameworkElement element in root.Tree()) Events.Raise(element, name, args);
        }

        internal void ShowMessage(string caption, string text)
        {
            Messages.Add(text);
            output("message box" + (string.IsNullOrEmpty(caption) ? "" : " \"" + caption + "\"") + ": " + text);
        }

        internal void ShowMail(EmailComposeTask draft)
        {
            MailDrafts.Add(draft);
            output("mail draft\n  To: " + draft.To + "\n  Subject: " + draft.Subject + "\n  Body:\n    " + (draft.Body ?? "").Replace("\r\n", "\n").Replace("\n", "\n    "));
        }

        /// <summary>The Marketplace page opens over the app, which then leaves the foreground.</summary>
        internal void OpenMarketplace()
        {
            MarketplaceOpened++;
            output("Marketplace: the app's details page opened");
            dispatcher.BeginInvoke(Deactivate);
        }
    }

    internal static class Events
    {
        /// <summary>Raises the event of that name on target, as the phone's runtime does.</summary>
        public static void Raise(object target, string name, EventArgs args)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (field == null) continue;
                try
                {
                    (field.GetValue(target) as Delegate)?.DynamicInvoke(target, args);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                return;
            }
            throw new MissingMemberException(target.GetType().Name, name);
        }
    }
}
