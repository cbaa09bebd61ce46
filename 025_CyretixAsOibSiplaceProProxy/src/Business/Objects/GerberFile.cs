/*
 * Client-side proxy for a Gerber file record that lives on a server. It keeps local copies of the
 * raw-data stream reference, original file name, X/Y offset, scale, angle, coordinate system, a
 * rendering flag and a list of layer display settings. Constructors create the server object over
 * a channel and fill the fields from the returned data through LoadData. Each property setter
 * sends the value to the server, records the old value with the RollbackManager and only then
 * changes the field, inside a TransactionScope with a retry loop. Server notifications, IUndo.Undo
 * and the Find/Get walkers read or rewrite the same fields and the settings list.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using System.Runtime.Serialization;
using System.ComponentModel.Design;
using System.Net.Sockets;
using System.ServiceModel;

using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Proxy for one server-side Gerber file. Property reads return local fields without a server
    /// call. Writes go to the server first. Marked serializable, so a binary copy must be
    /// reattached to a session in OnDeserialization before it can talk to the server.
    /// </summary>
    [Serializable]
    public sealed class GerberFile : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        /// <summary>
        /// Reference to the child stream object holding the raw Gerber bytes. The server receives
        /// only its OID. It is null when the server data has no stream.
        /// </summary>
        private StreamWrapper _fieldRawGerberData;
        /// <summary>
        /// Starts as an empty string until LoadData copies the server value. The setter compares
        /// with string.Equals, so null and an empty string count as different values.
        /// </summary>
        private string _fieldOriginalFileName = "";
        /// <summary>
        /// X offset. Its RangeValue attribute gives -2000 to 2000, but nothing in this class checks
        /// that range before sending.
        /// </summary>
        private double _fieldOffsetX = 0;
        /// <summary>
        /// Y offset, with the same -2000 to 2000 attribute range as OffsetX. This class does not
        /// enforce it either.
        /// </summary>
        private double _fieldOffsetY = 0;
        /// <summary>
        /// Scale in percent, starting at 100 before any load. Its RangeValue attribute gives 1 to
        /// 1000.
        /// </summary>
        private double _fieldScale = 100;
        /// <summary>
        /// Rotation angle. It has no RangeValue attribute, so any double, including negative or
        /// above 360, is passed through to the server unchanged.
        /// </summary>
        private double _fieldAngle = 0;
        /// <summary>
        /// Local enum value. It crosses the channel as its int value (CoordSys_Int) and is cast
        /// back in LoadData, so enum numbering must match on both sides.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CoordSys _fieldCoordSys = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CoordSys.Right0;
        /// <summary>
        /// Flag that is sent to and loaded from the server like the other primitives. No shown code
        /// here uses it for drawing.
        /// </summary>
        private bool _fieldConsiderBoardSideCoordSysUponRendering = false;
        /// <summary>
        /// Settings list proxy. It is null until LoadData or one of the internal constructors
        /// creates it. After that it is reused: later loads sync its contents instead of replacing
        /// it.
        /// </summary>
        private ListProxy<GerberLayerDisplaySetting> _fieldGerberLayerDisplaySettings;
        #region Constructors
        /// <summary>
        /// This constructor is obsolete. Please use GerberFile(ProxyArch.Session session) to create instances.
        /// </summary>
        /// <exception cref="Cyretix.As.Oib.Common.Proxy.Exceptions.ExceptionBase"></exception>
        [Obsolete("This constructor only works when connecting to one SPI adapter. " +
        "Please use GerberFile(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public GerberFile(StreamWrapper objRawGerberData, String strOriginalFileName, Nullable<double> dOffsetX, Nullable<double> dOffsetY, Nullable<double> dScale, Nullable<double> dAngle, Nullable<Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CoordSys> objCoordSys, Nullable<Boolean> bConsiderBoardSideCoordSysUponRendering)
        {
            if (Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Common.Proxy.Logging.Logger.DoLog("Starting GerberFile(objRawGerberData==null?0:objRawGerberData.OID,strOriginalFileName,dOffsetX,dOffsetY,dScale,dAngle,(DataContractBizTypes.CoordSys)(int)objCoordSys,bConsiderBoardSideCoordSysUponRendering)");
            }
            // Commit is reached only when the loop ends without a rethrown exception. A rethrow
            // leaves the using block without calling Commit.
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                // The loop ends in one of three ways: break after a successful server call, a
                // rethrown non-communication exception, or errorCount reaching
                // MaxNumberOfRetryAttempts. The helpers take errorCount by ref and may move it, so
                // the number of passes is not fixed by this loop alone.
                for (int errorCount = 0; errorCount < SessionInstance.MaxNumberOfRetryAttempts; errorCount++)
                {
                    try
                    {
                        // When the session flags the service as not alive and is not initializing,
                        // this pass only probes the connection and sends nothing. The create call
                        // is tried on the next pass, so a probe uses up one iteration of the retry
                        // budget.
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref errorCount);
                        }
                        else
                        {
                            // Only arguments that are non-null or have a value are copied into the
                            // contract object. Anything omitted keeps the contract object's own
                            // initial value, not this class's field defaults.
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GerberFile data = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GerberFile();
                            if (objRawGerberData != null)
                            {
                                // The stream is passed by identity only, a new contract wrapper
                                // carrying just its OID. The stream must already have an OID the
                                // server knows.
                                data.RawGerberData = new Contracts.Data.Business.Objects.StreamWrapper() { OID = objRawGerberData.OID };
                            }
                            if (strOriginalFileName != null)
                            {
                                data.OriginalFileName = strOriginalFileName;
                            }
                            if (dOffsetX.HasValue)
                            {
                                data.OffsetX = dOffsetX.Value;
                            }
                            if (dOffsetY.HasValue)
                            {
                                data.OffsetY = dOffsetY.Value;
                            }
                            if (dScale.HasValue)
                            {
                                data.Scale = dScale.Value;
                            }
                            if (dAngle.HasValue)
                            {
                                data.Angle = dAngle.Value;
                            }
                            if (objCoordSys.HasValue)
                            {
                                // The enum is converted to int for the contract. For example, a
                                // CoordSys value whose underlying number is 2 is sent as
                                // CoordSys_Int = 2.
                                data.CoordSys_Int = (int)objCoordSys.Value;
                            }
                            if (bConsiderBoardSideCoordSysUponRendering.HasValue)
                            {
                                data.ConsiderBoardSideCoordSysUponRendering = bConsiderBoardSideCoordSysUponRendering.Value;
                            }
                            // Send to the service the data needed to create and initialize the server object.
                            LoadData(GetChannel().CreateWithInitialData(data));
                            // Marks the service alive after a successful round trip, so the next
                            // call on this session skips the liveness probe at the top of the
                            // loop.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        // Communication and socket failures are both handed to the helper, which
                        // may adjust errorCount. The loop then tries again on its next pass.
                        ReliableChannelHelper.HandleCommunicationError(ref errorCount, ce, SessionInstance);
                    }
                    catch (SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref errorCount, se, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        // Any other exception is logged as critical and rethrown at once. Because
                        // the using block is left, the transaction is not committed and no retry
                        // follows.
                        Common.Proxy.Logging.Logger.DoLog("GerberFile(ProxyBiz.StreamWrapper objRawGerberData,string strOriginalFileName,double? dOffsetX,double? dOffsetY,double? dScale,double? dAngle,ProxyBizTypes.CoordSys? objCoordSys,bool? bConsiderBoardSideCoordSysUponRendering): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Critical, e);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Same steps as the obsolete constructor above. The difference is that base(session) binds
        /// this proxy to the given session, so SessionInstance, the channel and the retry budget
        /// all come from that session.
        /// </summary>
        public GerberFile(StreamWrapper objRawGerberData, String strOriginalFileName, Nullable<double> dOffsetX, Nullable<double> dOffsetY, Nullable<double> dScale, Nullable<double> dAngle, Nullable<Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CoordSys> objCoordSys, Nullable<Boolean> bConsiderBoardSideCoordSysUponRendering, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
            : base(session)
		{
			if (Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Common.Proxy.Logging.Logger.DoLog("Starting GerberFile(objRawGerberData==null?0:objRawGerberData.OID,strOriginalFileName,dOffsetX,dOffsetY,dScale,dAngle,(DataContractBizTypes.CoordSys)(int)objCoordSys,bConsiderBoardSideCoordSysUponRendering)");
            }
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				for (int errorCount = 0; errorCount < SessionInstance.MaxNumberOfRetryAttempts; errorCount++)
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref errorCount);
						}
						else
						{
							Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GerberFile data = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GerberFile();
							if (objRawGerberData != null)
							{
								data.RawGerberData = new Contracts.Data.Business.Objects.StreamWrapper() { OID = objRawGerberData.OID };
							}
							if (strOriginalFileName != null)
							{
								data.OriginalFileName = strOriginalFileName;
							}
							if (dOffsetX.HasValue)
							{
								// These casts convert double to double and bool to bool. The
								// behavior is identical to the obsolete overload.
								data.OffsetX = (double)dOffsetX.Value;
							}
							if (dOffsetY.HasValue)
							{
								data.OffsetY = (double)dOffsetY.Value;
							}
							if (dScale.HasValue)
							{
								data.Scale = (double)dScale.Value;
							}
							if (dAngle.HasValue)
							{
								data.Angle = (double)dAngle.Value;
							}
							if (objCoordSys.HasValue)
							{
								data.CoordSys_Int = (int)objCoordSys.Value;
							}
							if (bConsiderBoardSideCoordSysUponRendering.HasValue)
							{
								data.ConsiderBoardSideCoordSysUponRendering = (bool)bConsiderBoardSideCoordSysUponRendering.Value;
							}
							// Send to the service the data needed to create and initialize the server object.
							LoadData(GetChannel().CreateWithInitialData(data));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref errorCount, ce, SessionInstance);
					}
					catch (SocketException se)
					{
						ReliableChannelHelper.HandleCommunicationError(ref errorCount, se, SessionInstance);
					}
					catch (Exception e)
					{
						Common.Proxy.Logging.Logger.DoLog("GerberFile(ProxyBiz.StreamWrapper objRawGerberData,string strOriginalFileName,double? dOffsetX,double? dOffsetY,double? dScale,double? dAngle,ProxyBizTypes.CoordSys? objCoordSys,bool? bConsiderBoardSideCoordSysUponRendering, ProxyArch.Session session): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Critical, e);
						throw;
					}
				}
				transactionScope.Commit();
			}
        }

        /// <summary>
        /// Runs after binary deserialization, when the object has no live session. It must attach
        /// the session first, because the cache registration below reads _session.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(Object sender)
        {
            this.SetSessionInstance(Session.InitializingSessionForDeserialization);
            // Only resource objects go into the static non-server cache. Non-resource copies are
            // reachable only through their parents.
            if ((_session != null) && this.IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }
            // Rebuilds parent links on the deserialized children after the session and cache are
            // in place.
            SetParentsAfterDeserialization();
        }

    /// <summary>
    /// This constructor is obsolete. Please use GerberFile(ProxyArch.Session session) to create instances.
    /// </summary>
    /// <exception cref="Cyretix.As.Oib.Common.Proxy.Exceptions.ExceptionBase"></exception>
    [Obsolete("This constructor only works when connecting to one SPI adapter. " +
        "Please use GerberFile(ProxyArch.Session session) if you are connecting to more than one adapter.")]
    public GerberFile()
    {
        // Asks the server to create a default object and loads whatever it returns. Unlike the
        // initial-data constructors, this one has no TransactionScope around the retry loop.
        if (Common.Proxy.Logging.Logger.IsDebugEnabled)
        {
                Common.Proxy.Logging.Logger.DoLog("Starting GerberFile()");
        }
        for (int errorCount = 0; errorCount < SessionInstance.MaxNumberOfRetryAttempts; errorCount++)
        {
            try
            {
                if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                {
                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref errorCount);
                }
                else
                {
                        // Send to the service the data needed to create and initialize the server object.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                    break;
                }
            }
            catch (CommunicationException ce)
            {
                ReliableChannelHelper.HandleCommunicationError(ref errorCount, ce, SessionInstance);
            }
            catch (SocketException se)
            {
                ReliableChannelHelper.HandleCommunicationError(ref errorCount, se, SessionInstance);
            }
            catch(Exception e)
            {
                    Common.Proxy.Logging.Logger.DoLog("GerberFile(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Critical, e);
                throw;
            }
        }
    }

        /// <summary>
        /// Session-bound version of the default constructor. It uses the same Create() call and
        /// retry pattern, also without a TransactionScope.
        /// </summary>
        public GerberFile(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
            : base(session)
        {
            if (Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Common.Proxy.Logging.Logger.DoLog("Starting GerberFile()");
            }
            for (int errorCount = 0; errorCount < SessionInstance.MaxNumberOfRetryAttempts; errorCount++)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref errorCount);
                    }
                    else
                    {
                        // Send to the service the data needed to create and initialize the server object.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref errorCount, ce, SessionInstance);
                }
                catch (SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref errorCount, se, SessionInstance);
                }
                catch (Exception e)
                {
                    Common.Proxy.Logging.Logger.DoLog("GerberFile(ProxyArch.Session session): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Critical, e);
                    throw;
                }
            }
        }

        #endregion
        #region Properties
        /// <summary>
        ///Binary stream of parameters/ extended data. For internal use only.
        ///</summary>
        [Documentation("Binary stream of parameters/ extended data. For internal use only.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Aggregate)]
        public StreamWrapper RawGerberData
        {
            // Returns the cached reference without contacting the server. It can be stale until
            // Reload or an update notification refreshes it.
            get
            {
                return _fieldRawGerberData;
            }
            set
            {
				// Returns early only when the current stream is non-null and Equals the new value.
				// If both are null the check fails, so setting null over null still sends null to
				// the server and records a rollback entry.
				if (_fieldRawGerberData != null && _fieldRawGerberData.Equals(value))
				{
					return;
				}
                #region ValidateObjectSessionInstances
                // Called before any transaction or server call. Whatever it raises therefore stops
                // the setter before the server or the field changes.
                ValidateObjectSessionInstances(value);
                #endregion
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int errorCount = 0; errorCount < SessionInstance.MaxNumberOfRetryAttempts; errorCount++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref errorCount);
                            }
                            else
                            {
                                // Detaches the old stream from the sub-object cache and its parent
                                // before the new one is attached. The test uses reference
                                // inequality, while the early return above uses Equals.
                                if (_fieldRawGerberData != null && _fieldRawGerberData != value)
                                {
                                    _fieldRawGerberData.RemoveFromSubObjectCacheAndSetParentNull();
                                }
                                if (value != null)
                                {
                                    // Order matters here. The server call goes first, then the
                                    // rollback entry records the old stream, then the field
                                    // changes. If the channel call throws, neither the field nor
                                    // the rollback log has been touched.
                                    GetChannel().set_RawGerberData(OID, ParentId, ServerObjectId, value.OID);
                                    RollbackManager.Set(_fieldRawGerberData, PropertyId.GerberFile_RawGerberData, this);
                                    _fieldRawGerberData = value;
                                    // The new stream gets this object as parent and enters the
                                    // sub-object cache, so FindObject and the delete notification
                                    // handler can reach it.
                                    _fieldRawGerberData.SetParent(this,false);
                                    _fieldRawGerberData.AddToServerObjectSubObjectCache(this);
                                }
                                else
                                {
                                    // Clearing sends a null OID to the server. The old stream was
                                    // already detached above when it was non-null.
                                    GetChannel().set_RawGerberData(OID, ParentId, ServerObjectId, null);
                                    RollbackManager.Set(_fieldRawGerberData, PropertyId.GerberFile_RawGerberData, this);
                                    _fieldRawGerberData = null;
                                }
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref errorCount, ce, SessionInstance);
                        }
                        catch (SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref errorCount, se, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Common.Proxy.Logging.Logger.DoLog("GerberFile:ProxyBiz.StreamWrapper RawGerberData: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Critical, e);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        ///The property stores the original file name (full path) for history purposes only. It is not used for any business rules, etc.
        ///</summary>
        [RangeValue(256)]
        [DefaultValue("")]
        [Documentation("The property stores the original file name (full path) for history purposes only. It is not used for any business rules, etc.")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public String OriginalFileName
        {
            get
            {
                return _fieldOriginalFileName;
            }
            set
            {
                // string.Equals is an ordinal, null-safe comparison, so "a.gbr" and "A.gbr" are
                // different and both trigger a server call. The 256 length from RangeValue is not
                // checked here.
                if (string.Equals(_fieldOriginalFileName, value)) return;
        using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
        {
            for (int errorCount = 0; errorCount < SessionInstance.MaxNumberOfRetryAttempts; errorCount++)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref errorCount);
                    }
                    else
                    {
                            GetChannel().set_OriginalFileName(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldOriginalFileName, PropertyId.GerberFile_OriginalFileName, this);
                            _fieldOriginalFileName = value;
                            SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref errorCount, ce, SessionInstance);
                }
                catch (SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref errorCount, se, SessionInstance);
                }
                catch(Exception e)
                {
                        Common.Proxy.Logging.Logger.DoLog("GerberFile:string OriginalFileName: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Critical, e);
                    throw;
                }
            }
            transactionScope.Commit();
        }
            }
        }

        /// <summary>
        ///The Offset value in the X direction.
        ///</summary>
        [RangeValue(-2000, 2000)]
        [DefaultValue(0)]
        [Documentation("The Offset value in the X direction.")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public double OffsetX
        {
            get
            {
                return _fieldOffsetX;
            }
            set
            {
                // double.Equals treats NaN as equal to NaN, and 0.0 as equal to -0.0. Assigning
                // -0.0 over 0, or NaN over NaN, returns without a server call.
                if (_fieldOffsetX.Equals(value)) return;
        using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
        {
            for (int errorCount = 0; errorCount < SessionInstance.MaxNumberOfRetryAttempts; errorCount++)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref errorCount);
                    }
                    else
                    {
                            // Same order as the other setters: server, then rollback record of the
                            // old value, then field. A failed call leaves the field and rollback
                            // log unchanged.
                            GetChannel().set_OffsetX(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldOffsetX, PropertyId.GerberFile_OffsetX, this);
                            _fieldOffsetX = value;
                            SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref errorCount, ce, SessionInstance);
                }
                catch (SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref errorCount, se, SessionInstance);
                }
                catch(Exception e)
                {
                        Common.Proxy.Logging.Logger.DoLog("GerberFile:double OffsetX: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Critical, e);
                    throw;
                }
            }
            transactionScope.Commit();
        }
            }
        }

        /// <summary>
        ///The Image Offset value in the Y direction.
        ///</summary>
        [RangeValue(-2000, 2000)]
        [DefaultValue(0)]
        [Documentation("The Image Offset value in the Y direction.")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public double OffsetY
        {
            get
            {
                return _fieldOffsetY;
            }
            set
            {
                // Same skip-on-equal, server-then-rollback-then-field sequence as OffsetX, using
                // set_OffsetY and the OffsetY property id.
                if (_fieldOffsetY.Equals(value)) return;
        using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
        {
            for (int errorCount = 0; errorCount < SessionInstance.MaxNumberOfRetryAttempts; errorCount++)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref errorCount);
                    }
                    else
                    {
                            GetChannel().set_OffsetY(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldOffsetY, PropertyId.GerberFile_OffsetY, this);
                            _fieldOffsetY = value;
                            SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref errorCount, ce, SessionInstance);
                }
                catch (SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref errorCount, se, SessionInstance);
                }
                catch(Exception e)
                {
                        Common.Proxy.Logging.Logger.DoLog("GerberFile:double OffsetY: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Critical, e);
                    throw;
                }
            }
            transactionScope.Commit();
        }
            }
        }

        /// <summary>
        /// Read-only reference to the settings list. Adds, removes, clears, swaps and moves on it
        /// reach the server through the ListChangeEvent handlers wired in the constructors and in
        /// LoadData. Resource objects are the exception: LoadData gives them a list with no
        /// handlers.
        /// </summary>
        [Documentation("Contains all attributes which are used for the drawing of the gerber data in the context of one board side")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionType("GerberLayerDisplaySetting", Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
        public Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<GerberLayerDisplaySetting> GerberLayerDisplaySettings
        {
            get
            {
                // Null if no constructor or LoadData has created the list yet, so callers of a
                // fresh instance should not assume a non-null list.
                return _fieldGerberLayerDisplaySettings; 
            }
        }

        /// <summary>
        ///The Scale value in percent. This will present the Gerber image with this scaling factor (shrink or enlarge the image) in the drawing engine (or equivalent).
        ///</summary>
        [RangeValue(1, 1000)]
        [DefaultValue(100)]
        [Documentation("The Scale value in percent. This will present the Gerber image with this scaling factor (shrink or enlarge the image) in the drawing engine (or equivalent).")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public double Scale
        {
            get
            {
                return _fieldScale;
            }
            set
            {
                // Percent value. For example 100 draws at original size and 50 at half size, per
                // the property's own documentation. The 1 to 1000 range is not checked before the
                // call.
                if (_fieldScale.Equals(value)) return;
        using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
        {
            for (int errorCount = 0; errorCount < SessionInstance.MaxNumberOfRetryAttempts; errorCount++)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref errorCount);
                    }
                    else
                    {
                            GetChannel().set_Scale(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldScale, PropertyId.GerberFile_Scale, this);
                            _fieldScale = value;
                            SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref errorCount, ce, SessionInstance);
                }
                catch (SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref errorCount, se, SessionInstance);
                }
                catch(Exception e)
                {
                        Common.Proxy.Logging.Logger.DoLog("GerberFile:double Scale: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Critical, e);
                    throw;
                }
            }
            transactionScope.Commit();
        }
            }
        }

        /// <summary>
        ///Contains the angle of rotation relative to the board side.
        ///</summary>
        [DefaultValue(0)]
        [Documentation("Contains the angle of rotation relative to the board side.")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public double Angle
        {
            get
            {
                return _fieldAngle;
            }
            set
            {
                // Compared with double.Equals like the other doubles. Any value passes to
                // set_Angle because this property has no range attribute.
                if (_fieldAngle.Equals(value)) return;
        using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
        {
            for (int errorCount = 0; errorCount < SessionInstance.MaxNumberOfRetryAttempts; errorCount++)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref errorCount);
                    }
                    else
                    {
                            GetChannel().set_Angle(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldAngle, PropertyId.GerberFile_Angle, this);
                            _fieldAngle = value;
                            SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref errorCount, ce, SessionInstance);
                }
                catch (SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref errorCount, se, SessionInstance);
                }
                catch(Exception e)
                {
                        Common.Proxy.Logging.Logger.DoLog("GerberFile:double Angle: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Critical, e);
                    throw;
                }
            }
            transactionScope.Commit();
        }
            }
        }

        /// <summary>
        ///Coordinate system, distinguishes an object's particular type of coordinate system (e.g., how the gerber data is mirrored).
        ///</summary>
        [DefaultValue(Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CoordSys.Right0)]
        [Documentation("Coordinate system, distinguishes an object's particular type of coordinate system (e.g., how the gerber data is mirrored).")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CoordSys CoordSys
        {
            get
            {
                return _fieldCoordSys;
            }
            set
            {
                // Enum Equals compares underlying values, so two names sharing a number would
                // count as equal and skip the call.
                if (_fieldCoordSys.Equals(value)) return;
        using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
        {
            for (int errorCount = 0; errorCount < SessionInstance.MaxNumberOfRetryAttempts; errorCount++)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref errorCount);
                    }
                    else
                    {
                            // Sent through set_CoordSys_Int as a plain int. The rollback entry
                            // below keeps the enum-typed old value, which Undo casts back
                            // directly.
                            GetChannel().set_CoordSys_Int(OID, ParentId, ServerObjectId, (int)value);
                            RollbackManager.Set(_fieldCoordSys, PropertyId.GerberFile_CoordSys, this);
                            _fieldCoordSys = value;
                            SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref errorCount, ce, SessionInstance);
                }
                catch (SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref errorCount, se, SessionInstance);
                }
                catch(Exception e)
                {
                        Common.Proxy.Logging.Logger.DoLog("GerberFile:ProxyBizTypes.CoordSys CoordSys: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Critical, e);
                    throw;
                }
            }
            transactionScope.Commit();
        }
            }
        }

        /// <summary>
        ///Specify whether the visualization of the Gerber data should consider the coordinate system of he board side to which it belongs.
        ///</summary>
        [DefaultValue(false)]
        [Documentation("Specify whether the visualization of the Gerber data should consider the coordinate system of he board side to which it belongs.")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public bool ConsiderBoardSideCoordSysUponRendering
        {
            get
            {
                return _fieldConsiderBoardSideCoordSysUponRendering;
            }
            set
            {
                // bool.Equals early return. Toggling false to true makes one server call, and
                // setting true again does nothing.
                if (_fieldConsiderBoardSideCoordSysUponRendering.Equals(value)) return;
        using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
        {
            for (int errorCount = 0; errorCount < SessionInstance.MaxNumberOfRetryAttempts; errorCount++)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref errorCount);
                    }
                    else
                    {
                            GetChannel().set_ConsiderBoardSideCoordSysUponRendering(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldConsiderBoardSideCoordSysUponRendering, PropertyId.GerberFile_ConsiderBoardSideCoordSysUponRendering, this);
                            _fieldConsiderBoardSideCoordSysUponRendering = value;
                            SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref errorCount, ce, SessionInstance);
                }
                catch (SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref errorCount, se, SessionInstance);
                }
                catch(Exception e)
                {
                        Common.Proxy.Logging.Logger.DoLog("GerberFile:bool ConsiderBoardSideCoordSysUponRendering: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Critical, e);
                    throw;
                }
            }
            transactionScope.Commit();
        }
            }
        }

        #endregion
        #region Serialization

        /// <summary>
        /// Reloads the data from Server.  This will reset all Properties available in the object.
        /// </summary>
        /// <exception cref="Common.Proxy.Exceptions.ExceptionBase"></exception>
        public override void Reload()
        {
            // Pulls the full current state from the server and runs it through LoadData. LoadData
            // returns early for a resource object that is already loaded, so for such objects this
            // call fetches data but changes no field.
            if (Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
            Common.Proxy.Logging.Logger.DoLog("Starting GerberFile.Reload()");
            }
	        for (int errorCount = 0; errorCount < SessionInstance.MaxNumberOfRetryAttempts; errorCount++)
	        {
		        try
		        {
			        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
			        {
				        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref errorCount);
			        }
			        else
			        {
                        // The server locates the object by OID, ParentId and ServerObjectId
                        // together, the same triple every setter sends.
                        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GerberFile data = GetChannel().Reload(OID, ParentId, ServerObjectId);
				        LoadData(data);
				        SessionInstance.IsServiceAlive = true;
				        break;
			        }
		        }
		        catch (CommunicationException ce)
		        {
			        ReliableChannelHelper.HandleCommunicationError(ref errorCount, ce, SessionInstance);
		        }
                catch (SocketException se)
		        {
			        ReliableChannelHelper.HandleCommunicationError(ref errorCount, se, SessionInstance);
		        }
                catch(Exception e)
                {
                    Common.Proxy.Logging.Logger.DoLog("GerberFile.Reload(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Critical, e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Builds a proxy from server data under a known parent. The parent must be set before
        /// LoadData so the cache and child linking inside it see the right owner. Here SetParent
        /// receives true, while the other internal constructors pass false.
        /// </summary>
        internal GerberFile(Contracts.Data.Business.Objects.GerberFile data, IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
            : base(session)
        {
            SetParent(parent, true);
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }
        /// <summary>
        /// Like the constructor above, but stores the association id in _aid after loading.
        /// OnUpdatedAssociation later sends that id.
        /// </summary>
        internal GerberFile(Contracts.Data.Business.Objects.GerberFile data, IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
            : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            // _aid is assigned after LoadData, so nothing inside LoadData can read the new
            // association id.
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Builds the proxy from a create notification instead of a data contract. Any update
        /// packets bundled with it are applied before the settings list exists. RawGerberData is
        /// set here only if such a packet carries it.
        /// </summary>
        internal GerberFile(IObject parent, Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
            : base(session, notificationCreate)
        {
            SetParent(parent, false);
            UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.GerberFile);
            // Update packets are optional. Without them every primitive field keeps its declared
            // initial value, for example Scale 100 and CoordSys Right0.
            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }
            // Initialize collections
            _fieldGerberLayerDisplaySettings = new ListProxy<GerberLayerDisplaySetting>(SessionInstance, this, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.GerberFile_m_spGerberLayerDisplaySettings, false, false);
            // All five list events are routed to handlers that mirror the change on the server.
            // Without them, list edits would stay local.
            _fieldGerberLayerDisplaySettings.ListAdding += new ListChangeEvent(OnGerberLayerDisplaySettingsAdding);
            _fieldGerberLayerDisplaySettings.ListRemoving += new ListChangeEvent(OnGerberLayerDisplaySettingsRemoving);
            _fieldGerberLayerDisplaySettings.ListClearing += new ListChangeEvent(OnGerberLayerDisplaySettingsClearing);
            _fieldGerberLayerDisplaySettings.ListSwapping += new ListChangeEvent(OnGerberLayerDisplaySettingsSwapping);
            _fieldGerberLayerDisplaySettings.ListMoving += new ListChangeEvent(OnGerberLayerDisplaySettingsMoving);
            // Marked loaded without calling LoadData. A later LoadData on a resource object would
            // then return early at its first check.
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Creates an empty, already-loaded sub-object under a parent for a given association. No
        /// server call is made. Primitive fields keep their declared defaults and the stream stays
        /// null.
        /// </summary>
        internal GerberFile(IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
            : base(session)
        {
            SetParent(parent, false);
            UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.GerberFile);
            // Initialize collections
            _fieldGerberLayerDisplaySettings = new ListProxy<GerberLayerDisplaySetting>(SessionInstance, this, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.GerberFile_m_spGerberLayerDisplaySettings, false, false);
            _fieldGerberLayerDisplaySettings.ListAdding += new ListChangeEvent(OnGerberLayerDisplaySettingsAdding);
            _fieldGerberLayerDisplaySettings.ListRemoving += new ListChangeEvent(OnGerberLayerDisplaySettingsRemoving);
            _fieldGerberLayerDisplaySettings.ListClearing += new ListChangeEvent(OnGerberLayerDisplaySettingsClearing);
            _fieldGerberLayerDisplaySettings.ListSwapping += new ListChangeEvent(OnGerberLayerDisplaySettingsSwapping);
            _fieldGerberLayerDisplaySettings.ListMoving += new ListChangeEvent(OnGerberLayerDisplaySettingsMoving);
            _aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Typed dispatch from the base class. Data of any other contract type fails the as-cast
        /// and is ignored without an error.
        /// </summary>
        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            Contracts.Data.Business.Objects.GerberFile objData = data as Contracts.Data.Business.Objects.GerberFile;
            if (objData != null)
            {
                LoadData(objData);
            }
        }

        /// <summary>
        /// Copies a server snapshot into this proxy under LockObject. Primitives come first, then
        /// cache registration and the base load, then the stream child and the settings list, and
        /// IsLoaded is set only at the end.
        /// </summary>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GerberFile data)
        {
            Object lockObject = LockObject;
            lock (lockObject)
            {
                // A loaded resource object is never overwritten. Non-resource objects are reloaded
                // every time.
                if (IsLoaded && IsResourceObject) return;
                Common.Proxy.Logging.Logger.DoLog("Loading GerberFile with OID: {0}", data.OID);

                // Cleared while fields are half updated. IsLoaded turns true again only on the
                // last line of the lock block.
                IsLoaded = false;
                // Negative OIDs are temporary ids. When the session has mapped one, the data is
                // rewritten to the real id before SetOid. For example, with MapOids[-5] = 1234
                // this proxy takes OID 1234. An unmapped negative id is kept as is.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                SetOid(data.OID);
                _fieldOriginalFileName = data.OriginalFileName;
                _fieldOffsetX = data.OffsetX;
                _fieldOffsetY = data.OffsetY;
                _fieldScale = data.Scale;
                _fieldAngle = data.Angle;
                // The int is cast straight to the enum with no check that it names a defined
                // member.
                _fieldCoordSys = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CoordSys)data.CoordSys_Int;
                _fieldConsiderBoardSideCoordSysUponRendering = data.ConsiderBoardSideCoordSysUponRendering;
                // Registered in the newly-created cache before base.LoadData and before the
                // children are built, so the lookups made while building children can already find
                // this object by OID.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
                base.LoadData(data);
                if (data.RawGerberData != null)
                {
                    // Reuses the existing stream instance only when both the OID and the object
                    // type match the incoming data. Otherwise the helper returns a cached or new
                    // instance tied to this parent under the RawGerberData association.
                    if ((_fieldRawGerberData != null) && (_fieldRawGerberData.OID == data.RawGerberData.OID) && ((int)_fieldRawGerberData.ObjectType == data.RawGerberData.ObjectType_Int))
                    {
                        _fieldRawGerberData.LoadData(data.RawGerberData);
                    }
                    else
                    {
                        _fieldRawGerberData = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.StreamWrapper, StreamWrapper>(SessionInstance, data.RawGerberData, this, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.GerberFile_m_spRawGerberData, false);
                    }
                }
                else
                {
                    // No stream in the data clears the reference. Unlike the setter, this path
                    // does not detach the previous stream.
                    _fieldRawGerberData = null;
                }
                // First load builds the list. Resource objects get a list with no association id
                // and no change handlers, so edits to their list never call the server from this
                // class.
                if (_fieldGerberLayerDisplaySettings == null)
                {
                    if (this.IsResourceObject)
                    {
                        _fieldGerberLayerDisplaySettings = new ListProxy<GerberLayerDisplaySetting>(SessionInstance, this, false, false);                        
                    }
                    else
                    {
                        _fieldGerberLayerDisplaySettings = new ListProxy<GerberLayerDisplaySetting>(SessionInstance, this, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.GerberFile_m_spGerberLayerDisplaySettings, false, false);
                        _fieldGerberLayerDisplaySettings.ListAdding += new ListChangeEvent(OnGerberLayerDisplaySettingsAdding);
                        _fieldGerberLayerDisplaySettings.ListRemoving += new ListChangeEvent(OnGerberLayerDisplaySettingsRemoving);
                        _fieldGerberLayerDisplaySettings.ListClearing += new ListChangeEvent(OnGerberLayerDisplaySettingsClearing);
                        _fieldGerberLayerDisplaySettings.ListSwapping += new ListChangeEvent(OnGerberLayerDisplaySettingsSwapping);
                        _fieldGerberLayerDisplaySettings.ListMoving += new ListChangeEvent(OnGerberLayerDisplaySettingsMoving);
                    }
                    // On first load each item is resolved through the object cache and appended
                    // with AddInternal at position -1. The ListAdding event is not raised here, so
                    // the server is not told about data it just sent.
                    if (data.GerberLayerDisplaySettings != null)
                    {
                        foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GerberLayerDisplaySetting gerberLayerDisplaySettingData in data.GerberLayerDisplaySettings)
                        {
                            GerberLayerDisplaySetting newGerberLayerDisplaySetting = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.GerberLayerDisplaySetting, GerberLayerDisplaySetting>(SessionInstance, gerberLayerDisplaySettingData, _fieldGerberLayerDisplaySettings, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.GerberFile_m_spGerberLayerDisplaySettings, false);
                            _fieldGerberLayerDisplaySettings.AddInternal(newGerberLayerDisplaySetting, -1);
                        }
                    }
                }
                else
                {
                    // On later loads the existing list is kept and its contents synced, so
                    // references held by callers stay valid.
                    if (data.GerberLayerDisplaySettings != null)
                    {
                        // We have the data

                        Dictionary<int, GerberLayerDisplaySetting> dictNewObjects = CollectionHelper.GetNewIndexesAndObjects(_fieldGerberLayerDisplaySettings, data.GerberLayerDisplaySettings);
                        // dictNewObjects maps positions in the server list to new proxies the
                        // helper has already matched. For example, with three incoming items and
                        // only key 1 in the dictionary, item 1 reuses that proxy and reloads it,
                        // while items 0 and 2 come from the object cache.
                        List<GerberLayerDisplaySetting> syncList = new List<GerberLayerDisplaySetting>(data.GerberLayerDisplaySettings.Count);
                        int index = 0;
                        foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GerberLayerDisplaySetting gerberLayerDisplaySettingData in data.GerberLayerDisplaySettings)
                        {
                            GerberLayerDisplaySetting objGerberLayerDisplaySetting = null;
                            if (dictNewObjects.ContainsKey(index))
                            {
                                // Didn't ask for it, but this is a new object.  Load it from the data.
                                objGerberLayerDisplaySetting = dictNewObjects[index];
                                objGerberLayerDisplaySetting.LoadData(gerberLayerDisplaySettingData);
                            }
                            else
                            {
                                // This is an existing object already asked proxy for or a new one.  
                                // Let the proxy object's ObjectCache hand it back to us.
                                objGerberLayerDisplaySetting = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.GerberLayerDisplaySetting, GerberLayerDisplaySetting>(SessionInstance, gerberLayerDisplaySettingData, _fieldGerberLayerDisplaySettings, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.GerberFile_m_spGerberLayerDisplaySettings, false);
                            }
                            syncList.Add(objGerberLayerDisplaySetting);
                            index++;
                        }
                        // SyncInternal receives the items in server order. Index advances once per
                        // incoming item, so positions stay aligned with the dictionary keys.
                        _fieldGerberLayerDisplaySettings.SyncInternal(syncList);
                    }
                    else
                    {
                        // A null list from the server empties the local list rather than leaving
                        // old entries.
                        _fieldGerberLayerDisplaySettings.ClearInternal();
                    }
                }
                // Resource objects also go into the static non-server cache, the same registration
                // OnDeserialization performs.
                if (this.IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }
                // Set after the children are built, and before OnLoadDataComplete lets extensions
                // react to the fully loaded data.
                UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.GerberFile);
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }

        #region Collection Handlers
		/// <summary>
		/// Pushes an add to the server before the list changes, sending only the item's OID. It has
		/// no retry loop, so a communication exception propagates out of the list operation. The
		/// return value is always -1.
		/// </summary>
		private Int32 OnGerberLayerDisplaySettingsAdding(Object sender, ListChangeArgs args)
		{
			Int32 index = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                // The item must pass session validation before its OID is sent.
                ValidateObjectSessionInstances(args.Item);
                GetChannel().GerberLayerDisplaySettingsAdd(OID, ParentId, ServerObjectId, ((GerberLayerDisplaySetting)args.Item).OID);
                transactionScope.Commit();
            }
			return index;
		}
		/// <summary>
		/// Sends the item's current index, found with IndexOf on this list. It therefore depends on
		/// the item still being in the list when the Removing event fires. For example, removing
		/// the second entry sends 1.
		/// </summary>
		private Int32 OnGerberLayerDisplaySettingsRemoving(Object sender, ListChangeArgs args)
		{
			Int32 index = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				GetChannel().GerberLayerDisplaySettingsRemove(OID, ParentId, ServerObjectId, this.GerberLayerDisplaySettings.IndexOf((Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.GerberLayerDisplaySetting)args.Item));
				transactionScope.Commit();
			}
			return index;
		}
		/// <summary>
		/// Clears the server-side list in its own transaction. Like the other handlers, it does not
		/// retry and always returns -1.
		/// </summary>
		private Int32 OnGerberLayerDisplaySettingsClearing(Object sender, ListChangeArgs args)
		{
			Int32 index = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				GetChannel().GerberLayerDisplaySettingsClear(OID, ParentId, ServerObjectId);
				transactionScope.Commit();
			}
			return index;
		}
		/// <summary>
		/// Value1 and Value2 from the event arguments are sent unchanged as the two positions to
		/// swap.
		/// </summary>
		private Int32 OnGerberLayerDisplaySettingsSwapping(Object sender, ListChangeArgs args)
		{
			Int32 index = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				GetChannel().GerberLayerDisplaySettingsSwap(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
				transactionScope.Commit();
			}
			return index;
		}
		/// <summary>
		/// Value1 and Value2 are passed through as the move positions, in the same order the list
		/// raised them.
		/// </summary>
		private Int32 OnGerberLayerDisplaySettingsMoving(Object sender, ListChangeArgs args)
		{
			Int32 index = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				GetChannel().GerberLayerDisplaySettingsMove(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
				transactionScope.Commit();
			}
			return index;
		}
        #endregion
        #endregion
        #region Methods
        /// <summary>
        /// Request the Server Object notify us of an associated object change.
        /// </summary>
        /// <exception cref="Common.Proxy.Exceptions.ExceptionBase"></exception>
        protected override void OnUpdatedAssociation()
        {
            // Tells the server that this object's association changed, sending the _aid stored by
            // the aid-taking constructors. It uses the same liveness probe and retry pattern as
            // the setters, without a transaction.
            if (Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
            Common.Proxy.Logging.Logger.DoLog("Starting GerberFile.OnUpdatedAssociation()");
            }
	        for (int errorCount = 0; errorCount < SessionInstance.MaxNumberOfRetryAttempts; errorCount++)
	        {
		        try
		        {
			        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
			        {
				        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref errorCount);
			        }
			        else
			        {
                        // OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
				        SessionInstance.IsServiceAlive = true;
				        break;
			        }
		        }
		        catch (CommunicationException ce)
		        {
			        ReliableChannelHelper.HandleCommunicationError(ref errorCount, ce, SessionInstance);
		        }
                catch (SocketException se)
		        {
			        ReliableChannelHelper.HandleCommunicationError(ref errorCount, se, SessionInstance);
		        }
                catch(Exception e)
                {
                    Common.Proxy.Logging.Logger.DoLog("GerberFile.OnUpdatedAssociation(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Critical, e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Looks up the channel through SessionManager on every call, keyed by the "IGerberFile"
        /// name and this object's session. Objects in different sessions therefore use different
        /// channels.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IGerberFile GetChannel()
        {
            return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IGerberFile>("IGerberFile",SessionInstance);
        }
        /// <summary>
        /// Exposes the same channel GetChannel returns, typed as object, for code that only knows
        /// the IProxy interface.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }
		/// <summary>
		/// Routes a server create notification by association id. Associations not handled here go
		/// to the custom hook.
		/// </summary>
		internal override void ProcessCreateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
		{
			switch ((AssociationId)notificationCreate.AID_Int)
			{
                case Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.GerberFile_m_spRawGerberData:
					// A new stream is built only when there is none or the current one has OID 0.
					// An existing stream with a real OID is kept, even if the notification
					// describes another one.
					if ((_fieldRawGerberData == null) || (_fieldRawGerberData.OID == 0))
					{
						_fieldRawGerberData = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<StreamWrapper>(SessionInstance, notificationCreate, this);
					}
					break;
				// Layer settings creations are handled entirely by the list proxy.
				case Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.GerberFile_m_spGerberLayerDisplaySettings:
					_fieldGerberLayerDisplaySettings.ProcessCreateNotification(notificationCreate);
					break;
				default:
					OnCustomProcessCreateNotification(notificationCreate);
					break;
			}
		}

		/// <summary>
		/// Returns true when some part of this object owned the deleted sub-object. It checks the
		/// stream first, then the settings list, then the custom hook.
		/// </summary>
		internal override bool ProcessDeleteSubObjectNotification(Int32 nDeleteSubObjectOid)
		{
		    if (_fieldRawGerberData != null)
		    {
		        if (_fieldRawGerberData.OID == nDeleteSubObjectOid)
		        {
                    // When a named server parent exists it also drops the stream from its
                    // tracking, before the local reference is cleared.
                    if (ServerParentNamed != null)
                    {
                        ServerParentNamed.RemoveSubObject(_fieldRawGerberData);
                    }
				    _fieldRawGerberData = null;
				    return true;
		        }
		    }
		    // Braces on one line. The list proxy decides whether the OID belongs to one of its
		    // entries.
		    if (_fieldGerberLayerDisplaySettings.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) {return true;}
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		/// <summary>
		/// Applies each packet in order. SetVersionAndUpdate receives the packet version along with
		/// the new value, and writes the field through ref.
		/// </summary>
		internal override void ProcessUpdateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
		{
			foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdatePacket notificationPacket in notificationUpdate.Packets)
			{
				// The version travels with each value into SetVersionAndUpdate and is not
				// otherwise inspected here.
				Int32 nVersion = notificationPacket.Version;
				switch ((PropertyId)notificationPacket.PropertyId_Int)
				{
					// NewValue is cast straight to the field's type. A packet carrying the wrong
					// boxed type, such as an int for a double property, throws
					// InvalidCastException, and later packets in the loop are not processed.
					case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GerberFile_RawGerberData:
						SetVersionAndUpdate<StreamWrapper>(Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GerberFile_RawGerberData, nVersion, ref _fieldRawGerberData, (StreamWrapper)notificationPacket.NewValue);
						break;
					case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GerberFile_OriginalFileName:
						SetVersionAndUpdate<String>(Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GerberFile_OriginalFileName, nVersion, ref _fieldOriginalFileName, (String)notificationPacket.NewValue);
						break;
					case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GerberFile_OffsetX:
						SetVersionAndUpdate<Double>(Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GerberFile_OffsetX, nVersion, ref _fieldOffsetX, (Double)notificationPacket.NewValue);
						break;
					case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GerberFile_OffsetY:
						SetVersionAndUpdate<Double>(Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GerberFile_OffsetY, nVersion, ref _fieldOffsetY, (Double)notificationPacket.NewValue);
						break;
					case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GerberFile_Scale:
						SetVersionAndUpdate<Double>(Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GerberFile_Scale, nVersion, ref _fieldScale, (Double)notificationPacket.NewValue);
						break;
					case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GerberFile_Angle:
						SetVersionAndUpdate<Double>(Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GerberFile_Angle, nVersion, ref _fieldAngle, (Double)notificationPacket.NewValue);
						break;
                    case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GerberFile_CoordSys:
                        SetVersionAndUpdate<Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CoordSys>(Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GerberFile_CoordSys, nVersion, ref _fieldCoordSys, (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CoordSys)notificationPacket.NewValue);
                        break;
                    case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GerberFile_ConsiderBoardSideCoordSysUponRendering:
                        SetVersionAndUpdate<Boolean>(Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GerberFile_ConsiderBoardSideCoordSysUponRendering, nVersion, ref _fieldConsiderBoardSideCoordSysUponRendering, (Boolean)notificationPacket.NewValue);
                        break;
					// Property ids not owned by this class go to the custom update hook, not an
					// error.
					default:
						OnCustomProcessUpdateNotification(notificationPacket);
						break;
				}
			}
		}
        #region Internal Object Finders Methods
        /// <summary>
        /// Wraps InternalFindObject with logging. The result log in finally is not gated by
        /// IsDebugEnabled, so it is written on every call. On an exception it reports "did not
        /// find" before the rethrow.
        /// </summary>
        public override IObject FindObject(Int32 nOid)
        {
            IObject returnObject = null;
            if (Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Common.Proxy.Logging.Logger.DoLog("Starting GerberFile[{1}]:FindObject({0})", nOid, this.OID);
            }
            try
            {         
                returnObject = this.InternalFindObject(nOid);
            }
            catch (Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("GerberFile.FindObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Critical, e);
                throw;
            }
            finally
            {
                // Runs after a successful search and also after the catch rethrows, in which case
                // returnObject is still null.
                if (returnObject != null)
                {
                    Common.Proxy.Logging.Logger.DoLog("GerberFile[{2}].FindObject({0}) found object type: {1}", nOid, returnObject.GetType().Name, this.OID);
                }
                else
                {
                    Common.Proxy.Logging.Logger.DoLog("GerberFile[{1}].FindObject({0}) did not find Object", nOid, this.OID);
                }
            }
            return returnObject;
        }
		/// <summary>
		/// Same wrapper shape as FindObject, delegating to the deep search variant.
		/// </summary>
		public override IObject FindObjectDeep(Int32 nOid)
        {
            IObject returnObject = null;
            if (Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Common.Proxy.Logging.Logger.DoLog("Starting GerberFile[{1}]:FindObjectDeep({0})", nOid, this.OID);
            }
            try
            {
                returnObject = this.InternalFindObjectDeep(nOid);
            }
            catch (Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("GerberFile.FindObjectDeep(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Critical, e);
                throw;
            }
            finally
            {
                if (returnObject != null)
                {
                    Common.Proxy.Logging.Logger.DoLog("GerberFile[{2}].FindObjectDeep({0}) found object type: {1}", nOid, returnObject.GetType().Name, this.OID);
                }
                else
                {
                    Common.Proxy.Logging.Logger.DoLog("GerberFile[{1}].FindObjectDeep({0}) did not find Object", nOid, this.OID);
                }
            }
            return returnObject;
        }
        /// <summary>
        /// The null check runs before logging and before the try, so a null dictionary fails with
        /// ArgumentNullException and nothing is logged.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            if (Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Common.Proxy.Logging.Logger.DoLog("Starting GerberFile[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.OID);
            }
            try
            {
                this.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("GerberFile.GetChildServerObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Critical, e);
                throw;
            }
            finally
            {
                // Reports the dictionary's total count, which includes entries the caller had
                // already added, not just those found under this object.
                Common.Proxy.Logging.Logger.DoLog("GerberFile[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }
        /// <summary>
        /// Validates the list, then delegates. Unlike the other wrappers it writes no start or
        /// result log.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            try
            {
                this.InternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("GerberFile.GetChildSubObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Critical, e);
                throw;
            }
        }
        /// <summary>
        /// Logging wrapper around InternalFindServerObject. Failures are logged as critical and
        /// rethrown.
        /// </summary>
        public override IObject FindServerObject(Int32 nServerObjectId)
        {
            IObject returnObject = null;
            if (Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Common.Proxy.Logging.Logger.DoLog("Starting GerberFile[{1}]:FindServerObject({0})", nServerObjectId, this.OID);
            }
            try
            {
                returnObject = this.InternalFindServerObject(nServerObjectId);
            }
            catch (Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("GerberFile.FindServerObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Critical, e);
                throw;
            }
            finally
            {
                if (returnObject != null)
                {
                    Common.Proxy.Logging.Logger.DoLog("GerberFile[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, returnObject.GetType().Name, this.OID);
                }
                else
                {
                    Common.Proxy.Logging.Logger.DoLog("GerberFile[{1}].FindServerObject({0}) did not find Object", nServerObjectId, this.OID);
                }
            }
            return returnObject;
        }
        /// <summary>
        /// Logging wrapper returning whether nOid is this object or anything below it. The result
        /// is logged even when false.
        /// </summary>
        public override Boolean IsReferencedInHierarchy(Int32 nOid)
        {
            Boolean objFound = false;
            if (Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Common.Proxy.Logging.Logger.DoLog("Starting GerberFile[{1}]:IsReferencedInHierarchy({0})", nOid, this.OID);
            }
            try
            {
                objFound = this.InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("GerberFile.IsReferencedInHierarchy(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Critical, e);
                throw;
            }
            finally
            {
                Common.Proxy.Logging.Logger.DoLog("GerberFile[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, objFound, this.OID);
            }
            return objFound;
        }

        /// <summary>
        /// Reverts one property locally, without a server call. Only operation[0] is read. The
        /// current value is written back into that entry at the end, so the same entry can redo.
        /// For example, after OffsetX changes from 5 to 12 the entry holds 5. Undo sets the field
        /// to 5 and the entry to 12, and a second Undo restores 12.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {
            UndoProperty rup = operation[0];
            PropertyId propertyId = rup.Id;
            Object oldValue = rup.Value;
            switch(propertyId)
            {
                case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GerberFile_RawGerberData:
                    Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldRawGerberData + "] Orig Value = [" + oldValue + "].", "Undo");

					// The stream currently attached is detached before the recorded one is
					// restored, mirroring the setter so caches and parents stay consistent.
					if (_fieldRawGerberData != null && _fieldRawGerberData != (StreamWrapper)oldValue)
					{
						_fieldRawGerberData.RemoveFromSubObjectCacheAndSetParentNull();
					}
                    // The stream being replaced is kept so it can be stored as the redo value.
                    Object tempValue = _fieldRawGerberData;
                    _fieldRawGerberData = (StreamWrapper)oldValue;
					if (_fieldRawGerberData != null)
					{
						_fieldRawGerberData.SetParent(this,false);
						_fieldRawGerberData.AddToServerObjectSubObjectCache(this);
					}
					// The replaced stream becomes the redo value. rup.Value receives it after the
					// switch.
					oldValue = tempValue;
                    break;
                case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GerberFile_OriginalFileName:
                    Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOriginalFileName + "] Orig Value = [" + oldValue + "].", "Undo");
                    Object tempOriginalFileName = _fieldOriginalFileName;
                    _fieldOriginalFileName = (String)oldValue;
                    oldValue = tempOriginalFileName;
                    break;
                case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GerberFile_OffsetX:
                    Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOffsetX + "] Orig Value = [" + oldValue + "].", "Undo");
                    Object tempOffsetX = _fieldOffsetX;
                    _fieldOffsetX = (Double)oldValue;
                    oldValue = tempOffsetX;
                    break;
                case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GerberFile_OffsetY:
                    Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOffsetY + "] Orig Value = [" + oldValue + "].", "Undo");
                    Object tempOffsetY = _fieldOffsetY;
                    _fieldOffsetY = (Double)oldValue;
                    oldValue = tempOffsetY;
                    break;
                case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GerberFile_Scale:
                    Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldScale + "] Orig Value = [" + oldValue + "].", "Undo");
                    Object tempScale = _fieldScale;
                    _fieldScale = (Double)oldValue;
                    oldValue = tempScale;
                    break;
                case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GerberFile_Angle:
                    Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldAngle + "] Orig Value = [" + oldValue + "].", "Undo");
                    Object tempAngle = _fieldAngle;
                    _fieldAngle = (Double)oldValue;
                    oldValue = tempAngle;
                    break;
                case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GerberFile_CoordSys:
                    Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldCoordSys + "] Orig Value = [" + oldValue + "].", "Undo");
                    Object tempCoordSys = _fieldCoordSys;
                    _fieldCoordSys = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CoordSys)oldValue;
                    oldValue = tempCoordSys;
                    break;
                case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GerberFile_ConsiderBoardSideCoordSysUponRendering:
                    Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldConsiderBoardSideCoordSysUponRendering.ToString() + "] Orig Value = [" + oldValue + "].", "Undo");
                    Object tempConsiderBoardSideCoordSysUponRendering = _fieldConsiderBoardSideCoordSysUponRendering;
                    _fieldConsiderBoardSideCoordSysUponRendering = (Boolean)oldValue;
                    oldValue = tempConsiderBoardSideCoordSysUponRendering;
                    break;
                // Property ids not owned by this class go to OnCustomUndo, whose return value
                // becomes the stored redo value.
                default:
                    oldValue = OnCustomUndo(propertyId, oldValue);
                    break;
            }
            // Storing the swapped-out value is what makes the next Undo of this entry act as a
            // redo.
            rup.Value = oldValue;
        }

        /// <summary>
        /// Depth-first search in a fixed order: this object, the stream's subtree, the stream
        /// itself, the list's subtree, the list itself, then the base class. The first match wins.
        /// </summary>
        public override IObject InternalFindObject(Int32 nOid)
        {
            try
            {
                if (this.OID == nOid)
                {
                    return this;
                }
                IObject returnObject = null;
                if (_fieldRawGerberData != null)
                {
                    returnObject = ((InternalIObject)_fieldRawGerberData).InternalFindObject(nOid);
                    if (returnObject != null)
                    {
                        return returnObject;
                    }
                    // Checked after the child's own search. A result from inside the stream's
                    // subtree takes precedence over this direct OID comparison.
                    if (_fieldRawGerberData.OID == nOid)
                    {
                        return _fieldRawGerberData;
                    }
                }
                if (_fieldGerberLayerDisplaySettings != null)
                {
                    returnObject = ((InternalIObject)_fieldGerberLayerDisplaySettings).InternalFindObject(nOid);
                    if (returnObject != null)
                    {
                        return returnObject;
                    }
                    if (_fieldGerberLayerDisplaySettings.OID == nOid)
                    {
                        return _fieldGerberLayerDisplaySettings;
                    }
                }
                // Reached only when neither child matched. The base class handles anything it
                // tracks.
                returnObject = base.OnInternalFindObject(nOid);
                return returnObject;
            }
            catch(Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("GerberFile.InternalFindObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Critical, e);
                throw;
            }
        }
		/// <summary>
		/// Same order as InternalFindObject, but each child is asked through its deep search
		/// variant.
		/// </summary>
		public override IObject InternalFindObjectDeep(Int32 nOid)
        {
            try
            {
                IObject returnObject = null;
                if (this.OID == nOid)
                {
                    return this;
                }
                if (_fieldRawGerberData != null)
                {
                    returnObject = ((InternalIObject)_fieldRawGerberData).InternalFindObjectDeep(nOid);
                    if (returnObject != null)
                    {
                        return returnObject;
                    }
                    if (_fieldRawGerberData.OID == nOid)
                    {
                        return _fieldRawGerberData;
                    }
                }
                if (_fieldGerberLayerDisplaySettings != null)
                {
                    returnObject = ((InternalIObject)_fieldGerberLayerDisplaySettings).InternalFindObjectDeep(nOid);
                    if (returnObject != null)
                    {
                        return returnObject;
                    }
                    if (_fieldGerberLayerDisplaySettings.OID == nOid)
                    {
                        return _fieldGerberLayerDisplaySettings;
                    }
                }
                returnObject = base.OnInternalFindObjectDeep(nOid);
                return returnObject;
            }
            catch(Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("GerberFile.InternalFindObjectDeep(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Critical, e);
                throw;
            }
        }
        /// <summary>
        /// Unlike the OID search, this object itself is never tested. Only the stream, the list and
        /// the base class are searched for the server object id.
        /// </summary>
        public override IObject InternalFindServerObject(Int32 nServerObjectId)
        {
            try
            {
                IObject returnObject = null;
                if (_fieldRawGerberData != null)
                {
                    returnObject = ((InternalIObject)_fieldRawGerberData).InternalFindServerObject(nServerObjectId);
                    if (returnObject != null)
                    {
                        return returnObject;
                    }
                }
                if (_fieldGerberLayerDisplaySettings != null)
                {
                    returnObject = ((InternalIObject)_fieldGerberLayerDisplaySettings).InternalFindServerObject(nServerObjectId);
                    if (returnObject != null)
                    {
                        return returnObject;
                    }
                }
                returnObject = base.OnInternalFindServerObject(nServerObjectId);
                return returnObject;
            }
            catch(Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("GerberFile.InternalFindServerObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Critical, e);
                throw;
            }
        }
        /// <summary>
        /// Collects server objects below this one into the shared dictionary. Resource children are
        /// skipped.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // Incremented once on the local copy, so both children are reported one level
                // below this object. For example, a call with level 2 passes 3 to each child. The
                // caller's value is unchanged because the int is passed by value.
                nHierarchyLevel++;
                if (_fieldRawGerberData != null && !_fieldRawGerberData.IsResourceObject)
                {
                    ((InternalIObject)_fieldRawGerberData).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                if (_fieldGerberLayerDisplaySettings != null && !_fieldGerberLayerDisplaySettings.IsResourceObject)
                {
                    ((InternalIObject)_fieldGerberLayerDisplaySettings).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                base.OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch(Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("GerberFile.InternalGetChildServerObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Critical, e);
                throw;
            }
        }
        /// <summary>
        /// Appends this object first, then the non-resource, non-named children's subtrees, then
        /// the base class's entries, so a parent always precedes its descendants in the list.
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                childObjects.Add(this);

                // Named and resource children are excluded, so their subtrees are not gathered
                // under this object.
                if (_fieldRawGerberData != null && !_fieldRawGerberData.IsResourceObject && !_fieldRawGerberData.IsNamedObject)
                {
                    ((InternalIObject)_fieldRawGerberData).InternalGetChildSubObjects(childObjects);
                }
                if (_fieldGerberLayerDisplaySettings != null && !_fieldGerberLayerDisplaySettings.IsResourceObject && !_fieldGerberLayerDisplaySettings.IsNamedObject)
                {
                    ((InternalIObject)_fieldGerberLayerDisplaySettings).InternalGetChildSubObjects(childObjects);
                }
                base.OnInternalGetChildSubObjects(childObjects);
            }
            catch(Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("GerberFile.InternalGetChildSubObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Critical, e);
                throw;
            }
        }
        /// <summary>
        /// Mirrors InternalFindObject's order and returns true on the first hit. If nothing
        /// matches, the base class gives the final answer.
        /// </summary>
        public override Boolean InternalIsReferencedInHierarchy(Int32 nOid)
        {
            try
            {
                if (this.OID == nOid)
                {
                    return true;
                }
                if (_fieldRawGerberData != null)
                {
                    if (((InternalIObject)_fieldRawGerberData).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldRawGerberData.OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldGerberLayerDisplaySettings != null)
                {
                    if (((InternalIObject)_fieldGerberLayerDisplaySettings).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldGerberLayerDisplaySettings.OID == nOid)
                    {
                        return true;
                    }
                }
                return base.OnInternalIsReferencedInHierarchy(nOid);
            }
            catch(Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("GerberFile.InternalIsReferencedInHierarchy(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Critical, e);
                throw;
            }
        }
        #endregion        
        #endregion
    }
}
