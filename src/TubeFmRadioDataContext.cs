/*
 * LINQ to SQL context that makes sure the local database file exists, then loads every row of the
 * radio table into an observable collection whose replacement raises a property-change
 * notification.
 */
namespace Tube_Radio_FM
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data.Linq;
    using System.Linq;

    public class TubeFmRadioDataContext : DataContext, INotifyPropertyChanged
    {
        public static string DBConnectionString = "Data Source=isostore:/TubeFmRadio.sdf";

        public Table<TubeFmRadio> TubeFmRadioTable;

        private ObservableCollection<TubeFmRadio> tubefmradios;

        public TubeFmRadioDataContext(string connectionString): base(connectionString)
        {
            // The database is created before the query runs, because querying the table needs the
            // database to exist.
            if (DatabaseExists() == false)
            {
                CreateDatabase();
            }

            IQueryable<TubeFmRadio> tubefmradiosInDB = from TubeFmRadio tubefmradio in TubeFmRadioTable select tubefmradio;

            // The collection is a one-time snapshot of the table, and nothing in this class writes
            // changes to it back to the database.
            TubeFmRadios = new ObservableCollection<TubeFmRadio>(tubefmradiosInDB);
        }

        public ObservableCollection<TubeFmRadio> TubeFmRadios
        {
            get
            {
                return this.tubefmradios;
            }
            set
            {
                // This is a reference comparison, so assigning the same instance again raises no
                // event.
                if (this.tubefmradios != value)
                {
                    this.tubefmradios = value;
                    this.NotifyPropertyChanged("TubeFmRadios");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String propertyName)
        {
            // Copying the event to a local keeps the null check and the call on the same delegate,
            // even if a handler unsubscribes in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
