/*
 * Maps a row of binary report content: a numeric Index key and a required byte array. Reports
 * reach it through the FK_Report_01 association, and Reports here is that association's collection
 * end, so one row can be related to many Report entities. Changes go through the same tracker
 * notifications as in Report.
 */
namespace LORRIRIA.Database
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [DataContract(IsReference=true), EdmEntityType(NamespaceName="MTDBModel", Name="Report_Data"), Serializable]
    public class Report_Data : EntityObject
    {
        private byte[] _Data;
        private long _Index;

        /// <summary>
        /// Both values are required: a null data array throws in the Data setter, while an index of
        /// 0 leaves the key untouched because the field already holds 0.
        /// </summary>
        public static Report_Data CreateReport_Data(long index, byte[] data)
        {
            return new Report_Data { Index = index, Data = data };
        }

        [SoapIgnore, EdmRelationshipNavigationProperty("MTDBModel", "FK_Report_01", "Report"), XmlIgnore, DataMember]
        public EntityCollection<Report> Reports
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Report>("MTDBModel.FK_Report_01", "Report");
            }
            set
            {
                // A null collection is ignored; a non-null one is attached as the Report_Data end
                // of FK_Report_01.
                if (value != null)
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Report>("MTDBModel.FK_Report_01", "Report", value);
                }
            }
        }

        [DataMember, EdmScalarProperty(EntityKeyProperty=true, IsNullable=false)]
        public long Index
        {
            get
            {
                return this._Index;
            }
            set
            {
                // The key setter raises change notifications only when the value actually differs.
                if (this._Index != value)
                {
                    this.ReportPropertyChanging("Index");
                    this._Index = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("Index");
                }
            }
        }

        /// <summary>
        /// Declared non-nullable, so the setter passes false and rejects null; an empty array is
        /// allowed.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        public byte[] Data
        {
            get
            {
                return StructuralObject.GetValidValue(this._Data);
            }
            set
            {
                this.ReportPropertyChanging("Data");
                this._Data = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Data");
            }
        }
    }
}
