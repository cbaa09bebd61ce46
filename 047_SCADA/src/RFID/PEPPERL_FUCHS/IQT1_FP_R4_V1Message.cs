/*
 * Decodes a reader reply whose first byte is a status code, extracting data on success or setting
 * ErrorMsg for known error codes.
 */
namespace SCADA.RFID.PEPPERL_FUCHS
{
    using SCADA.Drive;
    using System.Collections.Generic;

    class IQT1_FP_R4_V1Message : BaseMessage
    {
        public IQT1_FP_R4_V1Message(BaseDevice baseProtocol, RegArea regArea) : base(baseProtocol, regArea)
        {
        }

        public override void Decoding(List<byte> responseMsg)
        {
            // A null reply, or one shorter than three bytes, fails this test and gets the length
            // error.
            if (responseMsg?.Count >= 3)
            {
                if (responseMsg[0] == 0x30)
                {
                    // A three-byte success reply carries no data, so Data is left as it was.
                    if (responseMsg.Count == 3) return;
                    // Index 1 skips the status byte; the rest is decoded by the device's rules for
                    // this message's register area.
                    DataBody = MsgExtersion.SubBody(responseMsg, 1, responseMsg.Count - 2);
                    this.Data = MsgExtersion.Decoding(DataBody, Protocol, this.RegArea);
                }
                else
                {
                    // Status codes other than the four checked leave ErrorMsg unset, so such
                    // replies pass callers' ErrorMsg checks.
                    if (responseMsg[0] == 0x32) ErrorMsg = GetType().Name + ":Switch-on message";
                    if (responseMsg[0] == 0x34) ErrorMsg = GetType().Name + ":Syntax error in command";
                    if (responseMsg[0] == 0x35) ErrorMsg = GetType().Name + ":No read/write tag in detection range";
                    if (responseMsg[0] == 0x36) ErrorMsg = GetType().Name + ":Hardware error";
                }
            }
            else
            {
                this.ErrorMsg = GetType().Name + " 接收到的长度不正确";
            }
        }
    }
}
