/*
 * Defines the User entity that the Entity Framework object model maps to "SecureModel.User".
 * CreateUser builds an instance by assigning each required scalar through its public setter. Each
 * setter calls a Changing hook, reports the change to the tracking base class, validates and
 * stores the value, then reports completion and calls a Changed hook, so every assignment is
 * visible to change tracking. The Group and GroupReference properties keep no field of their own
 * and share one EntityReference for the "SecureModel.FK_User_0" relationship, held by the
 * RelationshipManager.
 */
using System;
using System.Data.SqlClient;
using System.Data.Objects.DataClasses;
using System.Data.EntityClient;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace LORRIRIA.Security
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [DataContract(IsReference = true)]
    [Serializable()]
    [EdmEntityTypeAttribute(NamespaceName="SecureModel", Name="User")]
    public partial class User : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new User object.
        /// </summary>
        public static User CreateUser(global::System.Int64 userID, global::System.Int64 groupID, global::System.String username, global::System.String passwordHash, global::System.String passwordSalt, global::System.String firstName, global::System.String lastName, global::System.String email, global::System.Int64 passwordLastChanged, global::System.Int64 lastLockoutDate, global::System.Boolean isActive, global::System.Int64 loginAttempts)
        {
            // The new User is detached and has no Group link; only the twelve scalar arguments are
            // copied, and the navigation properties stay unset until assigned.
            User user = new User();
            // Each assignment goes through the property setter, so null checks and change
            // notifications happen here too. Because _UserID starts at 0, passing userID 0 hits
            // the equality guard and raises no notifications for UserID.
            user.UserID = userID;
            user.GroupID = groupID;
            // A null username, password hash, password salt, first name, last name or email makes
            // the matching setter throw, so the factory fails partway and returns no User.
            user.Username = username;
            // The hash and salt strings are stored exactly as passed; nothing in this class
            // computes or checks a hash.
            user.PasswordHash = passwordHash;
            user.PasswordSalt = passwordSalt;
            user.FirstName = firstName;
            user.LastName = lastName;
            user.Email = email;
            // Both of these Int64 values are stored without conversion or range checks.
            user.PasswordLastChanged = passwordLastChanged;
            user.LastLockoutDate = lastLockoutDate;
            user.IsActive = isActive;
            user.LoginAttempts = loginAttempts;
            return user;
        }

        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 UserID
        {
            get
            {
                return this._UserID;
            }
            set
            {
                // UserID is the entity key and the only setter with an equality guard, so
                // assigning the current value reports nothing. The other setters always notify,
                // even when the new value equals the old one.
                if (this._UserID != value)
                {
                    // Partial method calls with no implementing declaration are removed when the
                    // code is built, so these hooks cost nothing unless another part of the
                    // partial class supplies them.
                    this.UserIDChanging(value);
                    // ReportPropertyChanging must come before the field write so the tracker can
                    // capture the old value. ReportPropertyChanged must come after it so the
                    // property is marked as modified. Reordering these steps would record the
                    // wrong original value.
                    this.ReportPropertyChanging("UserID");
                    // For value types, SetValidValue returns its argument unchanged, so this
                    // validation step never rejects an Int64.
                    this._UserID = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("UserID");
                    this.UserIDChanged();
                }
            }
        }
        private global::System.Int64 _UserID;
        /// <summary>
        /// The Changing hook receives the incoming value before the field is written, and the
        /// Changed hook runs after notifications finish. This lets a partial declaration see both
        /// the old and the new value.
        /// </summary>
        partial void UserIDChanging(global::System.Int64 value);
        partial void UserIDChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 GroupID
        {
            get
            {
                return this._GroupID;
            }
            set
            {
                this.GroupIDChanging(value);
                this.ReportPropertyChanging("GroupID");
                // GroupID is a plain scalar here. This setter does not read or update the Group
                // navigation property.
                this._GroupID = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("GroupID");
                this.GroupIDChanged();
            }
        }
        private global::System.Int64 _GroupID;
        partial void GroupIDChanging(global::System.Int64 value);
        partial void GroupIDChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Username
        {
            get
            {
                return this._Username;
            }
            set
            {
                this.UsernameChanging(value);
                this.ReportPropertyChanging("Username");
                // The false argument marks the column non-nullable, and SetValidValue then throws
                // a ConstraintException on null. An empty string is accepted.
                this._Username = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Username");
                this.UsernameChanged();
            }
        }
        private global::System.String _Username;
        partial void UsernameChanging(global::System.String value);
        partial void UsernameChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String PasswordHash
        {
            get
            {
                return this._PasswordHash;
            }
            set
            {
                this.PasswordHashChanging(value);
                this.ReportPropertyChanging("PasswordHash");
                // The hash is validated only for null. Its length and format are not checked.
                this._PasswordHash = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("PasswordHash");
                this.PasswordHashChanged();
            }
        }
        private global::System.String _PasswordHash;
        partial void PasswordHashChanging(global::System.String value);
        partial void PasswordHashChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String PasswordSalt
        {
            get
            {
                return this._PasswordSalt;
            }
            set
            {
                this.PasswordSaltChanging(value);
                this.ReportPropertyChanging("PasswordSalt");
                // The salt is stored separately from the hash. Nothing in this class keeps the two
                // consistent.
                this._PasswordSalt = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("PasswordSalt");
                this.PasswordSaltChanged();
            }
        }
        private global::System.String _PasswordSalt;
        partial void PasswordSaltChanging(global::System.String value);
        partial void PasswordSaltChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String FirstName
        {
            get
            {
                return this._FirstName;
            }
            set
            {
                this.FirstNameChanging(value);
                this.ReportPropertyChanging("FirstName");
                this._FirstName = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("FirstName");
                this.FirstNameChanged();
            }
        }
        private global::System.String _FirstName;
        partial void FirstNameChanging(global::System.String value);
        partial void FirstNameChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String LastName
        {
            get
            {
                return this._LastName;
            }
            set
            {
                this.LastNameChanging(value);
                this.ReportPropertyChanging("LastName");
                this._LastName = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("LastName");
                this.LastNameChanged();
            }
        }
        private global::System.String _LastName;
        partial void LastNameChanging(global::System.String value);
        partial void LastNameChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Email
        {
            get
            {
                return this._Email;
            }
            set
            {
                this.EmailChanging(value);
                this.ReportPropertyChanging("Email");
                // The email is checked only for null and not for its format.
                this._Email = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Email");
                this.EmailChanged();
            }
        }
        private global::System.String _Email;
        partial void EmailChanging(global::System.String value);
        partial void EmailChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 PasswordLastChanged
        {
            get
            {
                return this._PasswordLastChanged;
            }
            set
            {
                this.PasswordLastChangedChanging(value);
                this.ReportPropertyChanging("PasswordLastChanged");
                // The Int64 is stored as is. This class gives no meaning to the number and does
                // not convert it.
                this._PasswordLastChanged = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PasswordLastChanged");
                this.PasswordLastChangedChanged();
            }
        }
        private global::System.Int64 _PasswordLastChanged;
        partial void PasswordLastChangedChanging(global::System.Int64 value);
        partial void PasswordLastChangedChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 LastLockoutDate
        {
            get
            {
                return this._LastLockoutDate;
            }
            set
            {
                this.LastLockoutDateChanging(value);
                this.ReportPropertyChanging("LastLockoutDate");
                // As with PasswordLastChanged, this Int64 is stored unconverted, and any value,
                // including 0 or a negative number, is accepted.
                this._LastLockoutDate = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("LastLockoutDate");
                this.LastLockoutDateChanged();
            }
        }
        private global::System.Int64 _LastLockoutDate;
        partial void LastLockoutDateChanging(global::System.Int64 value);
        partial void LastLockoutDateChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean IsActive
        {
            get
            {
                return this._IsActive;
            }
            set
            {
                this.IsActiveChanging(value);
                this.ReportPropertyChanging("IsActive");
                // Setting IsActive to false only changes the stored flag. No other property reacts
                // to it here.
                this._IsActive = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IsActive");
                this.IsActiveChanged();
            }
        }
        private global::System.Boolean _IsActive;
        partial void IsActiveChanging(global::System.Boolean value);
        partial void IsActiveChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 LoginAttempts
        {
            get
            {
                return this._LoginAttempts;
            }
            set
            {
                this.LoginAttemptsChanging(value);
                this.ReportPropertyChanging("LoginAttempts");
                // The counter has no upper or lower bound here. For example, assigning -1 stores
                // -1 and still raises both change notifications.
                this._LoginAttempts = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("LoginAttempts");
                this.LoginAttemptsChanged();
            }
        }
        private global::System.Int64 _LoginAttempts;
        partial void LoginAttemptsChanging(global::System.Int64 value);
        partial void LoginAttemptsChanged();

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("SecureModel", "FK_User_0", "Group")]
        public Group Group
        {
            get
            {
                // The Group is read through the shared EntityReference for role "Group". Value is
                // null when the reference holds no related Group.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Group>("SecureModel.FK_User_0", "Group").Value;
            }
            // Assigning Value on the shared reference updates the relationship in the
            // RelationshipManager. Assigning null clears the link.
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Group>("SecureModel.FK_User_0", "Group").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<Group> GroupReference
        {
            get
            {
                // This returns the same EntityReference object that Group reads and writes, so
                // changes made through either property are visible through the other.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Group>("SecureModel.FK_User_0", "Group");
            }
            set
            {
                // A null value is ignored, so setting GroupReference to null leaves any existing
                // relationship in place. A non-null reference is attached through
                // InitializeRelatedReference, which gives a deserializer a way to restore the
                // DataMember-marked relationship.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Group>("SecureModel.FK_User_0", "Group", value);
                }
            }
        }

        #endregion
    }
}
