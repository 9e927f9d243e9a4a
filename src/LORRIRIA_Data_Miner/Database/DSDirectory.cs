/*
 * Entity type for a directory that holds datasets. It adds to the abstract Directory base a
 * collection of Dataset entities, reached through the DSDirectoryDataset association. It also
 * lists its four subclasses as known types, so data-contract serialization can carry any of them
 * where a DSDirectory is expected.
 */
namespace LORRIRIA.Database
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [DataContract(IsReference=true), KnownType(typeof(DSSearchDirectory)), KnownType(typeof(DSHiddenRoot)), KnownType(typeof(DSRecycleDirectory)), KnownType(typeof(DSRootDirectory)), Serializable, EdmEntityType(NamespaceName="MTDBModel", Name="DSDirectory")]
    public class DSDirectory : LORRIRIA.Database.Directory
    {
        /// <summary>
        /// Sets only the five scalar columns; relationships such as Datasets and Parent stay empty
        /// until they are added after creation.
        /// </summary>
        public static DSDirectory CreateDSDirectory(long directoryID, long parentID, string name, long specialFolder, bool isReadOnly)
        {
            return new DSDirectory { 
                DirectoryID = directoryID,
                ParentID = parentID,
                Name = name,
                SpecialFolder = specialFolder,
                IsReadOnly = isReadOnly
            };
        }

        [XmlIgnore, SoapIgnore, EdmRelationshipNavigationProperty("MTDBModel", "DSDirectoryDataset", "Dataset"), DataMember]
        public EntityCollection<Dataset> Datasets
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Dataset>("MTDBModel.DSDirectoryDataset", "Dataset");
            }
            // A null assignment is ignored, so this setter cannot detach or clear the collection.
            set
            {
                if (value != null)
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Dataset>("MTDBModel.DSDirectoryDataset", "Dataset", value);
                }
            }
        }
    }
}
