/*
 * Maps a hidden root directory subtype of RPTDirectory with no extra members; its static factory
 * sets the same five required values as the base type, and the attributes map it to its own entity
 * type.
 */
namespace LORRIRIA.Database
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;

    [DataContract(IsReference=true), EdmEntityType(NamespaceName="MTDBModel", Name="RPTHiddenRoot"), Serializable]
    public class RPTHiddenRoot : RPTDirectory
    {
        public static RPTHiddenRoot CreateRPTHiddenRoot(long directoryID, long parentID, string name, long specialFolder, bool isReadOnly)
        {
            return new RPTHiddenRoot { DirectoryID = directoryID, ParentID = parentID, Name = name, SpecialFolder = specialFolder, IsReadOnly = isReadOnly };
        }
    }
}
