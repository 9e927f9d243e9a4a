/*
 * Declares the associations of the repository's Entity Framework model and opens its context on a
 * given connection string. Folders nest in folders, datasets and reports sit in folders, reports
 * belong to collections, and each dataset and report points to its stored data. A dataset owns
 * channels, real-time points and view states, and view states own annotations. A view state's
 * dataset link is zero-or-one, and view states and collections form the one many-to-many link.
 */
using System.Data.Metadata.Edm;
using System.Data.Objects.DataClasses;
using LORRIRIA.Database;

[assembly: EdmRelationship("MTDBModel", "FK_Directory_0", "Directory", RelationshipMultiplicity.One, typeof(Directory), "Directory1", RelationshipMultiplicity.Many, typeof(Directory), true)]
[assembly: EdmRelationship("MTDBModel", "FK_Dataset_0", "Dataset_Data", RelationshipMultiplicity.One, typeof(Dataset_Data), "Dataset", RelationshipMultiplicity.Many, typeof(Dataset), true)]
[assembly: EdmRelationship("MTDBModel", "FK_Report_01", "Report_Data", RelationshipMultiplicity.One, typeof(Report_Data), "Report", RelationshipMultiplicity.Many, typeof(Report), true)]
[assembly: EdmRelationship("MTDBModel", "FK_Report_0", "Collection", RelationshipMultiplicity.One, typeof(Collection), "Report", RelationshipMultiplicity.Many, typeof(Report), true)]
[assembly: EdmRelationship("MTDBModel", "RPTDirectoryReport", "RPTDirectory", RelationshipMultiplicity.One, typeof(RPTDirectory), "Report", RelationshipMultiplicity.Many, typeof(Report), true)]
[assembly: EdmRelationship("MTDBModel", "DSDirectoryDataset", "DSDirectory", RelationshipMultiplicity.One, typeof(DSDirectory), "Dataset", RelationshipMultiplicity.Many, typeof(Dataset), true)]
[assembly: EdmRelationship("MTDBModel", "FK_Channel_0", "Dataset", RelationshipMultiplicity.One, typeof(Dataset), "Channel", RelationshipMultiplicity.Many, typeof(Channel), true)]
[assembly: EdmRelationship("MTDBModel", "FK_RealTimePoints_0", "Dataset", RelationshipMultiplicity.One, typeof(Dataset), "RealTimePoint", RelationshipMultiplicity.Many, typeof(RealTimePoint), true)]
[assembly: EdmRelationship("MTDBModel", "FK_Annotations_0", "DatasetViewState", RelationshipMultiplicity.One, typeof(DatasetViewState), "Annotation", RelationshipMultiplicity.Many, typeof(Annotation), true)]
[assembly: EdmRelationship("MTDBModel", "FK_DatasetViewState_0", "Dataset", RelationshipMultiplicity.ZeroOrOne, typeof(Dataset), "DatasetViewState", RelationshipMultiplicity.Many, typeof(DatasetViewState), true)]
[assembly: EdmRelationship("MTDBModel", "Assoc_DSVSCollection", "DatasetViewState", RelationshipMultiplicity.Many, typeof(DatasetViewState), "Collection", RelationshipMultiplicity.Many, typeof(Collection))]

namespace LORRIRIA.Database
{
    public partial class MTDBEntities
    {
        /// <summary>
        /// "MTDBEntities" names the model's entity container, against which the context resolves
        /// its entity sets.
        /// </summary>
        public MTDBEntities(string connectionString)
            : base(connectionString, "MTDBEntities")
        {
            // Navigation properties, such as a dataset's channels, are fetched on first access
            // instead of staying empty until loaded explicitly.
            ContextOptions.LazyLoadingEnabled = true;
        }
    }
}
