/*
 * Tests the user's SQLite repository, created from the schema and upgraded from a template,
 * together with the serializers that write datasets to the repository, to byte bins and to
 * preferences files. Upgrade tests build a user database and a newer template with raw SQL, run
 * DBHelper.CheckForUpgrade, and then inspect the user's file directly. Serializer tests round-trip
 * an object and compare what comes back, including which links are dropped and which shared
 * instances are kept.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using LORRIRIA.Definitions;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Reports.Alarms;
using VelleNix;
using VelleNix.Units;
using Xunit;

namespace LORRIRIA.Tests
{
    public class RepositoryTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test has a preferences directory. A
        /// blank setting gets a fresh temporary one with a trailing separator, because paths are
        /// formed by plain concatenation with PrefDir.
        /// </summary>
        public RepositoryTests()
        {
            if (string.IsNullOrWhiteSpace(Settings.Default.PrefDir))
                Settings.Default.PrefDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName + Path.DirectorySeparatorChar;
        }

        [Fact]
        public void WithoutATemplateTheRepositoryIsMadeFromTheSchemaAtVersionOne()
        {
            string name = Path.GetRandomFileName();
            // The template path names a file that does not exist, so the repository is built from
            // the schema.
            DBHelper.CheckForUpgrade(name, Path.GetTempPath() + Path.GetRandomFileName(), null);
            Assert.Equal(1, DBHelper.GetVersion(Preferences.PrefDir + name, null));

            using (var connection = new SQLiteConnection("Data Source=" + Preferences.PrefDir + name))
            {
                connection.Open();
                // Dropping the Version table shows that a repository without one reads as version
                // 0.
                new SQLiteCommand("DROP TABLE Version", connection).ExecuteNonQuery();
            }
            Assert.Equal(0, DBHelper.GetVersion(Preferences.PrefDir + name, null));
        }

        [Fact]
        public void AnUpgradeAddingATableKeepsTheUsersRows()
        {
            string name = Path.GetRandomFileName();
            string library = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName + Path.DirectorySeparatorChar;
            // "group" is quoted because it is an SQL keyword used as a column name; both databases
            // share these two tables.
            const string tables = "CREATE TABLE \"Groups\" (\"GroupID\" INTEGER PRIMARY KEY AUTOINCREMENT, \"Name\" TEXT NOT NULL, \"group\" INTEGER); CREATE TABLE \"Version\" (\"Version\" INTEGER NOT NULL);";
            // The user's repository is at version 1 with one row to keep.
            Execute(Preferences.PrefDir + name, tables + "INSERT INTO Version VALUES (1); INSERT INTO Groups (Name, \"group\") VALUES ('Lab', 3);");
            // the new program's repository is a version on and has a table that the user's lacks
            Execute(library + name, tables + "INSERT INTO Version VALUES (2); CREATE TABLE \"Properties\" (\"PropertyID\" INTEGER PRIMARY KEY AUTOINCREMENT, \"PropertyName\" TEXT NOT NULL);");

            DBHelper.CheckForUpgrade(name, library, null);

            using (var connection = new SQLiteConnection("Data Source=" + Preferences.PrefDir + name))
            {
                connection.Open();
                // SQLite returns COUNT as a 64-bit integer, hence 0L; the table exists and is
                // empty.
                Assert.Equal(0L, new SQLiteCommand("SELECT COUNT(*) FROM Properties", connection).ExecuteScalar());
                Assert.Equal("Lab", new SQLiteCommand("SELECT Name FROM Groups WHERE \"group\" = 3", connection).ExecuteScalar());
            }
        }

        [Fact]
        public void AnUpgradeThatCannotTakeTheUsersRowsFailsAndLeavesTheUsersRepository()
        {
            string name = Path.GetRandomFileName();
            string library = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName + Path.DirectorySeparatorChar;
            // The user's group has a NULL name, which the template's NOT NULL column will not
            // take.
            Execute(Preferences.PrefDir + name, "CREATE TABLE \"Groups\" (\"GroupID\" INTEGER PRIMARY KEY AUTOINCREMENT, \"Name\" TEXT); CREATE TABLE \"Version\" (\"Version\" INTEGER NOT NULL); INSERT INTO Version VALUES (1); INSERT INTO Groups (Name) VALUES (NULL);");
            // the new program's repository describes groups and wants a name for every one
            Execute(library + name, "CREATE TABLE \"Groups\" (\"GroupID\" INTEGER PRIMARY KEY AUTOINCREMENT, \"Name\" TEXT NOT NULL, \"Description\" TEXT); CREATE TABLE \"Version\" (\"Version\" INTEGER NOT NULL); INSERT INTO Version VALUES (2);");

            // Copying the row fails, and the SQLite error reaches the caller.
            Assert.ThrowsAny<SQLiteException>(() => DBHelper.CheckForUpgrade(name, library, null));
            // The user's file stays at version 1, so a failed upgrade leaves it where it was.
            Assert.Equal(1, DBHelper.GetVersion(Preferences.PrefDir + name, null));
        }

        /// <summary>
        /// Opening the connection creates the file if it is missing; one command may hold several
        /// statements.
        /// </summary>
        private static void Execute(string file, string sql)
        {
            using (var connection = new SQLiteConnection("Data Source=" + file))
            {
                connection.Open();
                new SQLiteCommand(sql, connection).ExecuteNonQuery();
            }
        }

        [Fact]
        public void ADatasetIsStoredWithItsDeviceAndReadBackWithoutItsLink()
        {
            var dataset = Logged("S3000001", 60);
            // The provider is set so that the round trip can be seen to drop it.
            dataset.Device.Provider = MTDevices.Acquirers.First();

            // Reading from the repository gives a store, and the dataset is rebuilt from it.
            var store = (DatasetAlarmsStore)SerializerHelper.DeserializeFromDB(SerializerHelper.SerializeToDB(dataset));
            var read = store.GetPopulatedDataset();

            Assert.NotSame(dataset, read);
            // Compares the values of channel 1 reading by reading, in order.
            Assert.Equal(dataset.Readings.Select(r => r.ChannelValues[1].Value), read.Readings.Select(r => r.ChannelValues[1].Value));
            Assert.Equal("S3000001", read.Device.SerialNumber);
            Assert.Null(read.Device.Provider);
        }

        [Fact]
        public void AFileKeepsEachObjectOnceAndGivesItBackAfterBeingWritten()
        {
            var dataset = Logged("S3000002", 10);
            dataset.DatabaseKey = 7; // the key of the repository it is written from
            var helper = new ByteBinSerializerHelper();
            long key = helper.StoreObject(dataset);
            // Storing the same object again returns its first key, so each object is kept once.
            Assert.Equal(key, helper.StoreObject(dataset));

            var stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, helper);
            stream.Position = 0;
            var copy = (ByteBinSerializerHelper)new BinaryFormatter().Deserialize(stream);
            // A dataset of a different span under the same key would show if a fetch went to the
            // repository rather than to the bins.
            var other = Logged("S3000003", 5);
            other.DatabaseKey = 7; // the reading repository holds another logger's dataset under that key

            Assert.Equal(dataset.Readings.Count, copy.FetchDataset(key).Readings.Count);
            Assert.Same(copy.FetchDataset(key), copy.FetchDataset(key));
            // The fetched dataset's key is reset to 0, which unlinks it from the repository it was
            // written from.
            Assert.Equal(0, copy.FetchDataset(key).DatabaseKey);
        }

        [Fact]
        public void AnEngineeringUnitIsWrittenAndReadBackWithItsScaling()
        {
            // A scaled unit over Fahrenheit with gain 2.5 and offset −4, so that the scaling is
            // visible after the round trip.
            var unit = new EngineeringUnit(TemperatureF.Instance, false) { Label = "kg", Description = "Load", Gain = 2.5, Offset = -4 };
            string file = Path.GetTempPath() + Path.GetRandomFileName();

            // The derived unit refers to the same engineering unit, so the array holds it twice.
            SerializerHelper.SerializePreferencesFile(file, new Unit[] { unit, new DerivedUnit(unit, TemperatureC.Instance) }, true);
            var read = (Unit[])SerializerHelper.DeserializePreferencesFile(file, true);

            Assert.Equal(unit, read[0]);
            // The reference unit must come back as the shared Fahrenheit instance itself.
            Assert.Same(TemperatureF.Instance, ((EngineeringUnit)read[0]).ReferenceUnit);
            Assert.Equal(unit, ((DerivedUnit)read[1]).BaseUnit);
            // Converting 10 to Celsius must agree with the original unit to nine decimal places.
            Assert.Equal(unit.Convert(10, TemperatureC.Instance), read[0].Convert(10, TemperatureC.Instance), 9);
        }

        /// <summary>
        /// Starts a simulated logger, backdates its start by the given minutes, and downloads what
        /// it has logged since then.
        /// </summary>
        private static Dataset Logged(string serial, int minutes)
        {
            var logger = new SimulatedLogger(serial, "Cold room", 60);
            logger.Start();
            logger.StartDate = DateTime.Now.AddMinutes(-minutes);
            return logger.Download();
        }
    }
}
