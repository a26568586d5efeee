using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Phone.Info;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;
using System.Windows.Threading;

namespace Tube_Radio_FM
{
    public partial class support : PhoneApplicationPage
    {
        public support()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Heights in pixels. With the on-screen keyboard up and text on the clipboard, the viewer
        /// gets 300 - (153 + 102) = 45; with no clipboard text it gets 147.
        /// </summary>
        double KeyboardHeight = 153, KeyboardClipboardHeight = 102, RootHeight = 300;
        bool IsInputFocused;
        double InputHeight;

        void DeviceStatus_KeyboardDeployedChanged(object sender, EventArgs e)
        {
            // While the message box is unfocused, LostFocus has already restored the full height,
            // so keyboard changes are ignored.
            if (IsInputFocused)
            {
                UpdateKeyboard();
            }
        }

        void inputText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Deferred so that ActualHeight already reflects the new text. Scrolling only by the
            // growth keeps the caret in view; shrinking never scrolls back.
            Dispatcher.BeginInvoke(() =>
            {
                double newheight = MessageText.ActualHeight;

                if (newheight > InputHeight)
                {
                    InputScrollViewer.ScrollToVerticalOffset(InputScrollViewer.VerticalOffset + newheight - InputHeight);
                }

                InputHeight = newheight;
            });
        }

        /// <summary>
        /// With the hardware keyboard stowed, the on-screen keyboard covers the page, so the viewer
        /// shrinks by its height plus the clipboard strip.
        /// </summary>
        void UpdateKeyboard()
        {
            ((App)Application.Current).RootFrame.RenderTransform = new CompositeTransform(); // HACK - reset transition

            if (!DeviceStatus.IsKeyboardDeployed)
            {
                InputScrollViewer.Height = RootHeight - (KeyboardHeight + GetClipboardHeight());
            }
            else
            {
                InputScrollViewer.Height = RootHeight;
            }

        }

        double GetClipboardHeight()
        {
            // The clipboard strip above the keyboard only takes space when the clipboard holds
            // text.
            return Clipboard.ContainsText() ? KeyboardClipboardHeight : 0;
        }

        private void MessageText_GotFocus(object sender, RoutedEventArgs e)
        {
            // Set before UpdateKeyboard so that later keyboard changes are tracked while editing.
            IsInputFocused = true;
            ((App)Application.Current).RootFrame.RenderTransform = new CompositeTransform(); // HACK - reset transition
            UpdateKeyboard();
            // scroll to bottom of text box
            Dispatcher.BeginInvoke(() =>
                {
                    // Deferred until after the height change above has been laid out, so the
                    // offset applies to the shrunken viewer.
                    InputScrollViewer.ScrollToVerticalOffset(InputScrollViewer.VerticalOffset + 338 + GetClipboardHeight());
                });
        }

        private void MessageText_LostFocus(object sender, RoutedEventArgs e)
        {
            IsInputFocused = false;
            InputScrollViewer.Height = RootHeight;
        }

        private void ApplicationBarIconBack_Click(object sender, EventArgs e)
        {
            if (this.NavigationService.CanGoBack)
            {
                this.NavigationService.GoBack();
            }
        }

        private void textBoxBody_KeyDown(object sender, KeyEventArgs e)
        {
            
        }

        /// <summary>
        /// The body is the user's text, six blank lines, a "******" line, one "Name: value" line
        /// per device field, and a closing "******".
        /// </summary>
        private void sendSupportRequest()
        {
            // Instantiate the email compose task.
            EmailComposeTask emailComposeTask = new EmailComposeTask();

            // Fill in all info known at this time about the task.
            String sBody = ""; //create a new string to place the email text in

            // Gets the current operating system version of the device.
            System.OperatingSystem os = Environment.OSVersion;

            // Gets the currently used memory amount by the application.
            long appCurrentMemoryUsage = DeviceStatus.ApplicationCurrentMemoryUsage;

            // Gets the peak memory usage by the application.
            long appPeakMemoryUsage = DeviceStatus.ApplicationPeakMemoryUsage;

            // Gets the version of the device firmware.
            string deviceFirmwareVersion = DeviceStatus.DeviceFirmwareVersion;

            // Gets the device's hardware version.
            string deviceHardwareVersion = DeviceStatus.DeviceHardwareVersion;

            // Gets the device manufacturer.
            string deviceManufacturer = DeviceStatus.DeviceManufacturer;

            // Gets the device name.
            string deviceName = DeviceStatus.DeviceName;

            // Gets the total amount of memory on the device.
            long deviceTotalMemory = DeviceStatus.DeviceTotalMemory;

            // Gets a value that indicates whether an external keyboard is currently deployed on the phone.
            bool isKeyboardDeployed = DeviceStatus.IsKeyboardDeployed;

            // Gets a value that indicates whether a phone that supports an external keyboard is currently using an external keyboard.
            bool isKeyboardPresent = DeviceStatus.IsKeyboardPresent;

            // Gets a value that indicates whether the power source for the phone is the battery or the power cord
            PowerSource powerSourceStatus = DeviceStatus.PowerSource;

            emailComposeTask.To = "support@radioapp.example";
            emailComposeTask.Subject = "Tube Radio FM support request";

            sBody = MessageText.Text;

            sBody += "\r\n";
            sBody += "\r\n";
            sBody += "\r\n";
            sBody += "\r\n";
            sBody += "\r\n";
            sBody += "\r\n";

            sBody += "******";

            sBody += "\r\n";
            // Local time, formatted with the phone's current culture.
            sBody += "DateTime: " + System.DateTime.Now;

            sBody += "\r\n";
            sBody += "OSVersion: " + os.Version;

            sBody += "\r\n";
            sBody += "AppCurrMemUsage: " + appCurrentMemoryUsage;

            sBody += "\r\n";
            sBody += "DeviceFWVersion: " + deviceFirmwareVersion;

            sBody += "\r\n";
            sBody += "DeviceHWVersion: " + deviceHardwareVersion;

            sBody += "\r\n";
            sBody += "DeviceManufacturer: " + deviceManufacturer;

            sBody += "\r\n";
            sBody += "DeviceName: " + deviceName;

            sBody += "\r\n";
            sBody += "DeviceTotalMemory: " + deviceTotalMemory;

            sBody += "\r\n";
            sBody += "IsKeyboardPresent: " + isKeyboardPresent;

            //add a line at the end below all the other text
            sBody += "\r\n";
            sBody += "******";

            emailComposeTask.Body = sBody;

            // Opens a draft in the mail app; the user can still edit or discard it before anything
            // is sent.
            emailComposeTask.Show();
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler is tied to a static device event, but it acts only while the message box
            // has focus. It is removed again when the page is unloaded, so no page left behind
            // stays subscribed.
            DeviceStatus.KeyboardDeployedChanged += new EventHandler(DeviceStatus_KeyboardDeployedChanged);

            System.Windows.Input.InputScope InputScopeEmail = new System.Windows.Input.InputScope();
            System.Windows.Input.InputScopeName InputNameEmail = new System.Windows.Input.InputScopeName();
            InputNameEmail.NameValue = System.Windows.Input.InputScopeNameValue.FullFilePath;
            InputScopeEmail.Names.Add(InputNameEmail);

            MessageText.InputScope = InputScopeEmail;
            // Focusing here raises GotFocus, which sizes the viewer for the keyboard as soon as
            // the page appears.
            MessageText.Focus();
        }

        private void PhoneApplicationPage_Unloaded(object sender, RoutedEventArgs e)
        {
            DeviceStatus.KeyboardDeployedChanged -= new EventHandler(DeviceStatus_KeyboardDeployedChanged);
        }

        private void buttonCancel_Click_1(object sender, RoutedEventArgs e)
        {
            if (this.NavigationService.CanGoBack)
            {
                this.NavigationService.GoBack();
            }
        }

        private void buttonSubmit_Click(object sender, RoutedEventArgs e)
        {
            // Only a completely empty message is rejected; whitespace alone is sent.
            if (MessageText.Text == "")
            {
                string warningMessage = "Please enter a valid text.";

                if (MessageBox.Show(warningMessage) == MessageBoxResult.OK)
                {
                    MessageText.Focus();
                }
            }
            else
            {
                sendSupportRequest();
            }
        }
    }
}
