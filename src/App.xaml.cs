using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Windows.Navigation;
using System.Diagnostics;
using Microsoft.Devices.Radio;

using System.Xml.Schema;



using Microsoft.Phone.Tasks;




namespace Tube_Radio_FM
{
    public partial class App : Application
    {
        /// <summary>
        /// Read and written only through CheckLicense and IsTrial; each query of the license hits
        /// the platform, so results are cached in _isTrial.
        /// </summary>
        private static Microsoft.Phone.Marketplace.LicenseInformation _licenseInfo = new Microsoft.Phone.Marketplace.LicenseInformation();
        /// <summary>
        /// Starts as true, so the app counts as a trial until CheckLicense runs in Launching or
        /// Activated.
        /// </summary>
        private static Boolean _isTrial = true;


        /// <summary>
        /// Provides easy access to the root frame of the Phone Application.
        /// </summary>
        /// <returns>The root frame of the Phone Application.</returns>
        public PhoneApplicationFrame RootFrame { get; private set; }

        public string InputStation { get; set;   }
        public string SelectedStation { get; set; }
        public bool ManualManipulation { get; set; }

        public string StationButtonsPos { get; set; }

        public string StartupScreendisplay { get; set; }

        public bool startup { get; set; }
        
        public bool imageOnOffLicht { get; set; }

        public bool gotoMarket { get; set; }

        public bool radioOn { get; set; }

        public bool saveNewStationbutton { get; set; }



        /// <summary>
        /// Returns the result of the last CheckLicense call, not a live query.
        /// </summary>
        public Boolean IsTrial
        {
            get { return _isTrial; }
        }

        /**
         * Handles the license check.
         */
        private void CheckLicense()
        {
            // Called on every launch and activation, so a purchase made while the app was in the
            // background is seen on return.
            _isTrial = _licenseInfo.IsTrial();
        }


        MarketplaceDetailTask _marketPlaceDetailTask = new MarketplaceDetailTask();



        /// <summary>
        /// Constructor for the Application object.
        /// </summary>
        public App()
        {
            // The base Application constructor has already run, so Application.Current is this
            // instance; the defaults below are in place before any page is created.
            App app = Application.Current as App;
            // "<empty>" is a marker for "nothing entered yet"; inputstationbutton compares against
            // this exact string.
            app.InputStation = "<empty>";
            app.StationButtonsPos = "<empty>";
            app.SelectedStation = "0";
            app.ManualManipulation = false;
            app.startup = true;
            app.StartupScreendisplay = "<empty>";
            app.imageOnOffLicht = false;
            app.gotoMarket = false;
            // Defaults to true, so the tuner is powered on at first launch.
            app.radioOn = true;
            app.saveNewStationbutton = false;


            // Global handler for uncaught exceptions. 
            UnhandledException += Application_UnhandledException;

            // Standard Silverlight initialization
            InitializeComponent();

            // Phone-specific initialization
            InitializePhoneApplication();

            // Show graphics profiling information while debugging.
            if (Debugger.IsAttached)
            {
                // Keep the frame rate counters hidden.
                Application.Current.Host.Settings.EnableFrameRateCounter = false;

                // Prevent the screen from turning off while under the debugger by disabling
                // the application's idle detection.
                // Caution:- Use this under debug mode only. Application that disables user idle detection will continue to run
                // and consume battery power when the user is not using the phone.
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }
        }


        // Code to execute when the application is launching (eg, from Start)
        // This code will not execute when the application is reactivated
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
            App app = Application.Current as App;
            // FMRadio.Instance is the single tuner shared by the whole app; setting PowerMode
            // affects every page.
            FMRadio radio = FMRadio.Instance;
            if (app.radioOn == true) 
            {  
                radio.PowerMode = RadioPowerMode.On;
            }
            else
            {
                radio.PowerMode = RadioPowerMode.Off;
            }


            CheckLicense();
        }



        // Code to execute when the application is activated (brought to foreground)
        // This code will not execute when the application is first launched
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
            
            App app = Application.Current as App;
            FMRadio radio = FMRadio.Instance;
            
            // Deactivated always powers the tuner off, so the saved radioOn choice has to be
            // applied again here.
            if(app.radioOn == true)
            {
                   radio.PowerMode = RadioPowerMode.On;            
            }
            else
            {
                radio.PowerMode = RadioPowerMode.Off;
            }
            
          
            
            
            // Rechecked after the tuner is set so IsTrial is current for pages shown after
            // reactivation.
            CheckLicense();
        }

        // Code to execute when the application is deactivated (sent to background)
        // This code will not execute when the application is closing
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
            App app = Application.Current as App;
            FMRadio radio = FMRadio.Instance;
             // The tuner goes off whenever the app leaves the foreground, whatever radioOn
             // says; radioOn itself is left untouched so Activated can restore it.
             radio.PowerMode = RadioPowerMode.Off;
            // The purchase prompt is shown only to trial users and is skipped while gotoMarket is
            // set.
            if (((Application.Current as App).IsTrial) && !app.gotoMarket)
            {
                string message = "If you like the app, please visit the Marketplace to buy the full version. This would help us with the further development of Tube Radio FM.";

                MessageBox.Show(message, "Tube Radio FM - demo version", MessageBoxButton.OK);
            }
        }

        // Code to execute when the application is closing (eg, user hit Back)
        // This code will not execute when the application is deactivated
        private void Application_Closing(object sender, ClosingEventArgs e)
        {

            App app = Application.Current as App;
            FMRadio radio = FMRadio.Instance;
            // Same shutdown as Deactivated: tuner off first, then the trial prompt.
            radio.PowerMode = RadioPowerMode.Off;
            if (((Application.Current as App).IsTrial) && !app.gotoMarket)
            {
                string message = "If you like the app, please visit the Marketplace to buy the full version. This would help us with the further development of Tube Radio FM.";

                MessageBox.Show(message, "Tube Radio FM - demo version", MessageBoxButton.OK);
            }
        }

        // Code to execute if a navigation fails
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                // A navigation has failed; break into the debugger
                Debugger.Break();
            }
        }

        // Code to execute on Unhandled Exceptions
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                // An unhandled exception has occurred; break into the debugger
                Debugger.Break();
            }
        }

        #region Phone application initialization

        // Avoid double-initialization
        private bool phoneApplicationInitialized = false;

        // Do not add any additional code to this method
        private void InitializePhoneApplication()
        {
            // Guards against wiring the Navigated and NavigationFailed handlers twice.
            if (phoneApplicationInitialized)
                return;

            // Create the frame but don't set it as RootVisual yet; this allows the splash
            // screen to remain active until the application is ready to render.
            RootFrame = new TransitionFrame();
            // RootVisual is assigned on the first navigation, and the handler then unhooks itself
            // so it runs only once.
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            // Handle navigation failures
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            // Ensure we don't initialize again
            phoneApplicationInitialized = true;
        }

        // Do not add any additional code to this method
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // Set the root visual to allow the application to render
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // Remove this handler since it is no longer needed
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        #endregion
       
    }
}
