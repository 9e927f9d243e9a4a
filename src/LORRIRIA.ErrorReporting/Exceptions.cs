using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Reflection;
using System.Security;
using System.Windows;
using System.Collections;
using MTCommon.Extensions;

namespace LORRIRIA.ErrorReporting
{
    /// <summary>
    /// This represents the xml format that will be used to serialize an exception for reporting purposes. 
    /// </summary>
    public class ExceptionXElement : XElement
    {
        public ExceptionXElement(Exception exception)
            : base(Create(exception, false))
        {
        }

        public ExceptionXElement(Exception exception, bool omitStackTrace)
            : base(Create(exception, omitStackTrace))
        {
        }

        private static XElement Create(Exception exception, bool omitStackTrace)
        {
            if (exception == null)
            {
                throw new ArgumentNullException("exception");
            }

            // Create our element representing the exception.  The type is the type of the Exception.
            // We do a little pretty printing by replacing the default "VelleNix.ExceptionHandling." portion of the type name.
            var exceptionElement = new XElement(exception.GetType().ToString().Replace("VelleNix.ExceptionHandling.", "VelleNix.Exceptions."));

            if (exception.Message != null)
            {
                exceptionElement.Add(new XElement("Message", SecurityElement.Escape(exception.Message.RemoveInvalidXMLChars())));
            }

            // If we have a stack trace and we're not omitting, add it.
            if (!omitStackTrace && exception.StackTrace != null)
            {
                // First convert the stack trace to a collection of frames and add it.
                exceptionElement.Add(new XElement("StackTrace",
                    exception.StackTrace.Split('\n')
                        .Select(a => new
                        {
                            Frame = a,
                            Item = a.Substring(6).Trim()
                        })
                        .Select(frame => new XElement("Frame", SecurityElement.Escape(frame.Item.RemoveInvalidXMLChars())))
                ));
            }

            // If we have additional data, add it.
            if (exception.Data.Count > 0)
            {
                // Add our additional data to our exception element. This is some information that the application gave us additionally in the event
                // of an error.

                exceptionElement.Add(new XElement("Data", exception.Data
                    .Cast<DictionaryEntry>()
                    .Select(a => new
                    {
                        entry = a,
                        key = (a.Key.ToString().Replace("VelleNix.ExceptionHandling.", "VelleNix.Exceptions."))
                    })
                    .Select(a => new
                    {
                        entry = a.entry,
                        key = a.key,
                        value = (a.entry.Value == null ? "[null]" : a.entry.Value.ToString())
                    })
                    .Select(keyValuePair =>
                        new XElement(XmlConvert.EncodeLocalName(keyValuePair.key), SecurityElement.Escape(keyValuePair.value.RemoveInvalidXMLChars()))
                    )
                ));
            }

            // Special case for ReflectionTypeLoadException, we want to display the exceptions from its additional loaderExceptions property.
            ReflectionTypeLoadException reflectionTypeLoadException = exception as ReflectionTypeLoadException;
            if (null != reflectionTypeLoadException)
            {
                foreach (Exception loaderException in reflectionTypeLoadException.LoaderExceptions)
                {
                    exceptionElement.Add(new ExceptionXElement(loaderException, omitStackTrace));
                }
            }

            // If we have an inner exception, we'll add it at the end here.
            if (exception.InnerException != null)
            {
                exceptionElement.Add(new ExceptionXElement(exception.InnerException, omitStackTrace));
            }

            return exceptionElement;
        }
    }
}
