// Stand-in for the phone's own libraries: Microsoft.Phone.Controls (pages, the frame, the
// toolkit's TransitionFrame and ListPicker), Microsoft.Phone.Shell (lifecycle, application bar),
// Microsoft.Phone.Tasks (Marketplace, mail), Microsoft.Phone.Marketplace (licence),
// Microsoft.Phone.Info (device figures) and Microsoft.Devices.Radio (the FM chip). Plain: each
// holds state and raises events, and what the phone would show is reported through
// PhoneStandIn.Phone. See README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using PhoneStandIn;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : ContentControl
    {
        public NavigationService NavigationService { get; internal set; }
        public Shell.ApplicationBar ApplicationBar { get; set; }
        public event EventHandler<CancelEventArgs> BackKeyPress;

        internal Uri Source;

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e) { }
    }

    /// <summary>The app's frame: finds the page class from the x:Class of the XAML at a uri, keeps
    /// the back stack and shows the same page instance again on GoBack.</summary>
    public class PhoneApplicationFrame : ContentControl
    {
        internal readonly Stack<PhoneApplicationPage> BackStack = new Stack<PhoneApplicationPage>();
        internal readonly NavigationService Service;

        public PhoneApplicationFrame()
        {
            Service = new NavigationService(this);
            PhoneStandIn.Phone.Current.Adopt(this);
        }

        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        internal PhoneApplicationPage Page { get { return Content as PhoneApplicationPage; } }

        internal void Show(Uri uri)
        {
            PhoneApplicationPage page;
            try
            {
                page = (PhoneApplicationPage)Activator.CreateInstance(XamlLoader.PageType(Application.Current.GetType().Assembly, uri));
            }
            catch (Exception e)
            {
                Exception cause = e is System.Reflection.TargetInvocationException ? e.InnerException : e;
                var args = new NavigationFailedEventArgs(cause);
                NavigationFailed?.Invoke(this, args);
                if (args.Handled) return;
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(cause).Throw();
                return;
            }
            page.Source = uri;
            if (Page != null) BackStack.Push(Page);
            Arrive(page);
        }

        internal void Back() { Arrive(BackStack.Pop()); }

        private void Arrive(PhoneApplicationPage page)
        {
            PhoneApplicationPage old = Page;
            PhoneStandIn.Phone.Current.Focus(null);
            if (old != null) PhoneStandIn.Phone.RaiseInTree(old, "Unloaded", new RoutedEventArgs());
            Content = page;
            page.Parent = this;
            page.NavigationService = Service;
            var args = new NavigationEventArgs(page.Source);
            page.OnNavigatedTo(args);
            Navigated?.Invoke(this, args);
            PhoneStandIn.Phone.RaiseInTree(page, "Loaded", new RoutedEventArgs());
        }
    }

    public class TransitionFrame : PhoneApplicationFrame { }

    /// <summary>The toolkit's list picker: the shell's pick chooses one of ItemsSource.</summary>
    public class ListPicker : Control
    {
        public object Header { get; set; }
        public IEnumerable ItemsSource { get; set; }
        public object SelectedItem { get; set; }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Enabled, Disabled }

    public class LaunchingEventArgs : EventArgs { }

    public class ActivatedEventArgs : EventArgs { }

    public class DeactivatedEventArgs : EventArgs { }

    public class ClosingEventArgs : EventArgs { }

    /// <summary>Created from App.xaml; the phone raises its lifecycle events.</summary>
    public class PhoneApplicationService
    {
        public PhoneApplicationService() { Current = this; }

        public static PhoneApplicationService Current { get; internal set; }
        public IdleDetectionMode UserIdleDetectionMode { get; set; }

        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public event EventHandler<ClosingEventArgs> Closing;
    }

    public class ApplicationBarStateChangedEventArgs : EventArgs { }

    public class ApplicationBar
    {
        public List<object> Buttons { get; } = new List<object>();
        public List<object> MenuItems { get; } = new List<object>();
        public event EventHandler<ApplicationBarStateChangedEventArgs> StateChanged;
    }

    public class ApplicationBarIconButton
    {
        public string Text { get; set; }
        public event EventHandler Click;
    }
}

namespace Microsoft.Phone.Tasks
{
    /// <summary>Opens the app's page in the Marketplace; the app then leaves the foreground.</summary>
    public class MarketplaceDetailTask
    {
        public void Show() { PhoneStandIn.Phone.Current.OpenMarketplace(); }
    }

    /// <summary>Opens a draft in the mail app; nothing is sent.</summary>
    public class EmailComposeTask
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }

        public void Show() { PhoneStandIn.Phone.Current.ShowMail(this); }
    }
}

namespace Microsoft.Phone.Marketplace
{
    /// <summary>The store's licence: unpaid (a trial). Nothing in the app or the shell can change
    /// that; only a test's own call to SetFullVersionForTest can.</summary>
    public sealed class LicenseInformation
    {
        private static bool isTrial = true;

        public bool IsTrial() { return isTrial; }

        public static void SetFullVersionForTest(bool fullVersion) { isTrial = !fullVersion; }
    }
}

namespace Microsoft.Phone.Info
{
    public enum PowerSource { Battery, External }

    /// <summary>This machine's real figures where it has them; plain fixed ones for what a phone
    /// alone has. The hardware keyboard is stowed and never slides out here.</summary>
    public static class DeviceStatus
    {
        public static event EventHandler KeyboardDeployedChanged;

        public static bool IsKeyboardDeployed { get { return false; } }
        public static bool IsKeyboardPresent { get { return false; } }
        public static long ApplicationCurrentMemoryUsage { get { return Environment.WorkingSet; } }
        public static long ApplicationPeakMemoryUsage { get { return Process.GetCurrentProcess().PeakWorkingSet64; } }
        public static string DeviceFirmwareVersion { get { return "stand-in"; } }
        public static string DeviceHardwareVersion { get { return "stand-in"; } }
        public static string DeviceManufacturer { get { return "stand-in"; } }
        public static string DeviceName { get { return Environment.MachineName; } }
        public static long DeviceTotalMemory { get { return GC.GetGCMemoryInfo().TotalAvailableMemoryBytes; } }
        public static PowerSource PowerSource { get { return PowerSource.External; } }
    }
}

namespace Microsoft.Devices.Radio
{
    public enum RadioPowerMode { Off, On }

    public enum RadioRegion { Europe, UnitedStates, Japan }

    /// <summary>The FM chip: holds its power mode, frequency (MHz) and region. Only the app and the
    /// phone's own tuning window (the shell's tune) change it.</summary>
    public sealed class FMRadio
    {
        public static FMRadio Instance { get; internal set; } = new FMRadio();

        public RadioPowerMode PowerMode { get; set; }
        public double Frequency { get; set; }
        public RadioRegion CurrentRegion { get; set; }
    }
}
