namespace SCADA.Consts
{
    /// <summary>
    /// Vendor display names referenced by driver Company attributes. Each value shows a Chinese
    /// name with the Latin name in parentheses, and drivers are grouped by this exact string, so
    /// changing a value regroups every driver that uses it.
    /// </summary>
    public class CompanyNames
    {
        /// <summary>
        /// 莫迪康
        /// </summary>
        public const string Modicon = "莫迪康(Modicon)";
        /// <summary>
        /// 三菱
        /// </summary>
        public const string Mitsubishi = "三菱电机(Mitsubishi)";
        /// <summary>
        /// 西门子
        /// </summary>
        public const string Siemens = "西门子(Siemens)";
        /// <summary>
        /// 欧姆龙
        /// </summary>
        public const string Omron = "欧姆龙(Omron)";
        /// <summary>
        /// 基恩士
        /// </summary>
        public const string Keyence = "基恩士(Keyence)";
        /// <summary>
        /// 松下
        /// </summary>
        public const string Panasonic = "松下(Panasonic)";
        /// <summary>
        /// 和泉
        /// </summary>
        public const string Idec = "和泉(IDEC)";
        /// <summary>
        /// 安川电机
        /// </summary>
        public const string Yaskawa = "安川电机(Yaskawa)";
        /// <summary>
        /// 台达
        /// </summary>
        public const string Delta = "台达(Delta)";
        /// <summary>
        /// 永宏
        /// </summary>
        public const string Fatek = "永宏(FATEK)";
        /// <summary>
        /// 信捷
        /// </summary>
        public const string XinJie = "信捷(XINJIE)";
        /// <summary>
        /// 汇川
        /// </summary>
        public const string Inovance = "汇川(Inovance)";
        /// <summary>
        /// 阿特拉斯
        /// </summary>
        public const string Atlas = "阿特拉斯(Atlas)";
        /// <summary>
        /// 罗克韦尔
        /// </summary>
        public const string AB = "罗克韦尔(AllenBradley)";
        /// <summary>
        /// 光洋
        /// </summary>
        public const string Koyo = "光洋(Koyo)";
        /// <summary>
        /// 上海英展
        /// </summary>
        public const string YingZhan = "上海英展";
        /// <summary>
        /// Opc
        /// </summary>
        public const string OPC = "OPC";
        /// <summary>
        /// 扫码设备
        /// </summary>
        public const string ScanReader = "扫码枪(BarcodeScanner)";
        /// <summary>
        /// 发那科
        /// </summary>
        public const string Fanuc = "发那科(Fanuc)";
        /// <summary>
        /// 库卡
        /// </summary>
        public const string KuKa = "库卡(Kuka)";
        /// <summary>
        /// 川崎
        /// </summary>
        public const string Kawasaki = "库卡(Kawasaki)";
        /// <summary>
        /// ABB
        /// </summary>
        public const string ABB = "ABB";
        /// <summary>
        /// 其他
        /// </summary>
        public const string Others = "Others";
    }
}
