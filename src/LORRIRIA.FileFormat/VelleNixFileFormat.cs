using System;
using System.IO;
using System.Text;
using MTControls;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;

namespace LORRIRIA.FileFormat
{
    /// <summary>
    /// The program's own file: an <see cref="MTE"/> file whose content stream holds the serialized object.
    /// </summary>
    [Serializable]
    public abstract class VelleNixFileFormat
    {
        private const string ContentStream = "CONTENT";

        public static string Extension
        {
            get { return ".vnff"; }
        }

        public static string Filter
        {
            get { return string.Format("{0} (*{1})|*{1}", Resources.ReportFilesFileType, Extension); }
        }

        /// <summary>
        /// The folder, ending with a separator, that exported files are written to.
        /// </summary>
        public static string ExportLocation
        {
            get
            {
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "LORRIRIA", "Export");
                Directory.CreateDirectory(folder);
                return folder + Path.DirectorySeparatorChar;
            }
        }

        /// <summary>
        /// The file that continues <paramref name="file"/> when it was split: the same name followed by "^".
        /// </summary>
        public static FileInfo NextFile(FileInfo file)
        {
            return new FileInfo(Path.Combine(file.DirectoryName, Path.GetFileNameWithoutExtension(file.Name) + "^" + file.Extension));
        }

        public static MTDictionary<string, MemoryStream> ParseStreams(StreamReader reader)
        {
            return MTE.BuildStreams(reader);
        }

        public void Save(string fileName)
        {
            var content = Convert.ToBase64String(SerializerHelper.SerializeToFile(this));
            var streams = new MTDictionary<string, MemoryStream> { { ContentStream, new MemoryStream(Encoding.ASCII.GetBytes(content)) } };
            using (var file = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                MTE.ExportFile(streams, file);
        }

        public static VelleNixFileFormat Load(string fileName)
        {
            MemoryStream content;
            using (var reader = new StreamReader(fileName))
            {
                if (!ParseStreams(reader).TryGetValue(ContentStream, out content))
                    throw new FileFormatException(new Uri(Path.GetFullPath(fileName)), ExceptionsRes.UnrecognizedFileFormat);
            }
            var bytes = Convert.FromBase64String(Encoding.ASCII.GetString(content.ToArray()).Trim());
            var loaded = (VelleNixFileFormat)SerializerHelper.DeserializeFromFile(bytes);
            // A report or collection is saved back to the file it was opened from.
            if (loaded is MTFFReport opened)
            {
                opened.Report.LastSaveLocation = fileName;
                opened.Report.LastSaveDestination = Reports.SaveDestination.File;
            }
            else if (loaded is MTFFCollectionReport collection)
            {
                collection.Collection.OldFileName = fileName;
            }
            return loaded;
        }
    }
}
