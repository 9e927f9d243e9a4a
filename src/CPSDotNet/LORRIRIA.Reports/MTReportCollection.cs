/*
 * Holds a set of reports as preview entries plus a byte-bin helper that stores the full report
 * objects, and serializes both through ISerializable. A collection built from a database directory
 * fetches every report into the helper and rebuilds the previews each time it is serialized. One
 * restored from bytes has no directory and works only from the stored helper and previews. When
 * the helper raises ReportSaved, the matching preview is refreshed and the whole collection is
 * written to the last file name used, so Save(fileName) must have succeeded first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Objects.DataClasses;
using System.Linq;
using System.Runtime.Serialization;
using MTCommon;
using LORRIRIA.Database;
using LORRIRIA.DirectoryClasses;
using LORRIRIA.FileFormat;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;

namespace LORRIRIA.Reports
{
    [Serializable]
    public class MTReportCollection : NotifyPropertyChangedBase, ISerializable, IReportModifications
    {
        private ObservableCollection<ReportFileDB> _previews;
        private bool _modified;
        [NonSerialized]
        protected LORRIRIA.Database.RPTCollectionDirectory _directory;
        private Report _headerDB;

        public MTReportCollection()
        {
            _previews = new ObservableCollection<ReportFileDB>();

            // The deserialization constructor does not chain to this one, so it attaches the
            // handler itself.
            _helper.ReportSaved += new EventHandler<ReportSavedEventArgs>(_helper_ReportSaved);
        }

        public MTReportCollection(RPTCollectionDirectory directory)
            : this()
        {
            _directory = directory;
            // First throws if the directory has no report of type Header.
            HeaderDB = _directory.Reports.First(a => a.Type == RPTType.Header);
        }

        protected MTReportCollection(SerializationInfo info, StreamingContext context)
        {
            _helper = (ByteBinSerializerHelper)info.GetValue("_helper", typeof(ByteBinSerializerHelper));
            // The restored helper replaces the one from the field initializer, so the handler must
            // be attached to it here.
            _helper.ReportSaved += new EventHandler<ReportSavedEventArgs>(_helper_ReportSaved);

            _previews = (ObservableCollection<ReportFileDB>)info.GetValue("_previews", typeof(ObservableCollection<ReportFileDB>));
        }

        private Report HeaderDB
        {
            get
            {
                return _headerDB;
            }

            set
            {
                _headerDB = value;
            }
        }

        private ReportFileDB HeaderFile
        {
            get
            {
                // Throws if no preview has type CollectionHeader.
                return _previews.First(a => a.Type == ReportType.CollectionHeader);
            }
        }
      

        public ObservableCollection<ReportFileDB> Previews
        {
            get
            {
                return _previews;
            }
        }

        

        public string Name
        {
            get 
            {
                // HeaderDB is set only by the directory constructor; otherwise the title comes
                // from the header preview.
                if (HeaderDB != null)
                    return HeaderDB.Title;
                else
                    return HeaderFile.Title;
            }
        }



        protected void UpdateLastUser()
        {
            Modified = true;
        }

        public bool Modified
        {
            get { return _modified; }
            set
            {
                // Raises the notification only on an actual change.
                if (value != _modified)
                {
                    _modified = value;
                    OnPropertyChanged("Modified");
                }
            }
        }

        void _helper_ReportSaved(object sender, ReportSavedEventArgs e)
        {
            System.Console.WriteLine(sender + " " + e.Report + " " + e.Report.Title);

            // First throws when no preview has the saved report's key.
            var rpv = _previews.First(a => a.ReportID == e.Report.DatabaseKey);

            rpv.Update(e.Report);
            // Writes to OldFileName; Save throws if that is still unset or blank.
            Save();
        }



        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (_directory != null)
            {
                // Refetches every report and rebuilds the previews so the stream reflects the
                // current database contents.
                BuildReportFromDB();
            }
            info.AddValue("_helper", _helper);
            info.AddValue("_previews", _previews);
            // Cleared after the fields are written, since the serialized form now matches memory.
            Modified = false;
        }

        public virtual void AddReport(ReportDBPreviewViewModel model)
        {
            _helper.StoreObject(model.GetReport());
            // Passing the current count as the index keeps positions contiguous: with three
            // previews the new one gets 3.
            _previews.Add(ReportFileDB.Construct(model.Report, this, _previews.Count));
        }

        private void BuildReportFromDB()
        {
            foreach (var dc in _directory.Reports.Select(a => Report.Fetch(a.ReportID)))
            {
                _helper.StoreObject(dc);
            }

            int i = 0;
            // The counter advances once per directory report as the constructor enumerates,
            // numbering previews 0, 1, 2 in directory order and replacing any earlier list.
            _previews = new ObservableCollection<ReportFileDB>(
                    _directory.Reports.Select(a => ReportFileDB.Construct(a, this, i++)));
        }
        public byte[] Serialize()
        {
            return SerializerHelper.SerializeToFile(this);
        }

        public static MTReportCollection Deserialize(byte[] inBytes)
        {
            return (MTReportCollection)SerializerHelper.DeserializeFromFile(inBytes);
        }

        public MTReport GetReport(ReportFileDB fromPreview)
        {
            return _helper.FetchReportByKey(fromPreview.ReportID);
        }

        public string OldFileName
        {
            get
            {
                return _oldFileName;
            }

            set
            {
                _oldFileName = value;
            }
        }
        private List<byte[]> _reportStreams = new List<byte[]>();
        protected ByteBinSerializerHelper _helper = new ByteBinSerializerHelper();
        private string _oldFileName;
        public void Save()
        {
            this.Save(OldFileName);
        }

        public void Save(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName))
                throw new ArgumentException(ExceptionsRes.InvalidFileName);

            MTFFCollectionReport rep = new MTFFCollectionReport(this);
            rep.Save(fileName);
            // Remembered so the parameterless Save and the ReportSaved handler write to the same
            // file.
            this.OldFileName = fileName;
        }
    }
}
