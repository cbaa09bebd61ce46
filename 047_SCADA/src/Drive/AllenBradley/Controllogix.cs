/*
 * Reads named tags over CIP through BaseCIP. The constructor makes the comm layer frame replies by
 * their header length, and CreateCmd turns a register area into one CIPCmd that carries the IDs
 * stored by the handshake.
 */
using SCADA.Comm;
using SCADA.Drive.CIP;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SCADA.Drive.AllenBradley
{
    public class Controllogix : BaseCIP
    {


        public Controllogix(IComm comm, int address) : base(comm, address)
        {
            comm.ResponseInfos = new List<ResponseInfo>() {
                new ResponseInfo(ResponseType.LengthAndUnknownLength)
                {
                    ComputeLengthFromData=(data)=>BitConverter.ToUInt16(data,2)
                }
            };
        }

  

        protected override BaseCmd CreateCmd(RegArea regArea, int startAddress, int length, int slot, DataDirect dataDirect)
        {
            // Every register name in the area goes into one semicolon-joined string, which
            // CIPCmd.Encoding splits back into one request item per tag.
            var data= regArea.RegisterNames.Values.Select(r => r.RegName).ToList();
            var cmd = new CIPCmd
            {
                SessionID = this.SessionID,
                ConnectionID = this.ConnectedID,
                TagName = string.Join(";",data)
            };
            return cmd;
        }

  

    }
}
