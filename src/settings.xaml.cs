/*
 * Settings page offering fixed choices for country and for station-button position. The position
 * picker starts at the app-wide value and writes the pick back to the App object when the pointer
 * leaves that picker.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Phone.Controls;

namespace Tube_Radio_FM
{
    public partial class settings : PhoneApplicationPage
    {
        readonly String[] Country = {"North America", "World", "Japan"};
        readonly String[] Position = { "bottom", "middle", "hide" };


        public settings()
        {
            InitializeComponent();
            App currentApp = Application.Current as App;
            //Country listpicker
            lpkCountry.ItemsSource = Country;
            // Country always starts at "World"; no stored value is read or written for it.
            lpkCountry.SelectedItem="World";
            
            //StationButtonsPos listpicker
            lpkStationButtonsPosition.ItemsSource = Position;
            lpkStationButtonsPosition.SelectedItem = currentApp.StationButtonsPos;

        }
        private void ApplicationBarIconBack_Click(object sender, EventArgs e)
        {
            if (this.NavigationService.CanGoBack)
            {
                this.NavigationService.GoBack();
            }
        }

        private void lpkStationButtonsPosition_MouseLeave(object sender, MouseEventArgs e)
        {
            App currentApp = Application.Current as App;
            // The choice is saved only on mouse leave, so a selection made without that event
            // firing is not stored.
            currentApp.StationButtonsPos = Convert.ToString(lpkStationButtonsPosition.SelectedItem);
        }
    }

}
