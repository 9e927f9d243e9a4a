/*
 * Maps a root directory subtype of RPTDirectory with no members of its own; its factory assigns
 * the five required directory values, and the attributes bind it to a separate MTDBModel entity
 * type.
 */
namespace LORRIRIA.Database
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;

    [DataContract(IsReference=true), EdmEntityType(NamespaceName="MTDBModel", Name="RPTRootDirectory"), Serializable]
    public class RPTRootDirectory : RPTDirectory
    {
        public static RPTRootDirectory CreateRPTRootDirectory(long directoryID, long parentID, string name, long specialFolder, bool isReadOnly)
        {
            return new RPTRootDirectory { DirectoryID = directoryID, ParentID = parentID, Name = name, SpecialFolder = specialFolder, IsReadOnly = isReadOnly };
        }
    }
}
