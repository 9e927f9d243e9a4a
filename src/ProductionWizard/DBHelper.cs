using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using System.Data.SQLite;

namespace LORRIRIA {
    internal static partial class DBHelper {
        internal static void CheckDBSchema(string localDbFile, string upgradeDir, byte[] password) {
            string localDataPath = Preferences.PrefDir + localDbFile;
            string upgradeDataPath = upgradeDir + localDbFile;

            if (!File.Exists(upgradeDataPath) || !File.Exists(localDataPath))
                return;

            Console.WriteLine("DB Upgrade: " + localDbFile);

            System.Data.SQLite.SQLiteConnection SQLiteConnFromUser = null;
            System.Data.SQLite.SQLiteConnection SQLiteConnFromUpgrade = null;

            try {
                File.Copy(upgradeDataPath, localDataPath + ".upgradepath", true);

                bool doUpgrade = false;

                SQLiteConnFromUser = new System.Data.SQLite.SQLiteConnection("Data Source=" + localDataPath);
                SQLiteConnFromUser.SetPassword(password);
                SQLiteConnFromUpgrade = new System.Data.SQLite.SQLiteConnection("Data Source=" + localDataPath + ".upgradepath");
                SQLiteConnFromUpgrade.SetPassword(password);

                SQLiteConnFromUser.Open();
                SQLiteConnFromUpgrade.Open();

                System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand(SQLiteConnFromUpgrade);

                var localTableNames = GetTableNames(SQLiteConnFromUpgrade);
                var userTableNames = GetTableNames(SQLiteConnFromUser);

                // Upgrade when the user's database holds a table the upgrade doesn't know, or lacks a table the upgrade adds
                if (userTableNames.Any(a => !localTableNames.Contains(a)) || localTableNames.Any(a => !userTableNames.Contains(a))) {
                    doUpgrade = true;
                }

                if (!doUpgrade) {

                    foreach (var localTable in localTableNames) {
                        if (userTableNames.Contains(localTable)) {
                            // check to see if the table has an upgraded schema
                            var upgradeTblAppColumns = SQLiteConnFromUpgrade.GetSchema("COLUMNS", new[] { null, null, localTable });
                            var localTblAppColumns = SQLiteConnFromUser.GetSchema("COLUMNS", new[] { null, null, localTable });
                            if (upgradeTblAppColumns.Rows.Count != localTblAppColumns.Rows.Count || upgradeTblAppColumns.Rows.OfType<DataRow>().Any(r => { 
                                        return !localTblAppColumns.Rows.OfType<DataRow>().Any(lRow => { 
                                                return lRow["column_name"].ToString() == r["column_name"].ToString(); 
                                        });
                                })) {
                                doUpgrade = true;
                            }

                            if (localTable == "HistoryDataTable" || localTable == "CommunicationDevice" || localTable == "CachedScenario" || localTable == "DeviceList") {
                                cmd.CommandText = string.Format("DELETE FROM '{0}'", localTable);
                                cmd.ExecuteNonQuery();
                            }
                        }
                    }
                    
                }

                if (doUpgrade) {
                    Console.WriteLine("DB Upgrade: Doing upgrade");

                    System.Data.SQLite.SQLiteCommand insertCommand = new System.Data.SQLite.SQLiteCommand(SQLiteConnFromUpgrade);

                    string sqlCopy = "INSERT INTO '{0}' ({1}) VALUES ({2})";

                    string cols = string.Empty;
                    string cols2 = string.Empty;

                    int i = 0;

                    foreach (var table in localTableNames) {
                        if (!userTableNames.Contains(table))
                            continue;

                        // Setup adapters for schema checking
                        System.Data.SQLite.SQLiteDataAdapter adapFromUser = new System.Data.SQLite.SQLiteDataAdapter("SELECT * FROM '" + table + "'", SQLiteConnFromUser) { AcceptChangesDuringFill = false };
                        System.Data.SQLite.SQLiteDataAdapter adapToUpgrade = new System.Data.SQLite.SQLiteDataAdapter("SELECT * FROM '" + table + "'", SQLiteConnFromUpgrade) { AcceptChangesDuringFill = false };
                        System.Data.SQLite.SQLiteCommandBuilder builder = new System.Data.SQLite.SQLiteCommandBuilder(adapToUpgrade);

                        DataTable existingDt = new DataTable();
                        adapFromUser.Fill(existingDt);

                        DataTable schemaDt = new DataTable();
                        schemaDt = adapToUpgrade.FillSchema(schemaDt, System.Data.SchemaType.Mapped);

                        cols = string.Empty;
                        cols2 = string.Empty;
                        i = 0;

                        insertCommand.Parameters.Clear();

                        foreach (DataColumn col in schemaDt.Columns) {
                            if (existingDt.Columns.Contains(col.ColumnName)) {
                                if (i > 0) {
                                    cols += ",";
                                    cols2 += ",";
                                }

                                if (col.ColumnName.Equals("group")) {
                                    // quote the group column because it conflicts w/ a reserved keyword
                                    cols += "\"" + col.ColumnName + "\"";
                                } else {
                                    cols += col.ColumnName;
                                }

                                cols2 = cols2 + "@" + col.ColumnName;

                                // create the sql parameters and add them to the sql command
                                insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@" + col.ColumnName, ((System.Data.DbType)(System.ComponentModel.TypeDescriptor.GetConverter(new System.Data.SQLite.SQLiteParameter().DbType).ConvertFrom(col.DataType == typeof(byte[]) ? "Binary" : col.DataType.Name))), col.ColumnName));

                                i++;
                            }
                        }

                        insertCommand.CommandText = string.Format(sqlCopy, table, cols, cols2);
                        adapToUpgrade.InsertCommand = insertCommand;

                        switch (table) {
                            case "settings":
                                TossRow(existingDt, 1, "securityCode");
                                break;
                            case "Version":
                                TossRow(existingDt, 1, "scenarioName");
                                break;
                        }

                        adapToUpgrade.Update(existingDt);
                    }

                    SQLiteConnFromUser.Close();
                    SQLiteConnFromUpgrade.Close();

                    File.Copy(localDataPath, localDataPath + ".tmp", true);
                    File.Copy(localDataPath + ".upgradepath", localDataPath, true);
                    File.Delete(localDataPath + ".upgradepath");
                }
            } catch {
                if (System.Diagnostics.Debugger.IsAttached)
                    System.Diagnostics.Debugger.Break();
                throw;
            } finally {
                if (SQLiteConnFromUpgrade != null && SQLiteConnFromUpgrade.State != System.Data.ConnectionState.Closed)
                    SQLiteConnFromUpgrade.Close();

                if (SQLiteConnFromUser!= null && SQLiteConnFromUser.State != System.Data.ConnectionState.Closed)
                    SQLiteConnFromUser.Close();

                Console.WriteLine("DB Upgrade: Leaving CheckDBSchema");
            }
        }

        private static IEnumerable<string> GetTableNames(System.Data.SQLite.SQLiteConnection conn) {
            System.Data.SQLite.SQLiteCommand sqlcmd;
            DataTable dt = new DataTable();

            sqlcmd = conn.CreateCommand();
            sqlcmd.CommandText = "SELECT name FROM sqlite_master WHERE type = 'table' AND name!='sqlite_sequence'";
            dt.Load(sqlcmd.ExecuteReader());
            DataRow[] tables = dt.Select();

            return tables.Select(m => m.ItemArray[0].ToString());
        }

        private static void TossRow(DataTable dt, int colToCheck, object val) {
            if (colToCheck >= dt.Columns.Count) return;

            var rowToToss = dt.Rows.Cast<DataRow>().FirstOrDefault(r => r.ItemArray[colToCheck].Equals(val));

            // if the row was found, remove it from the DataTable:
            if (rowToToss != null)
                dt.Rows.Remove(rowToToss);
        }

        internal static void CheckForUpgrade(string dbName, string libFolder, byte[] pwrd) {
            string originalPath = libFolder + dbName;

            if (!Directory.Exists(Preferences.PrefDir))
                Directory.CreateDirectory(Preferences.PrefDir);

            if (File.Exists(originalPath)) {
                //YOU ONLY BEGIN THIS PROCESS IF THE PASSED DB dbName an actual file  
                if (!File.Exists(Preferences.PrefDir + dbName)) {
                    File.Copy(originalPath, Preferences.PrefDir + dbName);
                    Helpers.ResetFilePermissions(Preferences.PrefDir + dbName);
                    return;
                }

                int userPrefVer = GetVersion(Preferences.PrefDir + dbName, pwrd);
                int newLibVer = GetVersion(originalPath, pwrd);

                if (newLibVer > userPrefVer) {
                    CheckDBSchema(dbName, libFolder, pwrd);
                }
            } else if (!File.Exists(Preferences.PrefDir + dbName)) {
                CreateDatabase(Preferences.PrefDir + dbName, pwrd);
            }
        }

        internal static int GetVersion(string dbPath, byte[] pwrd) {
            if (!File.Exists(dbPath))
                return 0;

            System.Data.SQLite.SQLiteConnection SQLiteConnFromUser = new System.Data.SQLite.SQLiteConnection("Data Source=" + dbPath);
            SQLiteConnFromUser.SetPassword(pwrd);
            SQLiteConnFromUser.Open();

            //Must have a version table
            if (!GetTableNames(SQLiteConnFromUser).Contains("Version")) {
                SQLiteConnFromUser.Close();
                return 0;
            }

            var sqlcmd = SQLiteConnFromUser.CreateCommand();
            sqlcmd.CommandText = "SELECT * FROM Version LIMIT 1";
            string version = sqlcmd.ExecuteScalar().ToString();
            SQLiteConnFromUser.Close();

            return int.Parse(version);
        }
    }
}
