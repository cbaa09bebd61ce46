/*
 * Defines the protocol settings type for this device family and the classes that hold the Index,
 * Time and Count sections of a machine log. NPMDevice fills these classes in two ways. For .INF
 * files it deserializes each XML element, so every property is read from the attribute with the
 * same name. For .U01 files it walks the properties by reflection and looks up each name as a key
 * in the matching INI section. Property names therefore serve as both attribute names and INI
 * keys, and renaming one changes what is read in both formats.
 */
namespace ZALVIRIO.SCADA.IO.NPM
{
    #region Using Directives

    using System;
    using Newtonsoft.Json;
    using ZALVIRIO.SCADA.IO.SMT;

    #endregion Using Directives

    public class NPMConfig : SMTConfig
    {
        /// <summary>
        /// Reports this class's full name, a comma and its own manifest module file name, even
        /// though SMTConfig is the base; the empty setter discards any assigned value, so
        /// deserialization cannot change it.
        /// </summary>
        public override string ClassType { get => typeof(NPMConfig).FullName + "," + typeof(NPMConfig).Assembly.ManifestModule.Name; set { } }
    }

    #region 时间

    /// <summary>
    /// Every property here must stay double, because the .U01 path fills them by reflection with
    /// double.Parse and a property of another type would make SetValue throw. Missing INI keys are
    /// read as "0", and missing XML attributes keep the default of 0.
    /// </summary>
    [System.Xml.Serialization.XmlRoot("Time")]
    public class NPMTime
    {
        [System.Xml.Serialization.XmlAttribute]
        public double PowerON { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double Change { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double ProdView { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double Mente { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double DataEdit { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double UnitAdjust { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double Idle { get; set; }

        /// <summary>
        /// Prod minus TotalStop gives the device's run total: with Prod 1000 and TotalStop 200, the
        /// run total is 800.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public double Prod { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double Actual { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double Load { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double BRcg { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double Mount { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double TotalStop { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double Fwait { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double Rwait { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double Swait { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double Cwait { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double Bwait { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double Pwait { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double SCStop { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double SCEStop { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double OthrStop { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double CnvStop { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double BrcgStop { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double Trbl { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double MHRcgStop { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double FBStop { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double BNDRcgStop { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double CPErr { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double CRErr { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double CDErr { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double CMErr { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double CTErr { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double TRSErr { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double PRDStop { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double JudgeStop { get; set; }

        /// <summary>
        /// OtherLStop is taken out of the stop total and added to the other-time total, so the four
        /// derived totals still add up to PowerON.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public double OtherLStop { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double BNDStop { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double McFwait { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double McRwait { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double JointPassWait { get; set; }
    }

    #endregion 时间

    #region 拾取数据

    [System.Xml.Serialization.XmlRoot("MountPickupFeederData")]
    public class NPMPickUpInfo
    {
    }

    #endregion 拾取数据

    #region 生产数据

    /// <summary>
    /// Every property is an int filled with int.Parse on the .U01 path, so a value with a decimal
    /// point, or one outside the Int32 range, fails there.
    /// </summary>
    [System.Xml.Serialization.XmlRoot("Count")]
    public class NPMCount
    {
        [System.Xml.Serialization.XmlAttribute]
        public int Board { get; set; }

        /// <summary>
        /// If Module falls below the stored value while the file's time is later than the last one,
        /// the device calls Clear and counts the whole Module value as the quantity.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public int Module { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public int Tpickup { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public int TPMiss { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public int TRMiss { get; set; }

        /// <summary>
        /// The device code turns LotBoard into the board ID. Module is compared with the last
        /// stored Module value to work out the board quantity.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public int LotBoard { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public int LotModule { get; set; }
    }

    #endregion 生产数据

    #region 生产准备

    /// <summary>
    /// All three properties are strings and are copied as read; MJSID becomes the program name of
    /// each board record.
    /// </summary>
    [System.Xml.Serialization.XmlRoot("Index")]
    public class IndexInfo
    {
        [System.Xml.Serialization.XmlAttribute]
        public string Author { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public string MJSID { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public string Comment { get; set; }
    }

    #endregion 生产准备
}
