using System;
using System.Runtime.Serialization;
using MTCommon.Extensions;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// The annotations of a view, keyed by the index of the reading they belong to.
    /// </summary>
    [Serializable]
    public class AnnotationDictionary : ObservableDictionary<int, VSAnnotation>
    {
        public AnnotationDictionary()
        {
        }

        protected AnnotationDictionary(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
