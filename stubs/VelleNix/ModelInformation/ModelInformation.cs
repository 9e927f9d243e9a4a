// Stand-in for the maker's VelleNix device SDK: a logger's model, subtype and firmware revision.
using System;

namespace VelleNix.ModelInformation
{
    public enum DeviceProtocols
    {
        Standard,
        MiWi,
    }

    [Serializable]
    public class ModelRevision
    {
        public ModelRevision(int major, int minor)
        {
            Major = major;
            Minor = minor;
        }

        public int Major { get; private set; }
        public int Minor { get; private set; }

        public override string ToString()
        {
            return Major + "." + Minor;
        }

        public static implicit operator ModelRevision(Version version)
        {
            return new ModelRevision(version.Major, version.Minor);
        }
    }

    [Serializable]
    public class ModelData
    {
        public ModelData(Device.DeviceModel model, int subtype, ModelRevision revision)
        {
            Model = model;
            Subtype = subtype;
            Revision = revision;
        }

        public Device.DeviceModel Model { get; private set; }
        public int Subtype { get; private set; }
        public ModelRevision Revision { get; private set; }
        public DeviceProtocols DeviceProtocols { get; set; }

        public void UpdateRevision(ModelRevision revision)
        {
            Revision = revision;
        }
    }
}
