/*
 * Exercises the main page controls: the power switch, the draggable dial, the two fine-tuning
 * buttons and the eight preset buttons, plus the name page reached by holding a preset. After each
 * step the tests compare the receiver, the four-tube display, the lit preset image and the stored
 * rows. Most tests first close the startup overlay, which is open at first start. Waits are used
 * where the page reacts over time: the dial keeps driving the receiver for a second after a drag,
 * and the page picks up receiver changes after a short delay.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using Microsoft.Devices.Radio;
using Xunit;

namespace TubeRadioFM.Tests
{
    public class MainPageTests : PhoneTest
    {
        /// <summary>
        /// A fresh folder gets nine rows: row 0 named "savelastfreq" with 88.6, button 1, "bottom"
        /// and "yes", then eight presets from 88.6 to 103.8. The restart checks that a second start
        /// adds no rows.
        /// </summary>
        [Fact]
        public void FirstStartCreatesTheDatabaseAndShowsTheLastStation()
        {
            Assert.Equal(RadioPowerMode.On, Phone.Radio.PowerMode);
            Assert.Equal(88.6, Phone.Radio.Frequency);
            Assert.Equal("radio station 1", Text("textBlockSTname"));
            Assert.Equal("0886", Tubes());
            Assert.True(Lit(1));
            Assert.Equal(new[] { "88.6", "89.9", "92.0", "92.2", "97.7", "99.9", "102.5", "103.8" },
                Enumerable.Range(1, 8).Select(n => Text("textBlockST" + n)));
            var rows = Rows();
            Assert.Equal(new[] { "savelastfreq", "radio station 1", "radio station 2", "radio station 3", "radio station 4",
                "radio station 5", "radio station 6", "radio station 7", "radio station 8" }, rows.Select(r => r.StationName));
            Assert.Equal(new object[] { 88.6, 1, "bottom", "yes" },
                new object[] { rows[0].Frequency, rows[0].LastStationButton, rows[0].StationButtonsPosition, rows[0].DisplayStartupscreen });

            Restart();
            Assert.Equal(9, Rows().Length);
        }

        /// <summary>
        /// Tapping the checkbox and closing leaves the stored flag at "yes"; it reads "no" only
        /// after the next start's overlay is closed, and the start after that shows neither the
        /// overlay nor rectangle1.
        /// </summary>
        [Fact]
        public void StartupOverlayStoresTheCheckBoxForTheNextStart()
        {
            Assert.True(Visible("stackPanelStartupscreen"));
            Phone.Tap("checkBoxStartupscreen");
            CloseOverlay();
            Assert.False(Visible("stackPanelStartupscreen"));
            Assert.Equal("yes", Rows()[0].DisplayStartupscreen);

            Restart();
            Assert.True(Visible("stackPanelStartupscreen"));
            CloseOverlay();
            Assert.Equal("no", Rows()[0].DisplayStartupscreen);

            Restart();
            Assert.False(Visible("stackPanelStartupscreen"));
            Assert.False(Visible("rectangle1"));
        }

        /// <summary>
        /// With the overlay open, Back closes only the overlay; the app stays on MainPage with the
        /// radio on.
        /// </summary>
        [Fact]
        public void BackClosesTheOverlayAndKeepsThePageAndTheRadio()
        {
            Phone.Back();
            Assert.False(Visible("stackPanelStartupscreen"));
            Assert.False(Phone.Closed);
            Assert.Equal("MainPage", Phone.Page.GetType().Name);
            Assert.Equal(RadioPowerMode.On, Phone.Radio.PowerMode);
        }

        /// <summary>
        /// Tap returns false when the control rejects the touch, so with the radio off the presets
        /// and fine-tuning are blocked and the dial can't be touched. Switching on again shows
        /// preset 1's name because it is still the last state.
        /// </summary>
        [Fact]
        public void TheSwitchTurnsTheRadioOffAndOn()
        {
            CloseOverlay();
            Assert.True(Phone.Tap("imageOnOff"));
            Assert.Equal(RadioPowerMode.Off, Phone.Radio.PowerMode);
            Assert.Equal("radio off", Text("textBlockSTname"));
            Assert.True(Visible("imagePos1_off"));
            Assert.False(Phone.CanTouch("imageFMdial"));
            Assert.False(Phone.Tap("imageST3"));
            Assert.False(Phone.Tap("imageFTr"));

            Assert.True(Phone.Tap("imageOnOff"));
            Assert.Equal(RadioPowerMode.On, Phone.Radio.PowerMode);
            Assert.Equal("radio station 1", Text("textBlockSTname"));
            Assert.False(Visible("imagePos1_off"));
            Assert.True(Phone.CanTouch("imageST3"));
        }

        /// <summary>
        /// A swipe of 800.8 is expected to land on 100.0; since no preset matches, the name reads
        /// "manual tuning", preset 1 goes dark and row 0 stores button 0.
        /// </summary>
        [Fact]
        public void DraggingTheDialTunesTheReceiverAsManualTuning()
        {
            CloseOverlay();
            Assert.True(Phone.Swipe("imageFMdial", 800.8));
            Assert.Equal(100.0, Phone.Radio.Frequency);
            Assert.Equal("1000", Tubes());
            Assert.Equal("manual tuning", Text("textBlockSTname"));
            Assert.False(Lit(1));
            AssertLastState(0, 100.0);
        }

        /// <summary>
        /// Within a second of the drag, the dial overrides a receiver tune to 95.0 and holds 95.7;
        /// after another 1000 ms the same tune sticks and shows as "0950".
        /// </summary>
        [Fact]
        public void TheDialDrivesTheReceiverUntilOneSecondAfterTheDrag()
        {
            CloseOverlay();
            Phone.Swipe("imageFMdial", 500);
            Phone.Tune(95.0);
            Phone.Wait(300);
            Assert.Equal(95.7, Phone.Radio.Frequency);

            Phone.Wait(1000);
            Phone.Tune(95.0);
            Phone.Wait(300);
            Assert.Equal(95.0, Phone.Radio.Frequency);
            Assert.Equal("0950", Tubes());
        }

        /// <summary>
        /// Steps are 0.1 from 88.6: left gives 88.5, then right twice gives 88.7, which is stored
        /// as manual tuning with button 0.
        /// </summary>
        [Fact]
        public void FineTuningStepsByOneTenth()
        {
            CloseOverlay();
            Phone.Tap("imageFTl");
            Assert.Equal(88.5, Phone.Radio.Frequency);
            Phone.Tap("imageFTr");
            Phone.Tap("imageFTr");
            Assert.Equal(88.7, Phone.Radio.Frequency);
            Assert.Equal("0887", Tubes());
            AssertLastState(0, 88.7);
        }

        /// <summary>
        /// At 87.5 a left step and at 108.0 a right step leave the frequency unchanged.
        /// </summary>
        [Fact]
        public void FineTuningStopsAtTheBandLimits()
        {
            CloseOverlay();
            Phone.Tune(87.5);
            Phone.Tap("imageFTl");
            Assert.Equal(87.5, Phone.Radio.Frequency);
            Phone.Tune(108.0);
            Phone.Tap("imageFTr");
            Assert.Equal(108.0, Phone.Radio.Frequency);
            Assert.Equal("1080", Tubes());
        }

        /// <summary>
        /// Only one preset is lit at a time: lighting 3 unlights 1, and row 0 records button 3 with
        /// 92.0.
        /// </summary>
        [Fact]
        public void TappingAPresetTunesToIt()
        {
            CloseOverlay();
            Assert.True(Phone.Tap("imageST3"));
            Assert.Equal(92.0, Phone.Radio.Frequency);
            Assert.Equal("radio station 3", Text("textBlockSTname"));
            Assert.Equal("0920", Tubes());
            Assert.True(Lit(3));
            Assert.False(Lit(1));
            AssertLastState(3, 92.0);
        }

        /// <summary>
        /// The name page opens filled with the preset's current name; OK stores the receiver's
        /// current frequency (100.0) and the typed name in row 2 and lights preset 2.
        /// </summary>
        [Fact]
        public void HoldingAPresetStoresTheFrequencyUnderTheTypedName()
        {
            CloseOverlay();
            Phone.Tune(100.0);
            Assert.True(Phone.Hold("imageST2"));
            Assert.Equal("inputstationbutton", Phone.Page.GetType().Name);
            Assert.Equal("radio station 2", Phone.Find<TextBox>("textBoxStationButton").Text);
            Phone.Type("textBoxStationButton", "Jazz");
            Phone.Tap("buttonOK");

            Assert.Equal("MainPage", Phone.Page.GetType().Name);
            Assert.Equal("Jazz", Text("textBlockSTname"));
            Assert.Equal("100.0", Text("textBlockST2"));
            Assert.True(Lit(2));
            Assert.Equal(100.0, Phone.Radio.Frequency);
            var row = Rows()[2];
            Assert.Equal(100.0, row.Frequency);
            Assert.Equal("Jazz", row.StationName);
        }

        /// <summary>
        /// Enter in the text box saves like OK; Cancel leaves both the stored and the shown name as
        /// they were.
        /// </summary>
        [Fact]
        public void TheNamePageStoresOnEnterAndKeepsTheOldNameOnCancel()
        {
            CloseOverlay();
            Phone.Hold("imageST4");
            Phone.Type("textBoxStationButton", "Rock");
            Phone.Key("textBoxStationButton", "Enter");
            Assert.Equal("MainPage", Phone.Page.GetType().Name);
            Assert.Equal("Rock", Rows()[4].StationName);

            Phone.Hold("imageST4");
            Phone.Type("textBoxStationButton", "Pop");
            Phone.Tap("buttonCancel");
            Assert.Equal("MainPage", Phone.Page.GetType().Name);
            Assert.Equal("Rock", Text("textBlockSTname"));
            Assert.Equal("Rock", Rows()[4].StationName);
        }

        /// <summary>
        /// Preset 2 is saved at 88.6, since nothing was tuned first; after fine-tuning to 88.7 and
        /// a trip to the info page, row 2 keeps 88.6 and preset 2 stays dark, so the name page's
        /// result is not applied again on return.
        /// </summary>
        [Fact]
        public void ReturningFromAnotherPageWritesNoNameAgain()
        {
            CloseOverlay();
            Phone.Hold("imageST2");
            Phone.Type("textBoxStationButton", "Jazz");
            Phone.Tap("buttonOK");
            Phone.Tap("imageFTr");
            Phone.Bar("info");
            Phone.Back();

            Assert.Equal(88.6, Rows()[2].Frequency);
            Assert.False(Lit(2));
            Assert.Equal(88.7, Phone.Radio.Frequency);
        }

        /// <summary>
        /// After the receiver moves to 100.0 and the page catches up, preset 3 no longer matches,
        /// so it goes dark, the name falls back to "manual tuning" and button 0 is stored.
        /// </summary>
        [Fact]
        public void TheDialFollowsTheTuningWindowAndUnlightsAPresetThatNoLongerMatches()
        {
            CloseOverlay();
            Phone.Tap("imageST3");
            Phone.Wait(300);
            Assert.True(Lit(3));
            Assert.Equal("radio station 3", Text("textBlockSTname"));

            Phone.Tune(100.0);
            Phone.Wait(300);
            Assert.Equal("manual tuning", Text("textBlockSTname"));
            Assert.False(Lit(3));
            Assert.Equal("1000", Tubes());
            AssertLastState(0, 100.0);
        }
    }
}
