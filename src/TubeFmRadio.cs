/*
 * A LINQ to SQL entity mapped to the TubeFmRadios table, holding a station name, frequency, last
 * station button and two text settings. Each setter raises PropertyChanging before storing a new
 * value and PropertyChanged after it, and raises neither when the value is unchanged, so a
 * DataContext can track edits from these events.
 */
namespace Tube_Radio_FM
{
    using System;
    using System.ComponentModel;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    [Table(Name = "TubeFmRadios")]
    public class TubeFmRadio : INotifyPropertyChanging, INotifyPropertyChanged
    {
        // Private Members
        private int id;
        private string stationName;
        private double frequency;
        private int laststationButton;
        private string stationbuttonsPosition;
        private string displayStartupscreen;
        /// <summary>
        /// The identity column generates the key, and AutoSync.OnInsert copies it back into this
        /// object after an insert is submitted.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true, DbType = "INT NOT NULL Identity", CanBeNull = false, AutoSync = AutoSync.OnInsert)]
        public int ID { get { return id; } set { if (id != value) { NotifyPropertyChanging("ID"); id = value; NotifyPropertyChanged("ID"); } } }
        [Column]
        public string StationName { get { return stationName; } set { if (stationName != value) { NotifyPropertyChanging("StationName"); stationName = value; NotifyPropertyChanged("StationName"); } } }
        [Column]
        public double Frequency { get { return frequency; } set { if (frequency != value) { NotifyPropertyChanging("Frequency"); frequency = value; NotifyPropertyChanged("Frequency"); } } }
        [Column]
        public int LastStationButton { get { return laststationButton; } set { if (laststationButton != value) { NotifyPropertyChanging("LastStationButton"); laststationButton = value; NotifyPropertyChanged("LastStationButton"); } } }
        [Column]
        public string StationButtonsPosition { get { return stationbuttonsPosition; } set { if (stationbuttonsPosition != value) { NotifyPropertyChanging("StationButtonsPosition"); stationbuttonsPosition = value; NotifyPropertyChanged("StationButtonsPosition"); } } }
        [Column]
        public string DisplayStartupscreen { get { return displayStartupscreen; } set { if (displayStartupscreen != value) { NotifyPropertyChanging("DisplayStartupscreen"); displayStartupscreen = value; NotifyPropertyChanged("DisplayStartupscreen"); } } }
        /// <summary>
        /// LINQ to SQL fills this version column itself and compares it on update and delete to
        /// detect concurrent changes, instead of comparing every column.
        /// </summary>
        [Column(IsVersion = true)]
        private Binary version;
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String propertyName)
        {
            // With no subscribers the event is null, so nothing is raised.
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public event PropertyChangingEventHandler PropertyChanging;
        private void NotifyPropertyChanging(string propertyName)
        {
            // Raised before the field changes, which lets a change tracker record the entity's
            // state before the edit.
            if (null != PropertyChanging)
            {
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }
    }
}
