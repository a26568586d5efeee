using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Marketplace;
using PhoneStandIn;
using Tube_Radio_FM;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TubeRadioFM.Tests
{
    /// <summary>Each test starts the app on the phone stand-in with its own isolated-storage folder.</summary>
    public abstract class PhoneTest : IDisposable
    {
        protected readonly string Store = Path.Combine(Path.GetTempPath(), "tuberadio-" + Guid.NewGuid().ToString("N"));
        protected Phone Phone;

        protected PhoneTest() { Phone = Start(); }

        protected Phone Start() { return Phone = Phone.Launch(() => new App(), Store); }

        /// <summary>Closes the app and starts it again on the same folder.</summary>
        protected Phone Restart()
        {
            Phone.Quit();
            return Start();
        }

        protected void CloseOverlay() { Assert.True(Phone.Tap("buttonStartupscreen")); }

        protected string Text(string name) { return Phone.Find<TextBlock>(name).Text; }

        protected bool Visible(string name) { return Phone.Find<UIElement>(name).Visibility == Visibility.Visible; }

        protected bool Lit(int preset)
        {
            return ((System.Windows.Media.Imaging.BitmapImage)Phone.Find<Image>("imageST" + preset).Source).UriSource.OriginalString == "Images/StationsTaste_on.png";
        }

        /// <summary>The digits the four tubes show, e.g. "0886" for 88.6 MHz.</summary>
        protected string Tubes()
        {
            return string.Concat(new[] { 1, 2, 3, 5 }.Select(tube => Enumerable.Range(0, 10).Single(d => Visible("imagePos" + tube + "_" + d))));
        }

        /// <summary>The rows as stored: 0 settings and last state, 1 to 8 the presets.</summary>
        protected TubeFmRadio[] Rows()
        {
            return new TubeFmRadioDataContext(TubeFmRadioDataContext.DBConnectionString).TubeFmRadios.ToArray();
        }

        /// <summary>Row 0 holds the last tuned state: the preset button (0: manual) and the frequency.</summary>
        protected void AssertLastState(int button, double frequency)
        {
            var row = Rows()[0];
            Assert.Equal(button, row.LastStationButton);
            Assert.Equal(frequency, row.Frequency);
        }

        public void Dispose()
        {
            if (!Phone.Closed) Phone.Quit();
            LicenseInformation.SetFullVersionForTest(false);
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            Directory.Delete(Store, true);
        }
    }
}
