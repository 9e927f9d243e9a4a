/*
 * Gives access to a local SQLite file that holds datasets, reports, their two folder trees and a
 * few name/value properties, mostly through short-lived Entity Framework contexts. The static
 * constructor sets the password, runs the upgrade check and loads (or first creates) the hidden DS
 * and RPT roots and their recycle folders, which later calls rely on. Most operations build a
 * context with GetNewDBEntity, attach entity objects the UI already holds, change them and call
 * SaveChanges, so the same objects pass through many contexts; most tree-changing calls serialize
 * on init_lock. Moving to a recycle folder records an OldDirectory path that the Restore methods
 * rebuild, while the Empty and Delete methods remove rows and cascade through view states,
 * collections and realtime points, writing audit trail entries.
 */
namespace LORRIRIA
{
    using System;
    using System.Collections.Generic;
    using System.Data.EntityClient;
    using System.Data.SQLite;
    using System.IO;
    using System.Linq;
    using System.Text;
    using MTCommon.Extensions;
    using LORRIRIA.Database;
    using LORRIRIA.Helper_Classes;

    /// <summary>
    /// Access to the local repository database of datasets and reports.
    /// </summary>
    internal static partial class MTDB
    {
        #region Members

        /// <summary>
        /// Raw ADO.NET connection, separate from the Entity Framework contexts; in this class it is
        /// opened only inside Clean and closed by Clean and Dispose.
        /// </summary>
        private static System.Data.SQLite.SQLiteConnection SQL_Conn;

        private static object conn_lock = new object();

        /// <summary>
        /// Turned into a string with the GetString extension and used as the password for the raw
        /// connection, for every connection string built in GetNewDBEntity, and for the upgrade
        /// check in the static constructor.
        /// </summary>
        private static readonly byte[] SQLitePasswordBytes = new byte[] { 80, 76, 65, 67, 69, 72, 79, 76, 68, 69, 82 };

        /// <summary>
        /// Repository data base filename and path.
        /// </summary>
        private static string MTDBName = Preferences.PrefDir + @"\mt_db.db3";

        /// <summary>
        /// Repository data base filename, path and init data source.
        /// </summary>
        private static string MTDBConnection = "data source=" + MTDBName;

        /// <summary>
        /// Is data base busy
        /// </summary>
        private static bool DBBusy = false;

        /// <summary>
        /// Serializes the attach, modify and save sequences that work on shared entity objects such
        /// as DSRoot, RPTRoot and the two recycle folders; C# lock is re-entrant on one thread, so
        /// nested calls such as the recursion in GetReportModelsFromDirectory do not block
        /// themselves.
        /// </summary>
        private static readonly object init_lock = new object();

        /// <summary>
        /// Written only through the private setters, which in this class only Reset uses (setting
        /// both to 0).
        /// </summary>
        private static int maxReportsInRecycle;
        private static int maxDatasetsInRecycle;

        #endregion // Members

        #region ctors

        /// <summary>
        /// Runs once, on first use of MTDB; if anything here throws, the runtime reports a
        /// TypeInitializationException and every later use of the class fails the same way.
        /// </summary>
        static MTDB()
        {
            SQL_Conn = new System.Data.SQLite.SQLiteConnection(MTDBConnection);
            // The password is set on the connection object before it is ever opened, so the first
            // Open in Clean already uses it.
            SQL_Conn.SetPassword(SQLitePasswordBytes.GetString());

            // upgrade database if old version
            DBHelper.CheckForUpgrade(@"\mt_db.db3", Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location) + "\\", SQLitePasswordBytes);

            // Runs after the upgrade check, so the directory queries in InitDirectoryStructure
            // read the file in its checked form; it also fills DSRoot, RPTRoot and the recycle
            // properties that nearly every other method uses.
            InitDBStuff();

        }

        internal static int MaxReportsInRecycle
        {
            get { return maxReportsInRecycle; }
            private set { maxReportsInRecycle = value; }
        }

        internal static int MaxDatasetsInRecycle
        {
            get { return maxDatasetsInRecycle; }
            private set { maxDatasetsInRecycle = value; }
        }

        /// <summary>
        /// A plain flag with no synchronization; PopulateFolder, the Restore methods,
        /// EmptyDeletedDatasets and RefreshObjects set it while they work, and RefreshDir returns
        /// at once while it is true.
        /// </summary>
        internal static bool DBBusyProperty
        {
            get { return DBBusy; }
            set { DBBusy = value; }
        }

        // an "event"
        internal static event System.ComponentModel.ProgressChangedEventHandler ProgressChanged;

        //Method to raise an event
        private static void OnProgressChanged(System.ComponentModel.ProgressChangedEventArgs eArgs)
        {
            // Copying the delegate to a local before the null check means a handler removed on
            // another thread between the check and the call cannot make the call hit null; the
            // sender is null because the class is static.
            System.ComponentModel.ProgressChangedEventHandler EventRaiser = ProgressChanged;
            if (EventRaiser != null)
            {
                EventRaiser(null, eArgs);
            }
        }

        #endregion // ctors

        #region Private Methods

        /// <summary>
        /// Every call builds a new connection string and a new context; the caller owns it and
        /// disposes it, which is why each method wraps it in using and why entities have to be
        /// re-attached in the next call.
        /// </summary>
        private static MTDBEntities GetNewDBEntity()
        {
            System.Data.SQLite.SQLiteConnectionStringBuilder providerConnection = new System.Data.SQLite.SQLiteConnectionStringBuilder(MTDBConnection);
            // The password goes into the provider string itself, because the Entity Framework
            // context opens its own SQLite connection rather than using SQL_Conn.
            providerConnection.Password = SQLitePasswordBytes.GetString();

            EntityConnectionStringBuilder entityConnection = new EntityConnectionStringBuilder();
            entityConnection.ProviderConnectionString = providerConnection.ToString();
            entityConnection.Provider = "System.Data.SQLite";
            entityConnection.Metadata = @"res://*/Database.MTDB.csdl|res://*/Database.MTDB.ssdl|res://*/Database.MTDB.msl";
            return new MTDBEntities(entityConnection.ToString());
        }

        private static void InitDBStuff()
        {
            InitDirectoryStructure();
        }

        /// <summary>
        /// Closes only the raw connection; contexts from GetNewDBEntity are already disposed at the
        /// end of each using block.
        /// </summary>
        internal static void Dispose()
        {
            if (SQL_Conn.State != System.Data.ConnectionState.Closed)
                SQL_Conn.Close();
        }

        /// <summary>
        /// Set once by InitDirectoryStructure and held after its context is disposed; later methods
        /// attach this same instance to new contexts, so reference comparisons with it stay
        /// meaningful.
        /// </summary>
        public static Database.DSHiddenRoot DSRoot { get; private set; }

        public static Database.DSRecycleDirectory RecycleDSDirectory { get; private set; }

        public static Database.RPTHiddenRoot RPTRoot { get; private set; }

        /// <summary>
        /// Unlike the other three root properties, this one has a public setter.
        /// </summary>
        public static Database.RPTRecycleDirectory RecycleRPTDirectory { get; set; }

        #region DS

        // Initialize the hidden root folder
        private static void InitDirectoryStructure()
        {
            // Order matters: each hidden root is found or created and saved first, then its whole
            // subtree is loaded recursively, then its recycle folder is read; First throws if no
            // recycle folder row exists, which the creation branch prevents on a new database.
            using (MTDBEntities tempDB = GetNewDBEntity())
            {
                //Query for the DS Hidden root
                DSRoot = tempDB.Directories.Include("Children").OfType<Database.DSHiddenRoot>().FirstOrDefault();

                // Root Does not exist, so create it
                if (DSRoot == null)
                {
                    // ParentID -1 marks the root as having no parent; both root and recycle folder
                    // are flagged read-only.
                    DSRoot = new Database.DSHiddenRoot { Name = "root", ParentID = -1, IsReadOnly = true };
                    // The recycle folder is added as a child of the new, untracked root, so adding
                    // the root to the context inserts both rows in the one SaveChanges below.
                    DSRoot.Children.Add(new Database.DSRecycleDirectory { Name = "Deleted Data", IsReadOnly = true });
                    tempDB.Directories.AddObject(DSRoot);
                    tempDB.SaveChanges();
                }

                // After the root exists load all of the children
                LoadChildren(DSRoot);

                // Recycle bin
                RecycleDSDirectory = tempDB.Directories.OfType<Database.DSRecycleDirectory>().First();

                //Query for the RPT Hidden root
                RPTRoot = tempDB.Directories.Include("Children").OfType<Database.RPTHiddenRoot>().FirstOrDefault();

                // Root Does not exist, so create it
                if (RPTRoot == null)
                {
                    // Same create-on-first-run step for the RPT tree, with its own recycle folder.
                    RPTRoot = new Database.RPTHiddenRoot { Name = "root", ParentID = -1, IsReadOnly = true };
                    RPTRoot.Children.Add(new Database.RPTRecycleDirectory {  Name = "Deleted Reports", IsReadOnly = true });
                    tempDB.Directories.AddObject(RPTRoot);
                    tempDB.SaveChanges();
                }

                // After the root exists load all of the children
                LoadChildren(RPTRoot);

                // Recycle bin
                RecycleRPTDirectory = tempDB.Directories.OfType<Database.RPTRecycleDirectory>().First();
            }
        }

        /// <summary>
        /// Loads one level of a folder for display: its direct child folders and, by runtime type,
        /// either its Datasets or its Reports; a folder that is neither a DSDirectory nor an
        /// RPTDirectory gets only its children.
        /// </summary>
        internal static void PopulateFolder(Database.Directory dir)
        {
            DBBusyProperty = true;
            lock (init_lock)
            {
                using (MTDBEntities tempDB = GetNewDBEntity())
                {
                    //Appending and loading happen in two different contexts.  If loaded in one and appended in the next 
                    //the dirInDBProperty sees that, in fact, the folder has not been previously loaded and will clear out
                    //the children from the temporary DBContext.  Then, when the SaveChanges() is called in the GUI
                    //context, it will then cause database inconsistency.
                    //To combat this issue I attach the folder to the context so it knows it has children. Therefore, when
                    //dirInDBProperty is called, it will not clear out the children.
                    //This should be fine because all references to children should be made from the UI context.
                    tempDB.Directories.Attach(dir); //****************CRUCIAL***********************

                    // Works only because the folder was attached just above; Load fills the
                    // collection from the store into the object the UI holds.
                    dir.Children.Load();

                    if (dir is Database.DSDirectory)
                    {
                        Database.DSDirectory TempDir = (dir as Database.DSDirectory);
                        TempDir.Datasets.Load();
                    }
                    else if (dir is Database.RPTDirectory)
                    {
                        Database.RPTDirectory TempDir = (dir as Database.RPTDirectory);
                        TempDir.Reports.Load();
                    }
                }
            }
            DBBusyProperty = false;
        }

        /// <summary>
        /// Resolves a backslash path under DSRoot, creating and saving any missing folders, and
        /// returns the deepest one; a null, empty or all-blank path returns DSRoot. Example:
        /// "Plant\Line1" finds or creates Plant under the root, then Line1 under Plant.
        /// </summary>
        internal static Database.DSDirectory GetDatasetFolder(string FolderName)
        {
            Database.DSDirectory dir = null;

            lock (init_lock)
            {
                dir = GetDatabaseFolder<Database.DSDirectory>(FolderName, DSRoot);
            }

            return dir;
        }

        /// <summary>
        /// Same as GetDatasetFolder for the RPT tree, starting from RPTRoot.
        /// </summary>
        internal static Database.RPTDirectory GetReportFolder(string FolderName)
        {
            Database.RPTDirectory rptDir = null;

            lock (init_lock)
            {
                rptDir = GetDatabaseFolder<Database.RPTDirectory>(FolderName, RPTRoot);
            }

            return rptDir;
        }

        /// <summary>
        /// Depth-first load of the full subtree, one query per folder; used at startup so the
        /// in-memory roots hold every folder, which CheckCreateDirectory later relies on.
        /// </summary>
        private static void LoadChildren(Database.Directory dir)
        {
            dir.Children.Load();
            foreach (Database.Directory child in dir.Children)
            {
                LoadChildren(child);
            }
        }

        /// <summary>
        /// Attaches the shared root to a fresh context so that folders created by CreateDirectory
        /// are tracked and saved under it; the first value of dir is always overwritten.
        /// </summary>
        private static T GetDatabaseFolder<T>(string dirtosearch, T parent) where T : Database.Directory, new()
        {
            T dir = parent;

            using (MTDBEntities tempDB = GetNewDBEntity())
            {
                tempDB.Attach(parent);
                // Subdir inside a folder was requested.
                dir = CreateDirectory(dirtosearch, parent, tempDB);
            }

            return dir;
        }

        /// <summary>
        /// The child type follows the parent's runtime type: a DSDirectory parent (which includes
        /// the DS hidden root) gets a DSDirectory, any other parent gets an RPTDirectory.
        /// </summary>
        public static void CreateFolder(Database.Directory parent, string FolderName)
        {
            lock (init_lock)
            {
                using (MTDBEntities tempDB = GetNewDBEntity())
                {
                    tempDB.Directories.Attach(parent);

                    if (parent is Database.DSDirectory) parent.Children.Add(new Database.DSDirectory { Name = FolderName });
                    else parent.Children.Add(new Database.RPTDirectory { Name = FolderName });
                    tempDB.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Adds an RPTCollectionDirectory child, a separate folder kind from the plain RPTDirectory
        /// created by CreateFolder.
        /// </summary>
        public static void CreateCollection(Database.RPTDirectory parent, string name)
        {
            lock (init_lock)
            {
                using (MTDBEntities tempDB = GetNewDBEntity())
                {
                    tempDB.Directories.Attach(parent);
                    parent.Children.Add(new Database.RPTCollectionDirectory { Name = name });
                    tempDB.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Deletes the folder and all its subfolders, but first moves every dataset in that subtree
        /// into RecycleDSDirectory with its OldDirectory path recorded; the wait cursor is restored
        /// in the finally block even if this throws.
        /// </summary>
        public static void MoveDSFolderToRecycle(Database.DSDirectory dir)
        {
            System.Windows.Input.Cursor oldCursor = System.Windows.Input.Mouse.OverrideCursor;
            try
            {
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                lock (init_lock)
                {
                    using (MTDBEntities tempDB = GetNewDBEntity())
                    {
                        tempDB.Directories.Attach(dir);
                        // The recycle folder is attached too, because MoveDatasetsInternal assigns
                        // it as the new Directory and compares against it by reference.
                        tempDB.Directories.Attach(RecycleDSDirectory);

                        // All deletes and moves are only marked here; the single SaveChanges below
                        // commits the whole subtree at once.
                        DeleteDatasetFolderInternal(dir, tempDB);

                        tempDB.SaveChanges();
                    }
                }
            }
            finally
            {
                System.Windows.Input.Mouse.OverrideCursor = oldCursor;
            }
        }

        /// <summary>
        /// Report counterpart of MoveDSFolderToRecycle: reports in the subtree go to
        /// RecycleRPTDirectory and the folders are deleted.
        /// </summary>
        public static void MoveReportFolderToRecycleBin(Database.RPTDirectory dir)
        {
            System.Windows.Input.Cursor oldCursor = System.Windows.Input.Mouse.OverrideCursor;
            try
            {
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                lock (init_lock)
                {
                    using (MTDBEntities tempDB = GetNewDBEntity())
                    {
                        tempDB.Directories.Attach(dir);
                        tempDB.Directories.Attach(RecycleRPTDirectory);

                        DeleteReportFolderInternal(dir, tempDB);

                        tempDB.SaveChanges();
                    }
                }
            }
            finally
            {
                System.Windows.Input.Mouse.OverrideCursor = oldCursor;
            }
        }

        /// <summary>
        /// Both folders are attached first so that the Parent change is tracked; folders whose
        /// GetBaseType differs (a DS folder into an RPT folder, say) throw before SaveChanges, so
        /// nothing is written.
        /// </summary>
        public static void MoveFolder(Database.Directory toMove, Database.Directory destination)
        {
            lock (init_lock)
            {
                using (MTDBEntities tempDB = GetNewDBEntity())
                {
                    tempDB.Directories.Attach(toMove);
                    tempDB.Directories.Attach(destination);
                    if (toMove.GetBaseType() != destination.GetBaseType())
                        throw new ArgumentException(Properties.ExceptionsRes.CannotMixDirectoryTypes);
                    toMove.Parent = destination;
                    tempDB.SaveChanges();
                }
            }
        }

        public static void MoveDataset(Database.Dataset toMove, Database.DSDirectory destination)
        {
            // Wraps the single dataset in a one-element array and reuses the batch path.
            MoveDatasets(new[] { toMove }, destination);
        }

        /// <summary>
        /// Attaches only the destination; each dataset is looked up again inside
        /// MoveDatasetsInternal, and all moves are committed by one SaveChanges.
        /// </summary>
        public static void MoveDatasets(IEnumerable<Database.Dataset> toMove, Database.DSDirectory destination)
        {
            using (MTDBEntities tempDB = GetNewDBEntity())
            {
                tempDB.Directories.Attach(destination);
                MoveDatasetsInternal(toMove, destination, tempDB);
                tempDB.SaveChanges();
            }
        }

        /// <summary>
        /// Works bottom-up: children and datasets are loaded if needed, each subfolder is handled
        /// recursively, then this folder's datasets are moved and the folder is marked deleted.
        /// Example: A holds d1 and subfolder B with d2; d2 gets OldDirectory "A\B\", B is deleted,
        /// then d1 gets "A\" and A is deleted.
        /// </summary>
        private static void DeleteDatasetFolderInternal(Database.DSDirectory dir, MTDBEntities tDB)
        {
            if (!dir.Children.IsLoaded)
                dir.Children.Load();
            if (!dir.Datasets.IsLoaded)
                dir.Datasets.Load();

            // ToArray snapshots the children, because deleting a child folder changes the
            // collection being looped over.
            foreach (Database.DSDirectory child in dir.Children.ToArray())
            {
                DeleteDatasetFolderInternal(child, tDB);
            }

            MoveDatasetsInternal(dir.Datasets.ToArray(), RecycleDSDirectory, tDB);

            tDB.Directories.DeleteObject(dir);
        }

        /// <summary>
        /// For each dataset, finds the context's row by DatasetID (skipping any with no row),
        /// records the old path, sets the new folder and writes an audit entry: a restore when
        /// leaving the recycle folder for any other folder, a trash entry when the destination is
        /// the recycle folder, and nothing for moves between ordinary folders.
        /// </summary>
        private static void MoveDatasetsInternal(IEnumerable<Database.Dataset> datasets, Database.DSDirectory destination, MTDBEntities temp_db)
        {
            Database.DSDirectory oldDir = null;

            foreach (Database.Dataset dsMove in datasets)
            {
                // Captured before the Directory is reassigned, since the audit choice below
                // depends on where the dataset came from.
                oldDir = dsMove.Directory;

                Database.Dataset dataset = temp_db.Datasets.FirstOrDefault(d => d.DatasetID == dsMove.DatasetID);

                if (dataset == null) continue;

                // Recorded on every move, not only into the recycle folder; RestoreDeletedDatasets
                // rebuilds this path under DSRoot. Example: a dataset in Plant\Line1 gets
                // "Plant\Line1\".
                dsMove.OldDirectory = GetWholeDirectoryString(dsMove.Directory);

                // change directory
                dataset.Directory = destination;

                // ReferenceEquals compares object instances, so this branch is taken only when the
                // dataset's Directory is the very object held in RecycleDSDirectory, not merely a
                // copy of the same row.
                if (oldDir != null && ReferenceEquals(oldDir, RecycleDSDirectory) && !ReferenceEquals(destination, RecycleDSDirectory))
                {
                    Security.Secure.WriteToAuditTrail(String.Format(Properties.AuditTrailRes.RestoredDatasetFormat, dsMove.GetFullString()));
                }
                else if (ReferenceEquals(destination, RecycleDSDirectory))
                {
                    Security.Secure.WriteToAuditTrail(String.Format(Properties.AuditTrailRes.MovedDatasetToTrashFormat, dsMove.GetFullString()));
                    // If the dataset being deleted is a running or paused realtime dataset, we need to stop alarming it before deleting or messing up directories
                    if (dsMove.IsRealtime)
                    {
                        // Matches the live alarm entry by database key through the
                        // IHaveDatabaseKey cast; removing it from RealtimeDatasets takes the
                        // trashed dataset out of realtime alarming.
                        RealtimeDataset dataset_to_remove = RealtimeAlarming.RealtimeDatasets.FirstOrDefault(a => ((VelleNix.IHaveDatabaseKey)a.Dataset).DatabaseKey == dsMove.DatasetID);
                        if (dataset_to_remove != null)
                        {
                            RealtimeAlarming.RealtimeDatasets.Remove(dataset_to_remove);
                        }
                    }
                }
            }
        }

        public static void MoveReport(Database.Report report, Database.RPTDirectory destination)
        {
            // Wraps the single report in a one-element array and reuses MoveReports.
            MoveReports(new Database.Report[] { report }, destination);
        }

        /// <summary>
        /// Unlike MoveDatasets, this runs under init_lock; the destination is attached and all
        /// moves are saved together.
        /// </summary>
        public static void MoveReports(IEnumerable<Database.Report> reports, Database.RPTDirectory destination)
        {
            lock (init_lock)
            {
                using (MTDBEntities tempDB = GetNewDBEntity())
                {
                    tempDB.Directories.Attach(destination);
                    MoveReportsInternal(reports, destination, tempDB);
                    tempDB.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Report counterpart of DeleteDatasetFolderInternal: subfolders first, then this folder's
        /// reports go to RecycleRPTDirectory, then the folder is marked deleted.
        /// </summary>
        private static void DeleteReportFolderInternal(Database.RPTDirectory dir, MTDBEntities tDB)
        {
            if (!dir.Children.IsLoaded)
                dir.Children.Load();
            if (!dir.Reports.IsLoaded)
                dir.Reports.Load();

            // Snapshot of the children because the recursive deletes change the collection.
            foreach (Database.RPTDirectory child in dir.Children.ToArray())
            {
                DeleteReportFolderInternal(child, tDB);
            }

            MoveReportsInternal(dir.Reports.ToArray(), RecycleRPTDirectory, tDB);

            tDB.Directories.DeleteObject(dir);
        }

        /// <summary>
        /// Same steps as MoveDatasetsInternal for reports; here the restore entry is written
        /// whenever the old folder is the recycle instance, without checking the destination, and
        /// the audit text uses the report Title.
        /// </summary>
        private static void MoveReportsInternal(IEnumerable<Database.Report> reports, Database.RPTDirectory destination, MTDBEntities temp_db)
        {
            Database.RPTDirectory oldDir = null;

            foreach (Database.Report toMove in reports)
            {
                oldDir = toMove.Directory;

                Database.Report report = temp_db.Reports.FirstOrDefault(d => d.ReportID == toMove.ReportID);

                if (report == null) continue;

                // Recorded from the folder the report is in before the move, for
                // RestoreDeletedReports to rebuild later.
                toMove.OldDirectory = GetWholeDirectoryString(toMove.Directory);

                // change directory
                report.Directory = destination;

                if (oldDir != null && ReferenceEquals(oldDir, RecycleRPTDirectory))
                {
                    Security.Secure.WriteToAuditTrail(String.Format(Properties.AuditTrailRes.RestoredReportFormat, toMove.Title));
                }
                else if (ReferenceEquals(destination, RecycleRPTDirectory))
                {
                    Security.Secure.WriteToAuditTrail(String.Format(Properties.AuditTrailRes.MovedReportToTrashFormat, toMove.Title));
                }
            }
        }

        /// <summary>
        /// The name is set after Attach on purpose: Attach marks the entity unchanged, so a change
        /// made before it would not be seen and SaveChanges would write nothing.
        /// </summary>
        public static void RenameFolder(Database.Directory dir, String FolderName)
        {
            lock (init_lock)
            {
                using (MTDBEntities tempDB = GetNewDBEntity())
                {
                    tempDB.Directories.Attach(dir);
                    dir.Name = FolderName;
                    tempDB.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Builds the path by recursing to the top and appending each name with a trailing
        /// backslash; the hidden roots contribute nothing. Example: Line1 under Plant under DSRoot
        /// gives "Plant\Line1\"; a folder whose Parent is null contributes only its own name.
        /// </summary>
        private static string GetWholeDirectoryString(Database.Directory toMove)
        {
            string path = string.Empty;
            if (toMove is Database.RPTHiddenRoot || toMove is Database.DSHiddenRoot) return path;
            if (toMove.Parent != null)
                path = GetWholeDirectoryString(toMove.Parent);

            path += toMove.Name + @"\";
            return path;
        }

        private static bool IsWriteProtected(Database.Directory dir)
        {
            if (dir.IsReadOnly) return true;
            foreach (var dirchild in dir.Children)
            {
                if (IsWriteProtected(dirchild)) return true;
            }

            return false;
        }

        // Directories are denoted by \, so \root\dir denotes \dir in \root
        // Tree structure must be preserved, default is nameless root directory
        private static T CreateDirectory<T>(string lineage, T root, MTDBEntities temp_db) where T : Database.Directory, new()
        {
            // dir starts as the root and steps one level down per path segment, so after the loop
            // it is the deepest folder; a null lineage becomes empty and returns the root.
            T dir = default(T);
            if (lineage == null)
                lineage = string.Empty;
            // Split keeps empty entries, so "Plant\Line1\" gives Plant, Line1 and an empty string;
            // the blank check below drops the empty parts, including those from leading or doubled
            // backslashes.
            string[] directories_needed = lineage.Split(new char[] { '\\' });
            dir = root;
            foreach (string s in directories_needed)
            {
                if (!String.IsNullOrWhiteSpace(s))
                    // checks if directory exists, if not it creates the directory
                    dir = CheckCreateDirectory<T>(dir, s);
            }
            // Saves inside the helper, so newly created folders are committed even when the caller
            // saves again later; in RestoreDeletedDatasets this happens once per restored item.
            temp_db.SaveChanges();
            return dir;
        }

        /// <summary>
        /// Looks for a child of type T with exactly the given name (case-sensitive) in the
        /// in-memory Children collection and creates it under dir if there is none. The lookup does
        /// not query the store, so it depends on the children already being loaded, which the
        /// startup LoadChildren provides for the root trees.
        /// </summary>
        private static T CheckCreateDirectory<T>(T dir, string directoryName) where T : Database.Directory, new()
        {
            T need_this_dir = dir.Children.OfType<T>().FirstOrDefault(d => d.Name == directoryName);

            T retDir = need_this_dir;
            if (need_this_dir == null)
            {
                // A new folder gets its name and Parent here; linking it to a parent that is
                // attached makes it part of what the context will insert.
                retDir = new T();
                retDir.Name = directoryName;
                retDir.Parent = dir;
            }
            need_this_dir = retDir;
            dir.Children.Add(need_this_dir);
            return need_this_dir;
        }

        /// <summary>
        /// Each dataset is attached, its OldDirectory path is rebuilt under DSRoot (creating
        /// folders as needed) and it is placed there; an empty or null OldDirectory sends it to
        /// DSRoot itself. The busy flag and cursor are reset in finally, even on failure.
        /// </summary>
        public static void RestoreDeletedDatasets(IEnumerable<Database.Dataset> datasets)
        {
            System.Windows.Input.Cursor oldCursor = System.Windows.Input.Mouse.OverrideCursor;
            try
            {
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                MTDB.DBBusyProperty = true;
                lock (init_lock)
                {
                    using (MTDBEntities temp_db = GetNewDBEntity())
                    {
                        // DSRoot must be attached before any dataset, since CreateDirectory walks
                        // down from it and hangs new folders below it in this same context.
                        temp_db.Directories.Attach(DSRoot);

                        foreach (Database.Dataset set in datasets)
                        {
                            temp_db.Datasets.Attach(set);

                            Database.DSDirectory dir = CreateDirectory<Database.DSDirectory>(set.OldDirectory, DSRoot, temp_db);
                            set.Directory = dir;
                            // One audit entry per dataset, built from GetFullString before the
                            // final SaveChanges.
                            Security.Secure.WriteToAuditTrail(String.Format(Properties.AuditTrailRes.RestoredDatasetFormat, set.GetFullString()));
                        }
                        temp_db.SaveChanges();
                    }
                }
            }
            finally
            {
                MTDB.DBBusyProperty = false;
                System.Windows.Input.Mouse.OverrideCursor = oldCursor;
            }
        }

        public static void RestoreDeletedDatasets()
        {
            // Restores whatever the static recycle object's Datasets collection currently holds;
            // ToArray takes a snapshot because restoring changes that collection.
            RestoreDeletedDatasets(RecycleDSDirectory.Datasets.ToArray());
        }

        public static void RestoreDeletedReports(IEnumerable<Database.Report> reports)
        {
            System.Windows.Input.Cursor oldCursor = System.Windows.Input.Mouse.OverrideCursor;
            try
            {
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                MTDB.DBBusyProperty = true;
                lock (init_lock)
                {
                    using (MTDBEntities temp_db = GetNewDBEntity())
                    {
                        temp_db.Directories.Attach(RPTRoot);

                        foreach (Database.Report report in reports)
                        {
                            temp_db.Reports.Attach(report);

                            // Same path rebuild as for datasets, starting from RPTRoot.
                            Database.RPTDirectory dir = CreateDirectory<Database.RPTDirectory>(report.OldDirectory, RPTRoot, temp_db);
                            report.Directory = dir;
                            Security.Secure.WriteToAuditTrail(String.Format(Properties.AuditTrailRes.RestoredReportFormat, report.Title));
                        }
                        temp_db.SaveChanges();
                    }
                }
            }
            finally
            {
                MTDB.DBBusyProperty = false;
                System.Windows.Input.Mouse.OverrideCursor = oldCursor;
            }
        }

        public static void RestoreDeletedReports()
        {
            // Snapshot of the recycle folder's Reports, for the same reason as
            // RestoreDeletedDatasets.
            RestoreDeletedReports(RecycleRPTDirectory.Reports.ToArray());
        }


        /// <summary>
        /// Permanently delete everything in the DS recycle bin.
        /// </summary>
        public static void EmptyDeletedDatasets()
        {
            // Sets the field directly rather than through DBBusyProperty; it is cleared again in
            // finally.
            DBBusy = true;

            System.Windows.Input.Cursor oldCursor = System.Windows.Input.Mouse.OverrideCursor;
            try
            {
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                lock (init_lock)
                {
                    using (MTDBEntities tempDB = GetNewDBEntity())
                    {
                        tempDB.Directories.Attach(RecycleDSDirectory);

                        // Datasets are removed through DBDeleteDataset, which also deletes their
                        // channels, view states and realtime points; subfolders of the recycle
                        // folder are not touched here.
                        PermDeleteDatasets(RecycleDSDirectory.Datasets.ToArray(), tempDB);

                        tempDB.SaveChanges();
                    }
                }
            }
            catch (System.Data.OptimisticConcurrencyException)
            {
                // An OptimisticConcurrencyException is absorbed; the only reaction is a break when
                // a debugger is attached, so callers see no error.
                if (System.Diagnostics.Debugger.IsAttached)
                    System.Diagnostics.Debugger.Break();
            }
            finally
            {
                System.Windows.Input.Mouse.OverrideCursor = oldCursor;
                DBBusy = false;
            }
        }

        /// <summary>
        /// Permanent removal of a folder subtree and its datasets, unlike MoveDSFolderToRecycle,
        /// which keeps the datasets in the recycle folder.
        /// </summary>
        public static void DeleteDatasetFolder(Database.DSDirectory dir)
        {
            System.Windows.Input.Cursor oldCursor = System.Windows.Input.Mouse.OverrideCursor;
            try
            {
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                lock (init_lock)
                {
                    using (MTDBEntities tempDB = GetNewDBEntity())
                    {
                        tempDB.Directories.Attach(dir);
                        PermDeleteDSFolder(dir, tempDB);
                        tempDB.SaveChanges();
                    }
                }
            }
            finally
            {
                System.Windows.Input.Mouse.OverrideCursor = oldCursor;
            }
        }

        /// <summary>
        /// Bottom-up like DeleteDatasetFolderInternal, but datasets are deleted outright through
        /// PermDeleteDatasets instead of being moved.
        /// </summary>
        private static void PermDeleteDSFolder(Database.DSDirectory dir, MTDBEntities tDB)
        {
            if (!dir.Children.IsLoaded)
                dir.Children.Load();
            if (!dir.Datasets.IsLoaded)
                dir.Datasets.Load();

            // Snapshot of the children because the recursive deletes alter the collection.
            foreach (Database.DSDirectory child in dir.Children.ToArray())
            {
                PermDeleteDSFolder(child, tDB);
            }

            PermDeleteDatasets(dir.Datasets, tDB);

            tDB.DeleteObject(dir);
        }

        private static void PermDeleteDatasets(IEnumerable<Database.Dataset> datasets, Database.MTDBEntities tDB)
        {
            // ToArray is taken before deleting, since each delete removes the dataset from the
            // collection passed in.
            foreach (Database.Dataset myAlarmRemove in datasets.ToArray())
            {
                DBDeleteDataset(myAlarmRemove, tDB);
            }
        }

        /// <summary>
        /// Permanent removal of a report folder subtree, including all its reports and their
        /// orphaned collections.
        /// </summary>
        public static void DeleteReportFolder(Database.RPTDirectory dir)
        {
            System.Windows.Input.Cursor oldCursor = System.Windows.Input.Mouse.OverrideCursor;
            try
            {
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                lock (init_lock)
                {
                    using (MTDBEntities tempDB = GetNewDBEntity())
                    {
                        tempDB.Directories.Attach(dir);
                        PermanentDeleteRptFolder(dir, tempDB);
                        tempDB.SaveChanges();
                    }
                }
            }
            finally
            {
                System.Windows.Input.Mouse.OverrideCursor = oldCursor;
            }
        }

        /// <summary>
        /// Permanently delete everything in the report recycle bin.
        /// </summary>
        public static void EmptyDeletedReports()
        {
            System.Windows.Input.Cursor oldCursor = System.Windows.Input.Mouse.OverrideCursor;
            try
            {
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                lock (init_lock)
                {
                    using (MTDBEntities tempDB = GetNewDBEntity())
                    {
                        tempDB.Directories.Attach(RecycleRPTDirectory);

                        // Reports directly in the recycle folder are found by a store query in
                        // PermanentDeleteReports; then each child folder of the recycle folder is
                        // deleted recursively. The recycle folder itself stays.
                        var reports = RecycleRPTDirectory.Reports.ToArray();

                        PermanentDeleteReports(RecycleRPTDirectory, tempDB);
                        foreach (Database.RPTDirectory child in RecycleRPTDirectory.Children.ToArray())
                        {
                            PermanentDeleteRptFolder(child, tempDB);
                        }

                        tempDB.SaveChanges();
                    }
                }
            }
            finally
            {
                System.Windows.Input.Mouse.OverrideCursor = oldCursor;
            }
        }

        /// <summary>
        /// Bottom-up: subfolders first, then this folder's reports, then the folder row.
        /// </summary>
        private static void PermanentDeleteRptFolder(Database.RPTDirectory dir, MTDBEntities tDB)
        {
            if (!dir.Children.IsLoaded)
                dir.Children.Load();
            if (!dir.Reports.IsLoaded)
                dir.Reports.Load();

            foreach (Database.RPTDirectory child in dir.Children.ToArray())
            {
                PermanentDeleteRptFolder(child, tDB);
            }

            PermanentDeleteReports(dir, tDB);

            tDB.DeleteObject(dir);
        }

        private static void PermanentDeleteReports(Database.RPTDirectory dir, MTDBEntities tDB)
        {
            // Queries the store by DirectoryID instead of using the loaded Reports collection, and
            // materializes the array before any delete so the loop does not run over a changing
            // result.
            var reports = tDB.Reports.Where(d => d.Directory.DirectoryID == dir.DirectoryID).ToArray();

            for (int j = 0; j < reports.Length; j++)
            {
                Database.Report toDelete = reports[j];
                DBDeleteReport(toDelete, tDB);
            }
        }

        #endregion

        /// <summary>
        /// Resets the recycle bin limits
        /// </summary>
        internal static void Reset()
        {
            // Both recycle limits go back to zero in one chained assignment.
            MaxDatasetsInRecycle = MaxReportsInRecycle = 0;
        }

        /// <summary>
        /// Updates the temp_dataset table
        /// </summary>
        internal static void Clean()
        {
            // Open throws if the connection is already open, so Clean expects SQL_Conn closed on
            // entry; the command then sets temp_iFieldsUpdated to 0 on every row of temp_dataset,
            // and the affected row count is not used.
            SQL_Conn.Open();
            SQLiteCommand temp_update_cmmd = (SQLiteCommand)SQL_Conn.CreateCommand();
            temp_update_cmmd.CommandText = "UPDATE temp_dataset SET temp_iFieldsUpdated = 0";
            var result = temp_update_cmmd.ExecuteNonQuery();
            SQL_Conn.Close();
        }

        /// <summary>
        /// Finds realtime dataset rows with the device's serial, loads each through GetDatasetByID
        /// (which skips recycled ones and folds in pending points) and returns the first whose
        /// Device equals the given device; for a MiWiDevice the StartDate must match too. Returns
        /// null if none qualify.
        /// </summary>
        internal static VelleNix.Dataset GetRealtimeDataset(VelleNix.Device device)
        {
            VelleNix.Dataset ds = null;
            IEnumerable<Database.Dataset> found;
            using (MTDBEntities tempDB = GetNewDBEntity())
            {
                // ToArray runs the query while the context is still open; the loop below works on
                // the materialized rows after disposal.
                found = tempDB.Datasets.Where(a => a.IsRealtime && a.Serial.Equals(device.SerialNumber)).ToArray();
            }

            foreach (var kvp in found)
            {
                ds = GetDatasetByID(kvp.DatasetID);
                if (ds != null && ds.Device.Equals(device))
                {
                    if ((device is VelleNix.MiWiDevice) && ds.Device.StartDate != device.StartDate)
                        continue;
                    ((VelleNix.IHaveDatabaseKey)ds).DatabaseKey = kvp.DatasetID;
                    return ds;
                }
            }

            return null;
        }

        /// <summary>
        /// Importing realtime readings in a somewhat more efficient way then one at a time
        /// </summary>
        /// <param name="rvCollection"></param>
        /// <param name="dataset"></param>
        internal static void ImportRealTimeReadings(IList<VelleNix.Device.ReadingValue> rvCollection, VelleNix.Dataset dataset)
        {
            using (MTDBEntities tempDB = GetNewDBEntity())
            {
                // Pending points for a realtime dataset are stored in RealTimePoints keyed by this
                // database key until they are folded into the dataset blob.
                long dbKey = ((VelleNix.IHaveDatabaseKey)dataset).DatabaseKey;

                Database.RealTimePoint[] timePoints = tempDB.RealTimePoints.Where(a => a.DatasetID == dbKey).ToArray();

                // At 100 or more pending points, the in-memory dataset passed in is written to its
                // row through DBImportDataset (its update branch when the key is above 0), all
                // pending points are deleted and the method returns without storing rvCollection.
                // Example: 99 pending points and a batch of 5 gives 104 stored points; on the next
                // call the threshold is met and they are folded in.
                if (timePoints.Length >= 100)
                {
                    DateTime startTime = DateTime.Now;

                    DBImportDataset(dataset, tempDB);

                    foreach (var realtimePoint in timePoints)
                    {
                        tempDB.DeleteObject(realtimePoint);
                    }

                    tempDB.SaveChanges();

                    double result = DateTime.Now.Subtract(startTime).TotalMilliseconds;
                    VelleNix.DebugOut.WriteLine("Importing Dataset in ImportRealTimeData", String.Format("Importing Dataset (LONG METHOD) took {0} ms!!", result));
                    return;
                }

                foreach (var rv in rvCollection)
                {
                    byte[] data = SerializerHelper.SerializeToDB(rv);

                    Database.RealTimePoint point = new Database.RealTimePoint
                    {
                        Data = data,
                        PointID = rv.TimeStamp.ToUTCBinary(),
                        DatasetID = dbKey
                    };

                    tempDB.RealTimePoints.AddObject(point);
                }
                tempDB.SaveChanges();

                // update metadata for dataset for faster searching
                Database.Dataset ds = tempDB.Datasets.FirstOrDefault(a => a.DatasetID == dbKey);

                if (ds != null)
                {
                    // Readings is increased by the batch size so searches can use the row without
                    // reading the blob; StartTime and DownloadTime are copied from the in-memory
                    // dataset.
                    ds.Readings += rvCollection.Count;
                    ds.StartTime = dataset.StartTime.ToUTCBinary();
                    ds.DownloadTime = dataset.DownloadTime.ToUTCBinary();
                    tempDB.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Importing only one realtime reading
        /// </summary>
        /// <param name="rv"></param>
        /// <param name="dataset"></param>
        internal static void ImportRealTimeReading(VelleNix.Device.ReadingValue rv, VelleNix.Dataset dataset)
        {
            // Single-reading version of ImportRealTimeReadings with the same 100-point threshold;
            // below it, one point is added, Readings goes up by 1 and only DownloadTime is
            // updated.
            using (MTDBEntities tempDB = GetNewDBEntity())
            {
                long dbKey = ((VelleNix.IHaveDatabaseKey)dataset).DatabaseKey;

                Database.RealTimePoint[] timePoints = tempDB.RealTimePoints.Where(a => a.DatasetID == dbKey).ToArray();

                if (timePoints.Length >= 100)
                {
                    DateTime startTime = DateTime.Now;

                    DBImportDataset(dataset, tempDB);

                    foreach (var rtPoint in timePoints)
                    {
                        tempDB.DeleteObject(rtPoint);
                    }
                    tempDB.SaveChanges();

                    double result = DateTime.Now.Subtract(startTime).TotalMilliseconds;
                    VelleNix.DebugOut.WriteLine("Importing Dataset in ImportRealTimeData", String.Format("Importing Dataset (LONG METHOD) took {0} ms!!", result));
                    return;
                }

                byte[] data = SerializerHelper.SerializeToDB(rv);

                Database.RealTimePoint point = new Database.RealTimePoint
                {
                    Data = data,
                    PointID = rv.TimeStamp.ToUTCBinary(),
                    DatasetID = dbKey
                };

                tempDB.RealTimePoints.AddObject(point);
                tempDB.SaveChanges();

                // update metadata for dataset for faster searching
                Database.Dataset ds = tempDB.Datasets.FirstOrDefault(a => a.DatasetID == dbKey);

                if (ds != null)
                {
                    ds.Readings += 1;
                    ds.DownloadTime = dataset.DownloadTime.ToUTCBinary();
                    tempDB.SaveChanges();
                }
            }
        }

        #region Report methods

        /// <summary>
        /// Adds new report to the database and returns its database key
        /// </summary>
        /// <param name="report">MTReport instance to add to database</param>
        /// <returns></returns>
        internal static long ImportReport(Reports.MTReport report)
        {
            // Imports into RPTRoot.
            return ImportReport(report, RPTRoot);
        }

        internal static long ImportReport(Reports.MTReport report, Database.RPTDirectory directory)
        {
            // A null directory means the report goes to RPTRoot; the report is serialized before
            // taking the lock, so only database work runs under it.
            if (directory == null)
                directory = RPTRoot;

            byte[] data = SerializerHelper.SerializeToDB(report);
            lock (init_lock)
            {
                using (MTDBEntities tempDB = GetNewDBEntity())
                {
                    tempDB.Directories.Attach(directory);

                    Database.Report reportDB;

                    // A positive DatabaseKey means the report was stored before and its row is
                    // updated in place; otherwise a new row is inserted and the key assigned
                    // below.
                    if (report.DatabaseKey > 0)
                    {
                        // getting report from the database
                        reportDB = tempDB.Reports.FirstOrDefault(r => r.ReportID == report.DatabaseKey);

                        // adding collection history  
                        if (report.Children != null)
                        {
                            long dbKey = ((VelleNix.IHaveDatabaseKey)report.Children).DatabaseKey;
                            // First throws if no collection has this key, so the report's Children
                            // must have been stored first (ImportDataViewChildrenCollection
                            // assigns that key).
                            reportDB.Collection = tempDB.Collections.First(b => b.CollectionID == dbKey);
                        }

                        // editing report in database
                        if (reportDB.Comment != report.Comment)
                        {
                            reportDB.Comment = report.Comment;

                            // Comment and title changes are each audited; the other fields are
                            // copied without an audit entry.
                            Security.Secure.WriteToAuditTrail(String.Format(Properties.AuditTrailRes.ChangedReportCommentFormat, report.Title));
                        }
                        if (reportDB.Title != report.Title)
                        {
                            // The audit text is built before the assignment on the next line, so
                            // it still holds the old title; swapping the two lines would log the
                            // new title twice.
                            Security.Secure.WriteToAuditTrail(String.Format(Properties.AuditTrailRes.ChangedReportTitleFormat, reportDB.Title, report.Title));
                            reportDB.Title = report.Title;
                        }
                        if (reportDB.Modified != report.ModifiedDate.ToUTCBinary())
                        {
                            reportDB.Modified = report.ModifiedDate.ToUTCBinary();
                        }
                        if (reportDB.ModifiedUser != report.LastModifiedUser)
                        {
                            reportDB.ModifiedUser = report.LastModifiedUser;
                        }
                        if (reportDB.Signatures != Security.Signature.Serialize(report.SignedUser))
                        {
                            reportDB.Signatures = Security.Signature.Serialize(report.SignedUser);
                        }

                        // A new Report_Data entity carrying the freshly serialized blob is
                        // assigned on every update, whether or not the content changed.
                        reportDB.Data = new Database.Report_Data { Data = data };
                        tempDB.SaveChanges();
                    }
                    else
                    {
                        reportDB = new Database.Report
                        {
                            Comment = report.Comment,
                            Created = report.CreatedDate.ToUTCBinary(),
                            Modified = report.ModifiedDate.ToUTCBinary(),
                            CreateUser = report.CreationUser,
                            ModifiedUser = report.LastModifiedUser,
                            Title = report.Title,
                            Type = (int)report.Type,
                            Directory = directory,
                            Data = new Database.Report_Data() { Data = data },
                            Signatures = Security.Signature.Serialize(report.SignedUser)
                        };

                        // adding collection history  
                        if (report.Children != null)
                        {
                            long dbKey = ((VelleNix.IHaveDatabaseKey)report.Children).DatabaseKey;
                            reportDB.Collection = tempDB.Collections.First(b => b.CollectionID == dbKey);
                            tempDB.Reports.AddObject(reportDB);
                        }
                        tempDB.SaveChanges();
                        // After SaveChanges the store-generated ReportID is available and is
                        // copied back to the report, which is what the method returns.
                        report.DatabaseKey = reportDB.ReportID;
                    }
                }
            }
            return report.DatabaseKey;
        }

        internal static Reports.MTReport GetReport(long reportID)
        {
            using (MTDBEntities tempDB = GetNewDBEntity())
            {
                // Data and Collection are loaded eagerly; the report object is rebuilt from the
                // Data blob, not from the row columns.
                Database.Report report = tempDB.Reports.Include("Data").Include("Collection").FirstOrDefault(r => r.ReportID == reportID);

                if (report == null)
                    return null;

                Reports.MTReport retrieved = (Reports.MTReport)SerializerHelper.DeserializeFromDB(report.Data.Data);
                // The object read from the blob is stamped with the requested ID so later saves
                // through ImportReport take the update branch.
                retrieved.DatabaseKey = reportID;
                return retrieved;
            }
        }

        /// <summary>
        /// Returns only the reports directly in this folder, with Collection and Directory loaded
        /// so they can be read after the context is disposed.
        /// </summary>
        internal static IEnumerable<Database.Report> GetReportsFromDirectory(Database.RPTDirectory directory)
        {
            IEnumerable<Database.Report> results = null;

            lock (init_lock)
            {
                using (MTDBEntities tempDB = GetNewDBEntity())
                {
                    tempDB.Directories.Attach(directory);

                    long id = directory.DirectoryID;
                    results = tempDB.Reports.Include("Collection").Include("Directory").Where(r => r.DirectoryID == id).ToArray();
                }
            }
            return results;
        }

        internal static void LoadDatasetViewStates(Database.Report report)
        {
            lock (init_lock)
            {
                using (MTDBEntities tempDB = GetNewDBEntity())
                {
                    tempDB.Reports.Attach(report);
                    // Requires report.Collection to be set; OverwriteChanges during load and the
                    // StoreWins refresh after it both replace in-memory values of the view states
                    // with what is stored.
                    report.Collection.DatasetViewStates.Load(System.Data.Objects.MergeOption.OverwriteChanges);

                    tempDB.Refresh(System.Data.Objects.RefreshMode.StoreWins, report.Collection.DatasetViewStates);
                }
            }
        }

        /// <summary>
        /// Builds preview models for the folder's reports and, when recursively is true, for every
        /// subfolder found by ParentID, each handled in its own call and context; the nested lock
        /// taken by the recursive call is fine because the lock is re-entrant on the same thread.
        /// </summary>
        internal static IEnumerable<DirectoryClasses.ReportDBPreviewViewModel> GetReportModelsFromDirectory(Database.RPTDirectory directory, bool recursively = false)
        {
            List<DirectoryClasses.ReportDBPreviewViewModel> retList = new List<DirectoryClasses.ReportDBPreviewViewModel>();

            lock (init_lock)
            {
                using (MTDBEntities tempDB = GetNewDBEntity())
                {
                    long id = directory.DirectoryID;

                    tempDB.Directories.Attach(directory);

                    // Reports are loaded only when not already loaded, so an earlier load on the
                    // same object is reused.
                    if (!directory.Reports.IsLoaded)
                        directory.Reports.Load();

                    retList.AddRange(directory.Reports.Select(r => new DirectoryClasses.ReportDBPreviewViewModel(r, null)));

                    if (recursively)
                    {
                        // ToArray materializes the subfolder rows before the loop detaches them
                        // and recurses.
                        foreach (Database.RPTDirectory dir in tempDB.Directories.Where(d => d.ParentID == id).ToArray())
                        {
                            tempDB.Detach(dir); // the folder is read again by its own context
                            retList.AddRange(GetReportModelsFromDirectory(dir, recursively));
                        }
                    }
                }
            }
            return retList;
        }

        /// <summary>
        /// Deletes the specified report from the database
        /// </summary>
        /// <param name="report"></param>
        public static void DeleteReport(Database.Report report)
        {
            lock (init_lock)
            {
                using (MTDBEntities tempDB = GetNewDBEntity())
                {
                    tempDB.Reports.Attach(report);
                    DBDeleteReport(report, tempDB);
                    tempDB.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Deletes the specified report from the database
        /// </summary>
        /// <param name="report"></param>
        private static void DBDeleteReport(Database.Report report, MTDBEntities temp_db)
        {
            // Deletes the report and its data row; its collection goes too only when no other
            // report uses it, and within that collection only view states used by no other
            // collection are deleted. Example: collection C shared by R1 and R2: deleting R1 keeps
            // C; deleting R2 afterwards removes C and its unshared view states.
            Database.Collection collection = report.Collection;

            if (collection != null)
            {
                if (!collection.Reports.Any(r => r.ReportID != report.ReportID))
                {
                    // ToArray snapshots the view states before deleting any, since deletion
                    // changes the collection.
                    foreach (Database.DatasetViewState view in collection.DatasetViewStates.ToArray().Where(dt => !dt.Collections.Any(c => c.CollectionID != collection.CollectionID)))
                    {
                        temp_db.DatasetViewStates.DeleteObject(view);
                    }
                    temp_db.Collections.DeleteObject(collection);
                }
            }

            temp_db.Reports.DeleteObject(report);
            if (report.Data != null)
            {
                // The Data row is deleted explicitly as its own entity, not just with the report
                // row.
                temp_db.Report_Data.DeleteObject(report.Data);
            }

            Security.Secure.WriteToAuditTrail(String.Format(Properties.AuditTrailRes.DeletedReportFormat, report.Title));
        }

        internal static void ChangeReportTitle(long reportID, string NewTitle)
        {
            using (LORRIRIA.Database.MTDBEntities tempDB = GetNewDBEntity())
            {
                // Renames in two places: the Title column and the title inside the serialized
                // blob, so both the list views and GetReport see the new name; a missing report or
                // an unchanged title does nothing.
                Database.Report r = tempDB.Reports.Include("Data").Include("Collection").FirstOrDefault(re => re.ReportID == reportID);

                if (r == null)
                    return;

                if (r.Title != NewTitle)
                {
                    string oldTitle = r.Title;
                    r.Title = NewTitle;
                    Reports.MTReport report = (Reports.MTReport)SerializerHelper.DeserializeFromDB(r.Data.Data);
                    if (report != null)
                        report.Title = NewTitle;
                    r.Data.Data = SerializerHelper.SerializeToDB(report);

                    tempDB.SaveChanges();
                    report?.PurgeFromCache(); // the copy read for the rename

                    // Written only after SaveChanges succeeds, with both old and new titles.
                    Security.Secure.WriteToAuditTrail(String.Format(Properties.AuditTrailRes.ChangedReportTitleFormat, oldTitle, NewTitle));
                }
            }
        }

        internal static Reports.DataViewChildrenCollection GetDataViewChildrenCollection(long viewID)
        {
            Reports.DataViewChildrenCollection retCol = new Reports.DataViewChildrenCollection();

            using (MTDBEntities tempDB = GetNewDBEntity())
            {
                // First throws if no collection has this ID; its view states are loaded eagerly
                // for the filter below.
                Database.Collection collection = tempDB.Collections.Include("DatasetViewStates").First(a => a.CollectionID == viewID);


                // fetch from the blobdata first
                if (collection.Data != null)
                {
                    // Starts from the blob copy of the collection when there is one, otherwise
                    // from the empty collection created above.
                    retCol = (Reports.DataViewChildrenCollection)SerializerHelper.DeserializeFromDB(collection.Data);
                }

                // View states whose dataset sits in the DS recycle folder are left out; view
                // states with no dataset are kept. The rest are fetched by ID through
                // DataView.Fetch and added after whatever the blob held.
                List<Reports.DSViewStates.ViewStateBase> dsViewStates = collection.DatasetViewStates.Where(o =>
                {
                    if (o.Dataset != null)
                        return o.Dataset.DirectoryID != RecycleDSDirectory.DirectoryID;
                    return true;
                })
                        .Select(u => u.DatasetViewID).Select(o => DataView.Fetch(o))
                        .ToList(); // convert datasetviewstates to viewstates for usage

                retCol.AddMany(dsViewStates);

                retCol.DatabaseKey = viewID;
            }
            return retCol;
        }

        internal static long ImportDataViewChildrenCollection(Reports.DataViewChildrenCollection coll)
        {
            // Every view state in the collection is imported (inserted or updated) first, then the
            // collection row is either created with links to all of them or has its links brought
            // in line with them.
            using (MTDBEntities tempDB = GetNewDBEntity())
            {
                // serialize into blob data
                byte[] serialized = SerializerHelper.SerializeToDB(coll);

                // ToList forces ImportViewState to run for every item now, not lazily later.
                List<long> importedDSViewStates = coll.Select(u => ImportViewState(u, tempDB)).ToList();

                // if its a new record
                if (coll.DatabaseKey == 0)
                {
                    Database.Collection col = new Database.Collection();
                    col.Data = serialized;
                    foreach (long id in importedDSViewStates)
                    {
                        col.DatasetViewStates.Add(tempDB.DatasetViewStates.First(a => a.DatasetViewID == id));
                    }

                    tempDB.Collections.AddObject(col);
                    tempDB.SaveChanges();
                    coll.DatabaseKey = col.CollectionID;
                }
                else // updating preexisting record
                {
                    Database.Collection col = tempDB.Collections.Include("DatasetViewStates").First(a => a.CollectionID == coll.DatabaseKey);

                    // import or update everything in the collection
                    IEnumerable<long> IDs = col.DatasetViewStates.Select(dt => dt.DatasetViewID);

                    long[] toAddIds = importedDSViewStates.Except(IDs).ToArray();
                    long[] toRemoveIds = IDs.Except(importedDSViewStates).ToArray();

                    // removing any viewstates that were removed from the collection
                    for (int i = 0; i < toRemoveIds.Length; i++)
                    {
                        long key = toRemoveIds[i];

                        Database.DatasetViewState dt = col.DatasetViewStates.First(a => a.DatasetViewID == key);
                        col.DatasetViewStates.Remove(dt);
                        // A view state dropped from the collection is deleted from the database,
                        // not just unlinked.
                        tempDB.DeleteObject(dt);
                    }

                    // adding any new viewstates that were added to the collection
                    for (int i = 0; i < toAddIds.Length; i++)
                    {
                        long key = toAddIds[i];
                        col.DatasetViewStates.Add(tempDB.DatasetViewStates.First(a => a.DatasetViewID == key));
                    }

                    col.Data = serialized;
                    tempDB.SaveChanges();
                }
            }
            return coll.DatabaseKey;
        }

        internal static Reports.DSViewStates.ViewStateBase GetDatasetViewState(long viewID)
        {
            Reports.DSViewStates.ViewStateBase retBase = null;
            using (MTDBEntities tempDB = GetNewDBEntity())
            {
                // Returns null when no view state has this ID or when its dataset lies in the DS
                // recycle folder; view states without a dataset are returned.
                Database.DatasetViewState viewState = tempDB.DatasetViewStates.Include("Annotations").
                    Where(o => o.Dataset == null || o.Dataset.DirectoryID != RecycleDSDirectory.DirectoryID).
                    FirstOrDefault(o => o.DatasetViewID == viewID);

                if (viewState == null)
                    return null;

                // gets current info from database
                retBase = (Reports.DSViewStates.ViewStateBase)SerializerHelper.DeserializeFromDB(viewState.Data);

                foreach (Database.Annotation retrieved in viewState.Annotations)
                {
                    // Annotations already present in the blob's dictionary win; database
                    // annotations are added only for indexes the blob lacks.
                    if (!retBase.Annotations.ContainsKey((int)retrieved.DS_Index))
                        retBase.Annotations.Add((int)retrieved.DS_Index, new LORRIRIA.Reports.VSAnnotation((int)retrieved.DS_Index, retrieved.AnnotationText));
                }

                retBase.DatabaseKey = viewID;

            }
            return retBase;
        }

        /// <summary>
        /// Public wrapper that runs the import in its own context; -1 is only the starting value
        /// and is replaced by the returned key.
        /// </summary>
        internal static long ImportViewState(Reports.DSViewStates.ViewStateBase viewState)
        {
            long toReturn = -1;
            using (MTDBEntities tempDB = GetNewDBEntity())
            {
                toReturn = ImportViewState(viewState, tempDB);
            }
            return toReturn;
        }

        private static long ImportViewState(Reports.DSViewStates.ViewStateBase viewState, MTDBEntities temp_db)
        {
            byte[] data = SerializerHelper.SerializeToDB(viewState);
            // datasetID stays null when the view state is not a DatasetViewState; otherwise it is
            // the database key of its dataset.
            long? datasetID = (viewState as Reports.DatasetViewState) == null ? (long?)null : ((viewState as Reports.DatasetViewState).Dataset as VelleNix.IHaveDatabaseKey).DatabaseKey;

            // someone decided to modify the reportviewstate, so we update db version with new data
            if (viewState.DatabaseKey > 0)
            {
                Database.DatasetViewState view = temp_db.DatasetViewStates.Include("Annotations").First(dt => dt.DatasetViewID == viewState.DatabaseKey);
                
                view.Title = viewState.Title;
                view.Data = data;

                // The row is changed before the dataset check below, but the throw comes before
                // SaveChanges, so a failed check commits nothing from this call.
                UpdateAnnotations(view, viewState);

                if (view.DatasetID != datasetID)
                    throw new ArgumentException(Properties.ExceptionsRes.DatasetHasChangedForDatasetViewState);
                temp_db.SaveChanges();
                return viewState.DatabaseKey;
            }

            Database.DatasetViewState toImport = new Database.DatasetViewState()
            {
                Data = data, 
                Title = viewState.Title,
                DatasetID = datasetID
            };

            // A new view state gets one Annotation row per entry in its dictionary, all inserted
            // with it by the single SaveChanges.
            foreach (var annotation in viewState.Annotations.Values)
            {
                toImport.Annotations.Add(new LORRIRIA.Database.Annotation() { DatasetViewState = toImport, AnnotationText = annotation.AnnotationText, DS_Index = annotation.Index });
            }

            temp_db.DatasetViewStates.AddObject(toImport);
            temp_db.SaveChanges();

            // The store-generated ID is written back so the next import of this object takes the
            // update branch.
            viewState.DatabaseKey = toImport.DatasetViewID;
            return viewState.DatabaseKey;
        }

        #endregion

        // Writes the raw data of every dataset to a file in the given folder
        public static void MassExport(string path)
        {
            // Writes one file per dataset row, recycled ones included, named from User_DeviceID
            // and the current file time with a .brf extension, holding the raw Data blob.
            using (MTDBEntities tempDB = GetNewDBEntity())
            {
                foreach (Database.Dataset mySet in tempDB.Datasets)
                {
                    System.IO.File.WriteAllBytes(path + "\\" + mySet.User_DeviceID + "_" + DateTime.Now.ToFileTime().ToString() + ".brf", mySet.Data.Data);
                }
            }
        }

        #region Dataset methods

        public static bool CheckForDuplicateDataset(VelleNix.Device device)
        {
            // Uses the device's own name, serial, start, reading count and triggered flag, and
            // always compares against non-realtime rows.
            return CheckForDuplicateDataset(device.Name, device.SerialNumber, device.StartDate, device.Readings, device.Features.TriggerFeatures.TriggeredData, false);
        }

        /// <summary>
        /// Narrows by serial and device type in the store, then compares in memory: start ticks
        /// must match and, since &amp;&amp; binds tighter than ||, either the triggered flag is set
        /// or the stored row has at least as many readings with the same realtime flag. Example:
        /// same start, stored 500, device 480 gives true; device 520 gives false.
        /// </summary>
        public static bool CheckForDuplicateDataset(string deviceType, string serial, DateTime startTime, int readingsCount, bool wasIthadlyTriggered, bool isRealtime = false)
        {
            bool retValue = false;
            using (MTDBEntities tempDB = GetNewDBEntity())
            {
                // check if matching dataset exists in the database yet
                var found = tempDB.Datasets.Where(a =>
                    a.Serial.Equals(serial) && a.DeviceType.Equals(deviceType)
                    ).ToList();

                foreach (Database.Dataset potentialMatch in found)
                {
                    retValue = potentialMatch.StartTime.FromUTCBinary().Ticks == startTime.ToLocalTime().Ticks &&
                        (wasIthadlyTriggered || potentialMatch.Readings >= readingsCount && potentialMatch.IsRealtime == isRealtime);

                    if (retValue)
                        break;
                }
            }
            return retValue;
        }

        /// <summary>
        /// The key of the stored dataset, outside the recycle bin, of a logger's run with this start and number of readings; 0 when there is none.
        /// </summary>
        public static long FindDatasetID(string serial, DateTime startTime, int readingsCount)
        {
            // Converted with ToUTCBinary so the comparison with the stored StartTime is exact and
            // runs in the store; a start differing by one tick does not match.
            long start = startTime.ToUTCBinary();
            using (MTDBEntities tempDB = GetNewDBEntity())
            {
                return tempDB.Datasets.Where(a => a.Serial.Equals(serial) && a.StartTime == start && a.Readings == readingsCount
                    && a.DirectoryID != RecycleDSDirectory.DirectoryID).Select(a => a.DatasetID).FirstOrDefault();
            }
        }

        /// <summary>
        /// Returns the datasets of a serial starting at or after earliest, leaving out
        /// datasetIdToExclude unless it is -1 or lower. The result is lazy: each GetDatasetByID
        /// runs when enumerated, with its own context, and yields null for a dataset in the recycle
        /// folder.
        /// </summary>
        public static IEnumerable<VelleNix.Dataset> GetDatasets(string serial, DateTime earliest, long datasetIdToExclude)
        {
            IEnumerable<long> mtdatasets = null;
            long earliestTimestampBinary = earliest.ToUTCBinary();
            using (Database.MTDBEntities tempDB = GetNewDBEntity())
            {
                mtdatasets = tempDB.Datasets.Include("Data").Where(a => a.Serial.Equals(serial)
                    && a.StartTime >= earliestTimestampBinary
                    && (datasetIdToExclude > -1 ? (a.DatasetID != datasetIdToExclude) : true)
                    ).Select(a => a.DatasetID).ToArray();
            }

            return mtdatasets.Select(s => GetDatasetByID(s));
        }

        private static long DBImportDataset(VelleNix.Dataset dataSet, MTDBEntities temp_db, Database.DSDirectory directory = null)
        {
            // A positive key means the dataset is already stored, so only its readings are updated
            // on the existing row and the same key is returned.
            long dbKey = ((VelleNix.IHaveDatabaseKey)dataSet).DatabaseKey;
            if (dbKey > 0) // just update the previous version
            {
                Database.Dataset setDB = temp_db.Datasets.Include("Data").First(b => b.DatasetID == dbKey);
                setDB.UpdateReadings(dataSet);
                temp_db.SaveChanges();
                return dbKey;
            }

            if (directory == null)
                directory = DSRoot;
            Database.Dataset dbSet = dataSet.ToDatasetEntity();

            ((System.Data.Objects.DataClasses.IEntityWithChangeTracker)directory).SetChangeTracker(null);
            temp_db.Attach(directory);

            long dataset_id = -1;
            // Every stored dataset's blob is compared byte by byte with the new one; an identical
            // blob means the same data, so its ID is adopted and nothing is inserted. This reads
            // every dataset's data, so the cost grows with the database.
            foreach (Database.Dataset ds in temp_db.Datasets.Include("Data"))
            {
                if (ds.Data.Data.ByteArraySequenceEqual(dbSet.Data.Data))
                {
                    dataset_id = ds.DatasetID;
                    break;
                }
            }

            if (dataset_id > 0)
            {
                ((VelleNix.IHaveDatabaseKey)dataSet).DatabaseKey = dataset_id;
                return dataset_id;
            }

            // Defaults to DSRoot when no folder is given.
            dbSet.Directory = directory;

            temp_db.Datasets.AddObject(dbSet);
            temp_db.SaveChanges();

            ((VelleNix.IHaveDatabaseKey)dataSet).DatabaseKey = dbSet.DatasetID;
            // after insertion in the database, the ID is buried within the database modified data, so forced to get it out
            temp_db.Refresh(System.Data.Objects.RefreshMode.StoreWins, dbSet);
            return dbSet.DatasetID;
        }

        // inserts the realtime blob data into the realtimepoint table and returns the serialized device and timestamp_begins
        public static void UpdateRealtimeDatasetPoints(VelleNix.Dataset dataset)
        {
            // Folds the pending RealTimePoints of a realtime dataset into its stored blob; it does
            // nothing when the key is 0, when the row is missing or recycled, or when no points
            // are pending.
            long dbKey = ((VelleNix.IHaveDatabaseKey)dataset).DatabaseKey;
            if (dbKey == 0) // error checking...should always exist from creation time when the dataset was opened
                return;
            using (Database.MTDBEntities tempDB = GetNewDBEntity())
            {
                var ds = tempDB.Datasets.Include("Data").Include("RealTimePoints").Where(a => a.DirectoryID != RecycleDSDirectory.DirectoryID).FirstOrDefault(a => a.DatasetID == dbKey);

                if (ds == null)
                    return;

                Database.RealTimePoint[] realtimePointsToDelete = ds.RealTimePoints.ToArray();

                if (realtimePointsToDelete.Length == 0)
                    return;

                // remove realtime points from table
                foreach (var rt in realtimePointsToDelete)
                    tempDB.DeleteObject(rt);

                // update metadata
                ds.Readings = dataset.Readings.Count;
                // The blob, reading count and end time are rewritten from the in-memory dataset,
                // which is taken as holding every reading including the pending ones.
                ds.Data.Data = SerializerHelper.SerializeToDB(dataset);
                ds.EndTime = dataset.EndTime.ToUTCBinary();


                ((VelleNix.IHaveDatabaseKey)dataset).DatabaseKey = ds.DatasetID;

                // With the key set above 0, DBImportDataset takes its update branch on this same
                // context.
                DBImportDataset(dataset, tempDB); // less updating...

                tempDB.SaveChanges();
            }
        }

        public static VelleNix.Dataset GetDownloadedDataFromDevice(VelleNix.Device device)
        {
            Database.Dataset chosen;
            using (MTDBEntities tempDB = GetNewDBEntity())
            {
                // AsEnumerable moves the time filter into memory, because LINQ to Entities cannot
                // translate calls such as FromUTCBinary; rows start within 5 minutes of the
                // device's start date, and the latest download wins. Example: device start 10:00,
                // rows at 09:57 and 09:54: only 09:57 qualifies.
                chosen = tempDB.Datasets.Include("Directory").Include("Data")
                        .Where(a => a.Serial.Equals(device.SerialNumber)).AsEnumerable().Where(m =>
                            {
                                // at least five minutes different signifys a new download
                                return Math.Abs((m.StartTime.FromUTCBinary() - device.StartDate).TotalMinutes) < 5;
                            }).OrderByDescending(m => m.DownloadTime)
                            .FirstOrDefault();
            }


            VelleNix.Dataset ds = null;
            if (chosen != null)
            {
                // The blob holds a DatasetAlarmsStore; GetPopulatedDataset yields the dataset it
                // contains, and the row ID becomes its key.
                ds = ((Reports.Alarms.DatasetAlarmsStore)LORRIRIA.Helper_Classes.SerializerHelper.DeserializeFromDB(chosen.Data.Data)).GetPopulatedDataset();
                ((VelleNix.IHaveDatabaseKey)ds).DatabaseKey = chosen.DatasetID;
            }

            return ds;
        }

        /// <summary>
        /// Updates the database copy from the realtimepoints table with the current dataset (gets data from memory)
        /// Used to update realtime datasets on every realtime reading.  Not too heavy duty from memory.
        /// </summary>
        /// <param name="dataset"></param>
        public static void UpdateRealtimeDataset(VelleNix.Dataset dataset)
        {
            using (MTDBEntities tempDB = GetNewDBEntity())
            {
                // First throws if the dataset's key has no row; DownloadTime is set to the current
                // UTC time.
                Database.Dataset dbSet = tempDB.Datasets.First(a => a.DatasetID == ((VelleNix.IHaveDatabaseKey)dataset).DatabaseKey);
                dbSet.UpdateReadings(dataset);
                dbSet.DownloadTime = DateTime.UtcNow.ToUTCBinary();

                tempDB.SaveChanges();
            }
        }

        /// <summary>
        /// Adds new dataset to database with optional Directory to attach to.
        /// </summary>
        /// <param name="dataset"></param>
        /// <returns></returns>
        public static long ImportDataset(VelleNix.Dataset dataset, Database.DSDirectory directory = null)
        {
            // Runs DBImportDataset under the lock and returns its key, either a new ID, an
            // existing ID with an identical blob, or the caller's own key when updating.
            long return_long = -1;
            lock (init_lock)
            {
                using (MTDBEntities tempDB = GetNewDBEntity())
                {
                    return_long = DBImportDataset(dataset, tempDB, directory);
                    tempDB.SaveChanges();
                }
            }
            return return_long;
        }

        internal static void ImportCSV(CSV imp, string folderName)
        {
            lock (init_lock)
            {
                using (MTDBEntities tempDB = GetNewDBEntity())
                {
                    // DSRoot is attached so CreateDirectory can add folders under it in this
                    // context; with a blank folderName the data goes to DSRoot.
                    tempDB.Directories.Attach(DSRoot);

                    Database.DSDirectory curDir = DSRoot;
                    if (!String.IsNullOrWhiteSpace(folderName))
                        curDir = CreateDirectory<Database.DSDirectory>(folderName, DSRoot, tempDB);
                    List<VelleNix.Device.ReadingValue> readings = new List<VelleNix.Device.ReadingValue>();
                    foreach (VelleNix.Device.ReadingValue reading in imp.Readings)
                    {
                        readings.Add(reading);
                    }
                    // The CSV's device, reading rate, readings and realtime flag become a dataset,
                    // which is turned into an entity and placed in the chosen folder before
                    // saving.
                    VelleNix.Dataset toImport = new VelleNix.Dataset(imp.Device, imp.Device.ReadingRate, readings, imp.IsRealTime);
                    Database.Dataset dbSet = toImport.ToDatasetEntity();
                    dbSet.Directory = curDir;

                    tempDB.SaveChanges();
                }
            }
        }

        internal static VelleNix.Dataset GetDatasetByID(long datasetID)
        {
            using (MTDBEntities tempDB = GetNewDBEntity())
            {
                // Recycled datasets are excluded, so a dataset in the DS recycle folder reads as
                // null here, and so does a missing ID.
                Database.Dataset dbSet = tempDB.Datasets.Include("Data").Include("RealTimePoints").
                    Where(b => b.DirectoryID != RecycleDSDirectory.DirectoryID).FirstOrDefault(c => c.DatasetID == datasetID);

                // Maybe this dataset is getting deleted or something?
                if (dbSet == null)
                    return null;

                VelleNix.Dataset dataSet = ((Reports.Alarms.DatasetAlarmsStore)SerializerHelper.DeserializeFromDB(dbSet.Data.Data)).GetPopulatedDataset();

                Database.RealTimePoint[] realPoints = dbSet.RealTimePoints.ToArray();

                // When pending points exist they are added to the dataset, deleted, and the merged
                // blob, reading count and end time are written back, so the next read finds no
                // pending points.
                if (realPoints.Length > 0)
                {
                    foreach (var realPoint in realPoints)
                    {
                        VelleNix.Device.ReadingValue rv = (VelleNix.Device.ReadingValue)SerializerHelper.DeserializeFromDB(realPoint.Data);

                        dataSet.AddReading(rv);
                    }

                    // believe it or not, this is far faster than just leaving the file in blob data unmodified
                    foreach (var realPoint in realPoints)
                    {
                        tempDB.DeleteObject(realPoint);
                    }

                    dbSet.Readings = dataSet.Readings.Count;
                    dbSet.Data.Data = SerializerHelper.SerializeToDB(dataSet);
                    dbSet.EndTime = dataSet.EndTime.ToUTCBinary();

                    ((VelleNix.IHaveDatabaseKey)dataSet).DatabaseKey = dbSet.DatasetID;

                    DBImportDataset(dataSet, tempDB); // less updating...

                    tempDB.SaveChanges();
                }
                ((VelleNix.IHaveDatabaseKey)dataSet).DatabaseKey = datasetID;
                return dataSet;
            }
        }

        public static IEnumerable<Database.Report> GetReferencedReports(Database.Dataset toCheck)
        {
            IEnumerable<Database.Report> retList = null;

            lock (init_lock)
            {
                using (MTDBEntities tempDB = GetNewDBEntity())
                {
                    tempDB.Datasets.Attach(toCheck);
                    long id = toCheck.DatasetID;

                    // Matches reports whose collection holds a view state over this dataset; view
                    // states whose dataset is in the DS recycle folder do not count, so a recycled
                    // dataset has no referencing reports here.
                    retList = tempDB.Reports.Where(r => r.Collection.DatasetViewStates.Where(d => d.Dataset != null).Where(d => d.Dataset.DirectoryID != RecycleDSDirectory.DirectoryID).Select(ds => ds.Dataset.DatasetID).Contains(id)).ToArray();
                }
            }
            return retList;
        }

        // Just removes the dataset from the database
        private static void DBDeleteDataset(Database.Dataset dbSet, MTDBEntities temp_db)
        {

            // A dataset that is running realtime alarming is taken out of RealtimeDatasets first,
            // matched by its database key.
            RealtimeDataset realtime = RealtimeAlarming.RealtimeDatasets.FirstOrDefault(z => ((VelleNix.IHaveDatabaseKey)z.Dataset).DatabaseKey == dbSet.DatasetID);
            if (realtime != null)
                RealtimeAlarming.RealtimeDatasets.Remove(realtime);

            // delete child objects, then the dataset
            foreach (Database.Channel chan in dbSet.Channels.ToArray())
            {
                temp_db.Channels.DeleteObject(chan);
            }

            foreach (Database.DatasetViewState viewState in dbSet.DatasetViewStates.ToArray())
            {
                temp_db.DatasetViewStates.DeleteObject(viewState);
            }

            IEnumerable<Database.RealTimePoint> realPoints = temp_db.RealTimePoints.Where(r => r.DatasetID == dbSet.DatasetID);

            // Count runs the query once and the foreach runs it again; with no points nothing is
            // deleted.
            if (realPoints != null && realPoints.Count() > 0)
            {
                foreach (Database.RealTimePoint point in realPoints)
                {
                    temp_db.DeleteObject(point);
                }
            }

            temp_db.Datasets.DeleteObject(dbSet);
            if (dbSet.Data != null)
            {
                temp_db.Dataset_Data.DeleteObject(dbSet.Data);
            }
            Security.Secure.WriteToAuditTrail(String.Format(Properties.AuditTrailRes.DeletedDatasetFormat, dbSet.GetFullString()));
        }

        public static void DeleteDataset(Database.Dataset dbSet)
        {
            lock (init_lock)
            {
                using (MTDBEntities tempDB = GetNewDBEntity())
                {
                    // Attach makes the caller's entity the one DBDeleteDataset marks for deletion
                    // in this context.
                    tempDB.Attach(dbSet);
                    DBDeleteDataset(dbSet, tempDB);
                    tempDB.SaveChanges();
                }
            }
        }
        #endregion // Dataset Functions

        public static IEnumerable<Database.Dataset> DSSearchWhere(System.Linq.Expressions.Expression<Func<Database.Dataset, bool>> predicate)
        {
            IEnumerable<Database.Dataset> retVal = null;
            using (MTDBEntities tempDB = GetNewDBEntity())
            {
                // The predicate is translated to SQL, so it may only use what LINQ to Entities can
                // translate; Directory is loaded so results can show their folder after the
                // context is disposed.
                retVal = tempDB.Datasets.Include("Directory").Where(predicate).ToArray();
            }
            return retVal;
        }

        public static IEnumerable<Database.Report> RPTSearchWhere(System.Linq.Expressions.Expression<Func<Database.Report, bool>> predicate)
        {
            IEnumerable<Database.Report> retVal = null;
            using (MTDBEntities tempDB = GetNewDBEntity())
            {
                // Same as DSSearchWhere, for reports.
                retVal = tempDB.Reports.Include("Directory").Where(predicate).ToArray();
            }
            return retVal;
        }

        #region Old MTD methods not quite safe

        /// <summary>
        /// Serializes and then deserializes an object, returning the result.  Inflates objects from the server into the client context.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        private static object Detach(object s)
        {
            object result = null;
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bin = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

                bin.Serialize(stream, s);
                stream.Position = 0;

                result = bin.Deserialize(stream);
            }
            return result;
        }

        // avoid using inside of a lock on init_lock
        internal static void RefreshObjects(IEnumerable<System.Data.Objects.DataClasses.IEntityWithKey> toRefresh)
        {
            // Each entity is detached from its old tracker, attached here, and refreshed with
            // StoreWins, so stored values overwrite in-memory ones; any exception is swallowed and
            // DBBusyProperty is cleared afterwards either way.
            try
            {
                DBBusyProperty = true;
                lock (init_lock)
                {
                    using (MTDBEntities tempDB = GetNewDBEntity())
                    {
                        foreach (System.Data.Objects.DataClasses.IEntityWithKey item in toRefresh)
                        {
                            (item as System.Data.Objects.DataClasses.IEntityWithChangeTracker).SetChangeTracker(null);
                            tempDB.Attach(item);
                        }
                        tempDB.Refresh(System.Data.Objects.RefreshMode.StoreWins, toRefresh);
                    }
                }
            }
            catch { }

            DBBusyProperty = false;
        }

        // Used to refresh the directory objects sent from the UI to reconstruct the previous directory structure (Reload Database)
        // avoid using inside of a lock on init_lock
        internal static Database.Directory RefreshDir(Database.Directory toRefresh)
        {
            // While another operation has the busy flag set, the folder is returned as it is
            // without touching the database.
            if (DBBusy)
                return toRefresh;
            try
            {
                lock (init_lock)
                {
                    using (MTDBEntities tempDB = GetNewDBEntity())
                    {
                        tempDB.Directories.Attach(toRefresh);

                        // Reloads child folders and, by type, the Datasets or Reports, then
                        // refreshes those with StoreWins; any failure is swallowed and the same
                        // object is returned.
                        toRefresh.Children.Load();
                        if (toRefresh is Database.DSDirectory)
                        {
                            Database.DSDirectory dr = (toRefresh as Database.DSDirectory);
                            dr.Datasets.Load();

                            foreach (Database.Dataset data in dr.Datasets)
                            {
                                tempDB.Attach(data);
                            }

                            tempDB.Refresh(System.Data.Objects.RefreshMode.StoreWins, dr.Datasets);
                        }
                        else if (toRefresh is Database.RPTDirectory)
                        {
                            Database.RPTDirectory dr = (toRefresh as Database.RPTDirectory);
                            dr.Reports.Load();
                            foreach (Database.Report data in dr.Reports)
                            {
                                tempDB.Attach(data);
                            }

                            tempDB.Refresh(System.Data.Objects.RefreshMode.StoreWins, dr.Reports);
                        }
                    }
                }
            }
            catch { }

            return toRefresh;
        }

        #endregion

        internal static Reports.VSAnnotation GetAnnotation(Reports.DSViewStates.ViewStateBase view, int index)
        {
            Reports.VSAnnotation vsAnnotation = null;

            using (Database.MTDBEntities tempDB = GetNewDBEntity())
            {
                // Finds the annotation of the view state by its database key and the reading
                // index.
                Database.Annotation retrieved = tempDB.Annotations.FirstOrDefault(a => a.DSVS_ID == view.DatabaseKey && a.DS_Index == index);
                vsAnnotation = new Reports.VSAnnotation((int)retrieved.DS_Index, retrieved.AnnotationText);
            }

            return vsAnnotation;
        }

        internal static void ImportAnnotation(Reports.VSAnnotation annotation, Reports.DSViewStates.ViewStateBase viewState)
        {
            using (Database.MTDBEntities tempDB = GetNewDBEntity())
            {
                // Inserts a new Annotation row for the view state's key on every call.
                Database.Annotation dbAn = new Database.Annotation()
                {
                    AnnotationText = annotation.AnnotationText,
                    DS_Index = annotation.Index,
                    DSVS_ID = viewState.DatabaseKey
                };

                tempDB.Annotations.AddObject(dbAn);
                tempDB.SaveChanges();
            }
        }

        private static void UpdateAnnotations(Database.DatasetViewState toGetAnnotation, Reports.DSViewStates.ViewStateBase toPutAnnotation)
        {
            // Two passes: annotations in the view state are added or have their text updated, then
            // database annotations whose index is not a key of the view state's dictionary are
            // removed. Example: stored {1:"a",3:"c"}, view {1:"A",2:"b"}: 1 gets "A", 2 is added,
            // 3 is removed.
            foreach (var annotation in toPutAnnotation.Annotations.Values)
            {
                var exists = toGetAnnotation.Annotations.FirstOrDefault(a => a.DS_Index == annotation.Index);

                if (exists == null)
                {
                    toGetAnnotation.Annotations.Add(new Database.Annotation { DatasetViewState = toGetAnnotation, AnnotationText = annotation.AnnotationText, DS_Index = annotation.Index });
                }
                else
                {
                    if (exists.AnnotationText != annotation.AnnotationText)
                    {
                        exists.AnnotationText = annotation.AnnotationText;
                    }
                }
            }

            // Removals are gathered first, because removing from the Annotations collection while
            // looping over it would break the loop.
            var toRemove = new List<Database.Annotation>();
            foreach (var annotation in toGetAnnotation.Annotations)
            {
                if (!toPutAnnotation.Annotations.ContainsKey((int)annotation.DS_Index))
                {
                    toRemove.Add(annotation);
                }
            }
            foreach (var annotation in toRemove)
            {
                toGetAnnotation.Annotations.Remove(annotation);
            }
        }

        // Stores the hashed password of a secure user
        internal static void AddSecureAdminPass(string username, string hashedPassword)
        {
            // Loads every Properties row into memory and adds a row named "Secure_" plus the
            // username holding the hashed password when the check does not find a match.
            using (Database.MTDBEntities tempDB = GetNewDBEntity())
            {
                if (!tempDB.Properties.ToArray().Any(a => a.PropertyName.Equals(username, StringComparison.InvariantCultureIgnoreCase) && a.PropertyValue.Equals(hashedPassword)))
                {
                    Database.Property newLine = new Database.Property();
                    newLine.PropertyName = "Secure_" + username;
                    newLine.PropertyValue = hashedPassword;
                    tempDB.Properties.AddObject(newLine);
                    tempDB.SaveChanges();
                }
            }
        }

        internal static bool CheckIfAdminCredentialsExist()
        {
            bool retBool = false;

            using (Database.MTDBEntities tempDB = GetNewDBEntity())
            {
                // True when any property name contains "Secure_", in any position.
                retBool = tempDB.Properties.ToArray().Any(a => a.PropertyName.Contains("Secure_"));
            }

            return retBool;
        }

        internal static bool CheckIfSecureCredentialsExist(string username, string password)
        {
            bool retBool = false;
            using (Database.MTDBEntities tempDB = GetNewDBEntity())
            {
                // Needs an exact, case-sensitive match on both the prefixed name and the value.
                retBool = tempDB.Properties.ToArray().Any(a => a.PropertyName.Equals("Secure_" + username) && a.PropertyValue.Equals(password));
            }

            return retBool;
        }

        internal static bool VerifySecurePass(string hashPassword)
        {
            bool retBool = false;
            using (Database.MTDBEntities tempDB = GetNewDBEntity())
            {
                // Checks only values, against every row in Properties whatever its name.
                retBool = tempDB.Properties.ToArray().Any(a => a.PropertyValue.Equals(hashPassword));
            }

            return retBool;
        }

        internal static void UpdateSecureAdminPass(string username, string oldPass, string newPass)
        {
            using (Database.MTDBEntities tempDB = GetNewDBEntity())
            {
                // The new value is written only when the prefixed name and old value both match;
                // otherwise nothing changes.
                Database.Property altered = tempDB.Properties.ToArray().FirstOrDefault(a => a.PropertyName.Equals("Secure_" + username) && a.PropertyValue.Equals(oldPass));

                if (altered != null)
                {
                    altered.PropertyValue = newPass;
                    tempDB.SaveChanges();
                }
            }
        }

        internal static void DeleteSecureAdminPass(string username, string pass)
        {
            using (Database.MTDBEntities tempDB = GetNewDBEntity())
            {
                // Deletes the row only when name and value both match.
                Database.Property toRemove = tempDB.Properties.ToArray().FirstOrDefault(a => a.PropertyName.Equals("Secure_" + username) && a.PropertyValue.Equals(pass));
                if (toRemove != null)
                {
                    tempDB.DeleteObject(toRemove);
                    tempDB.SaveChanges();
                }
            }
        }

        public static void SaveUsageStatistics(string usageStats)
        {
            using (Database.MTDBEntities tempDB = GetNewDBEntity())
            {
                // A single row named UsageStatistics holds the value; it is created on first save
                // and overwritten on later ones.
                Database.Property usage = tempDB.Properties.FirstOrDefault(a => a.PropertyName == "UsageStatistics");
                if (usage == null)
                {
                    usage = new Database.Property { PropertyName = "UsageStatistics" };
                    tempDB.Properties.AddObject(usage);
                }

                usage.PropertyValue = usageStats;

                tempDB.SaveChanges();
            }
        }

        public static string LoadUsageStatistics()
        {
            using (Database.MTDBEntities tempDB = GetNewDBEntity())
            {
                Database.Property usage = tempDB.Properties.FirstOrDefault(a => a.PropertyName == "UsageStatistics");
                // Null means nothing has been saved yet.
                if (usage == null)
                {
                    return null;
                }

                return usage.PropertyValue;
            }
        }

        #endregion // Private Methods

        public enum SpecialFolderType
        {
            None = 0,
            HiddenRoot = 1,
            RecycleBin = 2,
            Root = 3,
            LastSearch = 4
        }
    }
}
