// Stand-in for the maker's VelleNix device SDK: the wireless coordinator's stream and its firmware bootloader.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using VelleNix.ModelInformation;

namespace VelleNix.Communications
{
    /// <summary>
    /// The serial link to a wireless coordinator (RFC1000); what is written to it is logged.
    /// </summary>
    public class RFC1000Stream : CommStream, IDisposable
    {
        public RFC1000Stream(string name, string hardwareName)
            : base(name, hardwareName)
        {
        }

        public bool IsOpen { get; private set; }

        /// <summary>Whether the wireless settings are kept from sending while the link is in use.</summary>
        public bool BlockMiWiSending { get; set; }

        public void Open()
        {
            IsOpen = true;
        }

        public void Write(byte[] data)
        {
            if (!IsOpen)
                throw new InvalidOperationException("The stream is not open.");
            DebugOut.WriteLine(Name, "TX " + BitConverter.ToString(data));
        }

        public void Close()
        {
            IsOpen = false;
            BlockMiWiSending = false;
        }

        public void Dispose()
        {
            Close();
        }
    }

    /// <summary>
    /// Sends a firmware image, read from an Intel HEX file, to a device.
    /// </summary>
    public abstract class Bootloader
    {
        public delegate void BootloaderProgressChangedEventHandler(int min, int max, int progress);

        private readonly SortedDictionary<long, byte> image = new SortedDictionary<long, byte>();

        public event BootloaderProgressChangedEventHandler ProgressChanged;

        /// <summary>The model and revision the image is for, when the image says.</summary>
        public ModelData SupportedModel { get; protected set; }

        /// <summary>The image's bytes, in address order.</summary>
        protected IList<byte> Image
        {
            get { return image.Values.ToList(); }
        }

        /// <summary>Reads an Intel HEX file: data records (type 0) at extended linear addresses (type 4), up to the end record.</summary>
        public void LoadHEX(string fileName)
        {
            image.Clear();
            long upper = 0;
            foreach (var line in File.ReadAllLines(fileName).Select(l => l.Trim()).Where(l => l.Length > 0))
            {
                if (line[0] != ':' || line.Length < 11 || line.Length % 2 == 0)
                    throw new FileFormatException("Not an Intel HEX line: " + line);
                var bytes = Enumerable.Range(0, (line.Length - 1) / 2).Select(i => byte.Parse(line.Substring(1 + i * 2, 2), NumberStyles.HexNumber)).ToArray();
                if (bytes.Length != bytes[0] + 5 || bytes.Aggregate(0, (sum, b) => sum + b) % 256 != 0)
                    throw new FileFormatException("Bad length or checksum: " + line);
                int address = bytes[1] << 8 | bytes[2];
                switch (bytes[3])
                {
                    case 0:
                        for (int i = 0; i < bytes[0]; i++)
                            image[upper + address + i] = bytes[4 + i];
                        break;
                    case 1:
                        return;
                    case 4:
                        upper = (long)(bytes[4] << 8 | bytes[5]) << 16;
                        break;
                }
            }
        }

        /// <summary>Checks that an image is loaded for the device; throws when it cannot be sent.</summary>
        public virtual void CheckImageCompatibility(Device.DeviceModel model, DeviceProtocols protocols, ModelRevision revision, bool force)
        {
            if (image.Count == 0)
                throw new InvalidOperationException("The firmware file holds no image.");
        }

        /// <summary>Sends the image, reporting progress.</summary>
        public abstract void SendHEX();

        protected void OnProgressChanged(int min, int max, int progress)
        {
            var handler = ProgressChanged;
            if (handler != null)
                handler(min, max, progress);
        }
    }

    /// <summary>
    /// The bootloader of the wireless coordinator: sends the image over its stream in blocks.
    /// </summary>
    public class BootloaderRFC1000 : Bootloader
    {
        private const int BlockSize = 64;
        private readonly RFC1000Stream stream;

        public BootloaderRFC1000(CommStream stream)
        {
            this.stream = stream as RFC1000Stream;
        }

        public override void SendHEX()
        {
            if (stream == null)
                throw new InvalidOperationException("The coordinator's stream cannot take firmware.");
            var bytes = Image.ToArray();
            for (int sent = 0; sent < bytes.Length; sent += BlockSize)
            {
                var block = new byte[Math.Min(BlockSize, bytes.Length - sent)];
                Array.Copy(bytes, sent, block, 0, block.Length);
                stream.Write(block);
                OnProgressChanged(0, bytes.Length, Math.Min(bytes.Length, sent + BlockSize));
            }
        }
    }
}

namespace VelleNix.Communications.MiWi
{
    /// <summary>
    /// A wireless coordinator's beacon heard on the network.
    /// </summary>
    public class RFC1000Beacon
    {
        public RFC1000Beacon(MiWiAddress address)
        {
            Address = address;
            LastContact = DateTime.Now;
        }

        public MiWiAddress Address { get; private set; }

        public DateTime LastContact { get; set; }

        public double SecondsSinceLastContact
        {
            get { return (DateTime.UtcNow - LastContact.ToUniversalTime()).TotalSeconds; }
        }
    }
}
