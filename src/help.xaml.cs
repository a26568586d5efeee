/*
 * Help page whose only behavior is its back button, which returns to the previous page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace Tube_Radio_FM
{
    public partial class help : PhoneApplicationPage
    {
        public help()
        {
            InitializeComponent();
        }

        private void ApplicationBarIconBack_Click(object sender, EventArgs e)
        {
            // Without a back entry in the navigation stack, the click does nothing.
            if (this.NavigationService.CanGoBack)
            {
                this.NavigationService.GoBack();
            }
        }
    }
}
