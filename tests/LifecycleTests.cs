/*
 * Checks what survives a restart of the app on the same storage folder and what happens to the
 * radio when the app or the main page is left. Each test drives the UI through control names, then
 * reads back the receiver, the displayed texts and the stored rows. The trial and the full license
 * are compared: the trial shows the Demo note at every start and loses preset changes on restart,
 * while the full version keeps them and shows neither the note nor the full-version button.
 */
using System.Linq;
using Microsoft.Devices.Radio;
using Microsoft.Phone.Marketplace;
using Xunit;

namespace TubeRadioFM.Tests
{
    public class LifecycleTests : PhoneTest
    {
        /// <summary>
        /// Both texts are matched exactly against the messages the app showed, so any change to the
        /// app's wording has to be copied here.
        /// </summary>
        private const string Demo = "The demo version has full functionality, but it can only save temporarily new frequencies on the station buttons.";
        private const string Buy = "If you like the app, please visit the Marketplace to buy the full version. This would help us with the further development of Tube Radio FM.";

        /// <summary>
        /// No license is set here, so this runs as the trial; Dispose sets the full-version flag
        /// back to false after every test.
        /// </summary>
        [Fact]
        public void TheTrialResetsPresetsAtEachStartAndOffersTheFullVersion()
        {
            Assert.Contains(Demo, Phone.Messages);
            CloseOverlay();
            Phone.Tune(100.0);
            Phone.Hold("imageST2");
            Phone.Tap("buttonOK");
            Assert.Equal(100.0, Rows()[2].Frequency);

            // After the restart, preset 2 is back at its default of 89.9 in both the stored row
            // and the button label, although 100.0 was saved before.
            Restart();
            Assert.Contains(Demo, Phone.Messages);
            Assert.Equal(89.9, Rows()[2].Frequency);
            Assert.Equal("89.9", Text("textBlockST2"));
            Assert.True(Visible("buttonFullversion"));
            // Leaving through the full-version button opens the Marketplace once and must not show
            // the Buy hint, unlike leaving with Start in the test below.
            Phone.Tap("buttonFullversion");
            Assert.Equal(1, Phone.MarketplaceOpened);
            Assert.False(Phone.InForeground);
            Assert.DoesNotContain(Buy, Phone.Messages);
        }

        [Fact]
        public void TheFullVersionKeepsPresetsAcrossStarts()
        {
            // The constructor already launched the app under the trial license, so the app is
            // restarted to get a start under the full one.
            LicenseInformation.SetFullVersionForTest(true);
            Restart();
            Assert.DoesNotContain(Demo, Phone.Messages);
            Assert.False(Visible("buttonFullversion"));
            Phone.Tune(100.0);
            Phone.Hold("imageST2");
            Phone.Tap("buttonOK");

            Restart();
            Assert.Equal(100.0, Rows()[2].Frequency);
            Assert.Equal("100.0", Text("textBlockST2"));
            // Leaving with Start under the full license must not show the Buy hint.
            Phone.Start();
            Assert.DoesNotContain(Buy, Phone.Messages);
        }

        [Fact]
        public void LeavingTheAppOrThePageSwitchesTheRadioOffAndReturningRestoresIt()
        {
            // Tapping preset 3 first gives the page a known state (92.0, preset 3) to compare
            // against on each return.
            CloseOverlay();
            Phone.Tap("imageST3");
            Phone.Start();
            Assert.Equal(RadioPowerMode.Off, Phone.Radio.PowerMode);
            Assert.Contains(Buy, Phone.Messages);
            Phone.Resume();
            Assert.Equal(RadioPowerMode.On, Phone.Radio.PowerMode);

            // The receiver is retuned to 95.0 while the info page is open, yet going back tunes it
            // to 92.0 again and lights preset 3.
            Phone.Bar("info");
            Assert.Equal(RadioPowerMode.Off, Phone.Radio.PowerMode);
            Phone.Tune(95.0);
            Phone.Back();
            Assert.Equal(RadioPowerMode.On, Phone.Radio.PowerMode);
            Assert.Equal(92.0, Phone.Radio.Frequency);
            Assert.Equal("0920", Tubes());
            Assert.True(Lit(3));

            // Back on the main page closes the app, and the radio is off afterwards.
            Phone.Back();
            Assert.True(Phone.Closed);
            Assert.Equal(RadioPowerMode.Off, Phone.Radio.PowerMode);
        }

        [Fact]
        public void ResumingKeepsTheRadioOffWhenItWasSwitchedOff()
        {
            CloseOverlay();
            Phone.Tap("imageOnOff");
            Phone.Start();
            Phone.Resume();
            Assert.Equal(RadioPowerMode.Off, Phone.Radio.PowerMode);
        }

        [Fact]
        public void TheLastStateAndTheSettingsReturnAtTheNextStart()
        {
            CloseOverlay();
            Phone.Tune(100.0);
            // The wait lets the page pick up the receiver change, as in the dial-follow test, so
            // manual tuning at 100.0 is what gets stored as the last state.
            Phone.Wait(300);
            Phone.Bar("settings");
            Phone.Pick("lpkStationButtonsPosition", "hide");
            Phone.Back();

            Restart();
            Assert.Equal(100.0, Phone.Radio.Frequency);
            Assert.Equal("1000", Tubes());
            Assert.Equal("manual tuning", Text("textBlockSTname"));
            Assert.False(Visible("stackPanelStartupscreen"));
            Assert.False(Visible("imageFTl"));

            // Tapping preset 5 makes button 5 the last state, so the next start tunes to its 97.7
            // and lights it.
            Phone.Tap("imageST5");
            Restart();
            Assert.Equal(97.7, Phone.Radio.Frequency);
            Assert.Equal("radio station 5", Text("textBlockSTname"));
            Assert.True(Lit(5));
        }
    }
}
