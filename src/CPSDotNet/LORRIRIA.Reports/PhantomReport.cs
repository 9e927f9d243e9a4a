/*
 * A report that shows no content of its own and reports its type as a collection header. It keeps
 * the base report's serialization unchanged.
 */
using System;
using System.Runtime.Serialization;

namespace LORRIRIA.Reports
{
    [Serializable]
    public class PhantomReport : MTReport
    {
        public PhantomReport()
        {
        }

        /// <summary>
        /// Used by binary deserialization; all fields are restored by the base class.
        /// </summary>
        protected PhantomReport(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
        }

        /// <summary>
        /// A collection header shows nothing of its own.
        /// </summary>
        public override object Content
        {
            get { return null; }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {            
            base.GetObjectData(info, ctxt);
        }

        public override ReportType Type
        {
            get
            {
                return ReportType.CollectionHeader;
            }
        }
    }
}
