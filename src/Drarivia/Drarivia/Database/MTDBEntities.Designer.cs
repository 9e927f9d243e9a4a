#pragma warning disable 1591

using System.Data.Objects.DataClasses;

namespace LORRIRIA.Database
{
    #region Contexts
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    public partial class MTDBEntities : global::System.Data.Objects.ObjectContext
    {
        #region Private Fields
    
        private global::System.Data.Objects.ObjectSet<Collection> _Collections;
        private global::System.Data.Objects.ObjectSet<DatasetViewState> _DatasetViewStates;
        private global::System.Data.Objects.ObjectSet<Report> _Reports;
        private global::System.Data.Objects.ObjectSet<Directory> _Directories;
        private global::System.Data.Objects.ObjectSet<Channel> _Channels;
        private global::System.Data.Objects.ObjectSet<Dataset> _Datasets;
        private global::System.Data.Objects.ObjectSet<RealTimePoint> _RealTimePoints;
        private global::System.Data.Objects.ObjectSet<Annotation> _Annotations;
        private global::System.Data.Objects.ObjectSet<Dataset_Data> _Dataset_Data;
        private global::System.Data.Objects.ObjectSet<Report_Data> _Report_Data;
        private global::System.Data.Objects.ObjectSet<Property> _Properties;

        #endregion
        #region ObjectSet Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public global::System.Data.Objects.ObjectSet<Collection> Collections
        {
            get { return _Collections  ?? (_Collections = CreateObjectSet<Collection>("Collections")); }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public global::System.Data.Objects.ObjectSet<DatasetViewState> DatasetViewStates
        {
            get { return _DatasetViewStates  ?? (_DatasetViewStates = CreateObjectSet<DatasetViewState>("DatasetViewStates")); }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public global::System.Data.Objects.ObjectSet<Report> Reports
        {
            get { return _Reports  ?? (_Reports = CreateObjectSet<Report>("Reports")); }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public global::System.Data.Objects.ObjectSet<Directory> Directories
        {
            get { return _Directories  ?? (_Directories = CreateObjectSet<Directory>("Directories")); }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public global::System.Data.Objects.ObjectSet<Channel> Channels
        {
            get { return _Channels  ?? (_Channels = CreateObjectSet<Channel>("Channels")); }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public global::System.Data.Objects.ObjectSet<Dataset> Datasets
        {
            get { return _Datasets  ?? (_Datasets = CreateObjectSet<Dataset>("Datasets")); }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public global::System.Data.Objects.ObjectSet<RealTimePoint> RealTimePoints
        {
            get { return _RealTimePoints  ?? (_RealTimePoints = CreateObjectSet<RealTimePoint>("RealTimePoints")); }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public global::System.Data.Objects.ObjectSet<Annotation> Annotations
        {
            get { return _Annotations  ?? (_Annotations = CreateObjectSet<Annotation>("Annotations")); }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public global::System.Data.Objects.ObjectSet<Dataset_Data> Dataset_Data
        {
            get { return _Dataset_Data  ?? (_Dataset_Data = CreateObjectSet<Dataset_Data>("Dataset_Data")); }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public global::System.Data.Objects.ObjectSet<Report_Data> Report_Data
        {
            get { return _Report_Data  ?? (_Report_Data = CreateObjectSet<Report_Data>("Report_Data")); }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public global::System.Data.Objects.ObjectSet<Property> Properties
        {
            get { return _Properties  ?? (_Properties = CreateObjectSet<Property>("Properties")); }
        }

        #endregion
        #region AddTo Methods
    
        /// <summary>
        /// Deprecated Method for adding a new object to the Collections EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToCollections(Collection collection)
        {
            base.AddObject("Collections", collection);
        }

        /// <summary>
        /// Deprecated Method for adding a new object to the DatasetViewStates EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToDatasetViewStates(DatasetViewState datasetViewState)
        {
            base.AddObject("DatasetViewStates", datasetViewState);
        }

        /// <summary>
        /// Deprecated Method for adding a new object to the Reports EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToReports(Report report)
        {
            base.AddObject("Reports", report);
        }

        /// <summary>
        /// Deprecated Method for adding a new object to the Directories EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToDirectories(Directory directory)
        {
            base.AddObject("Directories", directory);
        }

        /// <summary>
        /// Deprecated Method for adding a new object to the Channels EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToChannels(Channel channel)
        {
            base.AddObject("Channels", channel);
        }

        /// <summary>
        /// Deprecated Method for adding a new object to the Datasets EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToDatasets(Dataset dataset)
        {
            base.AddObject("Datasets", dataset);
        }

        /// <summary>
        /// Deprecated Method for adding a new object to the RealTimePoints EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToRealTimePoints(RealTimePoint realTimePoint)
        {
            base.AddObject("RealTimePoints", realTimePoint);
        }

        /// <summary>
        /// Deprecated Method for adding a new object to the Annotations EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToAnnotations(Annotation annotation)
        {
            base.AddObject("Annotations", annotation);
        }

        /// <summary>
        /// Deprecated Method for adding a new object to the Dataset_Data EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToDataset_Data(Dataset_Data dataset_Data)
        {
            base.AddObject("Dataset_Data", dataset_Data);
        }

        /// <summary>
        /// Deprecated Method for adding a new object to the Report_Data EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToReport_Data(Report_Data report_Data)
        {
            base.AddObject("Report_Data", report_Data);
        }

        /// <summary>
        /// Deprecated Method for adding a new object to the Properties EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToProperties(Property property)
        {
            base.AddObject("Properties", property);
        }

        #endregion
    }
    

    #endregion
    #region Entities
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="Property")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    public partial class Property : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new Property object.
        /// </summary>
        /// <param name="propertyID">Initial value of the PropertyID property.</param>
        /// <param name="propertyName">Initial value of the PropertyName property.</param>
        /// <param name="propertyValue">Initial value of the PropertyValue property.</param>
        public static Property CreateProperty(global::System.Int64 propertyID, global::System.String propertyName, global::System.String propertyValue)
        {
            Property property = new Property();
            property.PropertyID = propertyID;
            property.PropertyName = propertyName;
            property.PropertyValue = propertyValue;
            return property;
        }

        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public global::System.Int64 PropertyID
        {
            get
            {
                return _PropertyID;
            }
            set
            {
                if (_PropertyID != value)
                {
                    OnPropertyIDChanging(value);
                    ReportPropertyChanging("PropertyID");
                    _PropertyID = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("PropertyID");
                    OnPropertyIDChanged();
                }
            }
        }
        private global::System.Int64 _PropertyID;
        partial void OnPropertyIDChanging(global::System.Int64 value);
        partial void OnPropertyIDChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.String PropertyName
        {
            get
            {
                return _PropertyName;
            }
            set
            {
                OnPropertyNameChanging(value);
                ReportPropertyChanging("PropertyName");
                _PropertyName = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("PropertyName");
                OnPropertyNameChanged();
            }
        }
        private global::System.String _PropertyName;
        partial void OnPropertyNameChanging(global::System.String value);
        partial void OnPropertyNameChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.String PropertyValue
        {
            get
            {
                return _PropertyValue;
            }
            set
            {
                OnPropertyValueChanging(value);
                ReportPropertyChanging("PropertyValue");
                _PropertyValue = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("PropertyValue");
                OnPropertyValueChanged();
            }
        }
        private global::System.String _PropertyValue;
        partial void OnPropertyValueChanging(global::System.String value);
        partial void OnPropertyValueChanged();

        #endregion
    
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="RealTimePoint")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    public partial class RealTimePoint : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new RealTimePoint object.
        /// </summary>
        /// <param name="datasetID">Initial value of the DatasetID property.</param>
        /// <param name="pointID">Initial value of the PointID property.</param>
        /// <param name="data">Initial value of the Data property.</param>
        public static RealTimePoint CreateRealTimePoint(global::System.Int64 datasetID, global::System.Int64 pointID, global::System.Byte[] data)
        {
            RealTimePoint realTimePoint = new RealTimePoint();
            realTimePoint.DatasetID = datasetID;
            realTimePoint.PointID = pointID;
            realTimePoint.Data = data;
            return realTimePoint;
        }

        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public global::System.Int64 DatasetID
        {
            get
            {
                return _DatasetID;
            }
            set
            {
                if (_DatasetID != value)
                {
                    OnDatasetIDChanging(value);
                    ReportPropertyChanging("DatasetID");
                    _DatasetID = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("DatasetID");
                    OnDatasetIDChanged();
                }
            }
        }
        private global::System.Int64 _DatasetID;
        partial void OnDatasetIDChanging(global::System.Int64 value);
        partial void OnDatasetIDChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public global::System.Int64 PointID
        {
            get
            {
                return _PointID;
            }
            set
            {
                if (_PointID != value)
                {
                    OnPointIDChanging(value);
                    ReportPropertyChanging("PointID");
                    _PointID = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("PointID");
                    OnPointIDChanged();
                }
            }
        }
        private global::System.Int64 _PointID;
        partial void OnPointIDChanging(global::System.Int64 value);
        partial void OnPointIDChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public global::System.Byte[] Data
        {
            get
            {
                return StructuralObject.GetValidValue(_Data);
            }
            set
            {
                if (!StructuralObject.BinaryEquals(_Data, value))
                {
                    OnDataChanging(value);
                    ReportPropertyChanging("Data");
                    _Data = StructuralObject.SetValidValue(value, false);
                    ReportPropertyChanged("Data");
                    OnDataChanged();
                }
            }
        }
        private global::System.Byte[] _Data;
        partial void OnDataChanging(global::System.Byte[] value);
        partial void OnDataChanged();

        #endregion
    
        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_RealTimePoints_0", "Dataset")]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        public Dataset Dataset
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Dataset>("MTDBModel.FK_RealTimePoints_0", "Dataset").Value;
            }
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Dataset>("MTDBModel.FK_RealTimePoints_0", "Dataset").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityReference<Dataset> DatasetReference
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Dataset>("MTDBModel.FK_RealTimePoints_0", "Dataset");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Dataset>("MTDBModel.FK_RealTimePoints_0", "Dataset", value);
                }
            }
        }

        #endregion
    
    }

    #endregion
    
}
