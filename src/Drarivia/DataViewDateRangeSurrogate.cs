/*
 * Serializes only the date range of a data view's channel collection, as a one-item list turned
 * into bytes; child views are not written. On read it returns a new collection with no children
 * and with the stored end, start and visibility applied.
 */
using MTCommon;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Grid;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Drarivia
{
    internal sealed class DataViewDateRangeSurrogate : ISerializationSurrogate
    {
        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            DataViewChildrenCollection childrenCollection = obj as DataViewChildrenCollection;
            List<DateRangeViewModel> objList = new List<DateRangeViewModel>();
            objList.Add(childrenCollection.DateRangeVM);
            info.AddValue(ch.A(-1120432298), (object)SerializerHelper.SerializeToDB(objList));
        }

        public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
            DataViewChildrenCollection childrenCollection = new DataViewChildrenCollection();
            List<DateRangeViewModel> objList = new List<DateRangeViewModel>();
            SerializationInfoEnumerator enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // Any other entry name is ignored.
                if (enumerator.Current.Name == ch.A(-1120432298))
                    objList = (List<DateRangeViewModel>)SerializerHelper.DeserializeFromDB((byte[])info.GetValue(ch.A(-1120432298), typeof(byte[])));
            }
            if (objList != null)
            {
                foreach (DateRangeViewModel dateRangeViewModel in objList)
                {
                    // Unlike the children surrogate, end is not set a second time, since no
                    // channels are read back here.
                    childrenCollection.EndTime = dateRangeViewModel.EndDate;
                    childrenCollection.StartTime = dateRangeViewModel.StartDate;
                    childrenCollection.TimeVisibility = dateRangeViewModel.Visible;
                }
            }
            return (object)childrenCollection;
        }
    }
}
