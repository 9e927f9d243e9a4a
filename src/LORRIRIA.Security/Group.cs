/*
 * An Entity Framework entity for a user group, holding a key, a name, a permission bitmask and the
 * users related through FK_User_0. Each scalar setter brackets its write with
 * ReportPropertyChanging and ReportPropertyChanged, so the context's change tracking records the
 * write. GroupID is the one setter that skips both calls when the value is unchanged. Users keeps
 * no field of its own: it is read from, and initialized through, the entity's relationship
 * manager.
 */
using System;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace LORRIRIA.Security
{
    /// <summary>
    /// A group of users and the permissions its members have.
    /// </summary>
    [DataContract(IsReference = true)]
    [Serializable()]
    [EdmEntityTypeAttribute(NamespaceName = "SecureModel", Name = "Group")]
    public partial class Group : EntityObject
    {
        #region Primitive Properties

        /// <summary>
        /// The entity key.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = true, IsNullable = false)]
        [DataMemberAttribute()]
        public long GroupID
        {
            get { return _GroupID; }
            set
            {
                if (_GroupID != value)
                {
                    ReportPropertyChanging("GroupID");
                    _GroupID = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("GroupID");
                }
            }
        }
        private long _GroupID;

        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMemberAttribute()]
        public string Name
        {
            get { return _Name; }
            set
            {
                ReportPropertyChanging("Name");
                // Passing false says the property is not nullable, matching IsNullable = false: a
                // null name is rejected rather than stored.
                _Name = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Name");
            }
        }
        private string _Name;

        /// <summary>
        /// The group's <see cref="UserPermissions"/> as flags.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMemberAttribute()]
        public long PermissionFlags
        {
            // Holds UserPermissions bits in a long. For example, DownloadData plus SignReports is
            // stored as 2 + 2048 = 2050.
            get { return _PermissionFlags; }
            set
            {
                ReportPropertyChanging("PermissionFlags");
                _PermissionFlags = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("PermissionFlags");
            }
        }
        private long _PermissionFlags;

        #endregion

        #region Navigation Properties

        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("SecureModel", "FK_User_0", "User")]
        public EntityCollection<User> Users
        {
            get { return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<User>("SecureModel.FK_User_0", "User"); }
            set
            {
                // Assigning null is ignored. A non-null collection is handed to the relationship
                // manager to become the related set.
                if (value != null)
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<User>("SecureModel.FK_User_0", "User", value);
                }
            }
        }

        #endregion

        public override string ToString()
        {
            // Lists of groups display their names; this returns null while Name is unset.
            return Name;
        }
    }
}
