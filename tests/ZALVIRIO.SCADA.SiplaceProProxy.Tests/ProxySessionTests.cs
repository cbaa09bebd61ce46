using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using Cyretix.As.Oib.Common.ServiceModel;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Xunit;
using Data = Cyretix.As.Oib.SiplacePro.Contracts.Data;

namespace ZALVIRIO.SCADA.SiplaceProProxy.Tests
{
    /// <summary>The contracts the stand-in line server answers on its one address.</summary>
    public interface ILineServer : ISession, IBoard { }

    /// <summary>
    /// Plain in-process stand-in of the SIPLACE Pro line server: a session, one board folder and the boards the
    /// test puts into it. Every other call is refused.
    /// </summary>
    public class LineServer : DispatchProxy
    {
        public const int BoardFolderOid = 900, FirstBoardOid = 1000;
        public readonly List<Data.Business.Objects.Board> Boards = new List<Data.Business.Objects.Board>();

        /// <summary>Puts a board into the board folder under the next OID.</summary>
        public void AddBoard(string name, double length, double width)
        {
            int oid = FirstBoardOid + Boards.Count;
            var identity = new Data.Architecture.Objects.Identity
            {
                OID = oid, ObjectServerType_Int = (int)ObjectServerType.Board, ObjectType_Int = (int)ObjectType.Board,
                Aliases = new List<Data.Architecture.Objects.Alias> { new Data.Architecture.Objects.Alias { OID = oid, Name = name, FolderID = BoardFolderOid } }
            };
            Boards.Add(new Data.Business.Objects.Board { OID = oid, Identity = identity, ObjectType_Int = (int)ObjectType.Board, Length = length, Width = width, EnforcedFiducialCount_Int = 0 });
        }

        protected override object Invoke(MethodInfo method, object[] args)
        {
            switch (method.Name)
            {
                case "LoadData": return new Data.Architecture.Objects.Session { SessionId = "S1", WorkerProcessId = 1, SPIVersion = "1.0", ProductVersion = "1.0", ModelVersion = "1.0", XmlVersion = "1.0", ServerName = "stand-in" };
                case "GetFolders": return new List<Data.Business.Objects.Folder> { new Data.Business.Objects.Folder { OID = BoardFolderOid, Name = "Boards", ParentId = 0, TypeOfFolder_Int = (int)FolderType.Board, ObjectType_Int = (int)ObjectType.Folder } };
                case "GetIdentities": return Boards.Select(b => b.Identity).ToList();
                case "LoadNi": return Boards.Single(b => b.OID == (int)args[0]);
                default: throw new NotSupportedException("The stand-in line server does not serve " + method.Name);
            }
        }
    }

    public interface IVisionLineServer : IPrinterLineServer, IVisionDataManager, ICameraBlobContainer { }

    /// <summary>The printer stand-in that also serves the vision data manager and new blob containers.</summary>
    public class VisionLineServer : PrinterLineServer
    {
        public object[] AssociationArgs;

        protected override object Invoke(MethodInfo method, object[] args)
        {
            switch (method.Name)
            {
                case "GetVisionDataManager": return new Data.Business.Objects.VisionDataManager { OID = 950, ObjectType_Int = (int)ObjectType.VisionDataManager };
                case "Create": return new Data.Business.Objects.CameraBlobContainer { OID = 3000, ObjectType_Int = (int)ObjectType.CameraBlobContainer };
                case "AssociationChanged_Int": AssociationArgs = args; return null;
                case "BlobContainersAdd": return null;
                default: return base.Invoke(method, args);
            }
        }
    }

    public interface IPlacementOffsetLineServer : IPrinterLineServer, IPlacementOffset { }

    /// <summary>The printer stand-in that also creates placement offsets from the data it is sent.</summary>
    public class PlacementOffsetLineServer : PrinterLineServer
    {
        protected override object Invoke(MethodInfo method, object[] args)
        {
            if (method.Name == "CreateWithInitialData")
            {
                var data = (Data.Business.Objects.PlacementOffset)args[0];
                data.OID = 4000;
                data.ObjectType_Int = (int)ObjectType.PlacementOffset;
                return data;
            }
            return base.Invoke(method, args);
        }
    }

    public class ProxySessionTests
    {
        [Fact]
        public void SessionReadsBoardFromLineServer()
        {
            // The README example: a stand-in line server with one board, a session on it, the board read back.
            var server = DispatchProxy.Create<ILineServer, LineServer>();
            ((LineServer)server).AddBoard("MainBoard", 250.5, 120);
            InProcessServer.Register("inproc://lineserver/SiplacePro", server);

            Session session = SessionManager.GetOrCreateSession(new EndpointAddress("inproc://lineserver/SiplacePro"));
            var board = (Board)session.GetObject("Boards\\MainBoard", ObjectServerType.Board);
            Console.WriteLine($"{board.OID}: {board.Length} x {board.Width} mm");
            session.Dispose();

            Assert.Equal(LineServer.FirstBoardOid, board.OID);
            Assert.Equal(250.5, board.Length);
            Assert.Equal(120, board.Width);
            InProcessServer.Unregister("inproc://lineserver/SiplacePro");
        }

        [Fact]
        public void FolderRefusesItselfAsParent()
        {
            // A folder made its own parent would leave FullPath and the parent walk looping forever.
            var server = DispatchProxy.Create<ILineServer, LineServer>();
            InProcessServer.Register("inproc://lineserver/Folders", server);
            Session session = SessionManager.GetOrCreateSession(new EndpointAddress("inproc://lineserver/Folders"));
            Folder boards = session.GetFolder(LineServer.BoardFolderOid);

            Assert.Throws<ArgumentException>(() => boards.ParentFolder = boards);
            session.Dispose();
            InProcessServer.Unregister("inproc://lineserver/Folders");
        }

        [Fact]
        public void BlobContainerAssociationIsSentUnderItsOwnOid()
        {
            var server = DispatchProxy.Create<IVisionLineServer, VisionLineServer>();
            InProcessServer.Register("inproc://visionserver/SiplacePro", server);
            Session session = SessionManager.GetOrCreateSession(new EndpointAddress("inproc://visionserver/SiplacePro"));
            var printer = (Printer)session.GetObject("Printers\\Printer1", ObjectServerType.Printer);
            var container = new CameraBlobContainer(session);

            session.VisionDataManager.BlobContainers.Add(printer.Identity, container);

            Assert.Equal(container.OID, ((VisionLineServer)server).AssociationArgs[0]);
            session.Dispose();
            InProcessServer.Unregister("inproc://visionserver/SiplacePro");
        }

        [Fact]
        public void UndoneChangeIsRedoneByUndoingAgain()
        {
            var server = DispatchProxy.Create<IPlacementOffsetLineServer, PlacementOffsetLineServer>();
            InProcessServer.Register("inproc://offsetserver/SiplacePro", server);
            Session session = SessionManager.GetOrCreateSession(new EndpointAddress("inproc://offsetserver/SiplacePro"));
            var offset = new PlacementOffset(null, 1.5, null, session);
            var operation = new UndoOperation(new UndoProperty(PropertyId.PlacementOffset_OffsetX, 0.5));

            ((IUndo)offset).Undo(operation);
            Assert.Equal(0.5, offset.OffsetX);
            ((IUndo)offset).Undo(operation);
            Assert.Equal(1.5, offset.OffsetX);
            session.Dispose();
            InProcessServer.Unregister("inproc://offsetserver/SiplacePro");
        }
    }
}
