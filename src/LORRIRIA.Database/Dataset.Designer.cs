#pragma warning disable 1591

namespace LORRIRIA.Database {
    
    
    /// <KeyProperties>
    /// DatasetID
    /// </KeyProperties>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="Dataset")]
    public partial class Dataset : global::System.Data.Objects.DataClasses.EntityObject {
        /// <summary>
        /// Create a new Dataset object.
        /// </summary>
        /// <param name="datasetID">Initial value of the DatasetID property.</param>
        /// <param name="timeZone">Initial value of the TimeZone property.</param>
        /// <param name="readings">Initial value of the Readings property.</param>
        /// <param name="directoryID">Initial value of the DirectoryID property.</param>
        /// <param name="startTime">Initial value of the StartTime property.</param>
        /// <param name="endTime">Initial value of the EndTime property.</param>
        /// <param name="deviceType">Initial value of the DeviceType property.</param>
        /// <param name="serial">Initial value of the Serial property.</param>
        /// <param name="user_DeviceID">Initial value of the User_DeviceID property.</param>
        /// <param name="last_Cal">Initial value of the Last_Cal property.</param>
        /// <param name="readingRate">Initial value of the ReadingRate property.</param>
        /// <param name="triggers">Initial value of the Triggers property.</param>
        /// <param name="isRealtime">Initial value of the IsRealtime property.</param>
        /// <param name="dataID">Initial value of the DataID property.</param>
        public static Dataset CreateDataset(long datasetID, string timeZone, long readings, long directoryID, long startTime, long endTime, string deviceType, string serial, string user_DeviceID, long last_Cal, double readingRate, long triggers, bool isRealtime, long dataID) {
            Dataset dataset = new Dataset();
            dataset.DatasetID = datasetID;
            dataset.TimeZone = timeZone;
            dataset.Readings = readings;
            dataset.DirectoryID = directoryID;
            dataset.StartTime = startTime;
            dataset.EndTime = endTime;
            dataset.DeviceType = deviceType;
            dataset.Serial = serial;
            dataset.User_DeviceID = user_DeviceID;
            dataset.Last_Cal = last_Cal;
            dataset.ReadingRate = readingRate;
            dataset.Triggers = triggers;
            dataset.IsRealtime = isRealtime;
            dataset.DataID = dataID;
            return dataset;
        }
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public long DatasetID {
            get {
                return this._DatasetID;
            }
            set {
                if (this._DatasetID != value) {
                    this.ReportPropertyChanging(ch.A(-1120505267));
                    this._DatasetID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged(ch.A(-1120505267));
                }
            }
        }
        private long _DatasetID;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public string TimeZone {
            get {
                return this._TimeZone;
            }
            set {
                this.ReportPropertyChanging(ch.A(-1120505251));
                this._TimeZone = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged(ch.A(-1120505251));
            }
        }
        private string _TimeZone;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public long Readings {
            get {
                return this._Readings;
            }
            set {
                this.ReportPropertyChanging(ch.A(-1120515837));
                this._Readings = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged(ch.A(-1120515837));
            }
        }
        private long _Readings;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public long DirectoryID {
            get {
                return this._DirectoryID;
            }
            set {
                this.ReportPropertyChanging(ch.A(-1120505302));
                this._DirectoryID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged(ch.A(-1120505302));
            }
        }
        private long _DirectoryID;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public long StartTime {
            get {
                return this._StartTime;
            }
            set {
                this.ReportPropertyChanging(ch.A(-1120515656));
                this._StartTime = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged(ch.A(-1120515656));
            }
        }
        private long _StartTime;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public long EndTime {
            get {
                return this._EndTime;
            }
            set {
                this.ReportPropertyChanging(ch.A(-1120515704));
                this._EndTime = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged(ch.A(-1120515704));
            }
        }
        private long _EndTime;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public string DeviceType {
            get {
                return this._DeviceType;
            }
            set {
                this.ReportPropertyChanging(ch.A(-1120505284));
                this._DeviceType = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged(ch.A(-1120505284));
            }
        }
        private string _DeviceType;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public string Serial {
            get {
                return this._Serial;
            }
            set {
                this.ReportPropertyChanging(ch.A(-1120505329));
                this._Serial = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged(ch.A(-1120505329));
            }
        }
        private string _Serial;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public string User_DeviceID {
            get {
                return this._User_DeviceID;
            }
            set {
                this.ReportPropertyChanging(ch.A(-1120505318));
                this._User_DeviceID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged(ch.A(-1120505318));
            }
        }
        private string _User_DeviceID;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public long Last_Cal {
            get {
                return this._Last_Cal;
            }
            set {
                this.ReportPropertyChanging(ch.A(-1120505106));
                this._Last_Cal = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged(ch.A(-1120505106));
            }
        }
        private long _Last_Cal;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public double ReadingRate {
            get {
                return this._ReadingRate;
            }
            set {
                this.ReportPropertyChanging(ch.A(-1120505089));
                this._ReadingRate = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged(ch.A(-1120505089));
            }
        }
        private double _ReadingRate;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public long Triggers {
            get {
                return this._Triggers;
            }
            set {
                this.ReportPropertyChanging(ch.A(-1120505151));
                this._Triggers = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged(ch.A(-1120505151));
            }
        }
        private long _Triggers;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public string OldDirectory {
            get {
                return this._OldDirectory;
            }
            set {
                this.ReportPropertyChanging(ch.A(-1120505122));
                this._OldDirectory = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged(ch.A(-1120505122));
            }
        }
        private string _OldDirectory;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.Nullable<long> DownloadTime {
            get {
                return this._DownloadTime;
            }
            set {
                this.ReportPropertyChanging(ch.A(-1120505181));
                this._DownloadTime = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged(ch.A(-1120505181));
            }
        }
        private global::System.Nullable<long> _DownloadTime;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public bool IsRealtime {
            get {
                return this._IsRealtime;
            }
            set {
                this.ReportPropertyChanging(ch.A(-1120505164));
                this._IsRealtime = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged(ch.A(-1120505164));
            }
        }
        private bool _IsRealtime;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public long DataID {
            get {
                return this._DataID;
            }
            set {
                this.ReportPropertyChanging(ch.A(-1120505209));
                this._DataID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged(ch.A(-1120505209));
            }
        }
        private long _DataID;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_DatasetViewState_0", "DatasetViewState")]
        public global::System.Data.Objects.DataClasses.EntityCollection<DatasetViewState> DatasetViewStates {
            get {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedCollection<DatasetViewState>(ch.A(-1120505198), ch.A(-1120505012));
            }
            set {
                if ((value != null)) {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedCollection<DatasetViewState>(ch.A(-1120505198), ch.A(-1120505012), value);
                }
            }
        }
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_Channel_0", "Channel")]
        public global::System.Data.Objects.DataClasses.EntityCollection<Channel> Channels {
            get {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedCollection<Channel>(ch.A(-1120504860), ch.A(-1120505528));
            }
            set {
                if ((value != null)) {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedCollection<Channel>(ch.A(-1120504860), ch.A(-1120505528), value);
                }
            }
        }
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MTDBModel", "DSDirectoryDataset", "DSDirectory")]
        public DSDirectory Directory {
            get {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<DSDirectory>(ch.A(-1120505530), ch.A(-1120505541)).Value;
            }
            set {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<DSDirectory>(ch.A(-1120505530), ch.A(-1120505541)).Value = value;
            }
        }
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        public global::System.Data.Objects.DataClasses.EntityReference<DSDirectory> DirectoryReference {
            get {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<DSDirectory>(ch.A(-1120505530), ch.A(-1120505541));
            }
            set {
                if ((value != null)) {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedReference<DSDirectory>(ch.A(-1120505530), ch.A(-1120505541), value);
                }
            }
        }
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_RealTimePoints_0", "RealTimePoint")]
        public global::System.Data.Objects.DataClasses.EntityCollection<RealTimePoint> RealTimePoints {
            get {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedCollection<RealTimePoint>(ch.A(-1120505587), ch.A(-1120505375));
            }
            set {
                if ((value != null)) {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedCollection<RealTimePoint>(ch.A(-1120505587), ch.A(-1120505375), value);
                }
            }
        }
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_Dataset_0", "Dataset_Data")]
        public Dataset_Data Data {
            get {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<Dataset_Data>(ch.A(-1120505355), ch.A(-1120505392)).Value;
            }
            set {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<Dataset_Data>(ch.A(-1120505355), ch.A(-1120505392)).Value = value;
            }
        }
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        public global::System.Data.Objects.DataClasses.EntityReference<Dataset_Data> DataReference {
            get {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<Dataset_Data>(ch.A(-1120505355), ch.A(-1120505392));
            }
            set {
                if ((value != null)) {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedReference<Dataset_Data>(ch.A(-1120505355), ch.A(-1120505392), value);
                }
            }
        }
    }
}
