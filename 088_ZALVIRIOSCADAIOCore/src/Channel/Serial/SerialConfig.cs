/*
 * Holds the serial line settings for a SerialChannel. Defaults are 9600 baud, 8 data bits, one
 * stop bit, DTR and RTS on, and Parity and Handshake left at None.
 */
using Newtonsoft.Json;
using System.IO.Ports;
using System.Text;

namespace ZALVIRIO.SCADA.IOCore.Channel.Serial
{
    public class SerialConfig : ChannelExConfig
    {
        public override string ClassType
        {
            get { return typeof(SerialConfig).FullName + "," + typeof(SerialConfig).Assembly.ManifestModule.Name; }
            // The setter ignores its value, so deserialized data cannot change the reported type.
            set { }
        }
        private string _comPort;

        public string ComPort
        {
            get
            {
                // On first read, a blank name is replaced by the first port the system lists, or
                // COM1 when none exist. That choice is stored, so later reads return the same name
                // even if the ports change.
                if (string.IsNullOrWhiteSpace(_comPort))
                {
                    var temp = SerialPort.GetPortNames();
                    if (temp != null && temp.Length > 0)
                    {
                        _comPort = temp[0];
                    }
                    else
                    {
                        _comPort = "COM1";
                    }
                    
                }
                return _comPort;
            }
            set { _comPort = value; }
        }

        public int BaudRate { get; set; }

        public Parity Parity { get; set; }

        public int DataBits { get; set; }

        public StopBits StopBits { get; set; }

        public Handshake Handshake { get; set; }

        public bool DtrEnable { get; set; }

        public bool RtsEnable { get; set; }

        /// <summary>
        /// Not included in ToString output.
        /// </summary>
        public SerialProtocolType Protocol { get; set; }

        public SerialConfig()
        {
            BaudRate = 9600;
            DataBits = 8;
            StopBits =StopBits.One;
            DtrEnable = true;
            RtsEnable = true;
        }

        /// <summary>
        /// Joins port, baud rate, parity, data bits, stop bits, handshake, DTR and RTS with commas.
        /// With the defaults and port COM1 this gives "COM1,9600,None,8,One,None,True,True".
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append(ComPort??"ComPort null");
            sb.Append(",");
            sb.Append(BaudRate);
            sb.Append(",");
            sb.Append(Parity);
            sb.Append(",");
            sb.Append(DataBits);
            sb.Append(",");
            sb.Append(StopBits);
            sb.Append(",");
            sb.Append(Handshake);
            sb.Append(",");
            sb.Append(DtrEnable);
            sb.Append(",");
            sb.Append(RtsEnable);
            return sb.ToString();
        }
    }
}
