/*
 * Entity holding a saved, titled blob of view data, which can be tied to one Dataset and linked to
 * Annotation and Collection entities. Each scalar setter brackets the field write with
 * ReportPropertyChanging and ReportPropertyChanged, so the Entity Framework change tracker sees
 * the edit. The navigation properties delegate to the RelationshipManager under fixed association
 * names, and those names must match the MTDBModel model.
 */
namespace LORRIRIA.Database
{
    using System;
    using System.ComponentModel;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [DataContract(IsReference=true), Serializable, EdmEntityType(NamespaceName="MTDBModel", Name="DatasetViewState")]
    public class DatasetViewState : EntityObject
    {
        private long _DatasetViewID;
        /// <summary>
        /// Backing value for DatasetID; CreateDatasetViewState leaves it null.
        /// </summary>
        private long? _DatasetID;
        private string _Title;
        private byte[] _Data;

        /// <summary>
        /// Fills the key and the two non-null columns. DatasetID stays null and no relationships
        /// are set, so a view created here has no dataset link until one is added.
        /// </summary>
        public static DatasetViewState CreateDatasetViewState(long datasetViewID, string title, byte[] data)
        {
            return new DatasetViewState { 
                DatasetViewID = datasetViewID,
                Title = title,
                Data = data
            };
        }

        [DataMember, EdmScalarProperty(EntityKeyProperty=true, IsNullable=false)]
        public long DatasetViewID
        {
            get
            {
                return this._DatasetViewID;
            }
            set
            {
                // Only the key setter skips notification when the value is unchanged; the other
                // setters report a change on every assignment, even of the same value.
                if (this._DatasetViewID != value)
                {
                    this.ReportPropertyChanging("DatasetViewID");
                    this._DatasetViewID = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("DatasetViewID");
                }
            }
        }

        /// <summary>
        /// DatasetID is a plain scalar. Its setter does not touch the Dataset navigation property,
        /// and this class never keeps the two in step.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public long? DatasetID
        {
            get
            {
                return this._DatasetID;
            }
            set
            {
                this.ReportPropertyChanging("DatasetID");
                this._DatasetID = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("DatasetID");
            }
        }

        [EdmRelationshipNavigationProperty("MTDBModel", "FK_DatasetViewState_0", "Dataset"), SoapIgnore, XmlIgnore, DataMember]
        public Dataset Dataset
        {
            // Returns the Value of the FK_DatasetViewState_0 reference, which is null when no
            // dataset is related; DatasetReference exposes the same reference object.
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Dataset>("MTDBModel.FK_DatasetViewState_0", "Dataset").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Dataset>("MTDBModel.FK_DatasetViewState_0", "Dataset").Value = value;
            }
        }

        [DataMember, Browsable(false)]
        public EntityReference<Dataset> DatasetReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Dataset>("MTDBModel.FK_DatasetViewState_0", "Dataset");
            }
            set
            {
                // Null is ignored here, as in the collection setters, so assigning null leaves the
                // existing reference in place.
                if (value != null)
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Dataset>("MTDBModel.FK_DatasetViewState_0", "Dataset", value);
                }
            }
        }

        [DataMember, SoapIgnore, EdmRelationshipNavigationProperty("MTDBModel", "FK_Annotations_0", "Annotation"), XmlIgnore]
        public EntityCollection<Annotation> Annotations
        {
            get
            {
                // Annotations and Collections are each resolved by association name and target
                // role on every read; a name that does not match the model makes the lookup fail.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Annotation>("MTDBModel.FK_Annotations_0", "Annotation");
            }
            set
            {
                if (value != null)
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Annotation>("MTDBModel.FK_Annotations_0", "Annotation", value);
                }
            }
        }

        [SoapIgnore, EdmRelationshipNavigationProperty("MTDBModel", "Assoc_DSVSCollection", "Collection"), XmlIgnore, DataMember]
        public EntityCollection<Collection> Collections
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Collection>("MTDBModel.Assoc_DSVSCollection", "Collection");
            }
            set
            {
                if (value != null)
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Collection>("MTDBModel.Assoc_DSVSCollection", "Collection", value);
                }
            }
        }

        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false), DataMember]
        public byte[] Data
        {
            get
            {
                return StructuralObject.GetValidValue(this._Data);
            }
            set
            {
                this.ReportPropertyChanging("Data");
                // The false flag marks the column as non-nullable, matching IsNullable=false on
                // the attribute; Title follows the same pattern.
                this._Data = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Data");
            }
        }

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
    }
}
