using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using Cyretix.As.Oib.Common.ServiceModel;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Xunit;
using Data = Cyretix.As.Oib.SiplacePro.Contracts.Data;

namespace ZALVIRIO.SCADA.SiplaceProProxy.Tests
{
    public interface IPrinterLineServer : ISession, IPrinter { }

    /// <summary>Stand-in line server with one printer whose IP name the server sends as null.</summary>
    public class PrinterLineServer : DispatchProxy
    {
        public const int FolderOid = 901, PrinterOid = 2000;
        public readonly List<string> Calls = new List<string>();

        protected override object Invoke(MethodInfo method, object[] args)
        {
            Calls.Add(method.Name);
            var identity = new Data.Architecture.Objects.Identity
            {
                OID = PrinterOid, ObjectServerType_Int = (int)ObjectServerType.Printer, ObjectType_Int = (int)ObjectType.Printer,
                Aliases = new List<Data.Architecture.Objects.Alias> { new Data.Architecture.Objects.Alias { OID = PrinterOid, Name = "Printer1", FolderID = FolderOid } }
            };
            switch (method.Name)
            {
                case "LoadData": return new Data.Architecture.Objects.Session { SessionId = "S2", WorkerProcessId = 1, SPIVersion = "1.0", ProductVersion = "1.0", ModelVersion = "1.0", XmlVersion = "1.0", ServerName = "stand-in" };
                case "GetFolders": return new List<Data.Business.Objects.Folder> { new Data.Business.Objects.Folder { OID = FolderOid, Name = "Printers", ParentId = 0, TypeOfFolder_Int = (int)FolderType.Printer, ObjectType_Int = (int)ObjectType.Folder } };
                case "GetIdentities": return new List<Data.Architecture.Objects.Identity> { identity };
                case "LoadNi": return new Data.Business.Objects.Printer { OID = PrinterOid, Identity = identity, ObjectType_Int = (int)ObjectType.Printer, Type = 0, IPName = null };
                case "Commit": return new Dictionary<int, int>();
                case "StartTransaction": case "set_IPName": return null;
                default: throw new NotSupportedException("The stand-in line server does not serve " + method.Name);
            }
        }
    }

    public class NullStringSetterTests
    {
        [Fact]
        public void StringPropertyLoadedAsNullCanBeSet()
        {
            var server = DispatchProxy.Create<IPrinterLineServer, PrinterLineServer>();
            InProcessServer.Register("inproc://printerserver/SiplacePro", server);
            try
            {
                Session session = SessionManager.GetOrCreateSession(new EndpointAddress("inproc://printerserver/SiplacePro"));
                var printer = (Printer)session.GetObject("Printers\\Printer1", ObjectServerType.Printer);
                Assert.Null(printer.IPName);

                printer.IPName = "10.0.0.7";

                Assert.Equal("10.0.0.7", printer.IPName);
                Assert.Contains("set_IPName", ((PrinterLineServer)server).Calls);
                session.Dispose();
            }
            finally
            {
                InProcessServer.Unregister("inproc://printerserver/SiplacePro");
            }
        }
    }
}
