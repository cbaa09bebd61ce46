/*
 * Acts as the client-side proxy for a component object held on a server, reached through a session
 * and a channel. Each constructor asks the channel to create the server object, either in the
 * session's temporary component folder or in a given folder, optionally with a name and user text.
 * It loads the returned data inside a transaction scope, retrying on communication and socket
 * errors. Eight boolean action flags are views onto single bits of ActionProperties, and the
 * validation flags are views onto one ValidationMode value. Reserve-type changes and flag hooks
 * trigger reloads, and deserialization re-attaches the object to the initializing session and its
 * cache.
 */
using System;
using System.Collections;
using System.ComponentModel;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using ProxyBiz = Cyretix.As.Oib.SiplacePro.Proxy.Business;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    [Serializable(), SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
    public sealed partial class Component : ProxyArch.BaseClasses.ServerObjectBase, ProxyBiz.Interfaces.IRestrictionObjectBase, IDeserializationCallback
    {
        private ProxyArch.Collections.ListProxy<Barcode> _fieldBarcodes;
        private ProxyArch.Collections.DictionaryProxy<ProxyBiz.Interfaces.IReserveType, FeederOffset> _fieldReserveTypes;
        private ProxyBiz.Interfaces.IReserveType _fieldDefaultReserveType;
        private ProxyArch.Collections.DictionaryProxy<int, string> _fieldComments;
        private ProxyArch.Collections.ListProxy<ExternalLink> _fieldExternalLinks;
        private AlternativeComponentShapeDefinitions _fieldAlternativeComponentShapeDefinitions;
        private ComponentShape _fieldComponentShape;
        private ProxyBiz.Interfaces.IReserveType _fieldEffectiveDefaultReserveType;
        private ProxyBiz.Interfaces.IFeederType _fieldEffectiveDefaultFeederType;
        private ProxyBiz.Interfaces.IFeederType _fieldDefaultFeederType;

        /// <summary>
        /// Starts as 3, which is bits 1 and 2. These are the masks read by Glue and Place, the only
        /// two flags below declared with DefaultValue(true).
        /// </summary>
        private int _fieldActionProperties = 3;
        private int _fieldMaxSetupCount = 10;
        private int _fieldComponentsPerReel = 0;
        private ProxyBiz.Types.ValidationMode _fieldValidationMode = ProxyBiz.Types.ValidationMode.None;
        private bool _fieldRejectFeeder = false;
        private bool _fieldDippingActive = false;
        private int _fieldNumberOfRepicks = 3;
        private int _fieldPitch = 0;
        private ProxyBiz.Types.ComponentType _fieldComponentType = ProxyBiz.Types.ComponentType.Undefined;
        private bool _fieldShortageTracking = false;
        private bool _fieldOrientationCheckByOperator = false;
        private bool _fieldMeasurePickupPositionPerPick = false;
        private bool _fieldScanIndividualBarcode = false;

        /// <summary>
        /// Readonly, so this instance is created with the object and never replaced, though its
        /// contents may change.
        /// </summary>
        private readonly ProxyArch.Objects.Coupler _fieldComponentShapeId = new ProxyArch.Objects.Coupler();

        #region Constructors

        /// <summary>
        /// This overload takes no session, so the base class's parameterless constructor runs and
        /// SessionInstance is whatever that leaves in place.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Component(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Component()
        {
            // Commit is reached only when the retry loop ends normally. An exception rethrown from
            // the loop leaves the using block through disposal without calling Commit.
            using (ProxyArch.Objects.TransactionScope transactionScope = new ProxyArch.Objects.TransactionScope(this.SessionInstance))
            {
                // The loop header never increments i. Only ForceCheckAlive and
                // HandleCommunicationError advance it by reference. If they push it to
                // MaxNumberOfRetryAttempts, the loop ends without LoadData having succeeded and
                // execution still falls through to Commit.
                for (int i = 0; i < this.SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        // While the session reports the service as down and is not initializing,
                        // no channel call is made. The helper checks liveness and may advance i,
                        // and continue re-tests the loop bound.
                        if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
                            continue;
                        }
                        // With no folder argument, the new component is created in the session's
                        // temporary folder for the Component server type.
                        int folderOid = this.SessionInstance.GetTempFolder(ObjectServerType.Component).OID;
                        this.LoadData(GetChannel().CreateFromFolder(folderOid));
                        // Set only after CreateFromFolder and LoadData both returned, so later
                        // calls skip the liveness check.
                        this.SessionInstance.IsServiceAlive = true;
                    }
                    catch (System.ServiceModel.CommunicationException e)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, e, this.SessionInstance);
                        continue;
                    }
                    catch (System.Net.Sockets.SocketException e)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, e, this.SessionInstance);
                        continue;
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("Component(): Got exception!", Logger.LogLevel.Normal, e);
                        throw;
                    }
                    // Reached only on the success path, so a successful load happens once and is
                    // followed by Commit.
                    break;
                }

                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Same retry and commit flow as the parameterless constructor, but the server creates the
        /// object in the supplied folder instead of the temporary one.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ComponentProxyBiz.Folder folder, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Component(Folder folder)
        {
            using (ProxyArch.Objects.TransactionScope transactionScope = new ProxyArch.Objects.TransactionScope(this.SessionInstance))
            {
                for (int i = 0; i < this.SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
                            continue;
                        }
                        // A null folder makes folder.OID throw NullReferenceException. That is not
                        // one of the retried types, so the general catch logs it and rethrows.
                        this.LoadData(GetChannel().CreateFromFolder(folder.OID));
                        this.SessionInstance.IsServiceAlive = true;
                    }
                    catch (System.ServiceModel.CommunicationException e)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, e, this.SessionInstance);
                        continue;
                    }
                    catch (System.Net.Sockets.SocketException e)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, e, this.SessionInstance);
                        continue;
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("Component(ProxyBiz.Folder folder): Got exception!", Logger.LogLevel.Normal, e);
                        throw;
                    }
                    break;
                }

                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Same flow as the parameterless constructor. The name and user text are passed to the
        /// server's create call in the temporary component folder.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Component(string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Component(string strName, string strUserText)
        {
            using (ProxyArch.Objects.TransactionScope transactionScope = new ProxyArch.Objects.TransactionScope(this.SessionInstance))
            {
                for (int i = 0; i < this.SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
                            continue;
                        }
                        int folderOid = this.SessionInstance.GetTempFolder(ObjectServerType.Component).OID;
                        this.LoadData(GetChannel().CreateFromFolderWithNameUserText(folderOid, strName, strUserText));
                        this.SessionInstance.IsServiceAlive = true;
                    }
                    catch (System.ServiceModel.CommunicationException e)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, e, this.SessionInstance);
                        continue;
                    }
                    catch (System.Net.Sockets.SocketException e)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, e, this.SessionInstance);
                        continue;
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("Component(string strName,string strUserText): Got exception!", Logger.LogLevel.Normal, e);
                        throw;
                    }
                    break;
                }

                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Combines the explicit folder with the name and user text in a single create call.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Component(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Component(Folder folder, string strName, string strUserText)
        {
            using (ProxyArch.Objects.TransactionScope transactionScope = new ProxyArch.Objects.TransactionScope(this.SessionInstance))
            {
                for (int i = 0; i < this.SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
                            continue;
                        }
                        this.LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));
                        this.SessionInstance.IsServiceAlive = true;
                    }
                    catch (System.ServiceModel.CommunicationException e)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, e, this.SessionInstance);
                        continue;
                    }
                    catch (System.Net.Sockets.SocketException e)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, e, this.SessionInstance);
                        continue;
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("Component(ProxyBiz.Folder folder,string strName,string strUserText): Got exception!", Logger.LogLevel.Normal, e);
                        throw;
                    }
                    break;
                }

                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Creates in the given folder with a name only, using CreateFromFolderWithName.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Component(ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Component(Folder folder, string strName)
        {
            using (ProxyArch.Objects.TransactionScope transactionScope = new ProxyArch.Objects.TransactionScope(this.SessionInstance))
            {
                for (int i = 0; i < this.SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
                            continue;
                        }
                        this.LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
                        this.SessionInstance.IsServiceAlive = true;
                    }
                    catch (System.ServiceModel.CommunicationException e)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, e, this.SessionInstance);
                        continue;
                    }
                    catch (System.Net.Sockets.SocketException e)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, e, this.SessionInstance);
                        continue;
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("Component(ProxyBiz.Folder folder,string strName): Got exception!", Logger.LogLevel.Normal, e);
                        throw;
                    }
                    break;
                }

                transactionScope.Commit();
            }
        }

        /// <summary>
        /// The only constructor here that passes a session to the base, so SessionInstance comes
        /// from the caller. The body otherwise repeats the temporary-folder creation of the
        /// parameterless overload.
        /// </summary>
        public Component(ProxyArch.Objects.Session session)
            : base(session)
        {
            using (ProxyArch.Objects.TransactionScope transactionScope = new ProxyArch.Objects.TransactionScope(this.SessionInstance))
            {
                for (int i = 0; i < this.SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
                            continue;
                        }
                        int folderOid = this.SessionInstance.GetTempFolder(ObjectServerType.Component).OID;
                        this.LoadData(GetChannel().CreateFromFolder(folderOid));
                        this.SessionInstance.IsServiceAlive = true;
                    }
                    catch (System.ServiceModel.CommunicationException e)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, e, this.SessionInstance);
                        continue;
                    }
                    catch (System.Net.Sockets.SocketException e)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, e, this.SessionInstance);
                        continue;
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("Component(ProxyArch.Session session): Got exception!", Logger.LogLevel.Normal, e);
                        throw;
                    }
                    break;
                }

                transactionScope.Commit();
            }
        }

        #endregion

        /// <summary>
        /// Has no backing field of its own. Reads and writes go straight to Identity.UserText.
        /// </summary>
        public string Comment
        {
            get
            {
                return this.Identity.UserText;
            }
            set
            {
                this.Identity.UserText = value;
            }
        }

        #region Action Properties

        /// <summary>
        /// Each action flag owns one bit of ActionProperties (1, 2, 4, 8, 16, 32, 64, 128, one per
        /// flag), so they change independently. Setting Omit on a value of 3 gives 35, and clearing
        /// it gives 3 again.
        /// </summary>
        [DefaultValue(false)]
        [Documentation("Specify the Omit Action Property"), Model(false)]
        public bool Omit
        {
            get
            {
                // Any nonzero result of the mask means the bit is set.
                return 0 != (32 & this.ActionProperties);
            }
            set
            {
                if (value)
                {
                    // OR sets only this bit. The AND with the complement in the else branch clears
                    // only this bit and leaves the other seven untouched.
                    this.ActionProperties |= 32;
                }
                else
                {
                    this.ActionProperties &= ~32;
                }
            }
        }

        /// <summary>
        /// Bit 8 of ActionProperties. Starting from 3, setting it gives 11.
        /// </summary>
        [DefaultValue(false)]
        [Documentation("Specify the CoplanarModule Action Property"), Model(false)]
        public bool CoplanarModule
        {
            get
            {
                return 0 != (8 & this.ActionProperties);
            }
            set
            {
                if (value)
                {
                    this.ActionProperties |= 8;
                }
                else
                {
                    this.ActionProperties &= ~8;
                }
            }
        }

        /// <summary>
        /// Bit 128, the highest of the eight action bits.
        /// </summary>
        [DefaultValue(false)]
        [Documentation("Specify the NonPolarized Action Property"), Model(false)]
        public bool NonPolarized
        {
            get
            {
                return 0 != (128 & this.ActionProperties);
            }
            set
            {
                if (value)
                {
                    this.ActionProperties |= 128;
                }
                else
                {
                    this.ActionProperties &= ~128;
                }
            }
        }

        /// <summary>
        /// Bit 1. It is already set by the initial ActionProperties value of 3, matching
        /// DefaultValue(true).
        /// </summary>
        [DefaultValue(true)]
        [Documentation("Specify the Glue Action Property"), Model(false)]
        public bool Glue
        {
            get
            {
                return 0 != (1 & this.ActionProperties);
            }
            set
            {
                if (value)
                {
                    this.ActionProperties |= 1;
                }
                else
                {
                    this.ActionProperties &= ~1;
                }
            }
        }

        /// <summary>
        /// Bit 4. Clearing it on a value of 7 gives 3.
        /// </summary>
        [DefaultValue(false)]
        [Documentation("Specify the Dispose Action Property"), Model(false)]
        public bool DisposeComponent
        {
            get
            {
                return 0 != (4 & this.ActionProperties);
            }
            set
            {
                if (value)
                {
                    this.ActionProperties |= 4;
                }
                else
                {
                    this.ActionProperties &= ~4;
                }
            }
        }

        /// <summary>
        /// Bit 16 of ActionProperties.
        /// </summary>
        [DefaultValue(false)]
        [Documentation("Specify the MeasureCRDL Action Property"), Model(false)]
        public bool MeasureCRDL
        {
            get
            {
                return 0 != (16 & this.ActionProperties);
            }
            set
            {
                if (value)
                {
                    this.ActionProperties |= 16;
                }
                else
                {
                    this.ActionProperties &= ~16;
                }
            }
        }

        /// <summary>
        /// Bit 64 of ActionProperties.
        /// </summary>
        [DefaultValue(false)]
        [Documentation("Specify the RotateCRDL Action Property"), Model(false)]
        public bool RotateCRDL
        {
            get
            {
                return 0 != (64 & this.ActionProperties);
            }
            set
            {
                if (value)
                {
                    this.ActionProperties |= 64;
                }
                else
                {
                    this.ActionProperties &= ~64;
                }
            }
        }

        /// <summary>
        /// Bit 2. Like Glue, it is set by the initial value of 3.
        /// </summary>
        [DefaultValue(true)]
        [Documentation("Specify the Place Action Property"), Model(false)]
        public bool Place
        {
            get
            {
                return 0 != (2 & this.ActionProperties);
            }
            set
            {
                if (value)
                {
                    this.ActionProperties |= 2;
                }
                else
                {
                    this.ActionProperties &= ~2;
                }
            }
        }

        #endregion

        /// <summary>
        /// Forwards to DefaultFeederType, which itself converts from DefaultReserveType, so all
        /// these default properties read and write the same underlying reserve type.
        /// </summary>
        [Obsolete("Please use DefaultReserveType instead")]
        public ProxyBiz.Interfaces.IFeederType DefaultFeederTypeObject
        {
            get
            {
                return DefaultFeederType;
            }
            set
            {
                DefaultFeederType = value;
            }
        }

        /// <summary>
        /// A straight alias for DefaultReserveType in both directions.
        /// </summary>
        [Obsolete("Please use DefaultReserveType instead")]
        public ProxyBiz.Interfaces.IReserveType DefaultReserveTypeObject
        {
            get
            {
                return DefaultReserveType;
            }
            set
            {
                DefaultReserveType = value;
            }
        }

        [Obsolete("Please use DefaultReserveType instead")]
        public ProxyBiz.Interfaces.IFeederType DefaultFeederType
        {

            get
            {
                // Converts the default reserve type with ToFeederType. The null-conditional
                // returns null when no default reserve type is set.
                return DefaultReserveType?.ToFeederType();
            }
            set
            {
                // A null value, or a conversion that yields null, leaves DefaultReserveType
                // unchanged, so this property cannot be used to clear it.
                var dev = value?.ToReserveType();
                if (dev != null)
                {
                    DefaultReserveType = dev;
                }
            }
        }

        [Obsolete("Use DefaultReserveType instead")]
        public string DefaultFeederShortName
        {
            get
            {
                // Yields null when there is no default feeder type or when it is not a
                // NamedObjectBase.
                return (DefaultFeederType as ProxyArch.BaseClasses.NamedObjectBase)?.Name;
            }

            // Assignments have no effect here; the name is only derived from DefaultFeederType.
            set
            {
            }
        }

        /// <summary>
        /// Builds a new ArrayList on every read by querying the session's identities. Tray feeder
        /// names come first, then matrix tray feeder names, and no duplicates are removed.
        /// </summary>
        public ArrayList TrayFeederListShortName
        {
            get
            {
                var rv = new ArrayList();
                foreach (ProxyArch.Objects.Identity trayName in SessionInstance.GetIdentities("TrayFeederType:*"))
                {
                    rv.Add(trayName.Name);
                }

                foreach (ProxyArch.Objects.Identity matrixtrayName in SessionInstance.GetIdentities("MatrixTrayFeederType:*"))
                {
                    rv.Add(matrixtrayName.Name);
                }
                return rv;
            }
        }


        /// <summary>
        /// General component validation mode. Determines whether the corresponding checks are performed by the device. It is also determined for each individual placement.
        /// </summary>
        [DefaultValue(false)]
        [Documentation("Specify whether any Validation Modes are enabled"), Model(false)]
        public bool Validate
        {
            // True for Check and for the three modes that add trace and/or splice detection. None,
            // and any other value, reads as false.
            get
            {
                switch (this.ValidationMode)
                {
                    case ProxyBiz.Types.ValidationMode.WithSplicedetect:
                    case ProxyBiz.Types.ValidationMode.WithTrace:
                    case ProxyBiz.Types.ValidationMode.WithTraceAndSplicedetect:
                    case ProxyBiz.Types.ValidationMode.Check:
                        return true;
                    default:
                        return false;
                }
            }
            set
            {
                // Turning validation on keeps an existing trace or splice mode as it is. Every
                // other mode, Check included, is set to Check.
                if (value == true)
                {
                    switch (this.ValidationMode)
                    {

                        case ProxyBiz.Types.ValidationMode.WithSplicedetect:
                        case ProxyBiz.Types.ValidationMode.WithTrace:
                        case ProxyBiz.Types.ValidationMode.WithTraceAndSplicedetect:
                            {
                                break;
                            }
                        default:
                            {
                                this.ValidationMode = ProxyBiz.Types.ValidationMode.Check;
                                break;
                            }
                    }
                }
                else
                {
                    // Turning validation off always sets None, which also clears trace and splice
                    // detection. For example, WithTrace followed by Validate = false leaves
                    // WithTrace reading false.
                    this.ValidationMode = ProxyBiz.Types.ValidationMode.None;
                }
            }
        }

        [DefaultValue(false)]
        [Documentation("Specify whether Splice Detection is enabled"), Model(false)]
        public bool WithSpliceDetection
        {
            get
            {
                // True only in the two modes that include splice detection.
                switch (this.ValidationMode)
                {
                    case ProxyBiz.Types.ValidationMode.WithSplicedetect:
                        return true;
                    case ProxyBiz.Types.ValidationMode.WithTraceAndSplicedetect:
                        return true;
                    default:
                        return false;
                }
            }
            set
            {
                if (value == true)
                {
                    // Enabling splice detection adds it to an existing trace mode (WithTrace
                    // becomes WithTraceAndSplicedetect). None, Check and other modes become
                    // WithSplicedetect.
                    switch (this.ValidationMode)
                    {
                        case ProxyBiz.Types.ValidationMode.WithTraceAndSplicedetect:
                        case ProxyBiz.Types.ValidationMode.WithSplicedetect:
                            {
                                break;
                            }
                        case ProxyBiz.Types.ValidationMode.WithTrace:
                            {
                                this.ValidationMode = ProxyBiz.Types.ValidationMode.WithTraceAndSplicedetect;
                                break;
                            }
                        default:
                            {
                                this.ValidationMode = ProxyBiz.Types.ValidationMode.WithSplicedetect;
                                break;
                            }
                    }
                }
                else
                {
                    // Disabling removes only the splice part. WithTraceAndSplicedetect drops to
                    // WithTrace, and WithSplicedetect drops to Check so validation stays on. None
                    // and WithTrace are left unchanged.
                    switch (this.ValidationMode)
                    {
                        case ProxyBiz.Types.ValidationMode.WithTraceAndSplicedetect:
                            {
                                this.ValidationMode = ProxyBiz.Types.ValidationMode.WithTrace;
                                break;
                            }

                        case ProxyBiz.Types.ValidationMode.WithSplicedetect:
                            {
                                this.ValidationMode = ProxyBiz.Types.ValidationMode.Check;
                                break;
                            }
                        case ProxyBiz.Types.ValidationMode.None:
                        case ProxyBiz.Types.ValidationMode.WithTrace:
                            {
                                break;
                            }
                        // Covers Check and any other value, which all end as Check.
                        default:
                            {
                                this.ValidationMode = ProxyBiz.Types.ValidationMode.Check;
                                break;
                            }
                    }

                }
            }
        }

        [DefaultValue(false)]
        [Documentation("Specify whether Trace is enabled"), Model(false)]
        public bool WithTrace
        {
            get
            {
                // True only in the two modes that include trace.
                switch (this.ValidationMode)
                {
                    case ProxyBiz.Types.ValidationMode.WithTrace:
                        return true;
                    case ProxyBiz.Types.ValidationMode.WithTraceAndSplicedetect:
                        return true;
                    default:
                        return false;
                }
            }
            set
            {
                if (value == true)
                {
                    // Mirror of WithSpliceDetection: WithSplicedetect gains trace to become
                    // WithTraceAndSplicedetect, and None, Check and other modes become WithTrace.
                    switch (this.ValidationMode)
                    {
                        case ProxyBiz.Types.ValidationMode.WithTrace:
                        case ProxyBiz.Types.ValidationMode.WithTraceAndSplicedetect:
                            {
                                break;
                            }
                        case ProxyBiz.Types.ValidationMode.WithSplicedetect:
                            {
                                this.ValidationMode = ProxyBiz.Types.ValidationMode.WithTraceAndSplicedetect;
                                break;
                            }
                        default:
                            {
                                this.ValidationMode = ProxyBiz.Types.ValidationMode.WithTrace;
                                break;
                            }
                    }
                }
                else
                {
                    // Removes only the trace part. WithTraceAndSplicedetect becomes
                    // WithSplicedetect, WithTrace becomes Check, and None and WithSplicedetect
                    // stay as they are.
                    switch (this.ValidationMode)
                    {
                        case ProxyBiz.Types.ValidationMode.WithTraceAndSplicedetect:
                            {
                                this.ValidationMode = ProxyBiz.Types.ValidationMode.WithSplicedetect;
                                break;
                            }

                        case ProxyBiz.Types.ValidationMode.WithTrace:
                            {
                                this.ValidationMode = ProxyBiz.Types.ValidationMode.Check;
                                break;
                            }
                        case ProxyBiz.Types.ValidationMode.None:
                        case ProxyBiz.Types.ValidationMode.WithSplicedetect:
                            {
                                break;
                            }
                        default:
                            {
                                this.ValidationMode = ProxyBiz.Types.ValidationMode.Check;
                                break;
                            }
                    }

                }
            }
        }

        #region RemovePackage

        public void RemovePackage(ProxyBiz.Interfaces.IReserveType reserveType)
        {
            try
            {
                // The cast and the OID read happen before any server call. A null argument or an
                // object that is not an ObjectBase throws here, and the outer catch logs it and
                // rethrows.
                var reserveTypeOid = ((ProxyArch.BaseClasses.ObjectBase)reserveType).OID;
                // Uses the same retry and commit pattern as the constructors. There is no inner
                // catch-all, so non-communication errors go straight to the outer catch.
                using (ProxyArch.Objects.TransactionScope transactionScope = new ProxyArch.Objects.TransactionScope(this.SessionInstance))
                {
                    for (int i = 0; i < this.SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                            {
                                ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
                                continue;
                            }
                            // Sends this component's OID and the reserve type's OID to the server
                            // in one call.
                            GetChannel().RemovePackage(this.OID, reserveTypeOid);
                            this.SessionInstance.IsServiceAlive = true;
                        }
                        catch (System.ServiceModel.CommunicationException e)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, e, this.SessionInstance);
                            continue;
                        }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, e, this.SessionInstance);
                            continue;
                        }
                        break;
                    }

                    transactionScope.Commit();
                }
                // Runs only after the transaction block finished without an exception, so business
                // rules are reloaded after the removal.
                this.OnRemovePackageBusinessRuleCheck(reserveType);
            }
            catch (Exception e)
            {
                Logger.DoLog("Component.RemovePackage(): Got exception!", Logger.LogLevel.Normal, e);

                throw;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Without an explicit offset, a new FeederOffset bound to this component's session is
        /// paired with the reserve type.
        /// </summary>
        public void AssignReserveType(ProxyBiz.Interfaces.IReserveType reserveType)
        {
            this.AssignReserveType(reserveType, new FeederOffset(this.SessionInstance));
        }

        public void AssignReserveType(ProxyBiz.Interfaces.IReserveType reserveType, FeederOffset spOffset)
        {
            // The reserve type is the dictionary key and the offset the value.
            this.ReserveTypes.Add(reserveType, spOffset);
        }

        #endregion

        #region Validation Methods


        /// <summary>
        /// These action-property hooks call BusinessRuleReload whatever the value passed in.
        /// </summary>
        private void OnSetActionPropertyValue_IntBusinessRuleCheck(ProxyBiz.Types.COProperties ActionPropertyValue)
        {
            this.BusinessRuleReload();
        }

        private void OnUnsetActionPropertyValue_IntBusinessRuleCheck(ProxyBiz.Types.COProperties ActionPropertyValue)
        {
            this.BusinessRuleReload();

        }

        private void OnToggleActionPropertyValue_IntBusinessRuleCheck(ProxyBiz.Types.COProperties ActionPropertyValue)
        {
            this.BusinessRuleReload();
        }

        private void OnRemovePackageBusinessRuleCheck(ProxyBiz.Interfaces.IReserveType reserveType)
        {
            this.BusinessRuleReload();
        }

        #endregion Validation Method
        #region Validation Methods

        /// <summary>
        /// Each default-type hook first reloads this object and then registers it with
        /// RequiresReloadOnRollback, always in that order.
        /// </summary>
        private void OnBusinessRuleCheckSetDefaultFeederType()
        {
            this.Reload();
            this.SessionInstance.RequiresReloadOnRollback(this);
        }

        private void OnBusinessRuleCheckSetDefaultReserveType()
        {
            this.Reload();
            this.SessionInstance.RequiresReloadOnRollback(this);
        }

        private void OnBusinessRuleCheckSetDefaultFeederTypeObject()
        {
            this.Reload();
            this.SessionInstance.RequiresReloadOnRollback(this);
        }

        private void OnBusinessRuleCheckSetDefaultReserveTypeObject()
        {
            this.Reload();
            this.SessionInstance.RequiresReloadOnRollback(this);
        }

        private void OnBusinessRuleCheckSetDefaultFeederShortName()
        {
            this.Reload();
            this.SessionInstance.RequiresReloadOnRollback(this);
        }


        private void OnReserveTypesAddingBusinessRuleCheck(ProxyArch.Collections.DictionaryChangeArgs args)
        {
            // The change's Value is cast to FeederOffset. A value of another type throws
            // InvalidCastException, and a null value fails at the Reload call.
            FeederOffset offset = (FeederOffset)args.Value;
            offset.Reload();
        }



        public bool IsActionPropertyValue(ProxyBiz.Types.COProperties actionPropertyValue)
        {
            // Converts the enum's underlying value to uint and tests for any overlapping bit. For
            // example, a value of 32 against ActionProperties 35 gives 32, so true. A combined
            // value returns true if any one of its bits is set, not only when all are.
            if (0 != (ActionProperties & Convert.ToUInt32(actionPropertyValue)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removing a reserve type reloads the business rules regardless of the arguments.
        /// </summary>
        private void OnReserveTypesRemovingBusinessRuleCheck(ProxyArch.Collections.DictionaryChangeArgs args)
        {
            this.BusinessRuleReload();
        }


        #endregion Validation Methods

        #region IDeserializationCallback Members

        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // The session must be set first, because the cache registration below goes through
            // _session.
            this.SetSessionInstance(ProxyArch.Objects.Session.InitializingSessionForDeserialization);
            // Only resource objects are added to the session's object cache as static objects
            // keyed by OID. Other objects, or a null session, skip this step.
            if (this._session != null && this.IsResourceObject)
            {
                this._session.ObjectCache.AddStaticObject(this.OID, this);
            }
            // Parent links are restored last, after the session and cache registration are in
            // place.
            this.SetParentsAfterDeserialization();
        }

        #endregion

    }
}
