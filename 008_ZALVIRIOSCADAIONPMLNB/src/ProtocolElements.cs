/*
 * Plain data classes, one per protocol message, that are meant as items for NPMLNBCommand's
 * NPMCommand list, where XmlHepler.ToXElement turns each into an XML element. Every class except
 * Header carries XmlRoot("Element"). That attribute only takes effect when XmlSerializer writes
 * the class as the root object, and then each such class becomes an <Element> no matter its name.
 * Reply classes repeat their request's identifying fields and add Result or feeder fields. The
 * classes share no base type, so a field added to one is not picked up by the others.
 */
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.IO.SMT;
using System;
using System.Xml.Serialization;

namespace ZALVIRIO.SCADA.IO.NPMLNB
{
    /// <summary>
    /// TransactionID is a string here and in the SetupAudit classes, but an int in Verification and
    /// VerificationReply, so moving an ID between them needs conversion.
    /// </summary>
    [XmlRoot("Element")]
    public class Cancel
    {
        public string TransactionID { set; get; }
        public string Date { set; get; }
        public Int32 MCNo { set; get; }
        public Int32 TableSide { set; get; }
    }

    [XmlRoot("Element")]
    public class EventFilter
    {
        /// <summary>
        /// Both codes are strings, while MachineEvent holds EventCode as Int32; comparing a filter
        /// with an event needs a conversion.
        /// </summary>
        public string EventCode { set; get; }
        public string EventSubCode { set; get; }
    }

    /// <summary>
    /// Header has no XmlRoot, so XmlSerializer names its root after the class. NPMLNBCommand fills
    /// only CommandName and ResultCode, leaving SystemName, SystemVersion and SessionId null, and
    /// XmlSerializer leaves null strings out of its output.
    /// </summary>
    public class Header
    {
        [XmlElement()]
        public string SystemName { set; get; }
        [XmlElement()]
        public string SystemVersion { set; get; }
        [XmlElement()]
        public string SessionId { set; get; }
        [XmlElement()]
        public string CommandName { set; get; }
        [XmlElement()]
        public Int32 ResultCode { set; get; }
    }

    [XmlRoot("Element")]
    public class Interlock
    {
        public Int32 MCNo { set; get; }

    }

    [XmlRoot("Element")]
    public class InterlockRelease
    {
        public Int32 MCNo { set; get; }
    }
    [XmlRoot("Element")]
    public class InterlockReleaseReply
    {
        public Int32 MCNo { set; get; }
        public Int32 Result { set; get; }
    }

    [XmlRoot("Element")]
    public class InterlockReply
    {
        public Int32 MCNo { set; get; }
        public Int32 Result { set; get; }
    }

    [XmlRoot("Element")]
    public class MachineEvent
    {
        public string Date { set; get; }
        public Int32 MCNo { set; get; }
        public Int32 MDLN { set; get; }
        /// <summary>
        /// Under XmlSerializer's default naming, the element takes the property name as spelled, so
        /// renaming this property changes the serialized element name.
        /// </summary>
        public Int32 EvnetSerial { set; get; }
        public Int32 EventCode { set; get; }
        public Int32 EventDetailCode { set; get; }
        public string PcbID { set; get; }
        public string PCBSerial { set; get; }
        public Int32 Stage { set; get; }
        public Int32 IncidentPlace { set; get; }
        public string Lane { set; get; }
        public Int32 AxisNumber { set; get; }
        public Int32 AxisErrorCause { set; get; }
        public Int32 HeadNumber { set; get; }
        public Int32 NozzlePosition { set; get; }
        public Int32 NozzleNumber { set; get; }
        public Int32 FeederAddress { set; get; }
        public Int32 FeederSubAddress { set; get; }
        public string ExhaustCode { set; get; }
        public string BadHeadNozzleIncidentCode { set; get; }
        public Int32 BoardNumber { set; get; }
        public Int32 WiringComErrorCode { set; get; }
        public Int32 ConveryingErrorPlace { set; get; }
        public Int32 ConveryingErrorCode { set; get; }
        public string VacuumSensorErrorCode { set; get; }
        public string VacuumSensorErrorMeasurement { set; get; }
        public string VacuumSensorErrorBorder { set; get; }
        public Int32 CurrentPcbPosition { set; get; }
        public Int32 PreviousPcbPosition { set; get; }
        public string SplicingDetectionCode { set; get; }
    }

    [XmlRoot("Element")]
    public class MountExchangeReel
    {
        public Int32 MCNo { set; get; }
        public Int32 Stage { set; get; }
        public Int32 Lane { set; get; }
        public string Code { set; get; }
        public string BLKCode { set; get; }
        public string BLKSerial { set; get; }
        public Int32 FAdd { set; get; }
        public Int32 FSAdd { set; get; }
        public Int32 Use { set; get; }
        public Int32 PEStatus { set; get; }
        public Int32 PCStatus { set; get; }
        public Int32 Remain { set; get; }
        public Int32 Init { set; get; }
        public string Parts { set; get; }
        public string Lot { set; get; }
        public string Vendor { set; get; }
        public string Custom { set; get; }
        public string Operator { set; get; }
        public string ReelID { set; get; }
    }

    [XmlRoot("Element")]
    public class MountLatestReel
    {
        public Int32 MCNo { set; get; }
        public string BLKCode { set; get; }
        public string BLKSerial { set; get; }
        public Int32 FAdd { set; get; }
        public Int32 FSAdd { set; get; }
        public Int32 Use { set; get; }
        public Int32 PEStatus { set; get; }
        public Int32 PCStatus { set; get; }
        public Int32 Remain { set; get; }
        public Int32 Init { set; get; }
        public string Parts { set; get; }
        public string Lot { set; get; }
        public string Vendor { set; get; }
        public string Custom { set; get; }
        public string Operator { set; get; }
        public string ReelID { set; get; }
    }

    [XmlRoot("Element")]
    public class PartsEvent
    {
        public string Date { set; get; }
        public Int32 Type { set; get; }
        public Int32 MCNo { set; get; }
        public Int32 FAdd { set; get; }
        public Int32 FSAdd { set; get; }
        public string Operator { set; get; }
        public string Parts { set; get; }
        public string Lot { set; get; }
        public string Vendor { set; get; }
        public string ReelID { set; get; }
        /// <summary>
        /// Spelled Chiplni here and in ProductDataSend but ChipLni in Verification; with default
        /// naming these serialize as differently cased element names.
        /// </summary>
        public Int32 Chiplni { set; get; }
        public Int32 ChipRemain { set; get; }
        public string FeederSerial { set; get; }
    }
    [XmlRoot("Element")]
    public class ProductDataRequest
    {
        public string Date { set; get; }
        public Int32 MCNo { set; get; }
    }

    [XmlRoot("Element")]
    public class ProductDataSend
    {
        public string Date { set; get; }
        public Int32 MCNo { set; get; }
        public Int32 Lane { set; get; }
        public string MjsFileName { set; get; }
        public string MjsGroupName { set; get; }
        public string LotName { set; get; }
        public string FAdd { set; get; }
        public string FSAdd { set; get; }
        public string PartsName { set; get; }
        public Int32 Chiplni { set; get; }
        public Int32 FdrType { set; get; }
        public Int32 FdrWidth { set; get; }
        public Int32 FdrPitch { set; get; }
    }

    [XmlRoot("Element")]
    public class ProductionStartOK
    {
        public Int32 MCNo { set; get; }
        public Int32 Lane { set; get; }

    }

    [XmlRoot("Element")]
    public class SetupAuditMode
    {
        public string TransactionID { set; get; }
        public string Date { set; get; }
        public Int32 Mode { set; get; }
        public Int32 Recovery { set; get; }
        public Int32 MCNo { set; get; }
        public Int32 TableSide { set; get; }

    }

    [XmlRoot("Element")]
    public class SetupAuditModeReply
    {
        public string TransactionID { set; get; }
        public string Date { set; get; }
        public Int32 Mode { set; get; }
        public Int32 Recovery { set; get; }
        public Int32 MCNo { set; get; }
        public Int32 TableSide { set; get; }
        public Int32 FAdd { set; get; }
        public Int32 FSAdd { set; get; }
    }

    [XmlRoot("Element")]
    public class SetupCompletion
    {
        public Int32 MCNo { set; get; }
    }

    [XmlRoot("Element")]
    public class Verification
    {
        public int TransactionID { set; get; }
        public string Date { set; get; }
        public Int32 Mode { set; get; }
        public Int32 WriteArea { set; get; }
        public Int32 MCNo { set; get; }
        public Int32 TableSide { set; get; }
        public Int32 FAdd { set; get; }
        public Int32 FSAdd { set; get; }
        public string Operator { set; get; }
        public string Parts { set; get; }
        public string Lot { set; get; }
        public string Vendor { set; get; }
        public string ReelID { set; get; }
        public Int32 ChipLni { set; get; }
        public Int32 ChipRemain { set; get; }
    }

    [XmlRoot("Element")]
    public class VerificationReply
    {
        public int TransactionID { set; get; }
        public string Date { set; get; }
        public Int32 Mode { set; get; }
        public Int32 WriteArea { set; get; }
        public Int32 MCNo { set; get; }
        public Int32 TableSide { set; get; }
        public int FAdd { set; get; }
        public int FSAdd { set; get; }
        public string FeederSerial { set; get; }
        public Int32 Result { set; get; }
    }
}
