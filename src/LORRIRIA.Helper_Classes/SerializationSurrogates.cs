using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using LORRIRIA.Reports.Alarms;
using VelleNix;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// Writes a dataset in its stored form; reading it back gives that form, a <see cref="DatasetAlarmsStore"/>.
    /// </summary>
    internal sealed class DatasetSerializationHelper : ISerializationSurrogate
    {
        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            new DatasetAlarmsStore((Dataset)obj).GetObjectData(info, context);
        }

        public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
            return new Store(info, context);
        }

        [Serializable]
        private sealed class Store : DatasetAlarmsStore
        {
            public Store(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }
        }
    }

    /// <summary>
    /// Writes a device field by field, leaving out its live link (provider, stream) and the datasets it was last read into,
    /// and reads back the fields a stream holds.
    /// </summary>
    internal sealed class DeviceSerializationHelper : ISerializationSurrogate
    {
        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            MemberInfo[] members = FormatterServices.GetSerializableMembers(obj.GetType(), context);
            object[] values = FormatterServices.GetObjectData(obj, members);
            for (int i = 0; i < members.Length; i++)
            {
                if (values[i] == null || values[i].GetType().IsSerializable && !(values[i] is Dataset))
                    info.AddValue(NameOf(members[i]), values[i]);
            }
        }

        public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
            var names = new HashSet<string>();
            foreach (SerializationEntry entry in info)
                names.Add(entry.Name);
            MemberInfo[] members = FormatterServices.GetSerializableMembers(obj.GetType(), context).Where(m => names.Contains(NameOf(m))).ToArray();
            FormatterServices.PopulateObjectMembers(obj, members, members.Select(m => info.GetValue(NameOf(m), ((FieldInfo)m).FieldType)).ToArray());
            return obj;
        }

        private static string NameOf(MemberInfo member)
        {
            return member.DeclaringType.Name + "+" + member.Name;
        }
    }

    /// <summary>
    /// Uses the device surrogate for every kind of device.
    /// </summary>
    internal sealed class DeviceSurrogateSelector : SurrogateSelector
    {
        public override ISerializationSurrogate GetSurrogate(Type type, StreamingContext context, out ISurrogateSelector selector)
        {
            ISerializationSurrogate surrogate = base.GetSurrogate(type, context, out selector);
            if (surrogate == null && type.IsSubclassOf(typeof(Device)))
                surrogate = base.GetSurrogate(typeof(Device), context, out selector);
            return surrogate;
        }
    }
}
