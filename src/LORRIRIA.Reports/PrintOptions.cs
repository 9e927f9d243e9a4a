/*
 * Printer settings made of a PrintTicket and page margins. They are serialized by hand: the
 * margins as four doubles and the ticket as its XML bytes, and the private constructor rebuilds
 * both.
 */
using System;
using System.IO;
using System.Printing;
using System.Runtime.Serialization;
using System.Windows;

namespace LORRIRIA.Reports
{
    [Serializable]
    public class PrintOptions : ISerializable
    {

        private PrintOptions (SerializationInfo info, StreamingContext context) {
            Margin = new Thickness(info.GetDouble("left"), info.GetDouble("top"),
                info.GetDouble("right"), info.GetDouble("bottom"));

            // Reads back the byte array written under the same key in GetObjectData.
            MemoryStream tempMemStream = new MemoryStream((byte[])info.GetValue("PrintTicket", typeof(byte[])));
            PrintTicket = new PrintTicket(tempMemStream);
        }

        private PrintTicket _pt;
        public PrintTicket PrintTicket {
            get {
                return _pt;
            }
            set {
                _pt = value;
            }
        }

        private Thickness _margin;
        public Thickness Margin {
            get {
                return _margin;
            }
            set {
                _margin = value;
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context) {
            info.AddValue("top", Margin.Top);
            info.AddValue("bottom", Margin.Bottom);
            info.AddValue("left", Margin.Left);
            info.AddValue("right", Margin.Right);
            
            // A PrintTicket is not stored directly; its XML form is saved as bytes instead.
            byte[] tempStream = PrintTicket.GetXmlStream().ToArray();
            info.AddValue("PrintTicket", tempStream);
        }

        /// <summary>
        /// A new printer ticket with one-inch margins.
        /// </summary>
        public PrintOptions()
        {
            // Sizes are in 1/96-inch units, so 816 by 1056 is 8.5 by 11 inches.
            PrintTicket = new PrintTicket { PageMediaSize = new PageMediaSize(PageMediaSizeName.NorthAmericaLetter, 816, 1056), PageOrientation = PageOrientation.Portrait };
            // A uniform 96 on every side is one inch at 96 units per inch.
            Margin = new Thickness(96);
        }
    }
}
