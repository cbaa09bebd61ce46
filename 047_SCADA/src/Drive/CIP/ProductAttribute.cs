using System;

namespace SCADA.Drive.CIP
{
    /// <summary>
    /// Filled from the identity reply at offsets 44 to 57, with the name read from offset 58.
    /// </summary>
    class ProductAttribute
    {
        public Int16 VendorID { get; set; }//Vendor ID
        public Int16 DeviceType { get; set; }//Device Type
        public Int16 ProductCode { get; set; }//Product Code
        public Int16 Revision { get; set; }//Revision
        public Int16 Status { get; set; }//Status
        public Int32 SerialNumber { get; set; }//Serial Number
        public string ProductName { get; set; }//Product Name
    }
}
