/*
 * Maps a report-tree directory subtype of RPTDirectory that adds no members of its own; its
 * factory fills the five required directory values, and the EDM attributes bind it to its own
 * MTDBModel entity type.
 */
namespace LORRIRIA.Database
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;

    [DataContract(IsReference=true), EdmEntityType(NamespaceName="MTDBModel", Name="RPTCollectionDirectory"), Serializable]
    public class RPTCollectionDirectory : RPTDirectory
    {
        public static RPTCollectionDirectory CreateRPTCollectionDirectory(long directoryID, long parentID, string name, long specialFolder, bool isReadOnly)
        {
            return new RPTCollectionDirectory { DirectoryID = directoryID, ParentID = parentID, Name = name, SpecialFolder = specialFolder, IsReadOnly = isReadOnly };
        }
    }
}
