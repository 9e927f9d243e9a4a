using System.Data.EntityClient;
using System.Data.SQLite;

namespace LORRIRIA
{
    internal static partial class MTDB
    {
        private const string RepositoryFile = @"\mt_db.db3";

        private const string RepositoryPassword = "PLACEHOLDER";

        /// <summary>
        /// The entity connection to a model kept in the repository database, such as "Database.MTDB".
        /// </summary>
        internal static string GetModelConnection(string model)
        {
            var provider = new SQLiteConnectionStringBuilder { DataSource = Preferences.PrefDir + RepositoryFile, Password = RepositoryPassword };
            var entity = new EntityConnectionStringBuilder
            {
                Provider = "System.Data.SQLite",
                ProviderConnectionString = provider.ToString(),
                Metadata = string.Format("res://*/{0}.csdl|res://*/{0}.ssdl|res://*/{0}.msl", model)
            };
            return entity.ToString();
        }

        /// <summary>
        /// Whether the folder's datasets are still to be loaded from the repository.
        /// </summary>
        internal static bool CanLoadDatasets(Database.DSDirectory directory)
        {
            return !directory.Datasets.IsLoaded;
        }
    }
}
