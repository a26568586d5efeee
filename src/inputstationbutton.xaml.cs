/*
 * Lets the user type a station entry and hands it to other pages through App.InputStation. The
 * text box starts with the stored value unless it still holds the "<empty>" marker that App sets
 * at startup. Enter or OK stores the typed text and goes back, while Cancel goes back and leaves
 * InputStation unchanged.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Phone.Controls;

namespace Tube_Radio_FM
{
    public partial class inputstationbutton : PhoneApplicationPage
    {
        public inputstationbutton()
        {
            InitializeComponent();
            App app = Application.Current as App;
            if (app.InputStation != "<empty>")
            {
                textBoxStationButton.Text = app.InputStation;
                // Selecting the prefilled text means typing replaces the old value instead of
                // appending to it.
                textBoxStationButton.SelectAll();
            }
            else
            { textBoxStationButton.Text = "";
            }
        }

        private void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {
            InputScope frequencyScope = new InputScope();
            InputScopeName frequencyScopeName = new InputScopeName();
            frequencyScopeName.NameValue = InputScopeNameValue.FullFilePath;
            frequencyScope.Names.Add(frequencyScopeName);
            // The scope is assigned before Focus, so the keyboard that opens on focus already uses
            // it.
            textBoxStationButton.InputScope = frequencyScope;
            textBoxStationButton.Focus();
        }

        private void textBoxStationButton_KeyDown(object sender, KeyEventArgs e)
        {
            App app = Application.Current as App;
            if (e.Key == Key.Enter)
            {
                // Enter behaves like OK. An empty box stores an empty string here, not the
                // "<empty>" marker.
                app.InputStation =  textBoxStationButton.Text ;
                if (NavigationService.CanGoBack)
                {
                    NavigationService.GoBack();
                }
            }
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            App app = Application.Current as App;
            app.InputStation = textBoxStationButton.Text;
            if (NavigationService.CanGoBack)
            {
                NavigationService.GoBack();
            }
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            if (NavigationService.CanGoBack)
            {
                NavigationService.GoBack();
            }
        }
    }
}
