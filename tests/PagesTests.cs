/*
 * Checks the pages opened from the application bar (settings, info, help and support) and what the
 * main page shows after returning from them. The station buttons position picked in settings is
 * stored in row 0, and the main page shows or hides its fine-tuning controls from it. The support
 * page refuses an empty text and otherwise drafts one mail whose body is the typed text followed
 * by device lines.
 */
using System;
using System.Linq;
using Microsoft.Devices.Radio;
using Microsoft.Phone.Controls;
using Xunit;

namespace TubeRadioFM.Tests
{
    public class PagesTests : PhoneTest
    {
        /// <summary>
        /// The country picker offers exactly three items in this order, and the position picker
        /// starts at the stored "bottom"; "hide" removes both fine-tuning images and is saved in
        /// row 0.
        /// </summary>
        [Fact]
        public void SettingsHideTheFineTuningButtons()
        {
            CloseOverlay();
            Phone.Bar("settings");
            Assert.Equal("settings", Phone.Page.GetType().Name);
            var country = Phone.Find<ListPicker>("lpkCountry");
            Assert.Equal(new[] { "North America", "World", "Japan" }, country.ItemsSource.Cast<string>());
            Assert.Equal("bottom", Phone.Find<ListPicker>("lpkStationButtonsPosition").SelectedItem);
            Phone.Pick("lpkStationButtonsPosition", "hide");
            Phone.Back();

            Assert.Equal("MainPage", Phone.Page.GetType().Name);
            Assert.False(Visible("imageFTl"));
            Assert.False(Visible("imageFTr"));
            Assert.Equal("hide", Rows()[0].StationButtonsPosition);
        }

        /// <summary>
        /// Reopening settings shows the stored "hide"; picking "middle" makes the fine-tuning
        /// controls visible again and stores "middle".
        /// </summary>
        [Fact]
        public void HiddenFineTuningButtonsComeBackInTheMiddle()
        {
            CloseOverlay();
            Phone.Bar("settings");
            Phone.Pick("lpkStationButtonsPosition", "hide");
            Phone.Bar("back");
            Phone.Bar("settings");
            Assert.Equal("hide", Phone.Find<ListPicker>("lpkStationButtonsPosition").SelectedItem);
            Phone.Pick("lpkStationButtonsPosition", "middle");
            Phone.Bar("back");

            Assert.True(Visible("imageFTl"));
            Assert.True(Visible("textBlockFTr"));
            Assert.Equal("middle", Rows()[0].StationButtonsPosition);
        }

        /// <summary>
        /// Both the hardware Back and the bar's back entry return to MainPage; this test uses the
        /// bar entry.
        /// </summary>
        [Fact]
        public void InfoShowsTheCopyright()
        {
            CloseOverlay();
            Phone.Bar("info");
            Assert.Equal("info", Phone.Page.GetType().Name);
            Assert.Contains("(C) 2012", Text("textBlock1"));
            Assert.Contains("all rights reserved", Text("textBlock1"));
            Phone.Bar("back");
            Assert.Equal("MainPage", Phone.Page.GetType().Name);
        }

        [Fact]
        public void HelpTellsHowToUseTheRadio()
        {
            CloseOverlay();
            Phone.Bar("help");
            Assert.Equal("help", Phone.Page.GetType().Name);
            Assert.Contains("Hold a station button", Text("textBlockHelp"));
            Phone.Back();
            Assert.Equal("MainPage", Phone.Page.GetType().Name);
        }

        /// <summary>
        /// Only a non-empty text creates a draft: an empty one shows the message and drafts
        /// nothing. The body starts with the typed text and CRLF, includes a DeviceName line taken
        /// from Environment.MachineName, and ends with the keyboard line and a row of asterisks.
        /// Cancel returns to MainPage with the radio on.
        /// </summary>
        [Fact]
        public void SupportRefusesAnEmptyTextAndDraftsAMailWithTheDeviceLines()
        {
            CloseOverlay();
            Phone.Bar("support");
            Assert.Equal("support", Phone.Page.GetType().Name);
            Phone.Tap("buttonSubmit");
            Assert.Equal("Please enter a valid text.", Phone.Messages.Last());
            Assert.Empty(Phone.MailDrafts);

            Phone.Type("MessageText", "Hello");
            Phone.Tap("buttonSubmit");
            var draft = Assert.Single(Phone.MailDrafts);
            Assert.Equal("support@radioapp.example", draft.To);
            Assert.Equal("Tube Radio FM support request", draft.Subject);
            Assert.StartsWith("Hello\r\n", draft.Body);
            Assert.Contains("DeviceName: " + Environment.MachineName + "\r\n", draft.Body);
            Assert.EndsWith("IsKeyboardPresent: False\r\n******", draft.Body);

            Phone.Tap("buttonCancel");
            Assert.Equal("MainPage", Phone.Page.GetType().Name);
            Assert.Equal(RadioPowerMode.On, Phone.Radio.PowerMode);
        }
    }
}
