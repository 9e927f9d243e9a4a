/*
 * Creates a new repository file by running the SQL schema embedded in the assembly on a fresh
 * SQLite connection.
 */
using System.IO;
using System.Reflection;

namespace LORRIRIA
{
    internal static partial class DBHelper
    {
        /// <summary>
        /// Creates the repository database from the schema shipped in the program, locked with the password.
        /// </summary>
        internal static void CreateDatabase(string dbPath, byte[] pwrd)
        {
            string schema;
            using (var reader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("Database.MTDB.sql")))
                schema = reader.ReadToEnd();

            using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + dbPath))
            {
                // The password is set before Open so the new file is created with it; a null
                // password leaves the file without one.
                if (pwrd != null)
                    connection.SetPassword(pwrd);
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = schema;
                    // The whole script runs as one command, its statements executed in order.
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
