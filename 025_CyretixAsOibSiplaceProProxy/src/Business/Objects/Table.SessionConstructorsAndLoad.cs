/*
 * Builds Table proxies in three ways: by asking the server channel to create a new table from a
 * resource id, either in the session's temporary table folder or in a given folder, optionally
 * with a name and user text; by loading an existing table by OID or path; or by wrapping a Table
 * data contract already in hand. Each channel call sits in the same retry loop, driven by the
 * session's IsServiceAlive, IsInitializing and MaxNumberOfRetryAttempts. Every path ends in
 * LoadData, which fills this proxy from the returned contract. The public constructors wrap their
 * loop in a TransactionScope and commit it afterwards, while the Load helpers used by the internal
 * constructors run the loop without one.
 */
using System;
using Cyretix.As.Oib.SiplacePro.Proxy;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using ProxyBiz = Cyretix.As.Oib.SiplacePro.Proxy.Business;
using ProxyBizObj = Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using ProxyBizTypes = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;

using ProxyTypes = Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.Common.Proxy;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{ 
    public sealed partial class Table : ProxyArch.BaseClasses.ServerObjectBase , System.Runtime.Serialization.IDeserializationCallback, ProxyArch.Interfaces.IProxy, ProxyArch.Interfaces.IUndo
	{

        #region Constructors

		/// <summary>
        /// This constructor takes the resource id and creates a new table in the temporary folder
		/// </summary>
        /// <param name = "resourceId">The resource id of the child resource</param>
        /// <param name = "session">The session to be used</param>
		public Table (ProxyBizTypes.ResourceIDs resourceId , ProxyArch.Objects.Session session) : base (session) 
		{

		// The scope is tied to SessionInstance. If the general catch below rethrows, control
		// leaves the using block before Commit is reached, so the scope is disposed without being
		// committed.
		using (ProxyArch.Objects.TransactionScope scope = new ProxyArch.Objects.TransactionScope(SessionInstance))
        {
            // The counter is never incremented in this method; it changes only through the ref
            // arguments passed to ReliableChannelHelper. The loop therefore ends on the break
            // after a successful call, on a rethrown exception, or when the value the helpers
            // leave in it is no longer below MaxNumberOfRetryAttempts.
            int numberOfTries = 0;

            while (numberOfTries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // The server call is skipped only when the session believes the service is
                    // down and is not initializing. During initialization the call is attempted
                    // even if IsServiceAlive is false: for example, IsServiceAlive=false with
                    // IsInitializing=true goes straight to the else branch.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        // No table is created on this pass. The helper gets the retry counter by
                        // reference, and the loop then comes round to test the flags again.
                        ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numberOfTries);

                    }
                    else
                    {
					// The temporary folder is looked up inside the try on every attempt, so a
					// communication failure during the lookup is retried the same way as one
					// during creation.
					int tempFolderOid = SessionInstance.GetTempFolder(ProxyTypes.ObjectServerType.Table).OID;
					// The integer value of the resource id and the folder OID are sent to the
					// server, and LoadData copies the returned Table contract into this proxy.
					this.LoadData(GetChannel().CreateFromFolder_Int((int)resourceId, tempFolderOid));

                    // Only a call that got through sets IsServiceAlive back to true. The break
                    // then stops further passes, so the create call is not issued a second time.
                    SessionInstance.IsServiceAlive = true;
                    break;
                    }
                }
                catch (System.ServiceModel.CommunicationException eComm)
                {
                    // WCF communication failures, and socket failures in the next catch, are
                    // handed to the helper with the counter by reference, and the loop continues;
                    // neither is rethrown here.
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref numberOfTries, eComm, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException eComm)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref numberOfTries, eComm, SessionInstance);
                }
                catch (Exception e)
                {
                    // Any other exception is logged at CATCH level and rethrown unchanged, which
                    // ends the loop without further attempts.
                    Logger.DoLog("Table(ProxyBizTypes.ResourceIDs resourceId, ProxyArch.Session session): Got exception!", Logger.LogLevel.CATCH, e);
                    throw;
                }
            }
            // Commit runs once the loop has ended without an exception escaping it.
            scope.Commit();
        }
			}
        
		/// <summary>
        /// This constructor takes the resource id and creates a new table in the given folder
		/// </summary>
        /// <param name = "resourceId">The resource id of the child resource</param>
        /// <param name = "folder">The folder in whicht the new object should be saved</param>
        /// <param name = "session">The session to be used</param>
		public Table (ProxyBizTypes.ResourceIDs resourceId, ProxyBizObj.Folder folder, ProxyArch.Objects.Session session) : base (session) 
		{

		// This is the same retry loop as the temporary-folder constructor, but the target folder
		// comes from the caller. A null folder fails on folder.OID inside the try, and the
		// resulting NullReferenceException falls to the general catch and is rethrown rather than
		// retried.
		using (ProxyArch.Objects.TransactionScope scope = new ProxyArch.Objects.TransactionScope(SessionInstance))
        {
            int numberOfTries = 0;

            while (numberOfTries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numberOfTries);

                    }
                    else
                    {
					this.LoadData(GetChannel().CreateFromFolder_Int((int)resourceId, folder.OID));

                    SessionInstance.IsServiceAlive = true;
                    break;
                    }
                }
                catch (System.ServiceModel.CommunicationException eComm)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref numberOfTries, eComm, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException eComm)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref numberOfTries, eComm, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("Table(ProxyBizTypes.ResourceIDs resourceId,ProxyBiz.Folder folder, ProxyArch.Session session): Got exception!", Logger.LogLevel.CATCH, e);
                    throw;
                }
            }
            scope.Commit();
        }
			}
        
        /// <summary>
        /// This constructor takes the resource id and creates a new table in the temporary folder
        /// </summary>
        /// <param name = "resourceId">The resource id of the child resource</param>
        /// <param name = "session">The session to be used</param>
		public Table (ProxyBizTypes.ResourceIDs resourceId , string strName, string strUserText, ProxyArch.Objects.Session session) : base (session) 
		{

		// Same shape as the first constructor. strName and strUserText are passed through to the
		// server unchanged, with no check here for null or empty values.
		using (ProxyArch.Objects.TransactionScope scope = new ProxyArch.Objects.TransactionScope(SessionInstance))
        {
            int numberOfTries = 0;

            while (numberOfTries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numberOfTries);

                    }
                    else
                    {
					int tempFolderOid = SessionInstance.GetTempFolder(ProxyTypes.ObjectServerType.Table).OID;
					// CreateFromFolderWithNameUserText_Int takes the name and user text along with
					// the resource id and temporary folder OID, so the new table carries them from
					// the single create call.
					this.LoadData(GetChannel().CreateFromFolderWithNameUserText_Int((int)resourceId, tempFolderOid, strName, strUserText));
 
                    SessionInstance.IsServiceAlive = true;
                    break;
                    }
                }
                catch (System.ServiceModel.CommunicationException eComm)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref numberOfTries, eComm, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException eComm)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref numberOfTries, eComm, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("Table(ProxyBizTypes.ResourceIDs resourceId,string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.CATCH, e);
                    throw;
                }
            }
            scope.Commit();
        }
			}

        /// <summary>
        /// This constructor takes the resource id and creates a new table in the given folder
        /// </summary>
        /// <param name = "resourceId">The resource id of the child resource</param>
        /// <param name = "folder">The folder in whicht the new object should be saved</param>
        /// <param name = "session">The session to be used</param>
        public Table(ProxyBizTypes.ResourceIDs resourceId, ProxyBizObj.Folder folder, string strName, string strUserText, ProxyArch.Objects.Session session) : base(session)
		{

		// Combines the caller's folder with name and user text. As with the other folder
		// constructors, a null folder fails on folder.OID inside the try and is rethrown, not
		// retried.
		using (ProxyArch.Objects.TransactionScope scope = new ProxyArch.Objects.TransactionScope(SessionInstance))
        {
            int numberOfTries = 0;

            while (numberOfTries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numberOfTries);

                    }
                    else
                    {
					this.LoadData(GetChannel().CreateFromFolderWithNameUserText_Int((int)resourceId, folder.OID, strName, strUserText));
 
                    SessionInstance.IsServiceAlive = true;
                    break;
                    }
                }
                catch (System.ServiceModel.CommunicationException eComm)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref numberOfTries, eComm, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException eComm)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref numberOfTries, eComm, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("Table(ProxyBizTypes.ResourceIDs resourceId,ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.CATCH, e);
                    throw;
                }
            }
            scope.Commit();
        }
			}

        /// <summary>
        /// This constructor takes the resource id and creates a new table in the given folder
        /// </summary>
        /// <param name = "resourceId">The resource id of the child resource</param>
        /// <param name = "folder">The folder in whicht the new object should be saved</param>
        /// <param name = "session">The session to be used</param>
        public Table(ProxyBizTypes.ResourceIDs resourceId, ProxyBizObj.Folder folder, string strName, ProxyArch.Objects.Session session) : base(session)
		{

		// Name-only variant: only strName is sent, through CreateFromFolderWithName_Int, and the
		// same retry and commit rules apply.
		using (ProxyArch.Objects.TransactionScope scope = new ProxyArch.Objects.TransactionScope(SessionInstance))
        {
            int numberOfTries = 0;

            while (numberOfTries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numberOfTries);

                    }
                    else
                    {
					this.LoadData(GetChannel().CreateFromFolderWithName_Int((int)resourceId, folder.OID, strName));
 
                    SessionInstance.IsServiceAlive = true;
                    break;
                    }
                }
                catch (System.ServiceModel.CommunicationException eComm)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref numberOfTries, eComm, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException eComm)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref numberOfTries, eComm, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("Table(ProxyBizTypes.ResourceIDs resourceId,ProxyBiz.Folder folder,string strName, ProxyArch.Session session): Got exception!", Logger.LogLevel.CATCH, e);
                    throw;
                }
            }
            scope.Commit();
        }
			}


		#endregion

		#region internal Constructors

        /// <summary>
        /// Loads an existing table by object id. Unlike the public constructors, no
        /// TransactionScope surrounds the server call.
        /// </summary>
        internal Table(int nOid, ProxyArch.Objects.Session session)
            : base(session)
        {
            Load(nOid);

        }

        /// <summary>
        /// Same as the OID constructor, but resolves the table by path through the string overload
        /// of Load.
        /// </summary>
        internal Table(string strPath, ProxyArch.Objects.Session session)
            : base(session)
        {
            Load(strPath);
        }

		#endregion

        /// <summary>
        /// Builds the proxy straight from a contract already received, so there is no server call
        /// and no retry loop.
        /// </summary>
        internal Table(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Table data, ProxyArch.Objects.Session session) : base(session)
        {
            LoadData(data);
        }

        internal Table(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NamedObjectBase data, ProxyArch.Objects.Session session) : base(session)
        {
            // The explicit cast throws InvalidCastException if data is some other NamedObjectBase.
            // By contrast, LoadDataFromBase ignores data of the wrong type.
            LoadData((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Table)data);
        }

        #region Private Methods

        /// <summary>
        /// Runs the same retry loop as the constructors around LoadNi with the OID, but commits no
        /// scope. Failures other than communication and socket errors are logged and rethrown to
        /// the calling constructor.
        /// </summary>
        private void Load(int nOid) 
		{

        int numberOfTries = 0;

            while (numberOfTries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numberOfTries);

                    }
                    else
                    {
				// The contract returned by LoadNi is applied to this proxy through LoadData before
				// the session is marked alive.
				this.LoadData(GetChannel().LoadNi(nOid));
							
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }

                }
                catch (System.ServiceModel.CommunicationException eComm)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref numberOfTries, eComm, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException eComm)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref numberOfTries, eComm, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("Table.Load(int nOid): Got exception!", Logger.LogLevel.CATCH, e);
                    throw;
                }
            }
        }

        /// <summary>
        /// String twin of Load(int): the path goes to the LoadNi overload that takes a string, with
        /// the same retry and logging behaviour.
        /// </summary>
        private void Load(string strPath)
        {

        int numberOfTries = 0;

            while (numberOfTries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numberOfTries);

                    }
                    else
                    {
				// Any value of strPath, including null or empty, is passed to the server as is;
				// this method does no validation of its own.
				this.LoadData(GetChannel().LoadNi(strPath));
							
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }

                }
                catch (System.ServiceModel.CommunicationException eComm)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref numberOfTries, eComm, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException eComm)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref numberOfTries, eComm, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("Table.Load(string strPath): Got exception!", Logger.LogLevel.CATCH, e);
                    throw;
                }
            }
        }

        #endregion
		
		#region Internal methods

		/// <summary>
		/// Overrides the base hook that receives an untyped ObjectBase. Data that is null or is not
		/// a Table contract is skipped without error, and the proxy's state is left as it was.
		/// </summary>
		internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data) 
		{
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Table typedData = data as Contracts.Data.Business.Objects.Table;
            if (typedData != null)
            {
                this.LoadData(typedData);
            }
        }
        #endregion

		}

	}
