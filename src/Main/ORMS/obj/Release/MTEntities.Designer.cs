namespace LORRIRIA.Database
{
    
    /// <summary>
    /// There are no comments for Annotation in the schema.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="Annotation")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    public partial class Annotation : global::System.Data.Objects.DataClasses.EntityObject
    {
        /// <summary>
        /// Create a new Annotation object.
        /// </summary>
        /// <param name="annotationText">Initial value of the AnnotationText property.</param>
        /// <param name="dSVS_ID">Initial value of the DSVS_ID property.</param>
        /// <param name="dS_Index">Initial value of the DS_Index property.</param>
        public static Annotation CreateAnnotation(string annotationText, long dSVS_ID, long dS_Index)
        {
            Annotation annotation = new Annotation();
            annotation.AnnotationText = annotationText;
            annotation.DSVS_ID = dSVS_ID;
            annotation.DS_Index = dS_Index;
            return annotation;
        }
        /// <summary>
        /// There are no comments for Property AnnotationText in the schema.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string AnnotationText
        {
            get
            {
                return this._AnnotationText;
            }
            set
            {
                this.OnAnnotationTextChanging(value);
                this.ReportPropertyChanging("AnnotationText");
                this._AnnotationText = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("AnnotationText");
                this.OnAnnotationTextChanged();
            }
        }
        private string _AnnotationText;
        partial void OnAnnotationTextChanging(string value);
        partial void OnAnnotationTextChanged();
        /// <summary>
        /// There are no comments for Property DSVS_ID in the schema.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long DSVS_ID
        {
            get
            {
                return this._DSVS_ID;
            }
            set
            {
                if (this._DSVS_ID != value)
                {
                    this.OnDSVS_IDChanging(value);
                    this.ReportPropertyChanging("DSVS_ID");
                    this._DSVS_ID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("DSVS_ID");
                    this.OnDSVS_IDChanged();
                }
            }
        }
        private long _DSVS_ID;
        partial void OnDSVS_IDChanging(long value);
        partial void OnDSVS_IDChanged();
        /// <summary>
        /// There are no comments for Property DS_Index in the schema.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long DS_Index
        {
            get
            {
                return this._DS_Index;
            }
            set
            {
                if (this._DS_Index != value)
                {
                    this.OnDS_IndexChanging(value);
                    this.ReportPropertyChanging("DS_Index");
                    this._DS_Index = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("DS_Index");
                    this.OnDS_IndexChanged();
                }
            }
        }
        private long _DS_Index;
        partial void OnDS_IndexChanging(long value);
        partial void OnDS_IndexChanged();

        /// <summary>
        /// There are no comments for DatasetViewState in the schema.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_Annotations_0", "DatasetViewState")]
        [global::System.Xml.Serialization.XmlIgnore()]
        [global::System.Xml.Serialization.SoapIgnore()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public DatasetViewState DatasetViewState
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<DatasetViewState>("MTDBModel.FK_Annotations_0", "DatasetViewState").Value;
            }
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<DatasetViewState>("MTDBModel.FK_Annotations_0", "DatasetViewState").Value = value;
            }
        }

        /// <summary>
        /// There are no comments for DatasetViewState in the schema.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        public global::System.Data.Objects.DataClasses.EntityReference<DatasetViewState> DatasetViewStateReference
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<DatasetViewState>("MTDBModel.FK_Annotations_0", "DatasetViewState");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<DatasetViewState>("MTDBModel.FK_Annotations_0", "DatasetViewState", value);
                }
            }
        }

        #region Metadata

        #endregion
    }

    /// <summary>
    /// There are no comments for Channel in the schema.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="Channel")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    public partial class Channel : global::System.Data.Objects.DataClasses.EntityObject
    {
        /// <summary>
        /// Create a new Channel object.
        /// </summary>
        /// <param name="channelID">Initial value of the ChannelID property.</param>
        /// <param name="deviceID">Initial value of the DeviceID property.</param>
        /// <param name="number">Initial value of the Number property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        /// <param name="channelTypeEnumID">Initial value of the ChannelTypeEnumID property.</param>
        /// <param name="maximum">Initial value of the Maximum property.</param>
        /// <param name="minimum">Initial value of the Minimum property.</param>
        public static Channel CreateChannel(long channelID, long deviceID, long number, string name, int channelTypeEnumID, double maximum, double minimum)
        {
            Channel channel = new Channel();
            channel.ChannelID = channelID;
            channel.DeviceID = deviceID;
            channel.Number = number;
            channel.Name = name;
            channel.ChannelTypeEnumID = channelTypeEnumID;
            channel.Maximum = maximum;
            channel.Minimum = minimum;
            return channel;
        }
        /// <summary>
        /// There are no comments for Property ChannelID in the schema.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long ChannelID
        {
            get
            {
                return this._ChannelID;
            }
            set
            {
                if (this._ChannelID != value)
                {
                    this.OnChannelIDChanging(value);
                    this.ReportPropertyChanging("ChannelID");
                    this._ChannelID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("ChannelID");
                    this.OnChannelIDChanged();
                }
            }
        }
        private long _ChannelID;
        partial void OnChannelIDChanging(long value);
        partial void OnChannelIDChanged();
        /// <summary>
        /// There are no comments for Property DeviceID in the schema.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long DeviceID
        {
            get
            {
                return this._DeviceID;
            }
            set
            {
                this.OnDeviceIDChanging(value);
                this.ReportPropertyChanging("DeviceID");
                this._DeviceID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("DeviceID");
                this.OnDeviceIDChanged();
            }
        }
        private long _DeviceID;
        partial void OnDeviceIDChanging(long value);
        partial void OnDeviceIDChanged();
        /// <summary>
        /// There are no comments for Property Number in the schema.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long Number
        {
            get
            {
                return this._Number;
            }
            set
            {
                this.OnNumberChanging(value);
                this.ReportPropertyChanging("Number");
                this._Number = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Number");
                this.OnNumberChanged();
            }
        }
        private long _Number;
        partial void OnNumberChanging(long value);
        partial void OnNumberChanged();
        /// <summary>
        /// There are no comments for Property Name in the schema.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                this.OnNameChanging(value);
                this.ReportPropertyChanging("Name");
                this._Name = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Name");
                this.OnNameChanged();
            }
        }
        private string _Name;
        partial void OnNameChanging(string value);
        partial void OnNameChanged();
        /// <summary>
        /// There are no comments for Property ChannelTypeEnumID in the schema.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int ChannelTypeEnumID
        {
            get
            {
                return this._ChannelTypeEnumID;
            }
            set
            {
                this.OnChannelTypeEnumIDChanging(value);
                this.ReportPropertyChanging("ChannelTypeEnumID");
                this._ChannelTypeEnumID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("ChannelTypeEnumID");
                this.OnChannelTypeEnumIDChanged();
            }
        }
        private int _ChannelTypeEnumID;
        partial void OnChannelTypeEnumIDChanging(int value);
        partial void OnChannelTypeEnumIDChanged();
        /// <summary>
        /// There are no comments for Property Maximum in the schema.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public double Maximum
        {
            get
            {
                return this._Maximum;
            }
            set
            {
                this.OnMaximumChanging(value);
                this.ReportPropertyChanging("Maximum");
                this._Maximum = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Maximum");
                this.OnMaximumChanged();
            }
        }
        private double _Maximum;
        partial void OnMaximumChanging(double value);
        partial void OnMaximumChanged();
        /// <summary>
        /// There are no comments for Property Minimum in the schema.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public double Minimum
        {
            get
            {
                return this._Minimum;
            }
            set
            {
                this.OnMinimumChanging(value);
                this.ReportPropertyChanging("Minimum");
                this._Minimum = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Minimum");
                this.OnMinimumChanged();
            }
        }
        private double _Minimum;
        partial void OnMinimumChanging(double value);
        partial void OnMinimumChanged();

        /// <summary>
        /// There are no comments for Dataset in the schema.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_Channel_0", "Dataset")]
        [global::System.Xml.Serialization.XmlIgnore()]
        [global::System.Xml.Serialization.SoapIgnore()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Dataset Dataset
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Dataset>("MTDBModel.FK_Channel_0", "Dataset").Value;
            }
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Dataset>("MTDBModel.FK_Channel_0", "Dataset").Value = value;
            }
        }

        /// <summary>
        /// There are no comments for Dataset in the schema.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        public global::System.Data.Objects.DataClasses.EntityReference<Dataset> DatasetReference
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Dataset>("MTDBModel.FK_Channel_0", "Dataset");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Dataset>("MTDBModel.FK_Channel_0", "Dataset", value);
                }
            }
        }

        #region Metadata

    #endregion
    }

    /// <summary>
    /// There are no comments for Collection in the schema.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="Collection")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    public partial class Collection : global::System.Data.Objects.DataClasses.EntityObject
    {
        /// <summary>
        /// Create a new Collection object.
        /// </summary>
        /// <param name="collectionID">Initial value of the CollectionID property.</param>
        public static Collection CreateCollection(long collectionID)
        {
            Collection collection = new Collection();
            collection.CollectionID = collectionID;
            return collection;
        }
        /// <summary>
        /// There are no comments for Property CollectionID in the schema.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long CollectionID
        {
            get
            {
                return this._CollectionID;
            }
            set
            {
                if (this._CollectionID != value)
                {
                    this.OnCollectionIDChanging(value);
                    this.ReportPropertyChanging("CollectionID");
                    this._CollectionID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("CollectionID");
                    this.OnCollectionIDChanged();
                }
            }
        }
        private long _CollectionID;
        partial void OnCollectionIDChanging(long value);
        partial void OnCollectionIDChanged();
        /// <summary>
        /// There are no comments for Property Data in the schema.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] Data
        {
            get
            {
                return global::System.Data.Objects.DataClasses.StructuralObject.GetValidValue(this._Data);
            }
            set
            {
                this.OnDataChanging(value);
                this.ReportPropertyChanging("Data");
                this._Data = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Data");
                this.OnDataChanged();
            }
        }
        private byte[] _Data;
        partial void OnDataChanging(byte[] value);
        partial void OnDataChanged();

        /// <summary>
        /// There are no comments for Report in the schema.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_Report_0", "Report")]
        [global::System.Xml.Serialization.XmlIgnore()]
        [global::System.Xml.Serialization.SoapIgnore()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityCollection<Report> Reports
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Report>("MTDBModel.FK_Report_0", "Report");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Report>("MTDBModel.FK_Report_0", "Report", value);
                }
            }
        }

        /// <summary>
        /// There are no comments for DatasetViewState in the schema.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MTDBModel", "Assoc_DSVSCollection", "DatasetViewState")]
        [global::System.Xml.Serialization.XmlIgnore()]
        [global::System.Xml.Serialization.SoapIgnore()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityCollection<DatasetViewState> DatasetViewStates
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<DatasetViewState>("MTDBModel.Assoc_DSVSCollection", "DatasetViewState");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<DatasetViewState>("MTDBModel.Assoc_DSVSCollection", "DatasetViewState", value);
                }
            }
        }

        #region Metadata

        #endregion
    }
}
