/*
 * Maps a recycle directory subtype of RPTDirectory that adds no members; the factory fills the
 * five required directory values, and the EDM attributes give it its own entity type in MTDBModel.
 */
namespace LORRIRIA.Database
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;

    [DataContract(IsReference=true), EdmEntityType(NamespaceName="MTDBModel", Name="RPTRecycleDirectory"), Serializable]
    public class RPTRecycleDirectory : RPTDirectory
    {
        public static RPTRecycleDirectory CreateRPTRecycleDirectory(long directoryID, long parentID, string name, long specialFolder, bool isReadOnly)
        {
            return new RPTRecycleDirectory { DirectoryID = directoryID, ParentID = parentID, Name = name, SpecialFolder = specialFolder, IsReadOnly = isReadOnly };
        }
    }
}
