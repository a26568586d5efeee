using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace Tube_Radio_FM
{
    public partial class info : PhoneApplicationPage
    {
        public info()
        {
            InitializeComponent();
            string tex = "";
            tex = tex + "\r\n";
            tex = tex + "\r\n";
            tex = tex + "(C) 2012";
            tex = tex + "\r\n";
            tex = tex + "\r\n";
            tex = tex + "Ing.Muster";
            tex = tex + "\r\n";
            tex = tex + "all rights reserved";
            textBlock1.Text = tex;
        }

        private void ApplicationBarIconBack_Click(object sender, EventArgs e)
        {

            // The check leaves the page in place when there is no earlier page to go back to.
            if (NavigationService.CanGoBack)
            {
                NavigationService.GoBack();
            }
        }
    }

}
