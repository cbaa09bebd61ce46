namespace Cyretix.As.Oib.SiplacePro.Contracts { public static class Constants { public const string ContractsVersion = "5.1"; } }
