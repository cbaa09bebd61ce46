/*
 * Client-side proxy for a nozzle type object kept on a remote server: private fields cache the
 * object's state, and each constructor asks the server channel to create or load the object, then
 * passes the returned data to LoadData. Every remote call uses the same retry loop bounded by
 * SessionInstance.MaxNumberOfRetryAttempts. When the service is not known to be alive and the
 * session is not initializing, ReliableChannelHelper.ForceCheckAlive runs first. Communication and
 * socket exceptions go to HandleCommunicationError; any other exception is logged and rethrown.
 * Creating and writing run inside a TransactionScope that is committed after the loop, and
 * deserialization reattaches the object to a session.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.Common.Proxy.Logging;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    [Serializable]
    [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
    public sealed partial class NozzleType : ServerObjectBase, ICustomizableResourceObject, System.Runtime.Serialization.IDeserializationCallback
    {
        #region Fields

        /// <summary>
        /// The type ring color.
        /// </summary>
        private Color _fieldTypeRingColor;

        /// <summary>
        /// The sort ring color.
        /// </summary>
        private Color _fieldSortRingColor;

        /// <summary>
        /// The crossSection
        /// </summary>
        private NozzleCrossSection _fieldCrossSection;

        /// <summary>
        /// comments for nozzle type validity / usage
        /// </summary>
        private DictionaryProxy<int, string> _fieldComments;

        /// <summary>
        /// Outline for multiple accesses
        /// </summary>
        private RotationSymetricOutline _fieldInterferingOutline;

        /// <summary>
        /// External links to documents for maintenance
        /// </summary>
        private ListProxy<ExternalLink> _fieldExternalLinks;

        /// <summary>
        /// Advanced settings of the nozzle type
        /// </summary>
        private AdvancedNozzleSettings _fieldAdvancedSettings;

        /// <summary>
        /// Until something assigns them, these fields keep their initial values. Enum fields start
        /// at Undefined, Check or Axis_180. Each numeric field starts at zero except
        /// _fieldMaxVacOpen, which starts at 10000. Each bool starts false except
        /// _fieldRejectPossible, which starts true.
        /// </summary>
        private NozzleSort _fieldSort = NozzleSort.Undefined;
        private NozzleMaterial _fieldMaterial = NozzleMaterial.Undefined;
        private bool _fieldConcave = false;
        private double _fieldConcaveDiameter = 0d;
        private double _fieldConcaveWidth = 0d;
        private double _fieldFlatDiameter = 0d;
        private double _fieldVacuumCrossSection = 0d;
        private int _fieldMCNumber = 0;
        /// <summary>
        /// The only numeric field whose initial value is not zero.
        /// </summary>
        private int _fieldMaxVacOpen = 10000;
        private int _fieldMinVacDiff = 0;
        private int _fieldCubicVac = 0;
        private int _fieldNonCubicVac = 0;
        private int _fieldVacTolLeaky = 0;
        private int _fieldVacTolDirty = 0;
        private bool _fieldSupports0201 = false;
        private ResourceIDs _fieldBaseTypeID = ResourceIDs.Undefined;
        private double _fieldMaxDiameter = 0d;
        private double _fieldRealHeight = 0d;
        private bool _fieldCanHandleSmallForces = false;
        private bool _fieldIsLowForce = false;
        private bool _fieldForceContactlessPickup = false;
        private bool _fieldSupports01005 = false;
        private double _fieldMass = 0d;
        private double _fieldComponentAdhesionCoefficient = 0d;
        private double _fieldDpMomentOfInertia = 0d;
        /// <summary>
        /// Unlike the Undefined defaults above, the rotation axis starts at a concrete value,
        /// Axis_180.
        /// </summary>
        private RotationSymetryAxisAngle _fieldRotationSymetryAxisAngle = RotationSymetryAxisAngle.Axis_180;
        private bool _fieldIdScan = false;
        private int _fieldScanId = 0;
        private bool _fieldSupports03015 = false;
        /// <summary>
        /// Assigned independently of _fieldAdvancedSettings; nothing shown here keeps the two in
        /// step.
        /// </summary>
        private bool _fieldHasAdvancedSettings = false;
        private bool _fieldIsMechanicalGripper = false;
        private double _fieldNominalHeight = 0d;
        /// <summary>
        /// Both measure modes, vacuum and height, start as Check.
        /// </summary>
        private NozzleMeasureMode _fieldNozzleMeasureModeVacuum = NozzleMeasureMode.Check;
        private NozzleMeasureMode _fieldNozzleMeasureModeHeight = NozzleMeasureMode.Check;
        /// <summary>
        /// The only bool field that starts true.
        /// </summary>
        private bool _fieldRejectPossible = true;

        #endregion

        #region Properties

        /// <summary>
        /// Advanced settings of the nozzle type.
        /// </summary>
        [Documentation("Advanced settings of the nozzle type.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [PropertyStereoType(PropertyType.Aggregate)]
        public AdvancedNozzleSettings AdvancedSettings
        {
            get
            {
                // Returns the cached reference without any server round trip, so it reflects the
                // last value loaded or set through this proxy.
                return _fieldAdvancedSettings;
            }
            set
            {
                // Resource objects are treated as read-only here: the setter logs a warning and
                // returns, and neither the server nor the cached field changes.
                if (IsResourceObject)
                {
                    Logger.DoLog("NozzleType.AdvancedSettings: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warning);
                    return;
                }
                // No-op when the new value equals the current one by Equals, or when both are
                // null. This skips the server call, the rollback record and the transaction. A
                // null current value with a non-null new value falls through.
                if ((_fieldAdvancedSettings != null && _fieldAdvancedSettings.Equals(value)) || (_fieldAdvancedSettings == null && value == null))
                    return;

                // Runs before the transaction scope is opened and before any server call.
                ValidateObjectSessionInstances(value);
                // The scope is committed only when the loop exits normally. A rethrown exception
                // skips Commit, and the using block still disposes the scope.
                using(TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
                {
                    // The loop header never increments i. The counter advances only when
                    // ForceCheckAlive or HandleCommunicationError change it by ref, and a
                    // successful pass leaves through break.
                    for(int i=0; i < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try 
                        {
                            // Probes the connection first, then uses continue to start the
                            // iteration again without calling the server.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                // Passed by ref so the probe can count against the retry limit.
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
                            if (value != null)
                            {
                                // The server is updated first. The rollback record and the cached
                                // field change only after this call returns, so a failed call
                                // leaves local state as it was.
                                GetChannel().set_AdvancedSettings(OID, value.OID);
                                // Records the old value under NozzleType_AdvancedSettings before
                                // the field is overwritten. Moving this after the next line would
                                // record the new value instead.
                                RollbackManager.Set(_fieldAdvancedSettings, PropertyId.NozzleType_AdvancedSettings, this);
                                _fieldAdvancedSettings = value;
                                // Makes this nozzle type the parent of the new settings object.
                                _fieldAdvancedSettings.SetParent(this, false);
                                // Registers the new settings in this object's sub-object cache, so
                                // lookups through the parent can find it.
                                _fieldAdvancedSettings.AddToServerObjectSubObjectCache(this);
                            }
                            else
                            {
                                // Passing null asks the server to clear the link. The rollback
                                // record below still captures the previous settings object.
                                GetChannel().set_AdvancedSettings(OID, null);
                                RollbackManager.Set(_fieldAdvancedSettings, PropertyId.NozzleType_AdvancedSettings, this);
                                // The old settings are removed from the named parent's sub-objects
                                // only when such a parent exists. Without one, the field is simply
                                // cleared.
                                if (ServerParentNamed != null)
                                    ServerParentNamed.RemoveSubObject(_fieldAdvancedSettings);
                                _fieldAdvancedSettings = null;
                            }
                            // A completed call marks the service as alive, so the next call skips
                            // the probe.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch(System.ServiceModel.CommunicationException exception)
                        {
                            // Network failures are handed to the helper together with the counter,
                            // which decides whether the loop retries.
                            ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                        }
                        catch(System.Net.Sockets.SocketException exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // Any failure other than a communication or socket error ends the
                            // retries at once. It is logged and rethrown, so the transaction is
                            // not committed.
                            Logger.DoLog("NozzleType:ProxyBiz.AdvancedNozzleSettings AdvancedSettings: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    // Reached either after a successful break or after the loop runs out of
                    // attempts.
                    transactionScope.Commit();
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Uses the base class's default session, not a passed-in one. The remaining steps match
        /// the session overload: create in the temp folder, then load the returned data.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use NozzleType(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public NozzleType() :base()
        {
            // Creating an object is a server write, so it runs in a transaction bound to the
            // resolved session.
            using(TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
            {
                for(int i=0; i < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try 
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }
                        // Without a target folder, the object is created in the session's
                        // temporary folder for ObjectServerType.NozzleType. That folder's OID is
                        // fetched inside the try, so a failure is retried like the create call.
                        int nTempFolderOID = SessionInstance.GetTempFolder(ObjectServerType.NozzleType).OID;
                        // The server returns the new object's data, and LoadData copies it into
                        // this proxy's fields.
                        LoadData(GetChannel().CreateFromFolder(nTempFolderOID));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch(System.ServiceModel.CommunicationException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                    }
                    catch(System.Net.Sockets.SocketException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("NozzleType(): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Same flow as the parameterless constructor, but the object is created in the given
        /// folder. A null folder throws a NullReferenceException at folder.OID; the general catch
        /// logs it and rethrows it.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use NozzleTypeProxyBiz.Folder folder, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public NozzleType(Folder folder) :base()
        {
            using(TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
            {
                for(int i=0; i < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try 
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }
                        // Uses the caller's folder OID directly instead of the temp folder.
                        LoadData(GetChannel().CreateFromFolder(folder.OID));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch(System.ServiceModel.CommunicationException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                    }
                    catch(System.Net.Sockets.SocketException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("NozzleType(ProxyBiz.Folder folder): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Creates the object in the temp folder with a name and user text set in the same server
        /// call.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use NozzleType(string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public NozzleType(string strName,string strUserText) :base()
        {
            using(TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
            {
                for(int i=0; i < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try 
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }
                        int nTempFolderOID = SessionInstance.GetTempFolder(ObjectServerType.NozzleType).OID;
                        // One call both creates the object and applies name and user text, so no
                        // partly named object is loaded.
                        LoadData(GetChannel().CreateFromFolderWithNameUserText(nTempFolderOID, strName, strUserText));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch(System.ServiceModel.CommunicationException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                    }
                    catch(System.Net.Sockets.SocketException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("NozzleType(string strName,string strUserText): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Combines an explicit folder with name and user text, using the default session.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use NozzleType(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public NozzleType(Folder folder,string strName,string strUserText) :base()
        {
            using(TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
            {
                for(int i=0; i < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try 
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }
                        LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch(System.ServiceModel.CommunicationException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                    }
                    catch(System.Net.Sockets.SocketException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("NozzleType(ProxyBiz.Folder folder,string strName,string strUserText): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Passes a name without user text, so the server call is CreateFromFolderWithName rather
        /// than the name and user text variant.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use NozzleType(ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public NozzleType(Folder folder, string strName) :base()
        {
            using(TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
            {
                for(int i=0; i < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try 
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }
                        LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch(System.ServiceModel.CommunicationException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                    }
                    catch(System.Net.Sockets.SocketException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("NozzleType(ProxyBiz.Folder folder,string strName): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }


         /// <summary>
        /// Simple Domain Constructor using given client ODM session.
        /// </summary>
        public NozzleType(ProxyArch.Session session):base(session)
        {
            // Binds the proxy to the given session through base(session) before the transaction is
            // opened, so SessionInstance below refers to that session.
            using(TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
            {
                for(int i=0; i < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try 
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }
                        // With no folder given, the temp folder is looked up on the supplied
                        // session.
                        int nTempFolderOID = SessionInstance.GetTempFolder(ObjectServerType.NozzleType).OID;
                        LoadData(GetChannel().CreateFromFolder(nTempFolderOID));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch(System.ServiceModel.CommunicationException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                    }
                    catch(System.Net.Sockets.SocketException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("NozzleType(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }
        /// <summary>
        /// Simple Domain Constructor using given client ODM session.
        /// </summary>
        public NozzleType(Folder folder, ProxyArch.Session session):base(session)
        {
            // Same as the session constructor above, but creates in the given folder. A null
            // folder fails at folder.OID and is logged and rethrown.
            using(TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
            {
                for(int i=0; i < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try 
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }
                        LoadData(GetChannel().CreateFromFolder(folder.OID));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch(System.ServiceModel.CommunicationException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                    }
                    catch(System.Net.Sockets.SocketException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("NozzleType(ProxyBiz.Folder folder, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }


        /// <summary>
        /// Simple Domain Constructor using given client ODM session.
        /// </summary>
        public NozzleType(string strName,string strUserText, ProxyArch.Session session):base(session)
        {
            // Creates in the supplied session's temp folder, setting name and user text in the
            // same call.
            using(TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
            {
                for(int i=0; i < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try 
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }
                        int nTempFolderOID = SessionInstance.GetTempFolder(ObjectServerType.NozzleType).OID;
                        LoadData(GetChannel().CreateFromFolderWithNameUserText(nTempFolderOID, strName, strUserText));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch(System.ServiceModel.CommunicationException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                    }
                    catch(System.Net.Sockets.SocketException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("NozzleType(string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }
        /// <summary>
        /// Simple Domain Constructor using given client ODM session.
        /// </summary>
        public NozzleType(Folder folder, string strName,string strUserText, ProxyArch.Session session):base(session)
        {
            // Explicit folder, name, user text and session. This is the most specific creation
            // overload.
            using(TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
            {
                for(int i=0; i < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try 
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }
                        LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch(System.ServiceModel.CommunicationException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                    }
                    catch(System.Net.Sockets.SocketException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("NozzleType(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }


        /// <summary>
        /// Simple Domain Constructor using given client ODM session.
        /// </summary>
        public NozzleType(Folder folder, string strName, ProxyArch.Session session):base(session)
        {
            // Explicit folder, name and session, without user text.
            using(TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
            {
                for(int i=0; i < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try 
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }
                        LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch(System.ServiceModel.CommunicationException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                    }
                    catch(System.Net.Sockets.SocketException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("NozzleType(ProxyBiz.Folder folder,string strName, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }        



        /// <summary>
        /// Constructor with OID.
        /// </summary>
        /// <param name="nOid"></param>
        /// <param name="session">ODM session</param>
        internal NozzleType(int nOid, ProxyArch.Session session) : base (session){ Load(nOid); }

        /// <summary>
        /// Constructor with PATH.
        /// </summary>
        /// <param name="strPath"></param>
        /// <param name="session">ODM session</param>
        internal NozzleType(string strPath, ProxyArch.Session session) : base(session) { Load(strPath);}

        /// <summary>
        /// Constructor with Serializable datatruct.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="session">ODM session</param>
        internal NozzleType(Contracts.Data.Business.Objects.NozzleType data, ProxyArch.Session session) : base(session) { LoadData(data); }

        /// <summary>
        /// Constructor with Serializable datatruct.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="session">ODM session</param>
        internal NozzleType(Contracts.Data.Architecture.BaseClasses.NamedObjectBase data, ProxyArch.Session session) : base(session) { LoadData((Contracts.Data.Business.Objects.NozzleType)data); }

        /// <summary>
        /// Loads the object from the host.
        /// </summary>
        /// <param name="nOid">Object id at the host.</param>
        private void Load(int nOid)
        {
            // Loading is a read, so unlike the constructors that create objects, it opens no
            // TransactionScope. The retry handling is the same.
            for(int i=0; i < SessionInstance.MaxNumberOfRetryAttempts; )
            {
				try 
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						continue;
					}
                    // Fetches the object's data by its server object id, and LoadData fills the
                    // cached fields.
                    LoadData(GetChannel().LoadNi(nOid));
                    SessionInstance.IsServiceAlive = true;
                        break;
				}
				catch(System.ServiceModel.CommunicationException exception)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
				}
				catch(System.Net.Sockets.SocketException exception)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
				}
				catch (Exception ex)
				{
					// Errors other than communication or socket errors propagate out of the
					// constructor that called Load.
					Logger.DoLog("NozzleType.Load(int nOid): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
            }
        }

        /// <summary>
        /// Loads the object from the host.
        /// </summary>
        /// <param name="strPath">Object path at the host.</param>
        private void Load(string strPath)
        {
            for(int i=0; i < SessionInstance.MaxNumberOfRetryAttempts; )
            {
				try 
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						continue;
					}
                    // Same as the id overload, but the object is located by its server path
                    // string.
                    LoadData(GetChannel().LoadNi(strPath));
                    SessionInstance.IsServiceAlive = true;
                        break;
				}
				catch(System.ServiceModel.CommunicationException exception)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
				}
				catch(System.Net.Sockets.SocketException exception)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("NozzleType.Load(string strPath): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
            }
        }

        /// <summary>
        /// Load members from contract.
        /// </summary>
        /// <param name="data"></param>
        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            // The as-cast yields null for any contract type other than a nozzle type. In that case
            // the method returns without loading anything, and the fields keep their current
            // values.
            Contracts.Data.Business.Objects.NozzleType thisData = data as Contracts.Data.Business.Objects.NozzleType;
            if (thisData != null)
                LoadData(thisData);
        }
        #endregion

        #region Business rules

        /// <summary>
        /// Business rule hook for creating a custom nozzle type. It returns proxyReturn unchanged
        /// and ignores folder, sourceNozzleType and identity.
        /// </summary>
        private static NozzleType OnCreateCustomNozzleTypeBusinessRuleCheck(NozzleType proxyReturn, Folder folder, NozzleType sourceNozzleType, ref ProxyArch.Identity identity)
        {
            return proxyReturn;
        }

        /// <summary>
        /// Ignores the nozzleType argument and only calls BusinessRuleReload on this instance.
        /// </summary>
        private void OnCopyDefaultsBusinessRuleCheck(NozzleType nozzleType)
        {
            BusinessRuleReload();
        }

        #endregion

        #region Deserialization

        /// <summary>
        /// Runs after the serializer has rebuilt the object graph, because the session is not part
        /// of the serialized state.
        /// </summary>
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
        {
            // Attaches the deserialized proxy to the session reserved for deserialization.
            SetSessionInstance(ProxyArch.Session.InitializingSessionForDeserialization);
            // Only resource objects are registered in the session's static object cache under
            // their OID, and only when a session was actually set. Other objects are not cached
            // here.
            if (_session != null && IsResourceObject)
                _session.ObjectCache.AddStaticObject(OID, this);
            // Restores parent links last, after the session and cache are in place.
            SetParentsAfterDeserialization();
        }

        #endregion

    }

}
