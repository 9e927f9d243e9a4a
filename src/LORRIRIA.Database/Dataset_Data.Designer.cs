#pragma warning disable 1591

namespace LORRIRIA.Database {
    
    
    /// <KeyProperties>
    /// Index
    /// </KeyProperties>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="Dataset_Data")]
    public partial class Dataset_Data : global::System.Data.Objects.DataClasses.EntityObject {
        /// <summary>
        /// Create a new Dataset_Data object.
        /// </summary>
        /// <param name="index">Initial value of the Index property.</param>
        /// <param name="data">Initial value of the Data property.</param>
        public static Dataset_Data CreateDataset_Data(long index, byte[] data) {
            Dataset_Data dataset_Data = new Dataset_Data();
            dataset_Data.Index = index;
            dataset_Data.Data = data;
            return dataset_Data;
        }
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public long Index {
            get {
                return this._Index;
            }
            set {
                if (this._Index != value) {
                    this.ReportPropertyChanging(ch.A(-1120505435));
                    this._Index = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged(ch.A(-1120505435));
                }
            }
        }
        private long _Index;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public byte[] Data {
            get {
                return global::System.Data.Objects.DataClasses.StructuralObject.GetValidValue(this._Data);
            }
            set {
                this.ReportPropertyChanging(ch.A(-1120504926));
                this._Data = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged(ch.A(-1120504926));
            }
        }
        private byte[] _Data;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_Dataset_0", "Dataset")]
        public global::System.Data.Objects.DataClasses.EntityCollection<Dataset> Datasets {
            get {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedCollection<Dataset>(ch.A(-1120505355), ch.A(-1120504893));
            }
            set {
                if ((value != null)) {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedCollection<Dataset>(ch.A(-1120505355), ch.A(-1120504893), value);
                }
            }
        }
    }
}
