/*
 * Code tables for the CIP driver. They hold the encapsulation command codes that CIPHeader writes
 * as two bytes and the header status values matched in CIPMessage.Decoding. They also hold the
 * service codes and the data type bytes that pick a conversion in CipMessageItem.
 */
using System;

namespace SCADA.Drive.CIP
{
    public enum CIPCmdType : short
    {
        ListTargets = 0X0001,
        ListServices = 0X0004,
        ListIdentity = 0X0063,
        ListInterfaces = 0X0064,
        RequestRegister = 0X0065,
        RequestUnRegister = 0X0066,
        /// <summary>
        /// Used for the connection-open request and for every CIPCmd read frame.
        /// </summary>
        RequestOpen = 0X006f,
        RequestCIP = 0X0070,
        RequestTrans = 0X0071,
    }

    public enum CIPStatus : int
    {
        OK = 0X00,
        UnsupportCmd = 0X01, //发送方发出了无效或不受支持的封装命令
        LowMemory = 0X02,//64h && 81h 接收器中的内存资源不足，无法处理命令
        PackIncorrect = 0X03, //64h && 81h	封装消息的数据部分中的数据格式不正确
        InvalidSessinHandle = 0X64,// 违规的session handle
        MsgLenthInvalid = 0X65,//目标收到长度无效的消息
        UnsupportOnEcap = 0X69,//不支持的封装协议修订
    }

    /// <summary>
    /// AB PLC 服务代码枚举
    /// </summary>
    enum AbCIPServcieCode : byte
    {
        NoneVal_0x00 = 0x00,
        GetAtrributList_0x01 = 0x01,
        GetAtrributService_0x03 = 0x03,
        SetAtrributList_0x04 = 0x04,
        GetAtrributListAllService_0x05 = 0x05,
        GetAtrributSigleService_0x0E = 0x0E,
        SetAtrributSigleService_0x10 = 0x10,
        ForwardOpenService_0x54 = 0x54,

        GetBitData_0x90 = 0x90,
        SetBitData_0x91 = 0x91
    }
    /// <summary>
    /// AB PLC 数据类型。
    /// </summary>
    public enum CipDataType : byte
    {
        /// <summary>
        /// Matched against the type byte read at offset 4 (6 when shifted) of each reply item.
        /// </summary>
        Bool = 0xC1,
        Byte = 0xC2,
        Short = 0xC3,
        UShort = 0xD2,
        Int = 0xC4,
        UInt = 0xD3,
        Float = 0xCA,
        Double = 0xCB,
        String = 0xD0,
    }

}
