/*
 * A batch of IO addresses handled together, described by the register, start address and length of
 * the address it was created with. Addresses are kept twice: in a dictionary for Contains checks
 * and in a list that keeps insertion order.
 */
using System.Collections.Generic;
using ZALVIRIO.SCADA.IOCore.Tag;

namespace ZALVIRIO.SCADA.IOCore.Device
{
    public class IOPackage
    {
        #region Fields
        private Dictionary<IOAddress, IOAddress> _addresses = new Dictionary<IOAddress, IOAddress>();
        private List<IOAddress> _ioAddresses;
        #endregion

        #region Properteis
        public string Register { get; set; }
        public string StartAddress { get; set; }
        public int Length { get; set; }
        public string FilterString { get; set; }
        public string TimeStampColumn { get; set; }
        public RefreshModel RefreshModel { get; set; }
        public List<IOAddress> IoAddresses => _ioAddresses ?? (_ioAddresses = new List<IOAddress>());
        #endregion

        #region Methods
        /// <summary>
        /// A null address leaves the package empty, with no register or start. Otherwise the first
        /// address sets Register, StartAddress and Length, and later Add calls do not change them.
        /// </summary>
        public IOPackage(IOAddress ioAddress)
        {
            if (ioAddress == null)
            {
                return;
            }
            if (!_addresses.ContainsKey(ioAddress))
            {
                _addresses.Add(ioAddress, ioAddress);
            }
            Register = ioAddress.Register;
            StartAddress = ioAddress.RegNo;
            Length = ioAddress.Length;
            Add(ioAddress);
        }

        public bool Contains(IOAddress ioAddress)
        {
            return _addresses.ContainsKey(ioAddress);
        }
        public void Add(IOAddress ioAddress)
        {
            if (ioAddress == null)
            {
                return;
            }
            if (!_addresses.ContainsKey(ioAddress))
            {
                _addresses.Add(ioAddress, ioAddress);
            }
            // The list is appended even when the dictionary already holds the address, so adding
            // the same address twice gives two list entries.
            IoAddresses.Add(ioAddress);
        }

        /// <summary>
        /// Both stores are emptied, but Register, StartAddress and Length keep their values.
        /// </summary>
        public void Clear()
        {
            _addresses.Clear();
            IoAddresses.Clear();
        }
        #endregion
    }
}
