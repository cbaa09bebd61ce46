using System;

namespace ZALVIRIO.SCADA.IO.Modbus
{
        //Modbus功能碼
        public enum FunCode
        {
            /// <summary>
            /// Values are the Modbus function codes sent on the wire, so they must not be
            /// renumbered; 0xF is 15.
            /// </summary>
            ReadCoil = 0x01          //讀取Coil(0xxxx)
            , ReadInputStatus = 0x02   //讀取Input Status(1xxxx)
            , ReadHolding = 0x03       //讀取Holding Register(4xxxx)
            , ReadInputRegister = 0x04 //讀取Input Register(3xxxx)
            , WriteCoil = 0x05         //設定單一Coil(0xxxx)
            , WriteHolding = 0x06     //寫單一Holding(4xxxx)
            , ReadExceptionStatus = 0x07//Read Exception Status - Serial Line only
            , WriteMultiCoil = 0xF       //強制多個Coil(0xxxx)
            , WriteMultiHolding = 0x10 //寫多個Holding(4xxxx)
            , ReadReportSlaveId = 0x11  // Report Slave ID - Serial Line only
            , ReadFile = 0x14  // Read File Record
            , WriteFile = 0x15 // Write File Record

        }
        public enum RegisterType
        {
            /// <summary>
            /// Holding_Bit shares value 3 with Holding, and InputRegister_Bit shares 4 with
            /// InputRegister, so casting 3 or 4 back to this enum cannot tell word access from bit
            /// access, and ToString may give either name.
            /// </summary>
            Coil = 1 //Bit
            , InputStatus = 2 //Bit
            , Holding = 3 //Word
            , Holding_Bit = 3 //Bit
            , InputRegister = 4 //Word
            , InputRegister_Bit = 4 //Bit
            , ExceptionStatus = 7 //Byte?
        }
        
    

    /// <summary>
    /// Digits name byte positions of a 64-bit value in memory order; SWAP12345678 keeps the order
    /// unchanged, SWAP87654321 reverses all eight bytes.
    /// </summary>
    public enum LongSwap
        {
            //也就是低記憶體位(0)->高記憶體位(7)
            //PLC:  Low ->  High     
            //MCS:High->  Low
            //OIS: 0--->  7
            SWAP12345678 = 1
            ,SWAP56781234
            ,SWAP21436587
            ,SWAP65872143
            ,SWAP87654321
                ,SWAP43218765
                ,SWAP78563412
                ,SWAP34127856
        }


        //DWord/Float32的換字方式
        public enum DWordSwap
        {
            /// <summary>
            /// Numbering starts at 1, so a default zero value matches no member.
            /// </summary>
            SWAP1234 = 1 //1234
            , SWAP2143 //2143
            , SWAP4321 //4321
            , SWAP3412 //3412
        }
        //Word的換字方式
        public enum WordSwap
        {
            SWAP12 = 1 //12
            , SWAP21 //21
        }
        //RTU的CRC的換字方式
        public enum CRCFormat
        {
            /// <summary>
            /// LH puts the CRC low byte first.
            /// </summary>
            LH = 1
            , HL
        }
        //協定格式
        public enum ProtocolFormat
        {
            RTU = 1
            , ASCII
            , TCP
        }
}
