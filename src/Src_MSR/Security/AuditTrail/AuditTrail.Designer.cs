namespace LORRIRIA.Security.Audit
{
    using System;
    using System.ComponentModel;
    using System.Data.EntityClient;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;


    #region Entities
    [EdmEntityTypeAttribute(NamespaceName="AuditTrailModel", Name="AuditTrailEntry")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class AuditTrailEntry : EntityObject
    {
        #region Factory Method
        /// <summary>
        /// Create a new AuditTrailEntry object.
        /// <param name="entryID">Initial value of the EntryID property.</param>
        /// <param name="timestamp">Initial value of the Timestamp property.</param>
        /// <param name="description">Initial value of the Description property.</param>
        /// <param name="username">Initial value of the Username property.</param>
        /// </summary>
        public static AuditTrailEntry CreateAuditTrailEntry(long entryID, long timestamp, string description, string username)
        {
            AuditTrailEntry auditTrailEntry = new AuditTrailEntry();
            auditTrailEntry.EntryID = entryID;
            auditTrailEntry.Timestamp = timestamp;
            auditTrailEntry.Description = description;
            auditTrailEntry.Username = username;
            return auditTrailEntry;
        }
        #endregion
        #region Primitive Properties
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public long EntryID
        {
            get
            {
                return _EntryID;
            }
            set
            {
                if (_EntryID != value)
                {
                    OnEntryIDChanging(value);
                    ReportPropertyChanging("EntryID");
                    _EntryID = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("EntryID");
                    OnEntryIDChanged();
                }
            }
        }
        private long _EntryID;
        partial void OnEntryIDChanging(long value);
        partial void OnEntryIDChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public long Timestamp
        {
            get
            {
                return _Timestamp;
            }
            set
            {
                OnTimestampChanging(value);
                ReportPropertyChanging("Timestamp");
                _Timestamp = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Timestamp");
                OnTimestampChanged();
            }
        }
        private long _Timestamp;
        partial void OnTimestampChanging(long value);
        partial void OnTimestampChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                OnDescriptionChanging(value);
                ReportPropertyChanging("Description");
                _Description = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Description");
                OnDescriptionChanged();
            }
        }
        private string _Description;
        partial void OnDescriptionChanging(string value);
        partial void OnDescriptionChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string Username
        {
            get
            {
                return _Username;
            }
            set
            {
                OnUsernameChanging(value);
                ReportPropertyChanging("Username");
                _Username = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Username");
                OnUsernameChanged();
            }
        }
        private string _Username;
        partial void OnUsernameChanging(string value);
        partial void OnUsernameChanged();

        #endregion

    
    }
    
    [EdmEntityTypeAttribute(NamespaceName="AuditTrailModel", Name="Property")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class Property : EntityObject
    {
        #region Factory Method
        /// <summary>
        /// Create a new Property object.
        /// <param name="propertyID">Initial value of the PropertyID property.</param>
        /// <param name="propertyName">Initial value of the PropertyName property.</param>
        /// <param name="propertyValue">Initial value of the PropertyValue property.</param>
        /// </summary>
        public static Property CreateProperty(long propertyID, string propertyName, string propertyValue)
        {
            Property property = new Property();
            property.PropertyID = propertyID;
            property.PropertyName = propertyName;
            property.PropertyValue = propertyValue;
            return property;
        }
        #endregion
        #region Primitive Properties
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public long PropertyID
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
        private long _PropertyID;
        partial void OnPropertyIDChanging(long value);
        partial void OnPropertyIDChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string PropertyName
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
        private string _PropertyName;
        partial void OnPropertyNameChanging(string value);
        partial void OnPropertyNameChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string PropertyValue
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
        private string _PropertyValue;
        partial void OnPropertyValueChanging(string value);
        partial void OnPropertyValueChanged();

        #endregion

    
    }

    #endregion

    
}
