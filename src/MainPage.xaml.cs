/*
 * Runs an FM radio page drawn as a tube receiver: dragging the dial (Scv) tunes, four digit tubes
 * show the frequency, eight presets recall stations and two buttons step by 0.1 MHz. All stored
 * state sits in the list TubeFmRadios. Row 0 holds the settings and the last tuned frequency, and
 * rows 1 to 8 hold the presets, so a button number doubles as a row index. Touch handlers tune
 * fmRadio and save to row 0, while a 250 ms timer moves the dial to the radio's frequency whenever
 * no drag is active. Rows must exist before any read, so the constructor seeds them first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Tasks;
using Microsoft.Phone.Controls;
using System.Windows.Threading;
using Microsoft.Phone.Shell;


namespace Tube_Radio_FM
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// Opened by buttonFullversion_Click to show the store detail page; it is created once with
        /// the page and reused on every click.
        /// </summary>
        MarketplaceDetailTask _marketPlaceDetailTask = new MarketplaceDetailTask();
        /// <summary>
        /// The receiver object. Power, region and frequency changes on this page go through this
        /// field, except in buttonOnOff_MouseEnter, which uses FMRadio.Instance directly.
        /// </summary>
        Microsoft.Devices.Radio.FMRadio fmRadio = Microsoft.Devices.Radio.FMRadio.Instance;

        /// <summary>
        /// Holds the station rows. Throughout this class its TubeFmRadios list is indexed by button
        /// number: 0 for the settings row and 1 to 8 for the presets.
        /// </summary>
        TubeFmRadioDataContext tubefmradioDataContext;
        /// <summary>
        /// While app.ManualManipulation is set, imageFMdial_LayoutUpdated tunes the radio from the
        /// dial and dt_Tick stops moving the dial; this timer is what clears that flag again.
        /// </summary>
        DispatcherTimer dt1 = new DispatcherTimer();         // Manuelle Einstellungen Erkennung
        DispatcherTimer dt3 = new DispatcherTimer();

        string OnOff = "on";
        bool Startup = true;
        /// <summary>
        /// Picks the band and dial scale in the constructor and the lit dial picture in
        /// DisplayTubeOn. It starts as "Europe". A value matching none of the three cases would
        /// leave MinFreq, MaxFreq and DispQuot at 0.
        /// </summary>
        string region = "Europe";
        /// <summary>
        /// MinFreq and MaxFreq bound the tunable range in MHz. DispQuot converts MHz to dial scroll
        /// offset as offset = (frequency - MinFreq) * DispQuot, and imageFMdial_LayoutUpdated
        /// inverts it as frequency = MinFreq + offset / DispQuot. Example for Europe: 100.0 MHz
        /// gives (100.0 - 87.5) * 70.2439 ≈ 878.05, and 87.5 + 878.05 / 70.2439 gives back 100.0.
        /// </summary>
        double MinFreq, MaxFreq, DispQuot;
        /// <summary>
        /// Currently selected preset, 1 to 8, or 0 for manual tuning. dt_Tick compares the selected
        /// preset's stored frequency with the radio and drops to 0 when they differ. It starts at 1
        /// until a touch or the Loaded handler sets it.
        /// </summary>
        byte SelectedStationButton = 1;

        // Konstruktor
        public MainPage()
        {
            // Named XAML elements exist only after InitializeComponent, and
            // InitStationButtonsPosition and InitStartupScreen below touch them, so this call must
            // come first.
            InitializeComponent();
            // dt1_Tick ends manual mode one second after a drag completes; one handler serves
            // every drag.
            dt1.Tick += new EventHandler(dt1_Tick);

            // Opens the station database and makes it the page's binding source. It must exist
            // before InitDB, which reads and seeds its rows.
            tubefmradioDataContext = new TubeFmRadioDataContext(TubeFmRadioDataContext.DBConnectionString);
            DataContext = tubefmradioDataContext;
        
            // Order matters: InitDB seeds all nine rows into an empty database before the next two
            // calls read row 0's settings.
            InitDB();
            InitStationButtonsPosition();
            InitStartupScreen();

            // Sets the receiver band and the dial scale for the region. The ranges span 20.5, 20.0
            // and 14.0 MHz, so at MaxFreq the scroll offset is 20.5 × 70.2439 ≈ 1440 for Europe,
            // 20.0 × 71.0 = 1420 for the United States and 14.0 × 102.85714 ≈ 1440 for Japan.
            switch (region)
            {
                case "Europe": 
                    {
                        fmRadio.CurrentRegion = Microsoft.Devices.Radio.RadioRegion.Europe;
                        // Europe covers 87.5 to 108.0 MHz; for example 98.0 maps to offset (98.0 -
                        // 87.5) × 70.2439 ≈ 737.56.
                        MinFreq = 87.5; MaxFreq = 108.0; DispQuot = 70.2439;
                        break;
                    }
                case "UnitedStates":
                    {
                        fmRadio.CurrentRegion = Microsoft.Devices.Radio.RadioRegion.UnitedStates;
                        // The United States covers 87.9 to 107.9 MHz; for example 97.9 maps to
                        // offset (97.9 - 87.9) × 71.0 = 710.
                        MinFreq = 87.9; MaxFreq = 107.9; DispQuot = 71.0;
                        break;
                    }
                case "Japan":
                    {
                        fmRadio.CurrentRegion = Microsoft.Devices.Radio.RadioRegion.Japan;
                        // Japan covers 76.0 to 90.0 MHz; for example 83.0 maps to offset (83.0 -
                        // 76.0) × 102.85714 ≈ 720.
                        MinFreq = 76.0; MaxFreq = 90.0; DispQuot = 102.85714;
                        break;
                    }
            }
        }


        //aller 250ms - Aktualisierung des (Pop-Pixel) Zeigers
        void dt_Tick(object sender, EventArgs e)
        {
            // Keeps the dial and preset highlight in step with the receiver while no finger drag
            // is active. The handler is attached in PhoneApplicationPage_Loaded_1 inside the block
            // that runs on the first load of an app run only.
            App app = Application.Current as App;

            // Manuelle Einstellungen 
            if (fmRadio.PowerMode == Microsoft.Devices.Radio.RadioPowerMode.On &&
                app.ManualManipulation == false)
            {
                if (fmRadio.PowerMode == Microsoft.Devices.Radio.RadioPowerMode.On)
                    fmRadio.PowerMode = Microsoft.Devices.Radio.RadioPowerMode.On;
                
                // With a preset selected, the radio counts as retuned once its frequency no longer
                // equals the preset's stored one, for example after a fine-tune step moved it from
                // 88.6 to 88.7. The dial then follows the radio, row 0 is saved with button 0 and
                // the page drops to manual tuning. While the two still match, the preset's
                // highlight and name are redrawn each tick.
                if (SelectedStationButton > 0)
                {
                    if (tubefmradioDataContext.TubeFmRadios[SelectedStationButton].Frequency != fmRadio.Frequency)
                    {
                        // Scrolling triggers imageFMdial_LayoutUpdated, which redraws the digit
                        // tubes. It does not retune the radio here, because this path only runs
                        // while ManualManipulation is false.
                        Scv.ScrollToHorizontalOffset((fmRadio.Frequency - MinFreq) * DispQuot);
                        UpdateDatabaseSelectedFreq(0, fmRadio.Frequency);
                        SelectedStationButton = 0;
                        ActivateStationButton(0);
                    }
                    else ActivateStationButton(SelectedStationButton);
                }
                else
                {
                    // In manual mode the dial follows the radio on every tick, and row 0 is
                    // written each time, so the last manual frequency is there on the next start.
                    // Example: a radio at 90.0 in Europe scrolls to (90.0 - 87.5) × 70.2439 ≈
                    // 175.61.
                    Scv.ScrollToHorizontalOffset((fmRadio.Frequency - MinFreq) * DispQuot);
                    UpdateDatabaseSelectedFreq(0, fmRadio.Frequency);
                }
            }

            if (fmRadio.PowerMode == Microsoft.Devices.Radio.RadioPowerMode.Off)
            {
                fmRadio.PowerMode = Microsoft.Devices.Radio.RadioPowerMode.Off;
            }
        }

      
        /// <summary>
        /// Opens the info page. Navigate only schedules the page change; the help and support
        /// handlers below work the same way.
        /// </summary>
        private void ApplicationBarIconInfo_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/info.xaml?", UriKind.Relative));
        }

        private void ApplicationBarIconSettings_Click(object sender, EventArgs e)
        {
            // Hands the stored button position to app.StationButtonsPos before opening settings,
            // so the settings page starts from row 0's value. On return, OnNavigatedTo writes
            // app.StationButtonsPos back to row 0, and the Loaded handler lays out the buttons
            // from row 0 again.
            App app = Application.Current as App;
            app.StationButtonsPos = tubefmradioDataContext.TubeFmRadios[0].StationButtonsPosition;
            NavigationService.Navigate(new Uri("/settings.xaml?", UriKind.Relative));
        }

        private void ApplicationBarIconHelp_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/help.xaml?", UriKind.Relative));
        }

        private void ApplicationBarIconSupport_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/support.xaml?", UriKind.Relative));
        }

        private void buttonOnOff_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // A touch entering the switch toggles the receiver. If it is on, it is turned off and
            // the page is greyed by DisplayTubeOff. In any other state it is turned on and lit by
            // DisplayTubeOn. Both display methods record the new state in app.radioOn.
            if (Microsoft.Devices.Radio.FMRadio.Instance.PowerMode == Microsoft.Devices.Radio.RadioPowerMode.On)
            {
                Microsoft.Devices.Radio.FMRadio.Instance.PowerMode = Microsoft.Devices.Radio.RadioPowerMode.Off;
                DisplayTubeOff();
            }
            else
            {
                Microsoft.Devices.Radio.FMRadio.Instance.PowerMode = Microsoft.Devices.Radio.RadioPowerMode.On;
                DisplayTubeOn();
            }
        }

        // Inbetriebnahme Hilfebild
        private void InitStartupScreen()
        {
            // Builds the three-line hint with CRLF breaks. The text is set on every construction,
            // whether or not the panel is shown.
            string infotext = "";
            infotext += "Please press the hardware volume up" + "\r\n";
            infotext += "or down button of your phone to" + "\r\n";
            infotext += "display the tuning window.";
            textBlockInfo.Text = infotext;

            // Row 0's DisplayStartupscreen decides visibility. Only the exact string "yes" shows
            // the hint panel and its backing rectangle1. Any other value, including the "no" saved
            // by buttonStartupscreen_Click, hides both.
            if (tubefmradioDataContext.TubeFmRadios[0].DisplayStartupscreen == "yes")
            {
                stackPanelStartupscreen.Visibility = Visibility.Visible;
                rectangle1.Visibility = Visibility.Visible;
            }
            else
            {
                stackPanelStartupscreen.Visibility = Visibility.Collapsed;
                rectangle1.Visibility = Visibility.Collapsed;
            }
        }
        

        /// <summary>
        /// Runs on every layout pass of the dial, which includes each scroll step. It turns the
        /// current scroll offset back into a frequency for the digit tubes and, during a drag, for
        /// the receiver.
        /// </summary>
        private void imageFMdial_LayoutUpdated(object sender, EventArgs e)
        {
            App app = Application.Current as App;
        
            double offset = Scv.HorizontalOffset;
            // Inverse of the offset formula. Example in Europe: offset 878.05 gives 87.5 + 878.05
            // / 70.2439 ≈ 100.0.
            double freq = MinFreq + offset / DispQuot;
            // The "000.0" format pads to three integer digits and rounds to one decimal, so 98.26
            // becomes "098.3" and 100.0 becomes "100.0". The text is five characters for every
            // frequency below 1000.
            string frequencyText = freq.ToString("000.0");

            // Characters 0, 1, 2 and 4 are the digits. Character 3 is the decimal separator and is
            // skipped, since its tube shows a fixed picture. For "098.3" the tubes get 0, 9, 8 and
            // 3.
            byte n1 = Convert.ToByte(frequencyText.Substring(0, 1));
            byte n2 = Convert.ToByte(frequencyText.Substring(1, 1));
            byte n3 = Convert.ToByte(frequencyText.Substring(2, 1));
            byte n5 = Convert.ToByte(frequencyText.Substring(4, 1));

            // Manuelle Einstellung des Radioempfängers
            if (fmRadio.PowerMode == Microsoft.Devices.Radio.RadioPowerMode.On && 
                app.ManualManipulation == true)
            {
                // The dial drives the receiver only while a finger drag is active, using the
                // one-decimal value from the text above. Scrolls made in code, by presets,
                // fine-tune steps or dt_Tick, only redraw the digits.
                fmRadio.Frequency = Convert.ToDouble(frequencyText);
            }

            // The digit images are set after any retune, whether or not the radio is on, so they
            // always match the dial position.
            DisplayNumberTube1(n1);
            DisplayNumberTube2(n2);
            DisplayNumberTube3(n3);
            DisplayNumberTube5(n5);
        }

        /// <summary>
        /// Shows exactly one of the first tube's ten digit images, the one matching position, and
        /// collapses the other nine. A value outside 0 to 9 matches no case and leaves the tube as
        /// it was. Tubes 2, 3 and 5 below follow the same pattern with their own images.
        /// </summary>
        private void DisplayNumberTube1(int position)
        {
            switch (position)
            {
                // Tube 1 only ever receives 0 or 1 for the three region ranges: 0 below 100.0 MHz,
                // and 1 from 100.0 up to Europe's 108.0.
                case 0:
                    imagePos1_0.Visibility = Visibility.Visible;
                    imagePos1_1.Visibility = Visibility.Collapsed;
                    imagePos1_2.Visibility = Visibility.Collapsed;
                    imagePos1_3.Visibility = Visibility.Collapsed;
                    imagePos1_4.Visibility = Visibility.Collapsed;
                    imagePos1_5.Visibility = Visibility.Collapsed;
                    imagePos1_6.Visibility = Visibility.Collapsed;
                    imagePos1_7.Visibility = Visibility.Collapsed;
                    imagePos1_8.Visibility = Visibility.Collapsed;
                    imagePos1_9.Visibility = Visibility.Collapsed;
                    break;
                case 1:
                    imagePos1_0.Visibility = Visibility.Collapsed;
                    imagePos1_1.Visibility = Visibility.Visible;
                    imagePos1_2.Visibility = Visibility.Collapsed;
                    imagePos1_3.Visibility = Visibility.Collapsed;
                    imagePos1_4.Visibility = Visibility.Collapsed;
                    imagePos1_5.Visibility = Visibility.Collapsed;
                    imagePos1_6.Visibility = Visibility.Collapsed;
                    imagePos1_7.Visibility = Visibility.Collapsed;
                    imagePos1_8.Visibility = Visibility.Collapsed;
                    imagePos1_9.Visibility = Visibility.Collapsed;
                    break;
                case 2:
                    imagePos1_0.Visibility = Visibility.Collapsed;
                    imagePos1_1.Visibility = Visibility.Collapsed;
                    imagePos1_2.Visibility = Visibility.Visible;
                    imagePos1_3.Visibility = Visibility.Collapsed;
                    imagePos1_4.Visibility = Visibility.Collapsed;
                    imagePos1_5.Visibility = Visibility.Collapsed;
                    imagePos1_6.Visibility = Visibility.Collapsed;
                    imagePos1_7.Visibility = Visibility.Collapsed;
                    imagePos1_8.Visibility = Visibility.Collapsed;
                    imagePos1_9.Visibility = Visibility.Collapsed;
                    break;
                case 3:
                    imagePos1_0.Visibility = Visibility.Collapsed;
                    imagePos1_1.Visibility = Visibility.Collapsed;
                    imagePos1_2.Visibility = Visibility.Collapsed;
                    imagePos1_3.Visibility = Visibility.Visible;
                    imagePos1_4.Visibility = Visibility.Collapsed;
                    imagePos1_5.Visibility = Visibility.Collapsed;
                    imagePos1_6.Visibility = Visibility.Collapsed;
                    imagePos1_7.Visibility = Visibility.Collapsed;
                    imagePos1_8.Visibility = Visibility.Collapsed;
                    imagePos1_9.Visibility = Visibility.Collapsed;
                    break;
                case 4:
                    imagePos1_0.Visibility = Visibility.Collapsed;
                    imagePos1_1.Visibility = Visibility.Collapsed;
                    imagePos1_2.Visibility = Visibility.Collapsed;
                    imagePos1_3.Visibility = Visibility.Collapsed;
                    imagePos1_4.Visibility = Visibility.Visible;
                    imagePos1_5.Visibility = Visibility.Collapsed;
                    imagePos1_6.Visibility = Visibility.Collapsed;
                    imagePos1_7.Visibility = Visibility.Collapsed;
                    imagePos1_8.Visibility = Visibility.Collapsed;
                    imagePos1_9.Visibility = Visibility.Collapsed;
                    break;
                case 5:
                    imagePos1_0.Visibility = Visibility.Collapsed;
                    imagePos1_1.Visibility = Visibility.Collapsed;
                    imagePos1_2.Visibility = Visibility.Collapsed;
                    imagePos1_3.Visibility = Visibility.Collapsed;
                    imagePos1_4.Visibility = Visibility.Collapsed;
                    imagePos1_5.Visibility = Visibility.Visible;
                    imagePos1_6.Visibility = Visibility.Collapsed;
                    imagePos1_7.Visibility = Visibility.Collapsed;
                    imagePos1_8.Visibility = Visibility.Collapsed;
                    imagePos1_9.Visibility = Visibility.Collapsed;
                    break;
                case 6:
                    imagePos1_0.Visibility = Visibility.Collapsed;
                    imagePos1_1.Visibility = Visibility.Collapsed;
                    imagePos1_2.Visibility = Visibility.Collapsed;
                    imagePos1_3.Visibility = Visibility.Collapsed;
                    imagePos1_4.Visibility = Visibility.Collapsed;
                    imagePos1_5.Visibility = Visibility.Collapsed;
                    imagePos1_6.Visibility = Visibility.Visible;
                    imagePos1_7.Visibility = Visibility.Collapsed;
                    imagePos1_8.Visibility = Visibility.Collapsed;
                    imagePos1_9.Visibility = Visibility.Collapsed;
                    break;
                case 7:
                    imagePos1_0.Visibility = Visibility.Collapsed;
                    imagePos1_1.Visibility = Visibility.Collapsed;
                    imagePos1_2.Visibility = Visibility.Collapsed;
                    imagePos1_3.Visibility = Visibility.Collapsed;
                    imagePos1_4.Visibility = Visibility.Collapsed;
                    imagePos1_5.Visibility = Visibility.Collapsed;
                    imagePos1_6.Visibility = Visibility.Collapsed;
                    imagePos1_7.Visibility = Visibility.Visible;
                    imagePos1_8.Visibility = Visibility.Collapsed;
                    imagePos1_9.Visibility = Visibility.Collapsed;
                    break;
                case 8:
                    imagePos1_0.Visibility = Visibility.Collapsed;
                    imagePos1_1.Visibility = Visibility.Collapsed;
                    imagePos1_2.Visibility = Visibility.Collapsed;
                    imagePos1_3.Visibility = Visibility.Collapsed;
                    imagePos1_4.Visibility = Visibility.Collapsed;
                    imagePos1_5.Visibility = Visibility.Collapsed;
                    imagePos1_6.Visibility = Visibility.Collapsed;
                    imagePos1_7.Visibility = Visibility.Collapsed;
                    imagePos1_8.Visibility = Visibility.Visible;
                    imagePos1_9.Visibility = Visibility.Collapsed;
                    break;
                case 9:
                    imagePos1_0.Visibility = Visibility.Collapsed;
                    imagePos1_1.Visibility = Visibility.Collapsed;
                    imagePos1_2.Visibility = Visibility.Collapsed;
                    imagePos1_3.Visibility = Visibility.Collapsed;
                    imagePos1_4.Visibility = Visibility.Collapsed;
                    imagePos1_5.Visibility = Visibility.Collapsed;
                    imagePos1_6.Visibility = Visibility.Collapsed;
                    imagePos1_7.Visibility = Visibility.Collapsed;
                    imagePos1_8.Visibility = Visibility.Collapsed;
                    imagePos1_9.Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// Second digit of the frequency text: "098.3" shows 9 and "103.8" shows 0. The Japan range
        /// 76.0 to 90.0 only uses 7, 8 and 9 here.
        /// </summary>
        private void DisplayNumberTube2(int position)
        {
            switch (position)
            {
                case 0:
                    imagePos2_0.Visibility = Visibility.Visible;
                    imagePos2_1.Visibility = Visibility.Collapsed;
                    imagePos2_2.Visibility = Visibility.Collapsed;
                    imagePos2_3.Visibility = Visibility.Collapsed;
                    imagePos2_4.Visibility = Visibility.Collapsed;
                    imagePos2_5.Visibility = Visibility.Collapsed;
                    imagePos2_6.Visibility = Visibility.Collapsed;
                    imagePos2_7.Visibility = Visibility.Collapsed;
                    imagePos2_8.Visibility = Visibility.Collapsed;
                    imagePos2_9.Visibility = Visibility.Collapsed;
                    break;
                case 1:
                    imagePos2_0.Visibility = Visibility.Collapsed;
                    imagePos2_1.Visibility = Visibility.Visible;
                    imagePos2_2.Visibility = Visibility.Collapsed;
                    imagePos2_3.Visibility = Visibility.Collapsed;
                    imagePos2_4.Visibility = Visibility.Collapsed;
                    imagePos2_5.Visibility = Visibility.Collapsed;
                    imagePos2_6.Visibility = Visibility.Collapsed;
                    imagePos2_7.Visibility = Visibility.Collapsed;
                    imagePos2_8.Visibility = Visibility.Collapsed;
                    imagePos2_9.Visibility = Visibility.Collapsed;
                    break;
                case 2:
                    imagePos2_0.Visibility = Visibility.Collapsed;
                    imagePos2_1.Visibility = Visibility.Collapsed;
                    imagePos2_2.Visibility = Visibility.Visible;
                    imagePos2_3.Visibility = Visibility.Collapsed;
                    imagePos2_4.Visibility = Visibility.Collapsed;
                    imagePos2_5.Visibility = Visibility.Collapsed;
                    imagePos2_6.Visibility = Visibility.Collapsed;
                    imagePos2_7.Visibility = Visibility.Collapsed;
                    imagePos2_8.Visibility = Visibility.Collapsed;
                    imagePos2_9.Visibility = Visibility.Collapsed;
                    break;
                case 3:
                    imagePos2_0.Visibility = Visibility.Collapsed;
                    imagePos2_1.Visibility = Visibility.Collapsed;
                    imagePos2_2.Visibility = Visibility.Collapsed;
                    imagePos2_3.Visibility = Visibility.Visible;
                    imagePos2_4.Visibility = Visibility.Collapsed;
                    imagePos2_5.Visibility = Visibility.Collapsed;
                    imagePos2_6.Visibility = Visibility.Collapsed;
                    imagePos2_7.Visibility = Visibility.Collapsed;
                    imagePos2_8.Visibility = Visibility.Collapsed;
                    imagePos2_9.Visibility = Visibility.Collapsed;
                    break;
                case 4:
                    imagePos2_0.Visibility = Visibility.Collapsed;
                    imagePos2_1.Visibility = Visibility.Collapsed;
                    imagePos2_2.Visibility = Visibility.Collapsed;
                    imagePos2_3.Visibility = Visibility.Collapsed;
                    imagePos2_4.Visibility = Visibility.Visible;
                    imagePos2_5.Visibility = Visibility.Collapsed;
                    imagePos2_6.Visibility = Visibility.Collapsed;
                    imagePos2_7.Visibility = Visibility.Collapsed;
                    imagePos2_8.Visibility = Visibility.Collapsed;
                    imagePos2_9.Visibility = Visibility.Collapsed;
                    break;
                case 5:
                    imagePos2_0.Visibility = Visibility.Collapsed;
                    imagePos2_1.Visibility = Visibility.Collapsed;
                    imagePos2_2.Visibility = Visibility.Collapsed;
                    imagePos2_3.Visibility = Visibility.Collapsed;
                    imagePos2_4.Visibility = Visibility.Collapsed;
                    imagePos2_5.Visibility = Visibility.Visible;
                    imagePos2_6.Visibility = Visibility.Collapsed;
                    imagePos2_7.Visibility = Visibility.Collapsed;
                    imagePos2_8.Visibility = Visibility.Collapsed;
                    imagePos2_9.Visibility = Visibility.Collapsed;
                    break;
                case 6:
                    imagePos2_0.Visibility = Visibility.Collapsed;
                    imagePos2_1.Visibility = Visibility.Collapsed;
                    imagePos2_2.Visibility = Visibility.Collapsed;
                    imagePos2_3.Visibility = Visibility.Collapsed;
                    imagePos2_4.Visibility = Visibility.Collapsed;
                    imagePos2_5.Visibility = Visibility.Collapsed;
                    imagePos2_6.Visibility = Visibility.Visible;
                    imagePos2_7.Visibility = Visibility.Collapsed;
                    imagePos2_8.Visibility = Visibility.Collapsed;
                    imagePos2_9.Visibility = Visibility.Collapsed;
                    break;
                case 7:
                    imagePos2_0.Visibility = Visibility.Collapsed;
                    imagePos2_1.Visibility = Visibility.Collapsed;
                    imagePos2_2.Visibility = Visibility.Collapsed;
                    imagePos2_3.Visibility = Visibility.Collapsed;
                    imagePos2_4.Visibility = Visibility.Collapsed;
                    imagePos2_5.Visibility = Visibility.Collapsed;
                    imagePos2_6.Visibility = Visibility.Collapsed;
                    imagePos2_7.Visibility = Visibility.Visible;
                    imagePos2_8.Visibility = Visibility.Collapsed;
                    imagePos2_9.Visibility = Visibility.Collapsed;
                    break;
                case 8:
                    imagePos2_0.Visibility = Visibility.Collapsed;
                    imagePos2_1.Visibility = Visibility.Collapsed;
                    imagePos2_2.Visibility = Visibility.Collapsed;
                    imagePos2_3.Visibility = Visibility.Collapsed;
                    imagePos2_4.Visibility = Visibility.Collapsed;
                    imagePos2_5.Visibility = Visibility.Collapsed;
                    imagePos2_6.Visibility = Visibility.Collapsed;
                    imagePos2_7.Visibility = Visibility.Collapsed;
                    imagePos2_8.Visibility = Visibility.Visible;
                    imagePos2_9.Visibility = Visibility.Collapsed;
                    break;
                case 9:
                    imagePos2_0.Visibility = Visibility.Collapsed;
                    imagePos2_1.Visibility = Visibility.Collapsed;
                    imagePos2_2.Visibility = Visibility.Collapsed;
                    imagePos2_3.Visibility = Visibility.Collapsed;
                    imagePos2_4.Visibility = Visibility.Collapsed;
                    imagePos2_5.Visibility = Visibility.Collapsed;
                    imagePos2_6.Visibility = Visibility.Collapsed;
                    imagePos2_7.Visibility = Visibility.Collapsed;
                    imagePos2_8.Visibility = Visibility.Collapsed;
                    imagePos2_9.Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// Third digit, the units of the MHz value: for "103.8" this tube shows 3.
        /// </summary>
        private void DisplayNumberTube3(int position)
        {
            switch (position)
            {
                case 0:
                    imagePos3_0.Visibility = Visibility.Visible;
                    imagePos3_1.Visibility = Visibility.Collapsed;
                    imagePos3_2.Visibility = Visibility.Collapsed;
                    imagePos3_3.Visibility = Visibility.Collapsed;
                    imagePos3_4.Visibility = Visibility.Collapsed;
                    imagePos3_5.Visibility = Visibility.Collapsed;
                    imagePos3_6.Visibility = Visibility.Collapsed;
                    imagePos3_7.Visibility = Visibility.Collapsed;
                    imagePos3_8.Visibility = Visibility.Collapsed;
                    imagePos3_9.Visibility = Visibility.Collapsed;
                    break;
                case 1:
                    imagePos3_0.Visibility = Visibility.Collapsed;
                    imagePos3_1.Visibility = Visibility.Visible;
                    imagePos3_2.Visibility = Visibility.Collapsed;
                    imagePos3_3.Visibility = Visibility.Collapsed;
                    imagePos3_4.Visibility = Visibility.Collapsed;
                    imagePos3_5.Visibility = Visibility.Collapsed;
                    imagePos3_6.Visibility = Visibility.Collapsed;
                    imagePos3_7.Visibility = Visibility.Collapsed;
                    imagePos3_8.Visibility = Visibility.Collapsed;
                    imagePos3_9.Visibility = Visibility.Collapsed;
                    break;
                case 2:
                    imagePos3_0.Visibility = Visibility.Collapsed;
                    imagePos3_1.Visibility = Visibility.Collapsed;
                    imagePos3_2.Visibility = Visibility.Visible;
                    imagePos3_3.Visibility = Visibility.Collapsed;
                    imagePos3_4.Visibility = Visibility.Collapsed;
                    imagePos3_5.Visibility = Visibility.Collapsed;
                    imagePos3_6.Visibility = Visibility.Collapsed;
                    imagePos3_7.Visibility = Visibility.Collapsed;
                    imagePos3_8.Visibility = Visibility.Collapsed;
                    imagePos3_9.Visibility = Visibility.Collapsed;
                    break;
                case 3:
                    imagePos3_0.Visibility = Visibility.Collapsed;
                    imagePos3_1.Visibility = Visibility.Collapsed;
                    imagePos3_2.Visibility = Visibility.Collapsed;
                    imagePos3_3.Visibility = Visibility.Visible;
                    imagePos3_4.Visibility = Visibility.Collapsed;
                    imagePos3_5.Visibility = Visibility.Collapsed;
                    imagePos3_6.Visibility = Visibility.Collapsed;
                    imagePos3_7.Visibility = Visibility.Collapsed;
                    imagePos3_8.Visibility = Visibility.Collapsed;
                    imagePos3_9.Visibility = Visibility.Collapsed;
                    break;
                case 4:
                    imagePos3_0.Visibility = Visibility.Collapsed;
                    imagePos3_1.Visibility = Visibility.Collapsed;
                    imagePos3_2.Visibility = Visibility.Collapsed;
                    imagePos3_3.Visibility = Visibility.Collapsed;
                    imagePos3_4.Visibility = Visibility.Visible;
                    imagePos3_5.Visibility = Visibility.Collapsed;
                    imagePos3_6.Visibility = Visibility.Collapsed;
                    imagePos3_7.Visibility = Visibility.Collapsed;
                    imagePos3_8.Visibility = Visibility.Collapsed;
                    imagePos3_9.Visibility = Visibility.Collapsed;
                    break;
                case 5:
                    imagePos3_0.Visibility = Visibility.Collapsed;
                    imagePos3_1.Visibility = Visibility.Collapsed;
                    imagePos3_2.Visibility = Visibility.Collapsed;
                    imagePos3_3.Visibility = Visibility.Collapsed;
                    imagePos3_4.Visibility = Visibility.Collapsed;
                    imagePos3_5.Visibility = Visibility.Visible;
                    imagePos3_6.Visibility = Visibility.Collapsed;
                    imagePos3_7.Visibility = Visibility.Collapsed;
                    imagePos3_8.Visibility = Visibility.Collapsed;
                    imagePos3_9.Visibility = Visibility.Collapsed;
                    break;
                case 6:
                    imagePos3_0.Visibility = Visibility.Collapsed;
                    imagePos3_1.Visibility = Visibility.Collapsed;
                    imagePos3_2.Visibility = Visibility.Collapsed;
                    imagePos3_3.Visibility = Visibility.Collapsed;
                    imagePos3_4.Visibility = Visibility.Collapsed;
                    imagePos3_5.Visibility = Visibility.Collapsed;
                    imagePos3_6.Visibility = Visibility.Visible;
                    imagePos3_7.Visibility = Visibility.Collapsed;
                    imagePos3_8.Visibility = Visibility.Collapsed;
                    imagePos3_9.Visibility = Visibility.Collapsed;
                    break;
                case 7:
                    imagePos3_0.Visibility = Visibility.Collapsed;
                    imagePos3_1.Visibility = Visibility.Collapsed;
                    imagePos3_2.Visibility = Visibility.Collapsed;
                    imagePos3_3.Visibility = Visibility.Collapsed;
                    imagePos3_4.Visibility = Visibility.Collapsed;
                    imagePos3_5.Visibility = Visibility.Collapsed;
                    imagePos3_6.Visibility = Visibility.Collapsed;
                    imagePos3_7.Visibility = Visibility.Visible;
                    imagePos3_8.Visibility = Visibility.Collapsed;
                    imagePos3_9.Visibility = Visibility.Collapsed;
                    break;
                case 8:
                    imagePos3_0.Visibility = Visibility.Collapsed;
                    imagePos3_1.Visibility = Visibility.Collapsed;
                    imagePos3_2.Visibility = Visibility.Collapsed;
                    imagePos3_3.Visibility = Visibility.Collapsed;
                    imagePos3_4.Visibility = Visibility.Collapsed;
                    imagePos3_5.Visibility = Visibility.Collapsed;
                    imagePos3_6.Visibility = Visibility.Collapsed;
                    imagePos3_7.Visibility = Visibility.Collapsed;
                    imagePos3_8.Visibility = Visibility.Visible;
                    imagePos3_9.Visibility = Visibility.Collapsed;
                    break;
                case 9:
                    imagePos3_0.Visibility = Visibility.Collapsed;
                    imagePos3_1.Visibility = Visibility.Collapsed;
                    imagePos3_2.Visibility = Visibility.Collapsed;
                    imagePos3_3.Visibility = Visibility.Collapsed;
                    imagePos3_4.Visibility = Visibility.Collapsed;
                    imagePos3_5.Visibility = Visibility.Collapsed;
                    imagePos3_6.Visibility = Visibility.Collapsed;
                    imagePos3_7.Visibility = Visibility.Collapsed;
                    imagePos3_8.Visibility = Visibility.Collapsed;
                    imagePos3_9.Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// Fifth character of the text, the tenths digit after the separator: for "103.8" this tube
        /// shows 8.
        /// </summary>
        private void DisplayNumberTube5(int position)
        {
            switch (position)
            {
                case 0:
                    imagePos5_0.Visibility = Visibility.Visible;
                    imagePos5_1.Visibility = Visibility.Collapsed;
                    imagePos5_2.Visibility = Visibility.Collapsed;
                    imagePos5_3.Visibility = Visibility.Collapsed;
                    imagePos5_4.Visibility = Visibility.Collapsed;
                    imagePos5_5.Visibility = Visibility.Collapsed;
                    imagePos5_6.Visibility = Visibility.Collapsed;
                    imagePos5_7.Visibility = Visibility.Collapsed;
                    imagePos5_8.Visibility = Visibility.Collapsed;
                    imagePos5_9.Visibility = Visibility.Collapsed;
                    break;
                case 1:
                    imagePos5_0.Visibility = Visibility.Collapsed;
                    imagePos5_1.Visibility = Visibility.Visible;
                    imagePos5_2.Visibility = Visibility.Collapsed;
                    imagePos5_3.Visibility = Visibility.Collapsed;
                    imagePos5_4.Visibility = Visibility.Collapsed;
                    imagePos5_5.Visibility = Visibility.Collapsed;
                    imagePos5_6.Visibility = Visibility.Collapsed;
                    imagePos5_7.Visibility = Visibility.Collapsed;
                    imagePos5_8.Visibility = Visibility.Collapsed;
                    imagePos5_9.Visibility = Visibility.Collapsed;
                    break;
                case 2:
                    imagePos5_0.Visibility = Visibility.Collapsed;
                    imagePos5_1.Visibility = Visibility.Collapsed;
                    imagePos5_2.Visibility = Visibility.Visible;
                    imagePos5_3.Visibility = Visibility.Collapsed;
                    imagePos5_4.Visibility = Visibility.Collapsed;
                    imagePos5_5.Visibility = Visibility.Collapsed;
                    imagePos5_6.Visibility = Visibility.Collapsed;
                    imagePos5_7.Visibility = Visibility.Collapsed;
                    imagePos5_8.Visibility = Visibility.Collapsed;
                    imagePos5_9.Visibility = Visibility.Collapsed;
                    break;
                case 3:
                    imagePos5_0.Visibility = Visibility.Collapsed;
                    imagePos5_1.Visibility = Visibility.Collapsed;
                    imagePos5_2.Visibility = Visibility.Collapsed;
                    imagePos5_3.Visibility = Visibility.Visible;
                    imagePos5_4.Visibility = Visibility.Collapsed;
                    imagePos5_5.Visibility = Visibility.Collapsed;
                    imagePos5_6.Visibility = Visibility.Collapsed;
                    imagePos5_7.Visibility = Visibility.Collapsed;
                    imagePos5_8.Visibility = Visibility.Collapsed;
                    imagePos5_9.Visibility = Visibility.Collapsed;
                    break;
                case 4:
                    imagePos5_0.Visibility = Visibility.Collapsed;
                    imagePos5_1.Visibility = Visibility.Collapsed;
                    imagePos5_2.Visibility = Visibility.Collapsed;
                    imagePos5_3.Visibility = Visibility.Collapsed;
                    imagePos5_4.Visibility = Visibility.Visible;
                    imagePos5_5.Visibility = Visibility.Collapsed;
                    imagePos5_6.Visibility = Visibility.Collapsed;
                    imagePos5_7.Visibility = Visibility.Collapsed;
                    imagePos5_8.Visibility = Visibility.Collapsed;
                    imagePos5_9.Visibility = Visibility.Collapsed;
                    break;
                case 5:
                    imagePos5_0.Visibility = Visibility.Collapsed;
                    imagePos5_1.Visibility = Visibility.Collapsed;
                    imagePos5_2.Visibility = Visibility.Collapsed;
                    imagePos5_3.Visibility = Visibility.Collapsed;
                    imagePos5_4.Visibility = Visibility.Collapsed;
                    imagePos5_5.Visibility = Visibility.Visible;
                    imagePos5_6.Visibility = Visibility.Collapsed;
                    imagePos5_7.Visibility = Visibility.Collapsed;
                    imagePos5_8.Visibility = Visibility.Collapsed;
                    imagePos5_9.Visibility = Visibility.Collapsed;
                    break;
                case 6:
                    imagePos5_0.Visibility = Visibility.Collapsed;
                    imagePos5_1.Visibility = Visibility.Collapsed;
                    imagePos5_2.Visibility = Visibility.Collapsed;
                    imagePos5_3.Visibility = Visibility.Collapsed;
                    imagePos5_4.Visibility = Visibility.Collapsed;
                    imagePos5_5.Visibility = Visibility.Collapsed;
                    imagePos5_6.Visibility = Visibility.Visible;
                    imagePos5_7.Visibility = Visibility.Collapsed;
                    imagePos5_8.Visibility = Visibility.Collapsed;
                    imagePos5_9.Visibility = Visibility.Collapsed;
                    break;
                case 7:
                    imagePos5_0.Visibility = Visibility.Collapsed;
                    imagePos5_1.Visibility = Visibility.Collapsed;
                    imagePos5_2.Visibility = Visibility.Collapsed;
                    imagePos5_3.Visibility = Visibility.Collapsed;
                    imagePos5_4.Visibility = Visibility.Collapsed;
                    imagePos5_5.Visibility = Visibility.Collapsed;
                    imagePos5_6.Visibility = Visibility.Collapsed;
                    imagePos5_7.Visibility = Visibility.Visible;
                    imagePos5_8.Visibility = Visibility.Collapsed;
                    imagePos5_9.Visibility = Visibility.Collapsed;
                    break;
                case 8:
                    imagePos5_0.Visibility = Visibility.Collapsed;
                    imagePos5_1.Visibility = Visibility.Collapsed;
                    imagePos5_2.Visibility = Visibility.Collapsed;
                    imagePos5_3.Visibility = Visibility.Collapsed;
                    imagePos5_4.Visibility = Visibility.Collapsed;
                    imagePos5_5.Visibility = Visibility.Collapsed;
                    imagePos5_6.Visibility = Visibility.Collapsed;
                    imagePos5_7.Visibility = Visibility.Collapsed;
                    imagePos5_8.Visibility = Visibility.Visible;
                    imagePos5_9.Visibility = Visibility.Collapsed;
                    break;
                case 9:
                    imagePos5_0.Visibility = Visibility.Collapsed;
                    imagePos5_1.Visibility = Visibility.Collapsed;
                    imagePos5_2.Visibility = Visibility.Collapsed;
                    imagePos5_3.Visibility = Visibility.Collapsed;
                    imagePos5_4.Visibility = Visibility.Collapsed;
                    imagePos5_5.Visibility = Visibility.Collapsed;
                    imagePos5_6.Visibility = Visibility.Collapsed;
                    imagePos5_7.Visibility = Visibility.Collapsed;
                    imagePos5_8.Visibility = Visibility.Collapsed;
                    imagePos5_9.Visibility = Visibility.Visible;
                    break;
            }
        }


        /// <summary>
        /// Shows which preset is active. Button 0 means manual tuning and clears all highlights.
        /// Buttons 1 to 8 show that row's station name and light only that button's image. A value
        /// above 8 would still read a row for the name but would change no image.
        /// </summary>
        private void ActivateStationButton(int ButtonNo)
        {
            // Row 0 is the settings row, so its StationName is never displayed; manual mode gets a
            // fixed label instead.
            if (ButtonNo == 0)
                textBlockSTname.Text = "manual tuning";
            else
                textBlockSTname.Text = tubefmradioDataContext.TubeFmRadios[ButtonNo].StationName;

            switch (ButtonNo)
            {
                // Manual tuning: every preset image goes to the off picture.
                case 0:
                    imageST1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST3.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST4.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST5.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST6.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST7.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST8.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    break;
                // Each of cases 1 to 8 lights one image and resets the other seven, so an earlier
                // highlight never lingers.
                case 1:
                    imageST1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_on.png", UriKind.Relative));
                    imageST2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST3.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST4.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST5.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST6.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST7.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST8.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    break;
                case 2:
                    imageST1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_on.png", UriKind.Relative));
                    imageST3.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST4.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST5.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST6.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST7.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST8.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    break;
                case 3:
                    imageST1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST3.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_on.png", UriKind.Relative));
                    imageST4.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST5.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST6.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST7.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST8.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    break;
                case 4:
                    imageST1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST3.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST4.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_on.png", UriKind.Relative));
                    imageST5.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST6.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST7.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST8.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    break;
                case 5:
                    imageST1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST3.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST4.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST5.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_on.png", UriKind.Relative));
                    imageST6.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST7.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST8.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    break;
                case 6:
                    imageST1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST3.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST4.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST5.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST6.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_on.png", UriKind.Relative));
                    imageST7.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST8.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    break;
                case 7:
                    imageST1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST3.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST4.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST5.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST6.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST7.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_on.png", UriKind.Relative));
                    imageST8.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    break;
                case 8:
                    imageST1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST3.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST4.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST5.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST6.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST7.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
                    imageST8.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_on.png", UriKind.Relative));
                    break;
            }
        }

        // Update standardized StationButtonppositions
        private void InitStationButtonsPosition()
        {
            // Mirrors row 0's value into app.StationButtonsPos. OnNavigatedTo later tests that
            // value against the "<empty>" marker before writing it back to the database.
            App app = Application.Current as App;
            app.StationButtonsPos = tubefmradioDataContext.TubeFmRadios[0].StationButtonsPosition;

            // Places the two fine-tune buttons and their labels at one height: 296 for "middle" or
            // 668 for "bottom", with each label 2 pixels above its image. "hide" collapses all
            // four. Because of that, "middle" and "bottom" both set them visible again. Any other
            // value leaves positions and visibility unchanged.
            switch (tubefmradioDataContext.TubeFmRadios[0].StationButtonsPosition)
            {
                case "middle":
                    Canvas.SetLeft(imageFTl, 10.0);     Canvas.SetTop(imageFTl, 296.0);
                    Canvas.SetLeft(imageFTr, 415.0);    Canvas.SetTop(imageFTr, 296.0);
                    Canvas.SetLeft(textBlockFTl, 16.0); Canvas.SetTop(textBlockFTl, 294.0);
                    Canvas.SetLeft(textBlockFTr, 403.0);Canvas.SetTop(textBlockFTr, 294.0);
                    textBlockFTl.Visibility = Visibility.Visible;
                    textBlockFTr.Visibility = Visibility.Visible;
                    imageFTr.Visibility = Visibility.Visible;
                    imageFTl.Visibility = Visibility.Visible;
                    break;
                case "bottom":
                    Canvas.SetLeft(imageFTl, 10.0);     Canvas.SetTop(imageFTl, 668.0);
                    Canvas.SetLeft(imageFTr, 415.0);    Canvas.SetTop(imageFTr, 668.0);
                    Canvas.SetLeft(textBlockFTl, 16.0); Canvas.SetTop(textBlockFTl, 666.0);
                    Canvas.SetLeft(textBlockFTr, 403.0);Canvas.SetTop(textBlockFTr, 666.0);
                    textBlockFTl.Visibility = Visibility.Visible;
                    textBlockFTr.Visibility = Visibility.Visible;
                    imageFTr.Visibility = Visibility.Visible;
                    imageFTl.Visibility = Visibility.Visible;
                    break;
                case "hide":
                    textBlockFTl.Visibility = Visibility.Collapsed;
                    textBlockFTr.Visibility = Visibility.Collapsed;
                    imageFTr.Visibility = Visibility.Collapsed;
                    imageFTl.Visibility = Visibility.Collapsed;
                    break;
            }       
        }

        /// <summary>
        /// Writes each preset's stored frequency onto its button label with "#00.0", so 88.6 shows
        /// as "88.6" and 103.8 as "103.8". It indexes rows 1 to 8 directly, so all nine rows must
        /// exist.
        /// </summary>
        private void InitStationstasten()
        {
            textBlockST1.Text = tubefmradioDataContext.TubeFmRadios[1].Frequency.ToString("#00.0");
            textBlockST2.Text = tubefmradioDataContext.TubeFmRadios[2].Frequency.ToString("#00.0");
            textBlockST3.Text = tubefmradioDataContext.TubeFmRadios[3].Frequency.ToString("#00.0");
            textBlockST4.Text = tubefmradioDataContext.TubeFmRadios[4].Frequency.ToString("#00.0");
            textBlockST5.Text = tubefmradioDataContext.TubeFmRadios[5].Frequency.ToString("#00.0");
            textBlockST6.Text = tubefmradioDataContext.TubeFmRadios[6].Frequency.ToString("#00.0");
            textBlockST7.Text = tubefmradioDataContext.TubeFmRadios[7].Frequency.ToString("#00.0");
            textBlockST8.Text = tubefmradioDataContext.TubeFmRadios[8].Frequency.ToString("#00.0");
        }

        // Datenbankaktionen - Datenbank und Erststammsender anlegen
        private void InitDB()
        {
            // Seeds defaults only into a completely empty list; a list that already has rows is
            // left as it is.
            if (tubefmradioDataContext.TubeFmRadios.Count == 0)
                AddDefaultStation();
        }

        /// <summary>
        /// Builds the nine default rows in button order. Each block runs only when the count equals
        /// its own index. Each insert is submitted and also added to TubeFmRadios, so the next
        /// block's count check sees it. Starting from an empty list, all nine blocks run in one
        /// call.
        /// </summary>
        private void AddDefaultStation()
        {
                if (tubefmradioDataContext.TubeFmRadios.Count == 0)
                {
                    // Row 0 is the settings row. StationName carries a fixed marker, Frequency
                    // holds the last tuned frequency and LastStationButton the last selected
                    // button. It also stores the fine-tune button position and whether the start
                    // hint is shown.
                    var tube1 = new TubeFmRadio()
                    {
                        StationName = "savelastfreq",
                        Frequency   = 88.6,
                        LastStationButton = 1,
                        StationButtonsPosition = "bottom",
                        DisplayStartupscreen = "yes"
                    };

                    // The row is queued for the table and committed at once. Add keeps the
                    // in-memory list, through which every read in this class goes, in step with
                    // the table.
                    tubefmradioDataContext.TubeFmRadioTable.InsertOnSubmit(tube1);
                    tubefmradioDataContext.SubmitChanges();
                    tubefmradioDataContext.TubeFmRadios.Add(tube1);
                }
                // Rows 1 to 8 are presets. Their LastStationButton is set to 0; this page only
                // ever reads that field from row 0.
                if (tubefmradioDataContext.TubeFmRadios.Count == 1)
                {
                    var tube2 = new TubeFmRadio()
                    {
                        StationName = "radio station 1",
                        Frequency = 88.6,
                        LastStationButton = 0
                    };

                    tubefmradioDataContext.TubeFmRadioTable.InsertOnSubmit(tube2);
                    tubefmradioDataContext.SubmitChanges();
                    tubefmradioDataContext.TubeFmRadios.Add(tube2);
                }
                if (tubefmradioDataContext.TubeFmRadios.Count == 2)
                {
                    var tube3 = new TubeFmRadio()
                    {
                        StationName = "radio station 2",
                        Frequency = 89.9,
                        LastStationButton = 0
                    };

                    tubefmradioDataContext.TubeFmRadioTable.InsertOnSubmit(tube3);
                    tubefmradioDataContext.SubmitChanges();
                    tubefmradioDataContext.TubeFmRadios.Add(tube3);
                }
                if (tubefmradioDataContext.TubeFmRadios.Count == 3)
                {
                    var tube4 = new TubeFmRadio()
                    {
                        StationName = "radio station 3",
                        Frequency = 92.0,
                        LastStationButton = 0
                    };

                    tubefmradioDataContext.TubeFmRadioTable.InsertOnSubmit(tube4);
                    tubefmradioDataContext.SubmitChanges();
                    tubefmradioDataContext.TubeFmRadios.Add(tube4);
                }
                if (tubefmradioDataContext.TubeFmRadios.Count == 4)
                {
                    var tube5 = new TubeFmRadio()
                    {
                        StationName = "radio station 4",
                        Frequency = 92.2,
                        LastStationButton = 0
                    };

                    tubefmradioDataContext.TubeFmRadioTable.InsertOnSubmit(tube5);
                    tubefmradioDataContext.SubmitChanges();
                    tubefmradioDataContext.TubeFmRadios.Add(tube5);
                }
                if (tubefmradioDataContext.TubeFmRadios.Count == 5)
                {
                    var tube6 = new TubeFmRadio()
                    {
                        StationName = "radio station 5",
                        Frequency = 97.7,
                        LastStationButton = 0
                    };

                    tubefmradioDataContext.TubeFmRadioTable.InsertOnSubmit(tube6);
                    tubefmradioDataContext.SubmitChanges();
                    tubefmradioDataContext.TubeFmRadios.Add(tube6);
                }
                if (tubefmradioDataContext.TubeFmRadios.Count == 6)
                {
                    var tube7 = new TubeFmRadio()
                    {
                        StationName = "radio station 6",
                        Frequency = 99.9,
                        LastStationButton = 0
                    };

                    tubefmradioDataContext.TubeFmRadioTable.InsertOnSubmit(tube7);
                    tubefmradioDataContext.SubmitChanges();
                    tubefmradioDataContext.TubeFmRadios.Add(tube7);
                }
                if (tubefmradioDataContext.TubeFmRadios.Count == 7)
                {
                    var tube8 = new TubeFmRadio()
                    {
                        StationName = "radio station 7",
                        Frequency = 102.5,
                        LastStationButton = 0
                    };

                    tubefmradioDataContext.TubeFmRadioTable.InsertOnSubmit(tube8);
                    tubefmradioDataContext.SubmitChanges();
                    tubefmradioDataContext.TubeFmRadios.Add(tube8);
                }
                if (tubefmradioDataContext.TubeFmRadios.Count == 8)
                {
                    var tube9 = new TubeFmRadio()
                    {
                        StationName = "radio station 8",
                        Frequency = 103.8,
                        LastStationButton = 0
                    };

                    tubefmradioDataContext.TubeFmRadioTable.InsertOnSubmit(tube9);
                    tubefmradioDataContext.SubmitChanges();
                    tubefmradioDataContext.TubeFmRadios.Add(tube9);
                }
        }


        /// <summary>
        /// With the radio off, the dial, presets and fine-tune buttons stop taking touches.
        /// app.radioOn carries the state to PhoneApplicationPage_Loaded_1, which reapplies it on
        /// return.
        /// </summary>
        private void DisplayTubeOff()
        {
            App app = Application.Current as App;

            // Switching hit testing off keeps the controls drawn but makes them ignore touches.
            // The power switch is not in this list, so it can still turn the radio back on.
            Scv.IsHitTestVisible = false;
            imageST1.IsHitTestVisible = false;
            imageST2.IsHitTestVisible = false;
            imageST3.IsHitTestVisible = false;
            imageST4.IsHitTestVisible = false;
            imageST5.IsHitTestVisible = false;
            imageST6.IsHitTestVisible = false;
            imageST7.IsHitTestVisible = false;
            imageST8.IsHitTestVisible = false;
            imageFTl.IsHitTestVisible = false;
            imageFTr.IsHitTestVisible = false;

            imageOnOff.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/SchalterRetroOff.png", UriKind.Relative));
            imageOnOffLicht.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/GlimmlOff.png", UriKind.Relative));
            imageFMdial.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/fm_dial_875_108_off.jpg", UriKind.Relative));
            imageZeiger.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/Zeiger_off.png", UriKind.Relative));

            // The _off images are shown on the four digit tubes and collapsed again by
            // DisplayTubeOn. imageFMdial_LayoutUpdated keeps setting the digit images meanwhile.
            imagePos1_off.Visibility = Visibility.Visible;
            imagePos2_off.Visibility = Visibility.Visible;
            imagePos3_off.Visibility = Visibility.Visible;
            imagePos5_off.Visibility = Visibility.Visible;

            // Presets get a third picture, different from the on and off ones used by
            // ActivateStationButton. DisplayTubeOn restores the normal highlight through
            // ActivateStationButton.
            imageST1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off1.png", UriKind.Relative));
            imageST2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off1.png", UriKind.Relative));
            imageST3.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off1.png", UriKind.Relative));
            imageST4.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off1.png", UriKind.Relative));
            imageST5.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off1.png", UriKind.Relative));
            imageST6.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off1.png", UriKind.Relative));
            imageST7.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off1.png", UriKind.Relative));
            imageST8.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off1.png", UriKind.Relative));

            // The fourth tube gets a different picture from the one DisplayTubeOn puts back.
            imagePos4.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/r_leer.png", UriKind.Relative));
            // The label keeps reading "radio off" until DisplayTubeOn calls ActivateStationButton
            // again.
            textBlockSTname.Text = "radio off";
            OnOff = "off"; app.radioOn = false;
        }


        /// <summary>
        /// Reverses DisplayTubeOff: re-enables touch on the dial, presets and fine-tune buttons,
        /// loads the lit images, hides the tube _off images and sets app.radioOn to true. It does
        /// not set the receiver's power itself. On the first load the Loaded handler reads
        /// app.radioOn a few lines later and switches the receiver on.
        /// </summary>
        private void DisplayTubeOn()
        {
            App app = Application.Current as App;

            Scv.IsHitTestVisible = true;
            imageST1.IsHitTestVisible = true;
            imageST2.IsHitTestVisible = true;
            imageST3.IsHitTestVisible = true;
            imageST4.IsHitTestVisible = true;
            imageST5.IsHitTestVisible = true;
            imageST6.IsHitTestVisible = true;
            imageST7.IsHitTestVisible = true;
            imageST8.IsHitTestVisible = true;
            imageFTl.IsHitTestVisible = true;
            imageFTr.IsHitTestVisible = true;

            imageOnOff.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/SchalterRetroOn.png", UriKind.Relative));
            imageOnOffLicht.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/GlimmlOn.png", UriKind.Relative));
            // Picks the lit dial picture for the region; a region matching no case keeps whatever
            // picture is loaded.
            switch (region)
            {
                case "Europe":
                    imageFMdial.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/fm_dial_875_108.png", UriKind.Relative));
                    break;

                case "UnitedStates":
                    imageFMdial.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/fm_dial_879_1079.png", UriKind.Relative));
                    break;

                case "Japan":
                    imageFMdial.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/fm_dial_76_90.png", UriKind.Relative));
                    break;
            }
            imageZeiger.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/Zeiger.png", UriKind.Relative));

            imagePos1_off.Visibility = Visibility.Collapsed;
            imagePos2_off.Visibility = Visibility.Collapsed;
            imagePos3_off.Visibility = Visibility.Collapsed;
            imagePos5_off.Visibility = Visibility.Collapsed;

            // Restores the highlight and name of the selected preset, or "manual tuning" for 0,
            // replacing the "radio off" label.
            ActivateStationButton(SelectedStationButton);

            imagePos4.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/r_punkt.png", UriKind.Relative));
            OnOff = "on"; app.radioOn = true;
        }

        /// <summary>
        /// A touch entering preset 1 selects and lights it but does not tune. Tuning happens in
        /// imageST1_MouseLeave when the touch leaves the button, and imageST1_Hold edits the
        /// preset. The handlers for presets 2 to 8 below repeat this with their own number.
        /// </summary>
        private void imageST1_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            SelectedStationButton = 1;
            imageST1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_on.png", UriKind.Relative));
            imageST2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST3.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST4.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST5.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST6.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST7.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST8.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
        }

        /// <summary>
        /// Preset 2 version of imageST1_MouseEnter: selects button 2 and lights only its image.
        /// </summary>
        private void imageST2_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            SelectedStationButton = 2;
            imageST1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_on.png", UriKind.Relative));
            imageST3.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST4.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST5.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST6.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST7.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST8.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
        }

        /// <summary>
        /// Preset 3 version of imageST1_MouseEnter: selects button 3 and lights only its image.
        /// </summary>
        private void imageST3_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            SelectedStationButton = 3;
            imageST1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST3.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_on.png", UriKind.Relative));
            imageST4.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST5.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST6.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST7.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST8.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
        }

        /// <summary>
        /// Preset 4 version of imageST1_MouseEnter: selects button 4 and lights only its image.
        /// </summary>
        private void imageST4_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            SelectedStationButton = 4;
            imageST1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST3.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST4.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_on.png", UriKind.Relative));
            imageST5.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST6.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST7.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST8.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
        }

        /// <summary>
        /// Preset 5 version of imageST1_MouseEnter: selects button 5 and lights only its image.
        /// </summary>
        private void imageST5_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            SelectedStationButton = 5;
            imageST1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST3.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST4.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST5.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_on.png", UriKind.Relative));
            imageST6.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST7.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST8.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
        }

        /// <summary>
        /// Preset 6 version of imageST1_MouseEnter: selects button 6 and lights only its image.
        /// </summary>
        private void imageST6_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            SelectedStationButton = 6;
            imageST1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST3.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST4.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST5.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST6.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_on.png", UriKind.Relative));
            imageST7.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST8.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
        }

        /// <summary>
        /// Preset 7 version of imageST1_MouseEnter: selects button 7 and lights only its image.
        /// </summary>
        private void imageST7_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            SelectedStationButton = 7;
            imageST1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST3.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST4.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST5.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST6.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST7.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_on.png", UriKind.Relative));
            imageST8.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
        }

        /// <summary>
        /// Preset 8 version of imageST1_MouseEnter: selects button 8 and lights only its image.
        /// </summary>
        private void imageST8_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            SelectedStationButton = 8;
            imageST1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST3.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST4.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST5.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST6.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST7.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
            imageST8.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_on.png", UriKind.Relative));
        }


        /// <summary>
        /// Overwrites the frequency and name of row ID and commits. Buttons 1 to 8 pass their own
        /// index; an ID of 0 would overwrite the settings row. It is called for preset edits, by
        /// OnNavigatedTo for an entered name, and by the trial reset on first load.
        /// </summary>
        private void UpdateDatabase(int ID, double NewFrequency, string NewStationName)
        {
            // Update database
            TubeFmRadio OldStation = tubefmradioDataContext.TubeFmRadios[ID];
            OldStation.Frequency   = NewFrequency;
            OldStation.StationName = NewStationName;

            tubefmradioDataContext.SubmitChanges();
        }

        /// <summary>
        /// Records the last selection in row 0, the button number (0 for manual) and the frequency,
        /// then commits. PhoneApplicationPage_Loaded_1 reads both back by indexing TubeFmRadios
        /// with LastStationButton. With button 0 it gets row 0's own Frequency, the last manual
        /// frequency; with button 3 it gets preset 3's stored frequency.
        /// </summary>
        private void UpdateDatabaseSelectedFreq(int SelectedStationbutton, double SelectedFrequency)
        {
            // Update database
            TubeFmRadio settingsRow = tubefmradioDataContext.TubeFmRadios[0];
            settingsRow.LastStationButton = SelectedStationbutton;
            settingsRow.Frequency = SelectedFrequency;
            tubefmradioDataContext.SubmitChanges();
        }
        /// <summary>
        /// Copies the settings carried in App back to row 0. Each value is written only when it is
        /// not the "&lt;empty&gt;" marker, and each write is committed on its own, so one value can
        /// be saved without the other.
        /// </summary>
        private void UpdateDatabaseSettings()
        {
            App app = Application.Current as App;

            if (app.StationButtonsPos != "<empty>")
            {
                tubefmradioDataContext.TubeFmRadios[0].StationButtonsPosition = app.StationButtonsPos;
                tubefmradioDataContext.SubmitChanges();
            }
            if (app.StartupScreendisplay != "<empty>")
            {
                tubefmradioDataContext.TubeFmRadios[0].DisplayStartupscreen = app.StartupScreendisplay;
                tubefmradioDataContext.SubmitChanges();
            }
        }

        /// <summary>
        /// Removes row ID from both the list and the table. Since list positions double as button
        /// numbers, every row after ID moves down one index in TubeFmRadios.
        /// </summary>
        private void DeleteDatabase(int ID)
        {
            // Update Database
            TubeFmRadio StationToDelete = tubefmradioDataContext.TubeFmRadios[ID];
            tubefmradioDataContext.TubeFmRadios.Remove(StationToDelete);
            tubefmradioDataContext.TubeFmRadioTable.DeleteOnSubmit(StationToDelete);
            tubefmradioDataContext.SubmitChanges();
        }

        /// <summary>
        /// Any finger movement on the dial switches to manual tuning: the selection becomes 0, all
        /// highlights clear and the label reads "manual tuning".
        /// </summary>
        private void imageFMdial_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            SelectedStationButton = 0;
            ActivateStationButton(0);
        }

        /// <summary>
        /// A long press on preset 1 opens the name input page for it. App carries the preset
        /// number, the current name and saveNewStationbutton across the navigation. Navigate only
        /// schedules the change, so the lines after it run first and store the current radio
        /// frequency under the current name. OnNavigatedTo later writes the entered name, and
        /// saveNewStationbutton makes the Loaded handler highlight this preset on return.
        /// </summary>
        private void imageST1_Hold(object sender, System.Windows.Input.GestureEventArgs e)
        {
            App app = Application.Current as App;
            app.SelectedStation = "1"; 
            app.saveNewStationbutton = true;
            app.InputStation = tubefmradioDataContext.TubeFmRadios[1].StationName;
            NavigationService.Navigate(new Uri("/inputstationbutton.xaml?", UriKind.Relative));

            // At this point app.InputStation still holds the existing name, so only the frequency
            // changes; the label shows the new frequency at once.
            UpdateDatabase(1, fmRadio.Frequency, app.InputStation);
            textBlockST1.Text = tubefmradioDataContext.TubeFmRadios[1].Frequency.ToString("#00.0");
        }
        /// <summary>
        /// Preset 2 version of imageST1_Hold: saves the current frequency into row 2 and opens the
        /// name input.
        /// </summary>
        private void imageST2_Hold(object sender, System.Windows.Input.GestureEventArgs e)
        {
            App app = Application.Current as App;
            app.SelectedStation = "2";
            app.saveNewStationbutton = true;
            app.InputStation = tubefmradioDataContext.TubeFmRadios[2].StationName;
            NavigationService.Navigate(new Uri("/inputstationbutton.xaml?", UriKind.Relative));

            UpdateDatabase(2, fmRadio.Frequency, app.InputStation);
            textBlockST2.Text = tubefmradioDataContext.TubeFmRadios[2].Frequency.ToString("#00.0");
        }
        /// <summary>
        /// Preset 3 version of imageST1_Hold: saves the current frequency into row 3 and opens the
        /// name input.
        /// </summary>
        private void imageST3_Hold(object sender, System.Windows.Input.GestureEventArgs e)
        {
            App app = Application.Current as App;
            app.SelectedStation = "3";
            app.saveNewStationbutton = true;
            app.InputStation = tubefmradioDataContext.TubeFmRadios[3].StationName;
            NavigationService.Navigate(new Uri("/inputstationbutton.xaml?", UriKind.Relative));

            UpdateDatabase(3, fmRadio.Frequency, app.InputStation);
            textBlockST3.Text = tubefmradioDataContext.TubeFmRadios[3].Frequency.ToString("#00.0");
        }
        /// <summary>
        /// Preset 4 version of imageST1_Hold: saves the current frequency into row 4 and opens the
        /// name input.
        /// </summary>
        private void imageST4_Hold(object sender, System.Windows.Input.GestureEventArgs e)
        {
            App app = Application.Current as App;
            app.SelectedStation = "4";
            app.saveNewStationbutton = true;

            app.InputStation = tubefmradioDataContext.TubeFmRadios[4].StationName;
            NavigationService.Navigate(new Uri("/inputstationbutton.xaml?", UriKind.Relative));

            UpdateDatabase(4, fmRadio.Frequency, app.InputStation);
            textBlockST4.Text = tubefmradioDataContext.TubeFmRadios[4].Frequency.ToString("#00.0");
        }
        /// <summary>
        /// Preset 5 version of imageST1_Hold: saves the current frequency into row 5 and opens the
        /// name input.
        /// </summary>
        private void imageST5_Hold(object sender, System.Windows.Input.GestureEventArgs e)
        {
            App app = Application.Current as App;
            app.SelectedStation = "5";
            app.saveNewStationbutton = true;

            app.InputStation = tubefmradioDataContext.TubeFmRadios[5].StationName;
            NavigationService.Navigate(new Uri("/inputstationbutton.xaml?", UriKind.Relative));

            UpdateDatabase(5, fmRadio.Frequency, app.InputStation);
            textBlockST5.Text = tubefmradioDataContext.TubeFmRadios[5].Frequency.ToString("#00.0");
        }
        /// <summary>
        /// Preset 6 version of imageST1_Hold: saves the current frequency into row 6 and opens the
        /// name input.
        /// </summary>
        private void imageST6_Hold(object sender, System.Windows.Input.GestureEventArgs e)
        {
            App app = Application.Current as App;
            app.SelectedStation = "6";
            app.saveNewStationbutton = true;
            app.InputStation = tubefmradioDataContext.TubeFmRadios[6].StationName;
            NavigationService.Navigate(new Uri("/inputstationbutton.xaml?", UriKind.Relative));

            UpdateDatabase(6, fmRadio.Frequency, app.InputStation);
            textBlockST6.Text = tubefmradioDataContext.TubeFmRadios[6].Frequency.ToString("#00.0");
        }
        /// <summary>
        /// Preset 7 version of imageST1_Hold: saves the current frequency into row 7 and opens the
        /// name input.
        /// </summary>
        private void imageST7_Hold(object sender, System.Windows.Input.GestureEventArgs e)
        {
            App app = Application.Current as App;
            app.SelectedStation = "7";
            app.saveNewStationbutton = true;
            app.InputStation = tubefmradioDataContext.TubeFmRadios[7].StationName;
            NavigationService.Navigate(new Uri("/inputstationbutton.xaml?", UriKind.Relative));

            UpdateDatabase(7, fmRadio.Frequency, app.InputStation);
            textBlockST7.Text = tubefmradioDataContext.TubeFmRadios[7].Frequency.ToString("#00.0");
        }
        /// <summary>
        /// Preset 8 version of imageST1_Hold: saves the current frequency into row 8 and opens the
        /// name input.
        /// </summary>
        private void imageST8_Hold(object sender, System.Windows.Input.GestureEventArgs e)
        {
            App app = Application.Current as App;
            app.SelectedStation = "8";
            app.saveNewStationbutton = true;
            app.InputStation = tubefmradioDataContext.TubeFmRadios[8].StationName;
            NavigationService.Navigate(new Uri("/inputstationbutton.xaml?", UriKind.Relative));

            UpdateDatabase(8, fmRadio.Frequency, app.InputStation);
            textBlockST8.Text = tubefmradioDataContext.TubeFmRadios[8].Frequency.ToString("#00.0");
        }

        /// <summary>
        /// Releasing preset 1 tunes to it. The radio takes row 1's frequency, the name label and
        /// dial follow, and row 0 records button 1 with that frequency. Example in Europe with 88.6
        /// stored: the offset is (88.6 - 87.5) × 70.2439 ≈ 77.27. The scroll only redraws the
        /// tubes, since no drag is active. The handlers for presets 2 to 8 below do the same with
        /// their own rows.
        /// </summary>
        private void imageST1_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            SelectedStationButton = 1;
            fmRadio.Frequency = tubefmradioDataContext.TubeFmRadios[1].Frequency;
            textBlockSTname.Text = tubefmradioDataContext.TubeFmRadios[1].StationName;
            Scv.ScrollToHorizontalOffset((tubefmradioDataContext.TubeFmRadios[1].Frequency - MinFreq) * DispQuot);
            UpdateDatabaseSelectedFreq(1, fmRadio.Frequency);
        }

        /// <summary>
        /// Preset 2 version of imageST1_MouseLeave: tunes to row 2 and saves button 2 in row 0.
        /// </summary>
        private void imageST2_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            SelectedStationButton = 2;
            fmRadio.Frequency = tubefmradioDataContext.TubeFmRadios[2].Frequency;

            textBlockSTname.Text = tubefmradioDataContext.TubeFmRadios[2].StationName;
            Scv.ScrollToHorizontalOffset((tubefmradioDataContext.TubeFmRadios[2].Frequency - MinFreq) * DispQuot);
            UpdateDatabaseSelectedFreq(2, fmRadio.Frequency);
        }

        /// <summary>
        /// Preset 3 version of imageST1_MouseLeave: tunes to row 3 and saves button 3 in row 0.
        /// </summary>
        private void imageST3_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            SelectedStationButton = 3;
            fmRadio.Frequency = tubefmradioDataContext.TubeFmRadios[3].Frequency;

            textBlockSTname.Text = tubefmradioDataContext.TubeFmRadios[3].StationName;
            Scv.ScrollToHorizontalOffset((tubefmradioDataContext.TubeFmRadios[3].Frequency - MinFreq) * DispQuot);
            UpdateDatabaseSelectedFreq(3, fmRadio.Frequency);
        }

        /// <summary>
        /// Preset 4 version of imageST1_MouseLeave: tunes to row 4 and saves button 4 in row 0.
        /// </summary>
        private void imageST4_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            SelectedStationButton = 4;
            fmRadio.Frequency = tubefmradioDataContext.TubeFmRadios[4].Frequency;

            textBlockSTname.Text = tubefmradioDataContext.TubeFmRadios[4].StationName;
            Scv.ScrollToHorizontalOffset((tubefmradioDataContext.TubeFmRadios[4].Frequency - MinFreq) * DispQuot);
            UpdateDatabaseSelectedFreq(4, fmRadio.Frequency);
        }

        /// <summary>
        /// Preset 5 version of imageST1_MouseLeave: tunes to row 5 and saves button 5 in row 0.
        /// </summary>
        private void imageST5_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            SelectedStationButton = 5;
            fmRadio.Frequency = tubefmradioDataContext.TubeFmRadios[5].Frequency;

            textBlockSTname.Text = tubefmradioDataContext.TubeFmRadios[5].StationName;
            Scv.ScrollToHorizontalOffset((tubefmradioDataContext.TubeFmRadios[5].Frequency - MinFreq) * DispQuot);
            UpdateDatabaseSelectedFreq(5, fmRadio.Frequency);
        }

        /// <summary>
        /// Preset 6 version of imageST1_MouseLeave: tunes to row 6 and saves button 6 in row 0.
        /// </summary>
        private void imageST6_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            SelectedStationButton = 6;
            fmRadio.Frequency = tubefmradioDataContext.TubeFmRadios[6].Frequency;

            textBlockSTname.Text = tubefmradioDataContext.TubeFmRadios[6].StationName;
            Scv.ScrollToHorizontalOffset((tubefmradioDataContext.TubeFmRadios[6].Frequency - MinFreq) * DispQuot);
            UpdateDatabaseSelectedFreq(6, fmRadio.Frequency);
        }

        /// <summary>
        /// Preset 7 version of imageST1_MouseLeave: tunes to row 7 and saves button 7 in row 0.
        /// </summary>
        private void imageST7_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            SelectedStationButton = 7;
            fmRadio.Frequency = tubefmradioDataContext.TubeFmRadios[7].Frequency;

            textBlockSTname.Text = tubefmradioDataContext.TubeFmRadios[7].StationName;
            Scv.ScrollToHorizontalOffset((tubefmradioDataContext.TubeFmRadios[7].Frequency - MinFreq) * DispQuot);
            UpdateDatabaseSelectedFreq(7, fmRadio.Frequency);
        }

        /// <summary>
        /// Preset 8 version of imageST1_MouseLeave: tunes to row 8 and saves button 8 in row 0.
        /// </summary>
        private void imageST8_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            SelectedStationButton = 8;
            fmRadio.Frequency = tubefmradioDataContext.TubeFmRadios[8].Frequency;

            textBlockSTname.Text = tubefmradioDataContext.TubeFmRadios[8].StationName;
            Scv.ScrollToHorizontalOffset((tubefmradioDataContext.TubeFmRadios[8].Frequency - MinFreq) * DispQuot);
            UpdateDatabaseSelectedFreq(8, fmRadio.Frequency);
        }

        /// <summary>
        /// When the finger leaves the dial, the current frequency is saved to row 0 as manual
        /// tuning, button 0.
        /// </summary>
        private void imageFMdial_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            UpdateDatabaseSelectedFreq(0, fmRadio.Frequency);
        }

        /// <summary>
        /// Clears the menu items every time the application bar changes state.
        /// </summary>
        private void ApplicationBar_StateChanged(object sender, ApplicationBarStateChangedEventArgs e)
        {
            ApplicationBar.MenuItems.Clear();
        }

        /// <summary>
        /// Runs each time the page is shown, including returns from the other pages. It shows the
        /// full-version button only in trial mode, stores a station name entered on the input page
        /// and writes pending settings back to row 0.
        /// </summary>
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            App app = Application.Current as App;

            if ((Application.Current as App).IsTrial == true)
            {
                this.buttonFullversion.Visibility = Visibility.Visible;
            }
            else this.buttonFullversion.Visibility = Visibility.Collapsed;

            // A name other than the "<empty>" marker comes from the input page. It is stored with
            // the current radio frequency under app.SelectedStation, for example "3" for preset 3,
            // which also becomes the selected, highlighted button.
            if (app.InputStation != "<empty>")
            {
                UpdateDatabase(Convert.ToInt32(app.SelectedStation), fmRadio.Frequency, app.InputStation);
                textBlockSTname.Text = app.InputStation;
                SelectedStationButton = Convert.ToByte(app.SelectedStation);
                ActivateStationButton(SelectedStationButton);
                // The name is written once; after that no name is pending.
                app.InputStation = "<empty>";
            }
       
            // The constructor's InitStationButtonsPosition has already copied row 0's value into
            // app.StationButtonsPos, so this check passes unless that value is the marker itself.
            if (app.StationButtonsPos != "<empty>")
                UpdateDatabaseSettings();
        }

        /// <summary>
        /// Restores the page whenever it is loaded. The first load of the app run also lights the
        /// page, shows the last station's name, starts the tracking timer and, in trial mode,
        /// resets the presets. Every load then reapplies power from app.radioOn and restores the
        /// last frequency and highlight.
        /// </summary>
        private void PhoneApplicationPage_Loaded_1(object sender, System.Windows.RoutedEventArgs e)
        {
            App app = Application.Current as App;

            // Initialisierung 
            if (app.startup == true)
            {
                DisplayTubeOn();
                // LastStationButton doubles as a row index. When it is 0 this shows row 0's own
                // marker name, which ActivateStationButton(0) further down replaces with "manual
                // tuning" while the radio is on.
                textBlockSTname.Text = tubefmradioDataContext.TubeFmRadios[tubefmradioDataContext.TubeFmRadios[0].LastStationButton].StationName;

                Startup = false;
                
                // app.startup guards this block, so one 250 ms timer with one dt_Tick handler
                // exists per app run, even though the page may load many times.
                DispatcherTimer dt = new DispatcherTimer();
                dt.Interval = new TimeSpan(0, 0, 0, 0, 250);
                dt.Tick += new EventHandler(dt_Tick);
                dt.Start();

                // Cleared so that later loads, after returning from another page, skip this whole
                // block.
                app.startup = false;

                // In trial mode every start puts presets 1 to 8 back to the same values
                // AddDefaultStation seeds, so edits last only until the next start, as the message
                // tells the user.
                if ((Application.Current as App).IsTrial == true)
                {
                    UpdateDatabase(1, 88.6, "radio station 1");
                    UpdateDatabase(2, 89.9, "radio station 2");
                    UpdateDatabase(3, 92.0, "radio station 3");
                    UpdateDatabase(4, 92.2, "radio station 4");
                    UpdateDatabase(5, 97.7, "radio station 5");
                    UpdateDatabase(6, 99.9, "radio station 6");
                    UpdateDatabase(7, 102.5, "radio station 7");
                    UpdateDatabase(8, 103.8, "radio station 8");

                    string mbtext = "The demo version has full functionality, but it can only save temporarily new frequencies on the station buttons.";
                    MessageBox.Show(mbtext, "demo version", MessageBoxButton.OK);
                }

                // The labels show the rows as they are after the demo reset.
                InitStationstasten();
            }

            // The receiver's power follows app.radioOn, which DisplayTubeOn and DisplayTubeOff
            // keep. On the first load DisplayTubeOn above has just set it to true, so the radio
            // starts on.
            if (app.radioOn == true)
                fmRadio.PowerMode = Microsoft.Devices.Radio.RadioPowerMode.On;
            else
                fmRadio.PowerMode = Microsoft.Devices.Radio.RadioPowerMode.Off;

            // Lays out the fine-tune buttons from row 0 again, picking up a position that
            // OnNavigatedTo has written there.
            InitStationButtonsPosition();
            // Tunes to the last selection, with row 0's LastStationButton choosing the row. A
            // value of 0 gives the last manual frequency in row 0, and 5 gives preset 5's
            // frequency. The dial is then scrolled to match.
            fmRadio.Frequency = tubefmradioDataContext.TubeFmRadios[tubefmradioDataContext.TubeFmRadios[0].LastStationButton].Frequency;
            Scv.ScrollToHorizontalOffset((tubefmradioDataContext.TubeFmRadios[tubefmradioDataContext.TubeFmRadios[0].LastStationButton].Frequency - MinFreq) * DispQuot);

            if (app.radioOn == true)
            {
                // After a preset edit, the edited preset is highlighted and selected; otherwise
                // the last saved button is. The flag is cleared first, so the next load falls back
                // to row 0.
                if (app.saveNewStationbutton == true)
                {
                    app.saveNewStationbutton = false;
                    ActivateStationButton(Convert.ToInt32(app.SelectedStation));
                    SelectedStationButton = Convert.ToByte(app.SelectedStation);
                }
                else
                {
                    ActivateStationButton(tubefmradioDataContext.TubeFmRadios[0].LastStationButton);
                    SelectedStationButton = Convert.ToByte(tubefmradioDataContext.TubeFmRadios[0].LastStationButton);
                };
            }
        }

        /// <summary>
        /// Back first dismisses a visible start hint and cancels the navigation, so the app stays
        /// open.
        /// </summary>
        private void PhoneApplicationPage_BackKeyPress(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Instruction image  -   StartupScreendisplay
            if (stackPanelStartupscreen.Visibility == Visibility.Visible)
            {
                stackPanelStartupscreen.Visibility = Visibility.Collapsed;
                rectangle1.Visibility = Visibility.Collapsed;
                e.Cancel = true;
            }
            // Only a Back that leaves the app switches the receiver off.
            else fmRadio.PowerMode = Microsoft.Devices.Radio.RadioPowerMode.Off;
        }

        /// <summary>
        /// The flag is not cleared when the drag ends; dt1 clears it one second later. Layout
        /// passes in that second still drive the receiver through imageFMdial_LayoutUpdated, and
        /// dt_Tick takes over the dial only afterwards.
        /// </summary>
        private void imageFMdial_ManipulationCompleted(object sender, System.Windows.Input.ManipulationCompletedEventArgs e)
        {
            // Manuelle Einstellung beendet
            dt1.Interval = new TimeSpan(0, 0, 0, 1, 0);
            dt1.Start();
        }

        // nach Ablauf des Timers - Manuelle Einstellung beendet
        void dt1_Tick(object sender, EventArgs e)
        {
            // The timer stops only on a tick that finds the flag set. That tick clears the flag,
            // handing the dial back to dt_Tick.
            App app = Application.Current as App;
            if (app.ManualManipulation == true)
            {
                app.ManualManipulation = false;
                dt1.Stop();
            }
        }

        /// <summary>
        /// Setting the flag makes imageFMdial_LayoutUpdated write the dial frequency to the
        /// receiver and makes dt_Tick leave the dial alone for the whole drag.
        /// </summary>
        private void imageFMdial_ManipulationStarted(object sender, System.Windows.Input.ManipulationStartedEventArgs e)
        {
            // Manuelle Einstellung gestartet
            App app = Application.Current as App;
            app.ManualManipulation = true;
        }

        // Feineinstellung FM Radio links
        private void imageFTl_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Steps the receiver down by 0.1 MHz. The result goes through "000.0" text to round
            // away binary error: 98.3 - 0.1 gives about 98.1999, which formats as "098.2" and
            // parses back to 98.2.
            double TuningFrequency = fmRadio.Frequency;

            TuningFrequency -= Convert.ToDouble("0.10");
            string TuningFrequencyString = TuningFrequency.ToString("000.0");
            TuningFrequency = Convert.ToDouble(TuningFrequencyString);

            // Steps below MinFreq are dropped, so 87.5 stays at 87.5 in Europe. The dial and row 0
            // are refreshed either way.
            if (TuningFrequency >= MinFreq) fmRadio.Frequency = TuningFrequency;

            Scv.ScrollToHorizontalOffset((fmRadio.Frequency - MinFreq) * DispQuot);
            // Saved as manual tuning without changing SelectedStationButton. If a preset was
            // selected, the next dt_Tick sees its stored frequency differ from the radio and
            // switches to manual.
            UpdateDatabaseSelectedFreq(0, fmRadio.Frequency);

            // The button image lights while touched and goes back to off in imageFTl_MouseLeave.
            imageFTl.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_on.png", UriKind.Relative));
        }
        private void imageFTl_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imageFTl.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
        }

        // Feineinstellung FM Radio rechts
        private void imageFTr_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Mirror of imageFTl_MouseEnter, stepping up. In Europe, 107.9 + 0.1 formats as
            // "108.0" and is accepted, while 108.0 + 0.1 = 108.1 exceeds MaxFreq and is dropped.
            double TuningFrequency = fmRadio.Frequency;

            TuningFrequency += Convert.ToDouble("0.10");
            string TuningFrequencyString = TuningFrequency.ToString("000.0");
            TuningFrequency = Convert.ToDouble(TuningFrequencyString);

            if (TuningFrequency <= MaxFreq) fmRadio.Frequency = TuningFrequency;

            Scv.ScrollToHorizontalOffset((fmRadio.Frequency - MinFreq) * DispQuot);
            UpdateDatabaseSelectedFreq(0, fmRadio.Frequency);

            imageFTr.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_on.png", UriKind.Relative));
        }

        private void imageFTr_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imageFTr.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/StationsTaste_off.png", UriKind.Relative));
        }

        /// <summary>
        /// The receiver goes off whenever the page unloads. When the page loads again, the Loaded
        /// handler sets power from app.radioOn, which this handler leaves unchanged.
        /// </summary>
        private void PhoneApplicationPage_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            fmRadio.PowerMode = Microsoft.Devices.Radio.RadioPowerMode.Off;
        }

        /// <summary>
        /// Saves the start hint choice: a ticked box stores "yes", and an unticked or undetermined
        /// one stores "no". UpdateDatabaseSettings then also writes app.StationButtonsPos to row 0
        /// unless it is the marker, and the hint is hidden at once.
        /// </summary>
        private void buttonStartupscreen_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            App app = Application.Current as App;

            if (checkBoxStartupscreen.IsChecked == true && checkBoxStartupscreen.IsChecked != null)
            {
                app.StartupScreendisplay = "yes";
                UpdateDatabaseSettings();
            }
            else
            {
                app.StartupScreendisplay = "no";
                UpdateDatabaseSettings();
            }
         
            // Start screen 
            stackPanelStartupscreen.Visibility = Visibility.Collapsed;
            rectangle1.Visibility = Visibility.Collapsed;
        }

        private void imageST1_ManipulationStarted(object sender, System.Windows.Input.ManipulationStartedEventArgs e) {}
        private void dt3_Tick(object sender, EventArgs e) {}
        private void imageST1_ManipulationCompleted(object sender, System.Windows.Input.ManipulationCompletedEventArgs e) {}

        /// <summary>
        /// Sets app.gotoMarket and opens the store detail page through the shared task.
        /// OnNavigatedTo shows this button only in trial mode.
        /// </summary>
        private void buttonFullversion_Click(object sender, System.Windows.RoutedEventArgs e)
        {
           App app = Application.Current as App;
           app.gotoMarket = true;
            _marketPlaceDetailTask.Show();
        }
    }
}
