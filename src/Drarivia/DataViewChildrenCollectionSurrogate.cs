/*
 * Serializes a data view's collection of channel views together with its date range. Child views
 * are stored through the ISerializerDestination carried in the streaming context and recorded by
 * the ids it returns. The date range goes in as a one-item list turned into bytes. On read, a new
 * collection is built, the children are fetched back by id, and the range is applied only after
 * all entries are read, whatever their order.
 */
using MTCommon;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Grid;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Drarivia
{
    internal sealed class DataViewChildrenCollectionSurrogate : ISerializationSurrogate
    {
        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            DataViewChildrenCollection childrenCollection = obj as DataViewChildrenCollection;
            // This requires context.Context to be an ISerializerDestination. The ids keep the
            // children's order, so they are fetched back in that order.
            long[] array = ((IEnumerable<ViewStateBase>)childrenCollection).Select<ViewStateBase, long>(view => (context.Context as ISerializerDestination).StoreObject(view)).ToArray<long>();
            List<DateRangeViewModel> objList = new List<DateRangeViewModel>();
            objList.Add(childrenCollection.DateRangeVM);
            info.AddValue(ch.A(-1120479522), (object)array);
            info.AddValue(ch.A(-1120432298), (object)SerializerHelper.SerializeToDB(objList));
        }

        public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
            // The obj argument is not used; a fresh collection is returned in its place.
            DataViewChildrenCollection childrenCollection = new DataViewChildrenCollection();
            List<DateRangeViewModel> objList = new List<DateRangeViewModel>();
            SerializationInfoEnumerator enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                SerializationEntry current = enumerator.Current;
                string name = current.Name;
                if (name == ch.A(-1120479522))
                {
                    long[] numArray = (long[])info.GetValue(ch.A(-1120479522), typeof(long[]));
                    childrenCollection.AddMany(((IEnumerable<long>)numArray).Select<long, ViewStateBase>(id => (context.Context as ISerializerDestination).FetchDSVS(id)));
                }
                else if (name == ch.A(-1120432298))
                {
                    objList = (List<DateRangeViewModel>)SerializerHelper.DeserializeFromDB((byte[])info.GetValue(ch.A(-1120432298), typeof(byte[])));
                }
            }
            // If no range entry was present, the list stays empty and no range is set. A null
            // result from deserializing is skipped the same way.
            if (objList != null)
            {
                foreach (DateRangeViewModel dateRangeViewModel in objList)
                {
                    childrenCollection.EndTime = dateRangeViewModel.EndDate;
                    childrenCollection.StartTime = dateRangeViewModel.StartDate;
                    childrenCollection.EndTime = dateRangeViewModel.EndDate; // again: the channels read back have set a range that may have held the end back
                    childrenCollection.TimeVisibility = dateRangeViewModel.Visible;
                }
            }
            return (object)childrenCollection;
        }
    }
}
