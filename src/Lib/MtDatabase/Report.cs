/*
 * Maps a report row for Entity Framework and serialization. Scalar values live in private fields
 * and are changed only through setters that report the change to the entity change tracker. Three
 * navigation properties, each paired with a property that exposes its EntityReference, link a
 * report to one Collection, one RPTDirectory and one Report_Data. The numeric CollectionID,
 * DirectoryID and DataID are stored apart from those links, so setting a number does not change
 * the related object shown here, nor the reverse.
 */
namespace LORRIRIA.Database
{
    using System;
    using System.ComponentModel;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [DataContract(IsReference=true), Serializable, EdmEntityType(NamespaceName="MTDBModel", Name="Report")]
    public partial class Report : EntityObject
    {
        /// <summary>
        /// Backing fields for the scalar properties below; only the property setters assign them,
        /// so every change goes through the tracker notifications.
        /// </summary>
        private string _Comment;
        private long _CollectionID;
        private long _Created;
        private string _CreateUser;
        private long _DataID;
        private long _DirectoryID;
        private long _Modified;
        private string _ModifiedUser;
        private long _ReportID;
        private byte[] _Signatures;
        private string _Title;
        private long _Type;
        private string _OldDirectory;

        /// <summary>
        /// Sets every non-nullable scalar in one call and leaves the nullable OldDirectory and
        /// Signatures at null. Each string goes through its validating setter, so a null comment,
        /// user or title throws here. The ID arguments are only stored as numbers, and no related
        /// Collection, directory or data row is linked.
        /// </summary>
        public static Report CreateReport(long reportID, long collectionID, string comment, long created, long modified, string createUser, string modifiedUser, string title, long directoryID, long type, long dataID)
        {
            return new Report { ReportID = reportID, CollectionID = collectionID, Comment = comment, Created = created, Modified = modified, CreateUser = createUser, ModifiedUser = modifiedUser, Title = title, DirectoryID = directoryID, Type = type, DataID = dataID };
        }

        /// <summary>
        /// Reads or replaces the one related Collection through FK_Report_0; the getter yields null
        /// while nothing is loaded or linked, and assigning null clears the link.
        /// </summary>
        [DataMember, EdmRelationshipNavigationProperty("MTDBModel", "FK_Report_0", "Collection"), SoapIgnore, XmlIgnore]
        public Collection Collection
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Collection>("MTDBModel.FK_Report_0", "Collection").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Collection>("MTDBModel.FK_Report_0", "Collection").Value = value;
            }
        }

        /// <summary>
        /// Exposes the reference object itself, so callers can load it or read its key; it is the
        /// same object the Collection property reads and writes.
        /// </summary>
        [DataMember, Browsable(false)]
        public EntityReference<Collection> CollectionReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Collection>("MTDBModel.FK_Report_0", "Collection");
            }
            set
            {
                // Null is ignored rather than detaching anything; a non-null reference is attached
                // as this end of FK_Report_0.
                if (value != null)
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Collection>("MTDBModel.FK_Report_0", "Collection", value);
                }
            }
        }

        /// <summary>
        /// Reference end of RPTDirectoryReport, whose collection end is RPTDirectory.Reports; the
        /// role name must stay RPTDirectory to match that association.
        /// </summary>
        [DataMember, Browsable(false)]
        public EntityReference<RPTDirectory> DirectoryReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<RPTDirectory>("MTDBModel.RPTDirectoryReport", "RPTDirectory");
            }
            set
            {
                if (value != null)
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<RPTDirectory>("MTDBModel.RPTDirectoryReport", "RPTDirectory", value);
                }
            }
        }

        /// <summary>
        /// Reads or sets the owning directory through the same reference that DirectoryReference
        /// returns; assigning null removes the report from the directory relationship.
        /// </summary>
        [DataMember, EdmRelationshipNavigationProperty("MTDBModel", "RPTDirectoryReport", "RPTDirectory"), SoapIgnore, XmlIgnore]
        public RPTDirectory Directory
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<RPTDirectory>("MTDBModel.RPTDirectoryReport", "RPTDirectory").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<RPTDirectory>("MTDBModel.RPTDirectoryReport", "RPTDirectory").Value = value;
            }
        }

        /// <summary>
        /// Reference end of FK_Report_01; as with the other reference properties, a null assignment
        /// is ignored.
        /// </summary>
        [DataMember, Browsable(false)]
        public EntityReference<Report_Data> DataReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Report_Data>("MTDBModel.FK_Report_01", "Report_Data");
            }
            set
            {
                if (value != null)
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Report_Data>("MTDBModel.FK_Report_01", "Report_Data", value);
                }
            }
        }

        /// <summary>
        /// Report_Data.Reports is the collection end of FK_Report_01, so several reports can be
        /// linked to one data row through this property.
        /// </summary>
        [EdmRelationshipNavigationProperty("MTDBModel", "FK_Report_01", "Report_Data"), SoapIgnore, XmlIgnore, DataMember]
        public Report_Data Data
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Report_Data>("MTDBModel.FK_Report_01", "Report_Data").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Report_Data>("MTDBModel.FK_Report_01", "Report_Data").Value = value;
            }
        }

        /// <summary>
        /// Scalar setters follow one order: announce the coming change, store the checked value,
        /// then announce completion, so the tracker can record the edit; writing the field without
        /// both calls would leave the change unrecorded.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false), DataMember]
        public long Modified
        {
            get
            {
                return this._Modified;
            }
            // No equality check here: assigning the same value still raises both notifications.
            set
            {
                this.ReportPropertyChanging("Modified");
                this._Modified = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Modified");
            }
        }

        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        public long Created
        {
            get
            {
                return this._Created;
            }
            set
            {
                this.ReportPropertyChanging("Created");
                this._Created = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Created");
            }
        }

        /// <summary>
        /// Held as a plain long; this class gives its values no meaning and makes no range check.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        public long Type
        {
            get
            {
                return this._Type;
            }
            set
            {
                this.ReportPropertyChanging("Type");
                this._Type = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Type");
            }
        }

        [EdmScalarProperty(EntityKeyProperty=true, IsNullable=false), DataMember]
        public long ReportID
        {
            get
            {
                return this._ReportID;
            }
            set
            {
                // Only a different value raises notifications, so setting the same key again does
                // nothing, and the factory's default 0 is skipped; non-key setters lack this
                // check.
                if (this._ReportID != value)
                {
                    this.ReportPropertyChanging("ReportID");
                    this._ReportID = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("ReportID");
                }
            }
        }

        /// <summary>
        /// The setter only stores this number and leaves CollectionReference untouched, so the two
        /// can disagree.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        public long CollectionID
        {
            get
            {
                return this._CollectionID;
            }
            set
            {
                this.ReportPropertyChanging("CollectionID");
                this._CollectionID = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("CollectionID");
            }
        }

        /// <summary>
        /// Declared non-nullable, so the setter passes false and a null comment throws; an empty
        /// string is accepted.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false), DataMember]
        public string Comment
        {
            get
            {
                return this._Comment;
            }
            set
            {
                this.ReportPropertyChanging("Comment");
                this._Comment = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Comment");
            }
        }

        /// <summary>
        /// Same null rule as Comment; nothing in this class ties the user names to the Created and
        /// Modified values.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        public string CreateUser
        {
            get
            {
                return this._CreateUser;
            }
            set
            {
                this.ReportPropertyChanging("CreateUser");
                this._CreateUser = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("CreateUser");
            }
        }

        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        public string ModifiedUser
        {
            get
            {
                return this._ModifiedUser;
            }
            set
            {
                this.ReportPropertyChanging("ModifiedUser");
                this._ModifiedUser = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("ModifiedUser");
            }
        }

        /// <summary>
        /// Non-nullable like the other strings; no length or content check is made here.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        public string Title
        {
            get
            {
                return this._Title;
            }
            set
            {
                this.ReportPropertyChanging("Title");
                this._Title = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Title");
            }
        }

        /// <summary>
        /// Changing this number does not move the report in DirectoryReference; only the Directory
        /// property relinks it.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        public long DirectoryID
        {
            get
            {
                return this._DirectoryID;
            }
            set
            {
                this.ReportPropertyChanging("DirectoryID");
                this._DirectoryID = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("DirectoryID");
            }
        }

        /// <summary>
        /// One of two nullable scalars, so the setter passes true and stores null as given;
        /// CreateReport leaves it null.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public string OldDirectory
        {
            get
            {
                return this._OldDirectory;
            }
            set
            {
                this.ReportPropertyChanging("OldDirectory");
                this._OldDirectory = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("OldDirectory");
            }
        }

        /// <summary>
        /// Nullable byte array; unlike the numeric and string getters, it is read through
        /// StructuralObject.GetValidValue.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public byte[] Signatures
        {
            get
            {
                return StructuralObject.GetValidValue(this._Signatures);
            }
            set
            {
                this.ReportPropertyChanging("Signatures");
                this._Signatures = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Signatures");
            }
        }

        /// <summary>
        /// Numeric counterpart of the Data property; this setter leaves DataReference unchanged.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false), DataMember]
        public long DataID
        {
            get
            {
                return this._DataID;
            }
            set
            {
                this.ReportPropertyChanging("DataID");
                this._DataID = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("DataID");
            }
        }
    }
}
