/*
 * Maps the base directory entity of the report tree, which every shown report directory type
 * extends. Each directory reaches its reports through the RPTDirectoryReport association, whose
 * single-valued end is Report.Directory, so a link made from either side belongs to the same
 * relationship.
 */
namespace LORRIRIA.Database
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// KnownType lists the subtypes so the data contract serializer can read one back where the
    /// declared type is RPTDirectory; IsReference keeps the directory-report cycle from being
    /// written endlessly.
    /// </summary>
    [DataContract(IsReference=true), KnownType(typeof(RPTRootDirectory)), KnownType(typeof(RPTHiddenRoot)), KnownType(typeof(RPTRecycleDirectory)), KnownType(typeof(RPTCollectionDirectory)), KnownType(typeof(RPTSearchDirectory)), EdmEntityType(NamespaceName="MTDBModel", Name="RPTDirectory"), Serializable]
    public class RPTDirectory : Directory
    {
        public static RPTDirectory CreateRPTDirectory(long directoryID, long parentID, string name, long specialFolder, bool isReadOnly)
        {
            return new RPTDirectory { DirectoryID = directoryID, ParentID = parentID, Name = name, SpecialFolder = specialFolder, IsReadOnly = isReadOnly };
        }

        [SoapIgnore, XmlIgnore, DataMember, EdmRelationshipNavigationProperty("MTDBModel", "RPTDirectoryReport", "Report")]
        public EntityCollection<Report> Reports
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Report>("MTDBModel.RPTDirectoryReport", "Report");
            }
            set
            {
                // A null assignment is ignored and the existing collection stays; a non-null one
                // is attached as this end of RPTDirectoryReport, as when the serializer restores
                // the property.
                if (value != null)
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Report>("MTDBModel.RPTDirectoryReport", "Report", value);
                }
            }
        }
    }
}
