/*
 * Sends report text to the URL in Settings.Default.ErrorReportUrl as a single multipart/form-data
 * file upload. SubmitErrorReport and SubmitUsageStatistics both pass the text to HttpUploadFile
 * under a file name made from the current tick count. Any exception during the upload is caught
 * there and only its message is written to the console, so callers never see a failure.
 */
using System;
using System.Security;
using System.Net;
using System.IO;
using System.Text;
using LORRIRIA.Properties;

namespace LORRIRIA.ErrorReporting
{
    public static class HTTPErrorReporter
    {
        private const string ERRPT_LOCATION = "https://errors.vendor.example/reporting/errpt.php";
        private const string CONTENT_TYPE = "application/octet-stream";

        private const string PARAM_NAME = "myfile";

        public static void SubmitErrorReport(string reportFileString)
        {
            try
            {
                string url = Settings.Default.ErrorReportUrl;
                string fileString = reportFileString;
                long ticks = DateTime.Now.Ticks;
                // The file name is the decimal tick count plus ".txt", so two reports built in the
                // same tick would get the same name.
                HttpUploadFile(url, fileString, ticks.ToString() + ".txt");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public static void SubmitUsageStatistics(string reportFileString)
        {
            try
            {
                string url = Settings.Default.ErrorReportUrl;
                string fileString = reportFileString;
                long ticks = DateTime.Now.Ticks;
                // Uses the same settings URL and naming as SubmitErrorReport.
                HttpUploadFile(url, fileString, ticks.ToString() + ".txt");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public static void HttpUploadFile(string url, string fileText, string file)
        {
            // The boundary is a fixed prefix plus the current ticks in hex, which makes it differ
            // from one call to the next.
            var boundary = "12CB2AB6CDAD7349C6C022C93558A0A2393" + DateTime.Now.Ticks.ToString("x");

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.ContentType = "multipart/form-data; boundary=" + boundary;
            request.Method = "POST";
            request.KeepAlive = true;
            
            // The body is an opening boundary line, the part headers with form field "myfile" and
            // the given file name, a blank line, the raw text, and then the closing boundary.
            using (StreamWriter stream = new StreamWriter(request.GetRequestStream(), Encoding.UTF8))
            {
                stream.Write("--" + boundary + "\r\n");
                stream.Write(string.Format("Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\n", "myfile", file));
                stream.Write("Content-Type: application/octet-stream" + "\r\n\r\n");


                stream.Write(fileText);
                stream.Write("--" + boundary + "--\r\n");
                stream.Close();
            }

            // GetResponse sends the request and waits for the server, and a non-success status
            // raises a WebException. The response stream is opened and disposed without being
            // read.
            using (WebResponse response = request.GetResponse())
            {
                using (Stream stream2 = response.GetResponseStream())
                {
                }
            }
        }
    }
}
