namespace LORRIRIA.Database
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;

    /// <summary>
    /// The report folder that holds the last search's results.
    /// </summary>
    [DataContract(IsReference=true), EdmEntityType(NamespaceName="MTDBModel", Name="RPTSearchDirectory"), Serializable]
    public class RPTSearchDirectory : RPTDirectory
    {
    }
}
