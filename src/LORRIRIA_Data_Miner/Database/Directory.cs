/*
 * Abstract base for directory entities arranged as a tree. Each node carries an ID key, a
 * ParentID, a name, a SpecialFolder number and a read-only flag. It links to its parent and
 * children through the single self-referencing association FK_Directory_0. Children uses that
 * association's Directory1 role, and Parent and ParentReference use its Directory role, so they
 * are two views of one relationship. DSDirectory and RPTDirectory are declared as known types for
 * data-contract serialization.
 */
namespace LORRIRIA.Database
{
    using System;
    using System.ComponentModel;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [DataContract(IsReference=true), Serializable, EdmEntityType(NamespaceName="MTDBModel", Name="Directory"), KnownType(typeof(DSDirectory)), KnownType(typeof(RPTDirectory))]
    public abstract class Directory : EntityObject
    {
        private long _DirectoryID;
        private long _ParentID;
        private string _Name;
        private long _SpecialFolder;
        private bool _IsReadOnly;

        [DataMember, EdmScalarProperty(EntityKeyProperty=true, IsNullable=false)]
        public long DirectoryID
        {
            get
            {
                return this._DirectoryID;
            }
            set
            {
                // Equal values return early without change notifications; a changed key is
                // reported like any other property.
                if (this._DirectoryID != value)
                {
                    this.ReportPropertyChanging("DirectoryID");
                    this._DirectoryID = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("DirectoryID");
                }
            }
        }

        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        public long ParentID
        {
            get
            {
                return this._ParentID;
            }
            set
            {
                // ParentID is written as a plain scalar; nothing here updates Parent or
                // ParentReference, so setting one does not change the other in this class.
                this.ReportPropertyChanging("ParentID");
                this._ParentID = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("ParentID");
            }
        }

        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        public string Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                this.ReportPropertyChanging("Name");
                // The false argument declares Name non-nullable, consistent with IsNullable=false
                // on its attribute.
                this._Name = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Name");
            }
        }

        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        public long SpecialFolder
        {
            get
            {
                return this._SpecialFolder;
            }
            set
            {
                // SpecialFolder is stored as a bare long; this class gives its values no meaning
                // and no range check.
                this.ReportPropertyChanging("SpecialFolder");
                this._SpecialFolder = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("SpecialFolder");
            }
        }

        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        public bool IsReadOnly
        {
            get
            {
                return this._IsReadOnly;
            }
            set
            {
                this.ReportPropertyChanging("IsReadOnly");
                this._IsReadOnly = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IsReadOnly");
            }
        }

        [SoapIgnore, DataMember, XmlIgnore, EdmRelationshipNavigationProperty("MTDBModel", "FK_Directory_0", "Directory1")]
        public EntityCollection<Directory> Children
        {
            get
            {
                // Reads the many end (role Directory1) of FK_Directory_0. Adding a Directory here
                // relates it to this one in the same association that Parent reads from the other
                // end.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Directory>("MTDBModel.FK_Directory_0", "Directory1");
            }
            set
            {
                // Null is ignored, so assigning null neither clears nor detaches the existing
                // children.
                if (value != null)
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Directory>("MTDBModel.FK_Directory_0", "Directory1", value);
                }
            }
        }

        [XmlIgnore, DataMember, SoapIgnore, EdmRelationshipNavigationProperty("MTDBModel", "FK_Directory_0", "Directory")]
        public Directory Parent
        {
            get
            {
                // Returns the reference's Value, which is null when no parent is related.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Directory>("MTDBModel.FK_Directory_0", "Directory").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Directory>("MTDBModel.FK_Directory_0", "Directory").Value = value;
            }
        }

        [DataMember, Browsable(false)]
        public EntityReference<Directory> ParentReference
        {
            get
            {
                // Returns the EntityReference itself, which callers can use to load or attach the
                // parent; Browsable(false) hides it from designers.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Directory>("MTDBModel.FK_Directory_0", "Directory");
            }
            set
            {
                if (value != null)
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Directory>("MTDBModel.FK_Directory_0", "Directory", value);
                }
            }
        }
    }
}
