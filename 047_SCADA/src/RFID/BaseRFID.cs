/*
 * Base for RFID readers. It binds a device to its communication channel and address, uses binary
 * coding, and defines two register areas that subclasses select by name: a byte-wide ID area and a
 * double-word UserData area with OnceReadCnt 32.
 */
namespace SCADA.RFID
{
    using SCADA.Comm;
    using SCADA.Drive;
    using System;
    using System.Collections.Generic;

    public abstract class BaseRFID : BaseDevice
    {

        public abstract T ReadVersion<T>();
        public abstract string ReadID();
        public abstract T ReadParameter<T>();

        /// <summary>
        /// The string address must be a plain integer; int.Parse throws otherwise.
        /// </summary>
        protected BaseRFID(IComm comm, string address) : this(comm, int.Parse(address))
        {

        }
        public BaseRFID(IComm commWay, int address)
        {
            this.Comm = commWay;
            this.DeviceAddress = address;
            this.CodeType = CodeType.Bin;
            this.RegAreas = new List<RegArea>()
            {
                new RegArea{AreaName = "ID",AreaDescription="RFID的ID号",RegDataType=RegDataType.Byte,AddressWidth= AddressWidth.AddressLayoutByte  },
                new RegArea{AreaName = "UserData",AreaDescription="用户数据区域",RegDataType=RegDataType.DoubleWord,AddressWidth= AddressWidth.AddressLayoutInt32,OnceReadCnt=32  },
            };
        }
    }

    static class RFIDAEx
    {
        /// <summary>
        /// Takes the first and last digit runs in the text as the range ends, so "UserData3~10"
        /// gives 3 and 10 and "5" gives 5 and 5. Middle runs are ignored, and text without digits
        /// throws.
        /// </summary>
        internal static RegRange RFIDAddrPrase(this string address)
        {
            var ms = System.Text.RegularExpressions.Regex.Matches(address, @"\d{1,}");
            if (!(ms.Count > 0)) throw new Exception("rfid读写地址设置不正确");
            int start = int.Parse(ms[0].Value);
            int end = int.Parse(ms[ms.Count - 1].Value);
            return new RegRange(start, end);
        }
    }
}
