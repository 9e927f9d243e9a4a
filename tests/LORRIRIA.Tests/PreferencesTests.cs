/*
 * Tests the preferences files, the test e-mail, usage statistics and the cloud download, all of
 * which read Settings.Default. The static constructor gives PrefDir a fresh temporary folder when
 * none is set. The e-mail test points the SMTP settings at a loopback TcpListener that
 * ReceiveOneMessage serves on another task, then inspects what the client sent. The cloud test
 * sets up an account on a local server, uploads readings, and rebuilds a dataset from the download
 * the way the main window does.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using LORRIRIA.Cloud;
using LORRIRIA.Email;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.UsageStatistics;
using MT.Cloud;
using MT.Cloud.Common;
using MT.Cloud.DB.API.ApiData;
using VelleNix;
using Xunit;

namespace LORRIRIA.Tests
{
    /// <summary>
    /// Preferences, e-mail, usage statistics and the cloud share the preferences folder and settings, so they run one at a time.
    /// </summary>
    public class PreferencesTests
    {
        /// <summary>
        /// Runs once before the first test. An existing PrefDir is kept. The trailing separator
        /// lets a file name be appended straight to the folder.
        /// </summary>
        static PreferencesTests()
        {
            if (string.IsNullOrWhiteSpace(Settings.Default.PrefDir))
                Settings.Default.PrefDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName + Path.DirectorySeparatorChar;
        }

        [Fact]
        public void AStoredOptionIsWrittenToItsFileAndReadBack()
        {
            var settings = new EmailTestNotificationSettings
            {
                IsAutoTestEnabled = true,
                TestIntervalType = EmailTestIntervalType.Hours,
                TestInterval = TimeSpan.FromHours(6),
                Recipients = new[] { new Contact { Display = "Ops", Email = "ops@example.com" } },
            };
            // Setting the option writes it to its file; the read below goes to that file, and
            // NotSame shows it returns a new object, not the one set.
            Preferences.EmailTestSettings = settings;

            // Read the file as Preferences loads it (without the Windows-only permission reset).
            var loaded = (EmailTestNotificationSettings)SerializerHelper.DeserializePreferencesFile(Preferences.PrefDir + "emailtestsettings.mpref");

            Assert.NotSame(settings, loaded);
            Assert.True(loaded.IsAutoTestEnabled);
            Assert.Equal(TimeSpan.FromHours(6), loaded.TestInterval);
            Assert.Equal("ops@example.com", loaded.Recipients.Single().Email);
        }

        [Fact]
        public void TheTestEmailGoesToTheSmtpServerOfTheSettings()
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint when
            // setting SMTPPort.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // The server accepts on another task so that Send can block while it talks to it.
            Task<string> server = Task.Run(() => ReceiveOneMessage(listener));

            Settings.Default.EmailConfigType = (int)EmailConfigType.SMTP;
            Settings.Default.SMTPServerName = "127.0.0.1";
            Settings.Default.SMTPPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            Settings.Default.SMTPUsername = string.Empty;
            Settings.Default.SMTPFromAddress = "logger@example.com";

            // Sends the options' test message to one recipient through the settings above.
            EmailHelper.Send("ops@example.com", OptionsRes.TestEmail, OptionsRes.SuccessfulEmailSettingsSetupEmailMessage, false);

            // Allows the exchange ten seconds before the test fails.
            Assert.True(server.Wait(10000));
            listener.Stop();
            // The transcript holds the client's commands and the message's header lines, so both
            // recipient and subject can be found in it.
            Assert.Contains("RCPT TO:<ops@example.com>", server.Result);
            Assert.Contains("Subject: " + OptionsRes.TestEmail, server.Result);
        }

        [Fact]
        public void StartsAndConnectionsAreCountedPerModelAndWrittenAsXml()
        {
            // The constructor reads the screens through WPF, which Mono lacks: start from an empty object.
            var stats = (UsageStatistics.UsageStatistics)FormatterServices.GetUninitializedObject(typeof(UsageStatistics.UsageStatistics));
            // GetUninitializedObject leaves every field at its default, so the lists the Append
            // methods use are set by hand.
            stats.LoggerInfos = new List<LoggerInfoUsageStatistic>();
            stats.SerialHashes = new List<string>();
            var logger = new SimulatedLogger("S1", "Oven", 60);

            // One connection and two quick starts of the same logger: one LoggerInfoUsageStatistic
            // is expected, with ConnectionCount 1 and a single start-type entry counting 2.
            stats.AppendConnectionStatistics(logger);
            stats.AppendStartStatistics(logger, UsageStatistics.UsageStatistics.StartType.QuickStart);
            stats.AppendStartStatistics(logger, UsageStatistics.UsageStatistics.StartType.QuickStart);

            var info = XDocument.Parse(XMLSerializationHelpers.Serialize(stats)).Descendants("LoggerInfoUsageStatistic").Single();
            Assert.Equal("1", (string)info.Attribute("ConnectionCount"));
            Assert.Equal("2", (string)info.Element("StartTypes").Elements().Single().Attribute("Count"));
            // TotalStartedDevices counts both starts, though only one logger was started.
            Assert.Equal(2, (int)XDocument.Parse(XMLSerializationHelpers.Serialize(stats)).Root.Attribute("TotalStartedDevices"));
        }

        [Fact]
        public void ReadingsUploadedToTheCloudDownloadIntoADataset()
        {
            // The last argument fits the test's expectation below that a second logger exceeds the
            // account's device limit.
            CloudServer.At("127.0.0.1:8931").AddAccount("ann", "secret", 1);
            Preferences.CloudConfiguration = new CloudConfiguration { UseCustomServer = true, CustomServerAndPort = "127.0.0.1:8931" };
            // Called after CloudConfiguration is set, so the manager logs in to the custom server.
            CloudManager.UpdateServerConfig();
            Assert.True(CloudManager.Manager.Login("ann", "secret", null).IsSuccess());

            var logger = new SimulatedLogger("S2", "Freezer", 60);
            DateTime start = new DateTime(2024, 3, 1, 12, 0, 0, DateTimeKind.Utc);
            var readings = new[] { new Device.ReadingValue(start, -18.25, 40.5), new Device.ReadingValue(start.AddMinutes(1), -18.5, 41) };
            Assert.Equal(CloudResult.Success, CloudManager.Manager.AddLoggerToMyAccount(logger));
            Assert.Equal(CloudResult.DeviceLimitExceeded, CloudManager.Manager.AddLoggerToMyAccount(new SimulatedLogger("S3", "Spare", 60)));
            // Both readings are reported as uploaded.
            Assert.Equal(2, new Dataset(logger, logger.ReadingRate, readings, false).UploadToCloud(logger).UploadedDatapointCount);

            // As the main window's cloud download does: each series becomes a dataset of its virtual device.
            IEnumerable<DataDownloadSeries> data;
            // The one-hour window from start takes in both readings, a minute apart.
            Assert.True(CloudManager.Manager.GetDataDownload("S2", start, start.AddHours(1), out data).IsSuccess());
            DataDownloadSeries series = data.Single();
            // The series carries the logger's model and configuration bytes, from which the
            // virtual device is rebuilt.
            Device device = Device.CreateVirtualDevice(series.ModelBytes, series.ConfigBytes);
            var dataset = new Dataset(device, device.ReadingRate, true);
            foreach (var reading in series.Readings)
            {
                // Each raw record is translated by the rebuilt device, and its UTC timestamp is
                // turned into local time, which the last assert checks.
                Device.ReadingValue value = device.TranslateRealTimeReading(reading.Data);
                value.TimeStamp = reading.Timestamp.ToLocalTime();
                dataset.AddReading(value);
            }

            CloudManager.Manager.Logout();
            Assert.Equal(2, device.Channels.Count);
            Assert.Equal(new[] { -18.25, -18.5 }, dataset.Readings.Select(r => r.ChannelValues[0].Value));
            Assert.Equal(start.AddMinutes(1).ToLocalTime(), dataset.Readings.Last().TimeStamp);
        }

        /// <summary>
        /// Plays an SMTP server for one message and returns what the client said.
        /// </summary>
        private static string ReceiveOneMessage(TcpListener listener)
        {
            using (TcpClient client = listener.AcceptTcpClient())
            using (var reader = new StreamReader(client.GetStream(), Encoding.ASCII))
            using (var writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" })
            {
                var said = new StringBuilder();
                // The 220 greeting must come first, before the client sends any command.
                writer.WriteLine("220 localhost");
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    said.AppendLine(line);
                    // After DATA the message is read up to a line holding only a dot, which ends
                    // it and isn't recorded; then 250 acknowledges it.
                    if (line.StartsWith("DATA", StringComparison.OrdinalIgnoreCase))
                    {
                        writer.WriteLine("354 go ahead");
                        while ((line = reader.ReadLine()) != null && line != ".")
                            said.AppendLine(line);
                        writer.WriteLine("250 queued");
                    }
                    else if (line.StartsWith("QUIT", StringComparison.OrdinalIgnoreCase))
                    {
                        writer.WriteLine("221 bye");
                        break;
                    }
                    else
                        writer.WriteLine("250 ok");
                }
                // Returns at QUIT, or when the client closes the connection first.
                return said.ToString();
            }
        }
    }
}
