/*
 * Holds shared application state: the current and previous mode, customer and vehicle ids, a
 * search key, and at most one active session or info object out of six kinds. Assigning a non-null
 * session object stores it, copies its SearchKey into SearchKey, clears the other five kinds, then
 * raises PropertyChanged with its own property name. Assigning null only empties that slot and
 * raises nothing. Mode changes are reported through CurrentModeChanged with both the old and new
 * value. The six session setters share one lock and call one another's setters while holding it,
 * which works because Monitor locks are reentrant on the same thread.
 */
using System.ComponentModel;
using System;
using cmdatahandler;
using pelvozo;

namespace customermanagement
{
    internal sealed class Globals : INotifyPropertyChanged
    {
        private Mode current_mode;
        private long customerid;
        private DiaSessionInfo dia_session_info;
        private MaintenanceInfo maintenance_info;
        private MatrixSessionInfo matrix_session_info;
        /// <summary>
        /// Guards only the six session setters; the mode, id and SearchKey setters and the getters
        /// run without it.
        /// </summary>
        private readonly object syncRoot = new Object();
        /// <summary>
        /// Set only by the CurrentMode setter, so it holds whatever mode was current before the
        /// latest assignment.
        /// </summary>
        private Mode previous_mode;
        private RECTxxSessionInfo rectxx_session_info;
        private RECTxbeSessionInfo rectxbe_session_info;
        private string search_key;
        private TestInfo test_info;
        private long vehicleid;

        public delegate void CurrentModeChangedEventHandler(Mode previousMode, Mode currentMode);
        public event CurrentModeChangedEventHandler CurrentModeChanged;
        private void RaiseCurrentModeChanged(Mode previousMode, Mode currentMode)
        {
            // Copying the delegate to a local first means a subscriber removing itself between the
            // null check and the call cannot cause a null invocation.
            CurrentModeChangedEventHandler handler = this.CurrentModeChanged;
            if (handler != null)
            {
                handler(previousMode, currentMode);
            }

            return;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }

            return;
        }

        /// <summary>
        /// Both ids start at -1 and both modes at Undefined until a caller assigns them.
        /// </summary>
        public Globals()
        {
            this.current_mode = Mode.Undefined;
            this.customerid = -1;
            this.dia_session_info = null;
            this.maintenance_info = null;
            this.matrix_session_info = null;
            this.previous_mode = Mode.Undefined;
            this.rectxx_session_info = null;
            this.search_key = "";
            this.test_info = null;
            this.vehicleid = -1;
        }

        public Mode CurrentMode
        {
            set
            {
                // Runs on every assignment, even when the value equals the current mode, so
                // assigning the same mode twice makes PreviousMode equal CurrentMode and still
                // raises the event.
                this.previous_mode = this.current_mode;
                this.current_mode = value;
                this.RaiseCurrentModeChanged(this.previous_mode, this.current_mode);
            }
            get { return this.current_mode; }
        }

        public long CustomerID
        {
            set { this.customerid = value; }
            get { return this.customerid; }
        }

        public DiaSessionInfo DiaSessionInfoInstance
        {
            set
            {
                lock (this.syncRoot)
                {
                    this.dia_session_info = value;

                    // Only a non-null value triggers the cascade below; assigning null just
                    // empties this slot with no event.
                    if (this.dia_session_info != null)
                    {
                        // The SearchKey PropertyChanged event fires here, before the other slots
                        // are cleared, so its handlers can briefly see two session objects set at
                        // once.
                        this.SearchKey = this.dia_session_info.SearchKey;

                        // Each of these null assignments re-enters the same lock on this thread
                        // and, being null, does not cascade any further or raise an event.
                        this.MaintenanceInfoInstance = null;
                        this.MatrixSessionInfoInstance = null;
                        this.RECTxxSessionInfoInstance = null;
                        this.RECTxbeSessionInfoInstance = null;
                        this.TestInfoInstance = null;

                        // Raised only after the other slots are cleared, so handlers see this
                        // object as the single active session.
                        this.RaisePropertyChanged("DiaSessionInfoInstance");
                    }
                }
            }
            get { return this.dia_session_info; }
        }

        public bool IsSavingMode
        {
            get
            {
                // True while any one of the six session slots is filled; by the setters' rule at
                // most one is normally filled. Reads happen without taking the lock.
                return (this.DiaSessionInfoInstance != null) || (this.MaintenanceInfoInstance != null) ||
                       (this.MatrixSessionInfoInstance != null) || (this.RECTxxSessionInfoInstance != null) ||
                       (this.RECTxbeSessionInfoInstance != null) || (this.TestInfoInstance != null);
            }
        }

        public MaintenanceInfo MaintenanceInfoInstance
        {
            set
            {
                lock (this.syncRoot)
                {
                    this.maintenance_info = value;

                    // Same pattern as DiaSessionInfoInstance: store the value, copy the key, clear
                    // the other five slots, then notify.
                    if (this.maintenance_info != null)
                    {
                        this.SearchKey = this.maintenance_info.SearchKey;

                        this.DiaSessionInfoInstance = null;
                        this.MatrixSessionInfoInstance = null;
                        this.RECTxxSessionInfoInstance = null;
                        this.RECTxbeSessionInfoInstance = null;
                        this.TestInfoInstance = null;

                        this.RaisePropertyChanged("MaintenanceInfoInstance");
                    }
                }
            }
            get { return this.maintenance_info; }
        }

        public MatrixSessionInfo MatrixSessionInfoInstance
        {
            set
            {
                lock (this.syncRoot)
                {
                    this.matrix_session_info = value;

                    if (this.matrix_session_info != null)
                    {
                        this.SearchKey = this.matrix_session_info.SearchKey;

                        this.DiaSessionInfoInstance = null;
                        this.MaintenanceInfoInstance = null;
                        this.RECTxxSessionInfoInstance = null;
                        this.RECTxbeSessionInfoInstance = null;
                        this.TestInfoInstance = null;

                        this.RaisePropertyChanged("MatrixSessionInfoInstance");
                    }
                }
            }
            get { return this.matrix_session_info; }
        }

        public Mode PreviousMode
        {
            get { return this.previous_mode; }
        }

        public RECTxxSessionInfo RECTxxSessionInfoInstance
        {
            set
            {
                lock (this.syncRoot)
                {
                    this.rectxx_session_info = value;

                    if (this.rectxx_session_info != null)
                    {
                        this.SearchKey = this.rectxx_session_info.SearchKey;

                        this.DiaSessionInfoInstance = null;
                        this.MaintenanceInfoInstance = null;
                        this.MatrixSessionInfoInstance = null;
                        this.TestInfoInstance = null;

                        // The RECTxbe slot is cleared here as well, and the RECTxbe setter clears
                        // this slot, so the two kinds never stay set together.
                        this.RECTxbeSessionInfoInstance = null;

                        this.RaisePropertyChanged("RECTxxSessionInfoInstance");
                    }
                }
            }
            get { return this.rectxx_session_info; }
        }

        public RECTxbeSessionInfo RECTxbeSessionInfoInstance
        {
            set
            {
                lock (this.syncRoot)
                {
                    // Same cascade as the other session setters, except that the RECTxx slot is
                    // cleared last among the five.
                    this.rectxbe_session_info = value;

                    if (this.rectxbe_session_info != null)
                    {
                        this.SearchKey = this.rectxbe_session_info.SearchKey;

                        this.DiaSessionInfoInstance = null;
                        this.MaintenanceInfoInstance = null;
                        this.MatrixSessionInfoInstance = null;
                        this.TestInfoInstance = null;

                        this.RECTxxSessionInfoInstance = null;

                        this.RaisePropertyChanged("RECTxbeSessionInfoInstance");
                    }
                }
            }
            get { return this.rectxbe_session_info; }
        }

        public string SearchKey
        {
            // Stores the value without any check and always raises PropertyChanged, even when the
            // new key equals the old one or is null.
            set
            {
                this.search_key = value;

                this.RaisePropertyChanged("SearchKey");
            }
            get { return this.search_key; }
        }

        public TestInfo TestInfoInstance
        {
            set
            {
                lock (this.syncRoot)
                {
                    // Setting a test object replaces any diagnostic, maintenance, matrix or RECT
                    // session, and SearchKey takes the test's key.
                    this.test_info = value;

                    if (this.test_info != null)
                    {
                        this.SearchKey = this.test_info.SearchKey;

                        this.DiaSessionInfoInstance = null;
                        this.MaintenanceInfoInstance = null;
                        this.MatrixSessionInfoInstance = null;
                        this.RECTxxSessionInfoInstance = null;
                        this.RECTxbeSessionInfoInstance = null;

                        this.RaisePropertyChanged("TestInfoInstance");
                    }
                }
            }
            get { return this.test_info; }
        }

        /// <summary>
        /// Like CustomerID, a plain field with no notification or locking, left at -1 until a
        /// caller assigns it.
        /// </summary>
        public long VehicleID
        {
            set { this.vehicleid = value; }
            get { return this.vehicleid; }
        }
    }
}
