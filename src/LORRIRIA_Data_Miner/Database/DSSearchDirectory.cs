/*
 * Concrete subtype of DSDirectory that adds no members, so it differs from its base only in the
 * EDM entity type it maps to.
 */
namespace LORRIRIA.Database
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;

    [DataContract(IsReference=true), Serializable, EdmEntityType(NamespaceName="MTDBModel", Name="DSSearchDirectory")]
    public class DSSearchDirectory : LORRIRIA.Database.DSDirectory
    {
        /// <summary>
        /// Takes the same five fields as CreateDSDirectory, but yields the DSSearchDirectory
        /// subtype.
        /// </summary>
        public static DSSearchDirectory CreateDSSearchDirectory(long directoryID, long parentID, string name, long specialFolder, bool isReadOnly)
        {
            return new DSSearchDirectory { 
                DirectoryID = directoryID,
                ParentID = parentID,
                Name = name,
                SpecialFolder = specialFolder,
                IsReadOnly = isReadOnly
            };
        }
    }
}
