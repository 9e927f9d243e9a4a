/*
 * Concrete subtype of DSDirectory that adds no members, so it differs from its base only in the
 * EDM entity type it maps to.
 */
namespace LORRIRIA.Database
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;

    [DataContract(IsReference=true), Serializable, EdmEntityType(NamespaceName="MTDBModel", Name="DSHiddenRoot")]
    public class DSHiddenRoot : LORRIRIA.Database.DSDirectory
    {
        /// <summary>
        /// Takes the same five fields as CreateDSDirectory, but yields the DSHiddenRoot subtype.
        /// </summary>
        public static DSHiddenRoot CreateDSHiddenRoot(long directoryID, long parentID, string name, long specialFolder, bool isReadOnly)
        {
            return new DSHiddenRoot { 
                DirectoryID = directoryID,
                ParentID = parentID,
                Name = name,
                SpecialFolder = specialFolder,
                IsReadOnly = isReadOnly
            };
        }
    }
}
