using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using System.IO;
using System.ComponentModel;
using System.Windows;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using VelleNix;
using VelleNix.Units;
using MTCommon.Extensions;
using LORRIRIA.Database;
using LORRIRIA.FileFormat;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Security;
using LORRIRIA.Undo;
using LORRIRIA.Reports;
using System.Collections;
using Dataset = VelleNix.Dataset;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// Defines the report file that can store multiple <see cref="ViewStateBase"/> items.
    /// </summary>
    [Serializable]
    public abstract class MTReport : ObservableChildrenBase, IHaveDatabaseKey, IAcceptDragPreviews, ISerializable, IReportModifications
    {
        private bool _isReadOnly;
        private DateTime _startTime = DateTime.MinValue;
        private DateTime _endTime = DateTime.MinValue;
        private CoolingFlagCollection _coolingFlags = null;
        private ObservableCollection<TimeMarkerCollection> _timeMarkerCollections;
        private const int CURRENT_DESERIALIZATION_VERSION = 9;
        private string _passHash = string.Empty;
        private bool SetReportTitle;

        #region Properties

        /// <summary>
        /// The contents of the report.
        /// <para>
        /// This will likely be a WPF type, but is abstract to allow for deserialization,
        /// and the UI types are not yet known.
        /// </para>
        /// </summary>
        public abstract object Content { get; }

        /// <summary>
        /// Whether or not the report is marked read-only. Group reports use this property to prevent changes
        /// while opened.
        /// </summary>
        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            protected set { _isReadOnly = value; }
        }

        /// <summary>
        /// The unique device serial numbers in all the report's children <see cref="IView"/> items.
        /// </summary>
        public int DeviceCount
        {
            // Devices are counted by serial number, so several datasets from one device count
            // once.
            get { return Children.Datasets.DistinctBy(d => d.Device.SerialNumber).Count(); }
        }

        /// <summary>
        /// The total number of <see cref="DataPoint"/> objects in all the report's children <see cref="IView"/> items.
        /// </summary>
        public int Datapoints
        {
            get { return Children.Sum(a => a.Values.Count); }
        }

        /// <summary>
        /// The earliest time value for any not-disabled <see cref="IView"/> object.
        /// </summary>
        public DateTime StartTime
        {
            get { return _startTime; }
            private set
            {
                if (_startTime == value)
                    return;
                _startTime = value;
                OnPropertyChanged("StartTime");
            }
        }

        /// <summary>
        /// The latest time value for any not-disabled <see cref="IView"/> object.
        /// </summary>
        public DateTime EndTime
        {
            get { return _endTime; }
            private set
            {
                if (_endTime == value)
                    return;
                _endTime = value;
                OnPropertyChanged("EndTime");
            }
        }

        /// <summary>
        /// The cooling flags initiated from Graph Control Panel
        /// </summary>
        public CoolingFlagCollection CoolingFlags
        {
            get { return _coolingFlags; }
            set
            {
                if (_coolingFlags == value)
                    return;

                _coolingFlags = value;
                OnPropertyChanged("CoolingFlags");
                UpdateLastUser();
            }
        }

        /// <summary>
        /// Holds collections of time markers that users can add.
        /// </summary>
        public ObservableCollection<TimeMarkerCollection> TimeMarkerCollections
        {
            get { return _timeMarkerCollections; }
            set
            {
                if (_timeMarkerCollections == value)
                    return;

                // The old collection is unhooked and its markers processed as removed before the
                // new one is hooked. This way a replaced collection keeps no handlers, and every
                // marker is added and removed once.
                if (_timeMarkerCollections != null)
                {
                    _timeMarkerCollections.CollectionChanged -= TimeMarkerCollections_CollectionChanged;
                    ProcessRemovedTimeMarkerCollections(TimeMarkerCollections);
                }

                _timeMarkerCollections = value;

                if (_timeMarkerCollections != null)
                {
                    _timeMarkerCollections.CollectionChanged += TimeMarkerCollections_CollectionChanged;
                    ProcessNewTimeMarkerCollections(TimeMarkerCollections);
                }
            }
        }

        /// <summary>
        /// The version that this object had been at when serialized.
        /// </summary>
        protected int DeserializationVersion { get; private set; }
        #endregion

        #region Abstract or virtual fields
        /// <summary>
        /// Gets the type of report for database organization.
        /// </summary>
        public virtual ReportType Type
        {
            get { return ReportType.Report; }
        }
        #endregion

        #region IReportModifications
        public long DatabaseKey { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this report has been modified since it was created or saved.
        /// </summary>
        public bool Modified
        {
            get { return _modified; }
            set
            {
                if (value != _modified)
                {
                    _modified = value;
                    OnPropertyChanged("Modified");
                }
            }
        }
        private bool _modified;

        /// <summary>
        /// The view model that is used for tracking undo and redo operations.
        /// </summary>
        public UndoReportViewModel UndoViewModel
        {
            get
            {
                // Created on first use.
                if (_undoModel == null)
                    _undoModel = new UndoReportViewModel(this);

                return _undoModel;
            }
        }
        private UndoReportViewModel _undoModel;

        /// <summary>
        /// Gets the username of the user that created this report.
        /// </summary>
        public string CreationUser
        {
            get { return _creationUser; }
            protected set { _creationUser = value; }
        }
        private string _creationUser;

        /// <summary>
        /// Gets the username of the user that last modified this report.
        /// </summary>
        public string LastModifiedUser
        {
            get { return _lastModifiedUser; }
            protected set
            {
                _lastModifiedUser = value;
                OnPropertyChanged("LastModifiedUser");
            }
        }
        private string _lastModifiedUser;

        /// <summary>
        /// Gets the date and time that this report was created.
        /// </summary>
        public DateTime CreatedDate
        {
            get { return _createdDate; }
            protected set { _createdDate = value; }
        }
        private DateTime _createdDate;

        /// <summary>
        /// Gets the date and time that this report was last changed.
        /// </summary>
        public DateTime ModifiedDate
        {
            get { return _modifiedDate; }
            protected set
            {
                _modifiedDate = value;
                OnPropertyChanged("ModifiedDate");
            }
        }
        private DateTime _modifiedDate;

        /// <summary>
        /// Gets or sets the comment concerning this report.
        /// </summary>
        public string Comment
        {
            get { return _comment; }
            set
            {
                if (_comment != value)
                {
                    _comment = value;
                    OnPropertyChanged("Comment");
                    UpdateLastUser();
                }
            }
        }
        private string _comment;

        /// <summary>
        /// Gets or sets the electronic signature used when signing this report.
        /// </summary>
        public Signature SignedUser
        {
            get { return _SignedUser; }
            set
            {
                if (value == _SignedUser)
                    return;

                _SignedUser = value;
                OnPropertyChanged("SignedUser");
            }
        }
        private Signature _SignedUser;

        /// <summary>
        /// Gets or sets whether or not the report is currently signed.
        /// </summary>
        public bool IsSigned
        {
            get { return _IsSigned; }
            set
            {
                if (value == _IsSigned)
                    return;

                _IsSigned = value;
                OnPropertyChanged("IsSigned");
            }
        }
        private bool _IsSigned;

        /// <summary>
        /// Gets or sets whether or not the report was previously signed.
        /// </summary>
        public bool WasSigned
        {
            get { return _WasSigned; }
            set
            {
                if (value == _WasSigned)
                    return;

                _WasSigned = value;
                OnPropertyChanged("WasReapproved");
            }
        }
        private bool _WasSigned;

        /// <summary>
        /// Gets whether or not the report is locked by the currently signed user.
        /// </summary>
        public bool IsLocked
        {
            // A report with no signature is never locked.
            get { return SignedUser == null ? false : SignedUser.IsLocked; }
        }
        #endregion

        #region ViewModel Properties
        /// <summary>
        /// The number of characters allowed in a report title.
        /// </summary>
        private const int MAX_TITLE_LENGTH = int.MaxValue;

        /// <summary>
        /// The current value of the title.
        /// </summary>
        protected string _title;
        /// <summary>
        /// Gets or sets the title of this report.
        /// </summary>
        public string Title
        {
            get { return _title; }
            set
            {
                // Empty, whitespace and unchanged values are ignored.
                if (_title != value && !string.IsNullOrWhiteSpace(value))
                {
                    if (value.Length > MAX_TITLE_LENGTH)
                        value = value.Substring(0, MAX_TITLE_LENGTH);

                    _title = value;
                    SetReportTitle = false; // a title given ends the automatic one, as a title read back does
                    OnPropertyChanged("Title");
                    UpdateLastUser();
                }
            }
        }

        /// <summary>
        /// Gets whether this Report is initializing.
        /// </summary>
        protected virtual bool IsInitializing { get { return isInitializing; } }
        private bool isInitializing;

        /// <summary>
        /// Gets whether or not the current object has been disposed. Disposed
        /// items can still be modified, but never serialized.
        /// </summary>
        protected bool IsDisposed { get; private set; }
        #endregion

        #region ViewModel Events
        /// <summary>
        /// Any bindings to user/modified information gets updated here.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">Data about the event.</param>
        protected override void OnChildrenPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!IsInitializing)
                UpdateLastUser();
        }

        protected bool UserDefaultTitle
        {
            get
            {
                return Properties.Settings.Default.GraphTitleNamingMethod == 0;
            }
        }

        /// <summary>
        /// Gets the default title that this report should have.
        /// </summary>
        protected string GetDefaultTitle()
        {
            GraphNamingMethod method = (GraphNamingMethod)Properties.Settings.Default.GraphTitleNamingMethod;

            switch (method)
            {
                case GraphNamingMethod.Automatic:
                    // An automatic title is built later, in ViewStateAdded, and only when at least
                    // one naming part is chosen. Until then the report is untitled.
                    if (Properties.Settings.Default.GraphNamingInclude > 0)
                        SetReportTitle = true;
                    return Properties.Resources.UntitledReport;
                case GraphNamingMethod.Prompt:
                    InputDialog d = new InputDialog(string.Empty, Properties.Resources.ChooseAReportTitle, Properties.Resources.UntitledReport);

                    // A cancelled prompt falls back to the untitled name.
                    if (d.ShowDialog() == true)
                        return d.Input;
                    else
                        return Properties.Resources.UntitledReport;
                case GraphNamingMethod.None:
                default:
                    return Properties.Resources.UntitledReport;
            }
        }
        #endregion

        #region Deserialization/Serialization Methods
        /// <summary>
        /// After deserialization initialization steps.
        /// </summary>
        /// <param name="context">The context of the serialization operation.</param>
        [OnDeserialized]
        void OnDeserialized(StreamingContext context)
        {
            // Held true so the children and markers assigned here pass through the add handlers as
            // loading, not editing.
            isInitializing = true;

            Children = _deserializationTempChildren;
            _deserializationTempChildren = null;

            if (_tempMarkers != null)
            {
                // Assigning through the property hooks the change handlers on the restored
                // collections and their markers.
                TimeMarkerCollections = new ObservableCollection<TimeMarkerCollection>(_tempMarkers);
                _tempMarkers = null;
            }

            // Mark as unmodified
            Modified = false;

            isInitializing = false;
        }

        /// <summary>
        /// After serialization steps.
        /// </summary>
        /// <param name="context">The context of the serialization operation.</param>
        [OnSerialized]
        void OnSerialized(StreamingContext context)
        {
            // After a successful write, the in-memory report matches what was stored.
            Modified = false;
        }

        #region Deserialized but not set
        private DataViewChildrenCollection _deserializationTempChildren;
        private TimeMarkerCollection[] _tempMarkers;
        #endregion

        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor (marks the new report as modified).
        /// </summary>
        private MTReport(bool generateTitle)
        {
            Children = new DataViewChildrenCollection();
            TimeMarkerCollections = new ObservableCollection<TimeMarkerCollection>();
            CreatedDate = DateTime.Now;
            ModifiedDate = DateTime.Now;

            CreationUser = App.CurrentUser;
            LastModifiedUser = CreationUser;

            _comment = String.Empty;
            // New reports get a title from the naming setting, which can show a dialog. _modified
            // starts true, so a new report counts as unsaved.
            _title = (generateTitle) ? GetDefaultTitle() : Properties.Resources.UntitledReport;

            _modified = true;
        }

        /// <summary>
        /// New report constructor (marks it as modified).
        /// </summary>
        protected MTReport() : this(true)
        {
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info">The info for deserializing.</param>
        /// <param name="ctxt">The context of the serialization operation.</param>
        protected MTReport(SerializationInfo info, StreamingContext ctxt) : this(false)
        {
            // this(false) keeps the title step from showing a prompt during load. isInitializing
            // stays true until OnDeserialized, so setters such as CoolingFlags do not mark the
            // report as edited.
            isInitializing = true;
            if (ctxt.State == StreamingContextStates.Persistence)
                DebugOut.WriteLine("MTReport", String.Format("RPT object deserializing from SQLite database."));
            else
                DebugOut.WriteLine("MTReport", String.Format("RPT object deserializing from file."));
            // Stays 0 when the stream carries no version entry.
            DeserializationVersion = 0;

            // Entries are matched by name. Fields absent from a stream keep the constructor
            // defaults, and unknown names are skipped.
            SerializationInfoEnumerator e = info.GetEnumerator();
            while (e.MoveNext())
            {
                SerializationEntry entry = e.Current;
                switch (entry.Name)
                {
                    case "DeserializationVersion":
                        DeserializationVersion = info.GetInt32("DeserializationVersion");
                        break;
                    case "Comment":
                        _comment = info.GetString("Comment");
                        break;
                    case "CreatedDate":
                        DateTime createD = info.GetDateTime("CreatedDate");
                        // Dates are stored in UTC and converted back to local time on load.
                        CreatedDate = createD.ToLocalTime();
                        break;
                    case "ModifiedDate":
                        DateTime modD = info.GetDateTime("ModifiedDate");
                        ModifiedDate = modD.ToLocalTime();
                        break;
                    case "CreationUser":
                        CreationUser = info.GetString("CreationUser");
                        break;
                    case "LastModifiedUser":
                        LastModifiedUser = info.GetString("LastModifiedUser");
                        break;
                    case "Title":
                        _title = info.GetString("Title");
                        SetReportTitle = false;
                        break;
                    case "SignedUser":
                        _SignedUser = info.GetValue("SignedUser", typeof(Signature)) as Signature;
                        break;
                    case "Children":
                        // Children are stored by key through the destination in the context. The
                        // fetched collection is held aside and assigned in OnDeserialized.
                        _deserializationTempChildren = (ctxt.Context as ISerializerDestination).FetchChildrenCollection(info.GetInt64("Children"));
                        break;
                    case "_passHash":
                        _passHash = info.GetString("_passHash");
                        break;
                    case "CoolingFlags":
                        CoolingFlags = (CoolingFlagCollection)info.GetValue("CoolingFlags", typeof(CoolingFlagCollection));
                        break;
                    case "TimeMarkers":
                        _tempMarkers = (TimeMarkerCollection[])info.GetValue("TimeMarkers", typeof(TimeMarkerCollection[]));
                        break;
                    default:
                        break;
                }
            }

            // IsSigned is not stored; any stored signature makes the report load as signed.
            if (_SignedUser != null)
                IsSigned = true;
        }

        /// <summary>
        /// Gets the serialization information for this MTReport.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="ctxt">The context of the serialization operation.</param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            if (ctxt.State == StreamingContextStates.Persistence)
                DebugOut.WriteLine("MTReport", String.Format("RPT object serializing to SQLite database."));
            else
                DebugOut.WriteLine("MTReport", String.Format("RPT object serializing to file."));

            info.AddValue("Comment", Comment);
            info.AddValue("CreatedDate", CreatedDate.ToUniversalTime());
            info.AddValue("ModifiedDate", ModifiedDate.ToUniversalTime());
            info.AddValue("CreationUser", CreationUser);
            info.AddValue("LastModifiedUser", LastModifiedUser);
            info.AddValue("Title", Title);
            // The context must carry an ISerializerDestination, which stores the children and
            // returns the key written here.
            info.AddValue("Children", (ctxt.Context as ISerializerDestination).StoreObject(Children));
            info.AddValue("SignedUser", SignedUser);
            // Always the current version, so a reader can tell which fields a stream may contain.
            info.AddValue("DeserializationVersion", CURRENT_DESERIALIZATION_VERSION);
            info.AddValue("_passHash", _passHash);
            info.AddValue("CoolingFlags", CoolingFlags);
            // Written only when there are markers. On load, a missing entry leaves the empty
            // collection from the constructor.
            if (TimeMarkerCollections.Count > 0)
                info.AddValue("TimeMarkers", TimeMarkerCollections.ToArray());
        }
        #endregion
        #region Localization

        /// <summary>
        /// Updates everything with new translation values.
        /// </summary>
        public virtual void RefreshLocalization()
        {
            // An empty property name tells bindings that every property changed.
            OnPropertyChanged(string.Empty);
            OnPropertyChanged("CreatedDate");
            OnPropertyChanged("ModifiedDate");
            Children.UpdateDateTimeFormat();
            Children.UnitView.RefreshLocalization();
        }
        #endregion
        #region CollectionSaving

        /// <summary>
        /// Gets properties for how the report should be saved.
        /// </summary>
        public ByteBinSerializerHelper CollectionSaver
        {
            get { return _CollectionSaver; }
            set
            {
                if (value == _CollectionSaver)
                    return;

                _CollectionSaver = value;
                OnPropertyChanged("CollectionSaver");
            }
        }
        /// <summary>
        /// The current value of <see cref="CollectionSaver"/>.
        /// </summary>
        [NonSerialized]
        private ByteBinSerializerHelper _CollectionSaver;

        /// <summary>
        /// Gets the way that the report was last saved.
        /// </summary>
        public SaveDestination LastSaveDestination
        {
            get { return _LastSaveDestination; }
            set { _LastSaveDestination = value; }
        }
        /// <summary>
        /// The current value of <see cref="LastSaveDestination"/>.
        /// </summary>
        private SaveDestination _LastSaveDestination;

        /// <summary>
        /// Gets the last location that the report was saved to if
        /// <see cref="LastSaveDestination"/> is <see cref="SaveDestination.File"/>.
        /// </summary>
        public string LastSaveLocation
        {
            get { return _LastSaveLocation; }
            set { _LastSaveLocation = value; }
        }
        /// <summary>
        /// The current value of <see cref="LastSaveLocation"/>.
        /// </summary>
        private string _LastSaveLocation;

        /// <summary>
        /// Gets or sets whether or not this report has been saved.
        /// </summary>
        /// <remarks>
        /// This could also be referred to as <c>Stored</c>; whether or not the report has
        /// been put into some sort of data-storage container already or not.
        /// </remarks>
        public bool Saved
        {
            get { return _Saved; }
            set { _Saved = value; }
        }
        private bool _Saved;

        /// <summary>
        /// Saves the report to a file, but does not open it.
        /// </summary>
        /// <param name="fileName">The filename to save to. This defines which file format will be used.</param>
        public void Save(string fileName)
        {
            // The path is recorded first because Save(SaveDestination.File) writes to
            // LastSaveLocation.
            LastSaveLocation = fileName;
            Save(SaveDestination.File);
        }

        /// <summary>
        /// Saves the report using its appropriate save location.
        /// </summary>
        public void Save()
        {
            Save(LastSaveDestination);
        }

        /// <summary>
        /// Saves the report to the specified destination.
        /// </summary>
        /// <param name="destination">The destination that this report should be saved to.</param>
        public void Save(SaveDestination destination, RPTDirectory folder = null)
        {
            // An edit after signing sets WasSigned, so the stale signature is dropped before
            // anything is stored.
            if (WasSigned)
            {
                this.IsSigned = false;
                this.SignedUser = null;
            }

            switch (destination)
            {
                case SaveDestination.File:
                    MTFFReport f = new MTFFReport(this);
                    f.Save(LastSaveLocation);
                    break;
                case SaveDestination.Database:
                    MTDB.ImportReport(this, folder);
                    break;
                case SaveDestination.Collection:
                    // Requires CollectionSaver to have been set. It is not serialized, so a
                    // deserialized report has none.
                    _CollectionSaver.UpdateReport(this);
                    break;
            }

            // Only reached when the save did not throw, so a failed save leaves the previous
            // destination and Saved flag unchanged.
            LastSaveDestination = destination;
            Saved = true;
        }
        #endregion
        #region XtraViewers

        /// <summary>
        /// Gets the text to use when previewing this report in the <c>AddTo</c> window.
        /// </summary>
        public virtual string PreviewText
        {
            get
            {
                string format = Properties.Resources.AddToReportPreviewTextFormat;

                return String.Format(format, Title);
            }
        }
        #endregion
        #region Sign/Lock/Approve

        /// <summary>
        /// Electronically signs this report with the passed in signature.
        /// </summary>
        /// <param name="toSign">The signature to add and sign the report with.</param>
        public bool Sign(Signature toSign)
        {
            // Snapshot so a failed save can restore the signature state. The failure is shown to
            // the user and reported by returning false instead of throwing.
            Signature previousSig = SignedUser;
            bool wasSigned = WasSigned;
            bool isSigned = IsSigned;

            try
            {
                SignedUser = toSign;
                // WasSigned is cleared before saving because Save strips the signature from a
                // report marked as previously signed, which would drop the signature just set.
                WasSigned = false;
                IsSigned = true;

                Save();

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(Properties.Resources.ErrorOccurredWhileSavingFormat, ex.GetInnerMessage()), Properties.Resources.UnableToSave, MessageBoxButton.OK, MessageBoxImage.Error);

                SignedUser = previousSig;
                WasSigned = wasSigned;
                IsSigned = isSigned;
                return false;
            }
        }

        /// <summary>
        /// Removes an electronic signature from this report without deleting the signature record.
        /// </summary>
        public void RemoveSign()
        {
            // Only the flags change here. SignedUser stays until the next Save, which clears it
            // because WasSigned is now set.
            if (IsSigned)
            {
                IsSigned = false;
                if (!WasSigned)
                    WasSigned = true;
            }
        }

        /// <summary>
        /// Locks a report so that no changes can be made.
        /// </summary>
        /// <param name="password">The password to lock with. This password can be any characters, and is
        /// used later to verify authenticity when unlocking.</param>
        /// <exception cref="InvalidOperationException">if the report is already locked.</exception>
        public void Lock(string password)
        {
            if (IsLocked)
                throw new InvalidOperationException(Properties.ExceptionsRes.ReportAlreadyLocked);

            if (string.IsNullOrWhiteSpace(password))
                throw new InvalidOperationException(Properties.ExceptionsRes.CannotLockWithEmptyPassword);

            // Snapshot for rollback. Any failure restores the hash and the modification fields,
            // and surfaces as InvalidOperationException.
            string prevPassHash = _passHash;
            string prevLastModUser = LastModifiedUser;
            DateTime prevModDate = ModifiedDate;
            bool previouslyLocked = IsLocked;

            // LastModifiedUser and ModifiedDate are set directly rather than through
            // UpdateLastUser, which would remove the signature the lock relies on.
            try
            {
                // Save the hash attributes
                _passHash = Security.Secure.GetBasicHashAsString(password);

                // Lock the report
                Lock();

                // Overwrite the cookies
                LastModifiedUser = App.CurrentUser;
                ModifiedDate = DateTime.Now;

                Save();
            }
            catch (Exception ex) // Revert cookies
            {
                _passHash = prevPassHash;
                if (!previouslyLocked)
                    Unlock();

                LastModifiedUser = prevLastModUser;
                ModifiedDate = prevModDate;
                throw new InvalidOperationException(ex.Message, ex);
            }
            finally
            {
                OnPropertyChanged("IsLocked");
            }
        }

        /// <summary>
        /// Attempts to verify the password without unlocking the report.
        /// </summary>
        /// <param name="password">The password to verify against.</param>
        /// <returns><c>false</c> if the entered password is incorrect.</returns>
        public bool VerifyPassword(string password)
        {
            // _passHash holds the Base64 form of the hash. It is decoded here so its bytes can be
            // compared with the hash of the entered password.
            byte[] prevHash = Convert.FromBase64String(_passHash);
            byte[] enteredHash = Security.Secure.GetBasicHash(password);


            if (prevHash.ByteArraySequenceEqual(enteredHash))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Unlocks a report so that changes can be made again.
        /// </summary>
        /// <param name="password">The password to unlock with, matching what was set when locked.</param>
        /// <exception cref="InvalidOperationException">if the report is not currently locked.</exception>
        /// <returns>whether or not the password entered was allowed and the report unlocked.</returns>
        public bool Unlock(string password)
        {
            if (!IsLocked)
                throw new InvalidOperationException(Properties.ExceptionsRes.TheReportIsNotLocked);

            byte[] prevHash = Convert.FromBase64String(_passHash);
            byte[] enteredHash = Security.Secure.GetBasicHash(password);


            if (prevHash.ByteArraySequenceEqual(enteredHash))
            {
                Unlock();
                // A successful unlock counts as an edit: UpdateLastUser marks the report modified
                // and removes the signature.
                UpdateLastUser();
                OnPropertyChanged("IsLocked");
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Locks this report.
        /// </summary>
        protected virtual void Lock()
        {
            // Locking goes through the signature, so the report must have a SignedUser.
            SignedUser.Lock();
        }

        /// <summary>
        /// Unlocks this report.
        /// </summary>
        protected virtual void Unlock()
        {
            SignedUser.Unlock();
        }
        #endregion

        /// <summary>
        /// Gets the time base string for the given rate.
        /// </summary>
        /// <param name="minRate">The rate that the time is based on.</param>
        /// <returns>The information (excluding date) portion of the time format for the time axis.</returns>
        public static string GetTimeBaseString(double minRate)
        {
            string timeBase = null;

            // Only sub-second rates get fractional-second digits. For example, a rate of 0.25
            // gives "ff", and the regex turns "ss" or "ss.f…" in the format into "ss.ff". A count
            // of 0 leaves the format unchanged.
            if (minRate < 1.0)
                timeBase = new string('f', GetNumberofSigDigits(minRate));

            string format = Helpers.GetTimeFormat();
            if (timeBase != null)
            {
                if (timeBase.Length > 0)
                    format = Regex.Replace(format, @"ss(\.f+)?", "ss." + timeBase);
            }
            return format;
        }

        /// <summary>
        /// Gets the time base string for the given collection of rates.
        /// </summary>
        /// <param name="rates">The rates that the time is based on.</param>
        /// <returns>The information (excluding date) portion of the time format for the time axis.</returns>
        protected static string GetTimeBaseString(IEnumerable<double> rates)
        {
            double rate = 1.0;
            // With no rates, 1.0 is used, which yields the plain seconds format. The rates
            // sequence is enumerated twice, so it must be repeatable.
            if (rates.ToArray().Length != 0)
                rate = rates.Min();

            return GetTimeBaseString(rate);
        }

        /// <summary>
        /// Gets the number of significant digits in the provided value.
        /// </summary>
        /// <param name="value">The <see cref="double"/> to display.</param>
        /// <returns>an <see cref="int"/> that shows the number of significant digits in the value.</returns>
        public static int GetNumberofSigDigits(double value)
        {
            // Counts the decimal places needed to show a fraction, capped at 4. Each step
            // multiplies by 10 until the fractional part falls below the original value. For
            // example, 0.25 → 2.5 (fraction 0.5) → 25 (fraction 0) gives 2, and 0.5 → 5 gives 1.
            // Values of 1 or more give 0.
            if (value == 0.0)
                return 0;

            double j = value;
            double i = value - (int)value;
            int sigDigitCounter = 0;
            while (i >= j)
            {
                value *= 10;
                if (++sigDigitCounter >= 4)
                    break;
                i = value - (int)value;
            }
            return sigDigitCounter;
        }

        #region Event Handlers
        /// <summary>
        /// Occurs when one or more names have been added to or removed from the <see cref="TimeMarkerCollections"/> collection.
        /// </summary>
        /// <param name="sender">The object firing the event.</param>
        /// <param name="e">The event arguments.</param>
        private void TimeMarkerCollections_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
                ProcessNewTimeMarkerCollections(e.NewItems.Cast<TimeMarkerCollection>());
            if (e.OldItems != null)
                ProcessRemovedTimeMarkerCollections(e.OldItems.Cast<TimeMarkerCollection>());
        }

        private void ProcessNewTimeMarkerCollections(IEnumerable<TimeMarkerCollection> collections)
        {
            foreach (TimeMarkerCollection tmc in collections)
            {
                foreach (TimeMarker m in tmc.Markers)
                {
                    ProcessAddTimeMarker(m);
                    m.PropertyChanged += object_PropertyChanged;
                }

                tmc.PropertyChanged += object_PropertyChanged;
                tmc.Markers.CollectionChanged += Markers_CollectionChanged;
            }
        }

        private void ProcessRemovedTimeMarkerCollections(IEnumerable<TimeMarkerCollection> collections)
        {
            foreach (TimeMarkerCollection tmc in collections)
            {
                foreach (TimeMarker m in tmc.Markers)
                {
                    ProcessRemoveTimeMarker(m);
                    m.PropertyChanged -= object_PropertyChanged;
                }

                tmc.PropertyChanged -= object_PropertyChanged;
                tmc.Markers.CollectionChanged -= Markers_CollectionChanged;
            }
        }

        private void Markers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (TimeMarker m in e.NewItems)
                {
                    ProcessAddTimeMarker(m);
                    m.PropertyChanged += object_PropertyChanged;
                }
            }
            if (e.OldItems != null)
            {
                foreach (TimeMarker m in e.OldItems)
                {
                    ProcessRemoveTimeMarker(m);
                    m.PropertyChanged -= object_PropertyChanged;
                }
            }
        }

        private void object_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateLastUser();
        }

        /// <summary>
        /// Occurs when a new <see cref="TimeMarker"/> is added to an existing <see cref="TimeMarkerCollection"/>.
        /// </summary>
        /// <param name="marker">The added marker.</param>
        protected virtual void ProcessAddTimeMarker(TimeMarker marker) { }

        /// <summary>
        /// Occurs when a <see cref="TimeMarker"/> is removed from an existing <see cref="TimeMarkerCollection"/>.
        /// </summary>
        /// <param name="marker">The removed marker.</param>
        protected virtual void ProcessRemoveTimeMarker(TimeMarker marker) { }

        /// <summary>
        /// Called when view states are added to the report.
        /// </summary>
        /// <param name="addedViews">The views that were added.</param>
        protected override void ViewStateAdded(IList<ViewStateBase> addedViews)
        {
            // A one-shot automatic title built from the first dataset, as armed by
            // GetDefaultTitle. Parts are joined by single spaces in a fixed order; for example,
            // Type and Serial give the device name, a space, then the serial number.
            if (SetReportTitle)
            {
                StringBuilder sb = new StringBuilder();

                SetReportTitle = false;

                // add new titles
                Dataset d = Children.Datasets.FirstOrDefault();
                if (d != null)
                {
                    GraphNamingInclude include = (GraphNamingInclude)Properties.Settings.Default.GraphNamingInclude;

                    if (include.HasFlag(GraphNamingInclude.Type))
                        sb.Append(d.Device.Name);
                    if (include.HasFlag(GraphNamingInclude.Serial))
                    {
                        if (sb.Length > 0)
                            sb.Append(' ');
                        sb.Append(d.Device.SerialNumber);
                    }
                    if (include.HasFlag(GraphNamingInclude.ID))
                    {
                        if (sb.Length > 0)
                            sb.Append(' ');
                        sb.Append(d.Device.ID);
                    }
                    // The download date is left out when it equals DateTime.MinValue or MTEPOCH.
                    if (include.HasFlag(GraphNamingInclude.DownloadDate) && d.DownloadTime != DateTime.MinValue && d.DownloadTime != VelleNix.Extensions.MTEPOCH)
                    {
                        if (sb.Length > 0)
                            sb.Append(' ');
                        sb.Append(d.DownloadTime);
                    }
                }

                // The setter ignores an empty or whitespace string, so an empty result leaves the
                // current title.
                Title = sb.ToString();
                if (Title == string.Empty)
                    Title = Properties.Resources.UntitledReport;
            }

            // Every added view is hooked, so point changes refresh the start and end times and the
            // cooling flags.
            foreach (ViewStateBase state in addedViews)
            {
                state.ViewPointsChanged += state_ViewPointsChanged;
            }

            // Skipped while loading.
            if (!IsInitializing)
            {
                foreach (DatasetViewState state in addedViews.OfType<DatasetViewState>().Where(a => a.Unit.Type == UnitType.Temperature))
                    DisplayCoolingFlags(state);
            }

            RecalculateStartAndEndTimes();

            base.ViewStateAdded(addedViews);

            UpdateLastUser();
            OnPropertyChanged("Children");
        }

        protected override void ViewStateRemoved(IList<ViewStateBase> removedViews)
        {
            foreach (DatasetViewState state in removedViews.OfType<DatasetViewState>())
            {
                state.ViewPointsChanged -= state_ViewPointsChanged;
            }

            RecalculateStartAndEndTimes();

            base.ViewStateRemoved(removedViews);

            UpdateLastUser();
            OnPropertyChanged("Children");
        }

        /// <summary>
        /// Updates <see cref="StartTime"/> and <see cref="EndTime"/> to reflect current <seealso cref="IView"/> items.
        /// </summary>
        private void RecalculateStartAndEndTimes()
        {
            // Each view's times are taken as sorted, so the first entry is the earliest and the
            // last is the latest. With no non-empty views, both times fall back to MinValue.
            IEnumerable<ViewStateBase> nonEmptyViews = Children.Where(a => a.Time.Count > 0);

            if (nonEmptyViews.Count() > 0)
            {
                StartTime = nonEmptyViews.Min(a => a.Time.First());
                EndTime = nonEmptyViews.Max(a => a.Time.Last());
            }
            else
                StartTime = EndTime = DateTime.MinValue;
        }
        /// <summary>
        /// Handles property changes of the child views.
        /// </summary>
        /// <param name="view">The <see cref="ViewStateBase"/> that had the event raised.</param>
        /// <param name="args">The parameters of the change.</param>
        protected override void OnViewPropertyChanged(ViewStateBase view, PropertyChangedEventArgs args)
        {
            base.OnViewPropertyChanged(view, args);
            switch (args.PropertyName)
            {
                case "Unit":
                    // The flag collection's unit follows a temperature view whose unit changed,
                    // and the flags are recomputed in that unit.
                    if (CoolingFlags != null)
                    {
                        // Set cooling flags unit from view
                        if (view.Unit.Type == UnitType.Temperature)
                            CoolingFlags.Unit = view.Unit;

                        RecalculateCoolingFlags();
                    }

                    // Setting Unit on other views below raises this same "Unit" case again. The
                    // flag stops those nested calls from spreading further, so only the
                    // cooling-flag update above runs for them.
                    if (changing)
                        break;

                    changing = true;

                    // if this is a dataset view state being changed to a base unit
                    DatasetViewState state = view as DatasetViewState;
                    RateUnit unit = view.Unit as RateUnit;
                    if (state != null && unit != null && state.ViewBaseUnit.Base == UnitBase.Linear)
                    {
                        // Each view gets its own clone, so a later change to one view's unit does
                        // not carry over to the others.
                        foreach (DatasetViewState dvs in Children.OfType<DatasetViewState>().Where(a => a != state && a.Unit.IsReadOnly && a.ViewBaseUnit.Base == UnitBase.Linear))
                            dvs.Unit = unit.Clone();
                    }
                    else
                    {
                        // if this ViewStateBase has a read only unit (such as the default views created
                        // on import), any other view states with the same unit must be changed to reflect
                        // the new view's unit
                        if (view.Unit.IsReadOnly && !(view.Unit is DerivedUnit))
                        {
                            // Only other read-only, non-derived units whose base unit can convert
                            // to the new unit follow it.
                            foreach (ViewStateBase vs in Children.Where(a =>
                                a != view && a.Unit.IsReadOnly && !(a.Unit is DerivedUnit) && a.ViewBaseUnit.AllConversionsEU().Contains(view.Unit)))
                                vs.Unit = view.Unit;
                        }
                    }

                    changing = false;
                    UpdateLastUser();
                    break;
                case "Modified":
                    // Only a change to true counts as an edit; clearing a view's Modified flag
                    // does not.
                    if (view.Modified)
                        UpdateLastUser();
                    break;
                case "Placeholder":
                    OnPropertyChanged("Children");
                    break;
            }
        }

        /// <summary>
        /// Raised when <see cref="ViewPointsChanged"/> is raised in any child views.
        /// </summary>
        /// <param name="sender">The view that raised the change.</param>
        /// <param name="e">The arguments for the change.</param>
        private void state_ViewPointsChanged(object sender, ViewPointsChangedEventArgs e)
        {
            RecalculateStartAndEndTimes();

            OnPropertyChanged("PlotAreaControl");

            // Cooling flags are recomputed in full for dataset views.
            DatasetViewState state = sender as DatasetViewState;
            if (state != null)
                DisplayCoolingFlags(state);

        }
        #endregion

        #region Protected Methods
        #region Data I/O
        /// <summary>
        /// Adds a dataset to the collection of viewstate items.
        /// </summary>
        /// <param name="d">The Dataset to add.</param>
        public void AddDataset(Dataset d)
        {
            List<DatasetViewState> dvsList = new List<DatasetViewState>();
            for (int i = 0; i < d.Device.Channels.Count; i++)
            {
                // A channel is skipped if it is disabled or already shown for this dataset, so
                // adding the same dataset twice adds no duplicates.
                if (!Children.OfType<DatasetViewState>().Any(a => a.Dataset.Equals(d) && a.ChannelIndex == i) &&
                    d.Device.Channels[i].Enabled)
                {
                    DatasetViewState dvs = new DatasetViewState(d, i);
                    dvs.Visible = d.Device.Channels[i].Visible;
                    if (VelleNix.Extensions.IsEngineeringUnitEnabled(d.Device, i))
                    {
                        EngineeringUnit eu = d.Device.Channels[i].EngineeringUnit;
                        // The channel's own engineering unit is changed in place to reference the
                        // display unit before it becomes the view's unit.
                        eu.ReferenceUnit = d.Device.Channels[i].DisplayUnit;
                        dvs.Unit = eu;
                    }
                    dvsList.Add(dvs);
                }
            }
            // All new views are added in one call.
            Children.AddMany(dvsList);
            OnPropertyChanged("Children");
        }

        private bool changing = false;
        #endregion
        #region Cooling Flags

        /// <summary>
        /// Recalculates cooling flags.
        /// </summary>
        /// <param name="refreshAll">Whether to refresh all the flags or not</param>
        public void RecalculateCoolingFlags(bool refreshAll = true)
        {
            // Returns before clearing anything, so with no flags defined, the annotations already
            // on views stay.
            if (CoolingFlags == null || CoolingFlags.Flags.Count == 0)
                return;
            foreach (var vs in Children.OfType<DatasetViewState>())
            {
                var dataState = vs;
                if (CoolingFlags.DisplayFlags &&
                    dataState.Unit.Type == UnitType.Temperature &&
                    !(dataState.Unit is EngineeringUnit))
                {
                    // Thermojunction devices get flags only when their base unit is humidity.
                    // Every view excluded here has its flags cleared.
                    if (dataState.Dataset.Device.Features.DeviceType != VelleNix.Device.SpecialDeviceType.Thermojunction ||
                        dataState.ViewBaseUnit.Type == UnitType.Humidity)
                    {
                        DisplayCoolingFlags(dataState, refreshAll);
                        continue;
                    }
                }
                dataState.CoolingFlags.Clear();
            }
        }

        /// <summary>
        /// Displays cooling flags for <see cref="state"/>
        /// </summary>
        /// <param name="state"><see cref="DatasetViewState"/> to display cooling flags for</param>
        /// <param name="refreshAll">Whether to refresh all the flags or not</param>
        public void DisplayCoolingFlags(DatasetViewState state, bool refreshAll = true)
        {
            // Marks the samples on one temperature view where each cooling flag is reached. Flags
            // are matched in list order. A cycle starts once the data rises above the current
            // flag's threshold. Each flag is then placed at the first sample at or below its
            // threshold, as long as the descent still counts as valid. When refreshAll is false,
            // matching resumes after the last placed flag instead of starting over.
            if (CoolingFlags == null || state.Values.Count == 0 || state.Unit.Type != UnitType.Temperature)
                return;

            if (refreshAll || !CoolingFlags.DisplayFlags)
                state.CoolingFlags.Clear();

            if (!CoolingFlags.DisplayFlags)
                return;

            // The number of annotations already on the view is the index of the next flag to find,
            // so a partial refresh picks up where the previous pass stopped. Once every flag is
            // placed there is nothing left to add.
            int flagIndex = state.CoolingFlags.Count;
            if (flagIndex >= CoolingFlags.Flags.Count)
                return;

            CoolingFlag flag = CoolingFlags.Flags[flagIndex];
            // Thresholds are kept in the flag collection's unit and converted into the view's unit
            // before they are compared with samples.
            double threshold = CoolingFlags.Unit.Convert(flag.Threshold, state.Unit);

            int start;
            if (flagIndex > 0)
            {
                // Keys are sample indices, so the largest key is the last annotated sample and the
                // scan resumes one past it.
                start = state.CoolingFlags[state.CoolingFlags.Keys.Max()].Index + 1;
            }
            else
            {
                start = 0;
            }

            int count = state.Values.Count;
            // These limits are in degrees Fahrenheit. At 40 F and above, a reading may climb back
            // to at most 5 F over the lowest reading since the last flag; below 40 F, only 2 F.
            // For example, with a lowest of 35 F, a previous reading of 38 F is below 40 and 3 F
            // over the lowest, which exceeds 2, so the attempt becomes invalid.
            double delta = 40;
            double delt1 = 5;
            double delt2 = 2;

            VSAnnotation previous = null;
            VSAnnotation current = null;
            string lengthStr;
            string descriptionFormat = "Flag {0} - Time at {1}{2} is {3}{4}";
            // Status of the current flag
            bool valid = true;
            // Status of whether to check for drops
            bool check = flagIndex > 0;

            // Lowest reading in Fahrenheit since the last flag. MaxValue means none yet, so the
            // first rebound test always passes.
            double lowest = Double.MaxValue;

            for (int i = start; i < count; i++)
            {
                double val = state.Values[i].Value;
                if (i - 1 >= 0)
                {
                    double prev = state.Values[i - 1].Value;
                    if (!check)
                    {
                        // Before a cycle starts, the data must first rise above the current
                        // threshold. The sample that arms the cycle is never itself flagged.
                        check = val > threshold;
                        continue;
                    }
                    else
                    {
                        double fTemp = state.Unit.Convert(prev, TemperatureF.Instance);
                        double Temp = state.Unit.Convert(prev, TemperatureF.Instance);
                        if (flagIndex == 0)
                        {
                            // The first flag needs a strict drop from the previous sample. This is
                            // reassigned on every sample, so a flat or rising step only sends that
                            // sample to the reset branch below.
                            valid = val < prev;
                        }
                        else
                        {
                            if (Temp >= delta)
                            {
                                // After the first flag the result is ANDed in. One rebound beyond
                                // the limit spoils the rest of the attempt until the reset branch
                                // starts over at the first flag.
                                valid = valid & fTemp - lowest <= delt1;

                            }
                            else
                            {
                                valid = valid & fTemp - lowest <= delt2;
                            }
                            if (fTemp < lowest)
                                lowest = fTemp;
                        }
                    }
                }
       
                if (check && valid)
                {
                    if (val <= threshold)
                    {
                        // The length is measured from the previous flag's sample in UTC, so a
                        // local clock change between the two samples does not skew it.
                        if (previous != null)
                            lengthStr = " Length of flag: " + (state.Time[i].ToUniversalTime() - state.Time[previous.Index].ToUniversalTime()).ToString();
                        else
                            lengthStr = String.Empty;

                        current = new VSAnnotation(i, string.Format(descriptionFormat, flag.Name ,val, state.Unit.Label, state.Time[i].ToString(Helpers.GetDateTimeFormat()), lengthStr));

                        state.CoolingFlags.Add(i, current);

                        // After the last flag the cycle ends: matching returns to the first flag
                        // and waits for another rise above its threshold. Otherwise the rebound
                        // baseline restarts from this flag's reading.
                        if (++flagIndex >= CoolingFlags.Flags.Count)
                        {
                            check = false;
                            flagIndex = 0;
                            lowest = Double.MaxValue;
                        }
                        else
                        {
                            lowest = state.Unit.Convert(val, TemperatureF.Instance);
                        }

                        flag = CoolingFlags.Flags[flagIndex];
                        threshold = CoolingFlags.Unit.Convert(flag.Threshold, state.Unit);
                        previous = current;
                    }
                }
                else
                {
                    // An invalid step restarts matching at the first flag. Only a reading below
                    // the first flag's threshold disarms the cycle; at or above it, a new attempt
                    // can begin here without another rise.
                    if (val < CoolingFlags.Unit.Convert(CoolingFlags.Flags[0].Threshold, state.Unit))
                        check = false;
                    flagIndex = 0;
                    flag = CoolingFlags.Flags[flagIndex];
                    threshold = CoolingFlags.Unit.Convert(flag.Threshold, state.Unit);
                    previous = null;
                    lowest = Double.MaxValue;
                }
            }
        }
        #endregion
        #region Update Last User

        /// <summary>
        /// Updates <see cref="LastModifiedUser"/> and <see cref="ModifiedDate"/> to reflect this
        /// file being modified.
        /// </summary>
        protected void UpdateLastUser()
        {
            // Ignored while loading, so restoring fields and children does not look like an edit.
            // Every other change ends up here, and because of RemoveSign, any edit invalidates an
            // existing signature.
            if (IsInitializing) return;

            LastModifiedUser = App.CurrentUser;
            ModifiedDate = DateTime.Now;
            Modified = true;

            RemoveSign();
        }
        #endregion
        #endregion

        public override void Dispose()
        {
            IsDisposed = true;
            // Releases the handlers on collections and markers. _timeMarkerCollections must not be
            // null here.
            _timeMarkerCollections.CollectionChanged -= TimeMarkerCollections_CollectionChanged;
            ProcessRemovedTimeMarkerCollections(TimeMarkerCollections);

            base.Dispose();
        }

        /// <summary>The file the report was last saved to or opened from.</summary>
        public string FullFileName
        {
            get { return LastSaveLocation; }
        }
    }
}
