/*
 * Exposes the settings of a CAD wizard format proxy. Reads return locally cached fields and make
 * no server call. Each writable property follows one write path: return early if the value is
 * unchanged, open a TransactionScope on SessionInstance, push the value to the server through
 * GetChannel() keyed by OID, record the old value with RollbackManager, then update the cached
 * field. Communication and socket failures go to ReliableChannelHelper along with a shared attempt
 * counter, which SessionInstance.MaxNumberOfRetryAttempts bounds. Any other exception is logged
 * and rethrown. The illegal-character mapping is exposed read-only as a DictionaryProxy and
 * bypasses this write path.
 */
using Cyretix.As.Oib.SiplacePro.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    #region Using Directives

    using System;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using System.Net.Sockets;
    using Cyretix.As.Oib.Common.Proxy.Logging;

    using ProxyBizTypes = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    #endregion

    /// <summary>
    /// Proxy for a CAD wizard import format held by the server.
    /// </summary>
    public sealed partial class CadWizardFormat : ServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        #region Properties

        #region Custom Properties

        /// <summary>
        /// Name cached in _fieldBottomName. Every writable property in this file repeats this
        /// setter's write path, so the notes on its steps apply to the others too.
        /// </summary>
        [Documentation("Name of a placement list associated with the bottom side of a Board from an "
            + "imported CAD file (not all Boards have bottom sides).")]
        [RangeValue(50)]
        [DefaultValue("")]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        public string BottomName
        {
            // Returns only the cached field and does not query the server, so it shows whatever
            // was last stored locally.
            get { return this._fieldBottomName; }
            set
            {
                // Static String.Equals treats two nulls as equal but null and empty as different,
                // so assigning "" over null still goes to the server. An unchanged value returns
                // at once, with no transaction, no server call and no rollback entry.
                if ((String.Equals(this._fieldBottomName, value)))
                {
                    return;
                }
                // The scope spans every retry attempt. Leaving it through an exception disposes it
                // without reaching Commit.
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    // inc counts attempts and is passed by ref to the helpers, which can move it.
                    // The loop stops on break after a successful write or once inc reaches
                    // MaxNumberOfRetryAttempts. For example, with a limit of 3, three handled
                    // failures that each advance inc by one end the loop without any write.
                    Int32 inc = 0; while (inc < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // The liveness check is bypassed while the session is initializing.
                            // During initialization, writes go straight to the channel even when
                            // the service is marked not alive.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                // No write happens on this pass. The helper receives inc by ref,
                                // so the count it leaves behind decides whether the loop tries
                                // again.
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref inc);
                            }
                            else
                            {
                                // The server write comes first. If it throws, the rollback record
                                // and the cached field below stay untouched, so the cache never
                                // holds a value the server did not accept.
                                GetChannel().set_BottomName(OID, value);
                                // Records the value held before the change, read before the
                                // assignment on the next line. Swapping these two lines would
                                // record the new value, and an undo through this entry would then
                                // restore nothing.
                                RollbackManager.Set(this._fieldBottomName, PropertyId.CadWizardFormat_BottomName, this);
                                this._fieldBottomName = value;
                                // A successful round trip marks the service reachable. Later
                                // writes then take the direct branch without the liveness check.
                                SessionInstance.IsServiceAlive = true;
                                // Leaves the retry loop after the single successful write, so the
                                // value is sent once.
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException comException)
                        {
                            // CommunicationException and SocketException are handled rather than
                            // propagated. The helper gets inc by ref, and the loop tries again
                            // while inc stays under the limit.
                            ReliableChannelHelper.HandleCommunicationError(ref inc, comException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref inc, socketException, SessionInstance);
                        }
                        catch (System.Exception ex)
                        {
                            // Any other exception is logged with the property name and rethrown.
                            // The bare throw keeps the original stack trace, and Commit below is
                            // skipped.
                            Logger.DoLog("CadWizardFormat:string BottomName: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    // Reached once the loop ends, whether by break or by inc reaching the limit,
                    // as long as no exception escaped.
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Same write path as BottomName. The direction is cached as the typed enum but sent to the
        /// server as an integer.
        /// </summary>
        [Documentation("Corrective rotation required to translate placement list rotation values for the topside of a board "
            + "imported via CAD file to SIPLACE Pro.")]
        [DefaultValue(ProxyBizTypes.RotationDirection.Counterclockwise)]
        [Model(true)]
        public ProxyBizTypes.RotationDirection TopRotateDirection
        {
            get { return this._fieldTopRotateDirection; }
            set
            {
                // Enum Equals compares the underlying values, so reassigning the current direction
                // makes no server call and adds no rollback entry.
                if ((this._fieldTopRotateDirection.Equals(value)))
                {
                    return;
                }
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    Int32 inc = 0; while (inc < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref inc);
                            }
                            else
                            {
                                // The channel method takes an int, so the cast sends the enum's
                                // numeric value while the cache keeps the enum type.
                                GetChannel().set_TopRotateDirection_Int(OID, (int)value);
                                // RollbackManager gets the direction held before the change, keyed
                                // by the top-side direction PropertyId.
                                RollbackManager.Set(this._fieldTopRotateDirection, PropertyId.CadWizardFormat_TopRotateDirection, this);
                                this._fieldTopRotateDirection = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException comException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref inc, comException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref inc, socketException, SessionInstance);
                        }
                        catch (System.Exception ex)
                        {
                            Logger.DoLog("CadWizardFormat:ProxyBizTypes.RotationDirection TopRotateDirection: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Bottom-side counterpart of TopRotateDirection, with its own field, channel method and
        /// PropertyId. Its declared default differs from the top side's.
        /// </summary>
        [Documentation("Corrective rotation required to translate placement list rotation values "
            + "for the bottom side of a Board imported via CAD file to SIPLACE Pro (not all Boards have bottom sides).")]
        [DefaultValue(ProxyBizTypes.RotationDirection.Clockwise)]
        [Model(true)]
        public ProxyBizTypes.RotationDirection BottomRotateDirection
        {
            get { return this._fieldBottomRotateDirection; }
            set
            {
                if ((this._fieldBottomRotateDirection.Equals(value)))
                {
                    return;
                }
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    Int32 inc = 0; while (inc < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref inc);
                            }
                            else
                            {
                                // Sent as an int like the top-side direction. The two directions
                                // are written independently, so changing one leaves the other
                                // untouched.
                                GetChannel().set_BottomRotateDirection_Int(OID, (int)value);
                                RollbackManager.Set(this._fieldBottomRotateDirection, PropertyId.CadWizardFormat_BottomRotateDirection, this);
                                this._fieldBottomRotateDirection = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException comException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref inc, comException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref inc, socketException, SessionInstance);
                        }
                        catch (System.Exception ex)
                        {
                            Logger.DoLog("CadWizardFormat:ProxyBizTypes.RotationDirection BottomRotateDirection: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Double-valued setting on the same write path. The setter does no unit conversion or
        /// range check, and any double, including NaN, is forwarded.
        /// </summary>
        [Documentation("Corrective angle in radians required to translate placement list data "
            + "for the top side of a board imported via CAD file to SIPLACE Pro.")]
        [DefaultValue(0)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        public Double TopAngleOffset
        {
            get { return this._fieldTopAngleOffset; }
            set
            {
                // Double.Equals treats NaN as equal to NaN and 0.0 as equal to -0.0. Assigning
                // -0.0 over 0.0 therefore sends nothing to the server.
                if ((this._fieldTopAngleOffset.Equals(value)))
                {
                    return;
                }
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    Int32 inc = 0; while (inc < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref inc);
                            }
                            else
                            {
                                // The (double) cast leaves the value unchanged, since the property
                                // is already Double.
                                GetChannel().set_TopAngleOffset(OID, (double)value);
                                RollbackManager.Set(this._fieldTopAngleOffset, PropertyId.CadWizardFormat_TopAngleOffset, this);
                                this._fieldTopAngleOffset = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException comException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref inc, comException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref inc, socketException, SessionInstance);
                        }
                        catch (System.Exception ex)
                        {
                            Logger.DoLog("CadWizardFormat:double TopAngleOffset: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Bottom-side angle offset, written separately from TopAngleOffset through its own channel
        /// method and rollback id.
        /// </summary>
        [Documentation("BottomAngleOffset Property (ICadWizardFormat) "
            + "Corrective angle required to translate placement list data for the bottom side of a Board " 
            + " imported via CAD file to SIPLACE Pro (not all Boards have bottom sides) .")]
        [DefaultValue(0)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        public Double BottomAngleOffset
        {
            get { return this._fieldBottomAngleOffset; }
            set
            {
                // Comparison is exact. 0.1 + 0.2 is not equal to 0.3 as a double, so a computed
                // value that only looks the same counts as a change and reaches the server.
                if ((this._fieldBottomAngleOffset.Equals(value)))
                {
                    return;
                }
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    Int32 inc = 0; while (inc < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref inc);
                            }
                            else
                            {
                                GetChannel().set_BottomAngleOffset(OID, (double)value);
                                // The angle held before the change is recorded so an undo can
                                // restore it without touching the top-side offset.
                                RollbackManager.Set(this._fieldBottomAngleOffset, PropertyId.CadWizardFormat_BottomAngleOffset, this);
                                this._fieldBottomAngleOffset = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException comException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref inc, comException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref inc, socketException, SessionInstance);
                        }
                        catch (System.Exception ex)
                        {
                            Logger.DoLog("CadWizardFormat:double BottomAngleOffset: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Int32 setting. The setter passes any integer through with no range check, so which
        /// values are accepted is decided by the server.
        /// </summary>
        [Documentation("Converts a placement list associated with the bottom side of a board imported"
            + " via CAD file to SIPLACE Pro into one associated with the topside of a board.  "
            + "Default = 0")]
        [DefaultValue(0)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        public Int32 TopSideOrient
        {
            get { return this._fieldTopSideOrient; }
            set
            {
                // Plain integer comparison: reassigning the same number skips the transaction, the
                // server call and the rollback entry.
                if ((this._fieldTopSideOrient.Equals(value)))
                {
                    return;
                }
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    Int32 inc = 0; while (inc < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref inc);
                            }
                            else
                            {
                                // The Int32 goes to the channel directly, with no cast.
                                GetChannel().set_TopSideOrient(OID, value);
                                RollbackManager.Set(this._fieldTopSideOrient, PropertyId.CadWizardFormat_TopSideOrient, this);
                                this._fieldTopSideOrient = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException comException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref inc, comException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref inc, socketException, SessionInstance);
                        }
                        catch (System.Exception ex)
                        {
                            Logger.DoLog("CadWizardFormat:int TopSideOrient: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Counterpart of TopSideOrient. Each orient value has its own field and PropertyId, so
        /// undo restores them separately.
        /// </summary>
        [Documentation("Converts a placement list associated with the top side of a board imported "
            + "via CAD file to SIPLACE Pro into one associated with the bottom side of a board. "
            + "Default = 0")]
        [DefaultValue(0)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        public Int32 BottomSideOrient
        {
            get { return this._fieldBottomSideOrient; }
            set
            {
                if ((this._fieldBottomSideOrient.Equals(value)))
                {
                    return;
                }
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    Int32 inc = 0; while (inc < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref inc);
                            }
                            else
                            {
                                GetChannel().set_BottomSideOrient(OID, value);
                                // Records the bottom-side orient held before the change under its
                                // own property id.
                                RollbackManager.Set(this._fieldBottomSideOrient, PropertyId.CadWizardFormat_BottomSideOrient, this);
                                this._fieldBottomSideOrient = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException comException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref inc, comException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref inc, socketException, SessionInstance);
                        }
                        catch (System.Exception ex)
                        {
                            Logger.DoLog("CadWizardFormat:int BottomSideOrient: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Boolean setting on the same write path. Only a flip between true and false reaches the
        /// server.
        /// </summary>
        [Documentation("Treat Consecutive Delimter As One. Default : false")]
        [DefaultValue(false)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        public Boolean TCDAO
        {
            get { return this._fieldTCDAO; }
            set
            {
                if ((this._fieldTCDAO.Equals(value)))
                {
                    return;
                }
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    Int32 inc = 0; while (inc < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref inc);
                            }
                            else
                            {
                                // The Boolean is forwarded unchanged to the channel.
                                GetChannel().set_TCDAO(OID, value);
                                RollbackManager.Set(this._fieldTCDAO, PropertyId.CadWizardFormat_TCDAO, this);
                                this._fieldTCDAO = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException comException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref inc, comException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref inc, socketException, SessionInstance);
                        }
                        catch (System.Exception ex)
                        {
                            Logger.DoLog("CadWizardFormat:bool TCDAO: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Delimiter string. The setter forwards any string as given, including null, empty or
        /// multi-character values, and does no length check of its own.
        /// </summary>
        [Documentation("Field delimiters are characters that enable parsing applications to separate data "
            + "into necessary categories (e.g., fields).  Examine the CAD file to be imported before assigning"
            + " a value.  Typically commas, semi-colons, and tabs are used for field-delimiting purposes.")]
        [RangeValue(50)]
        [DefaultValue("\t")]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        public string FieldDelimiter
        {
            get { return this._fieldFieldDelimiter; }
            set
            {
                // String.Equals here is ordinal and case-sensitive. For example, changing "\t" to
                // "," is a change, while assigning "\t" again returns early.
                if ((String.Equals(this._fieldFieldDelimiter, value)))
                {
                    return;
                }
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    Int32 inc = 0; while (inc < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref inc);
                            }
                            else
                            {
                                GetChannel().set_FieldDelimiter(OID, value);
                                RollbackManager.Set(this._fieldFieldDelimiter, PropertyId.CadWizardFormat_FieldDelimiter, this);
                                this._fieldFieldDelimiter = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException comException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref inc, comException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref inc, socketException, SessionInstance);
                        }
                        catch (System.Exception ex)
                        {
                            Logger.DoLog("CadWizardFormat:string FieldDelimiter: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Folder string for components created on import. The setter sends it unchanged and checks
        /// neither its length nor whether the folder exists.
        /// </summary>
        [Documentation("Folder for storing components created during CAD file import.")]
        [RangeValue(50)]
        [DefaultValue("")]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        public string ComponentFolder
        {
            get { return this._fieldComponentFolder; }
            set
            {
                if ((String.Equals(this._fieldComponentFolder, value)))
                {
                    return;
                }
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    Int32 inc = 0; while (inc < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref inc);
                            }
                            else
                            {
                                GetChannel().set_ComponentFolder(OID, value);
                                // Records the folder held before the change so an undo can restore
                                // it.
                                RollbackManager.Set(this._fieldComponentFolder, PropertyId.CadWizardFormat_ComponentFolder, this);
                                this._fieldComponentFolder = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException comException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref inc, comException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref inc, socketException, SessionInstance);
                        }
                        catch (System.Exception ex)
                        {
                            Logger.DoLog("CadWizardFormat:string ComponentFolder: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Like ComponentFolder but for package forms, with its own field and rollback id. The two
        /// folders are set independently and may hold the same string.
        /// </summary>
        [Documentation("Folder for storing package forms (also called component shapes) created during CAD file import.")]
        [RangeValue(50)]
        [DefaultValue("")]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        public string PackageFormFolder
        {
            get { return this._fieldPackageFormFolder; }
            set
            {
                if ((String.Equals(this._fieldPackageFormFolder, value)))
                {
                    return;
                }
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    Int32 inc = 0; while (inc < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref inc);
                            }
                            else
                            {
                                GetChannel().set_PackageFormFolder(OID, value);
                                RollbackManager.Set(this._fieldPackageFormFolder, PropertyId.CadWizardFormat_PackageFormFolder, this);
                                this._fieldPackageFormFolder = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException comException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref inc, comException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref inc, socketException, SessionInstance);
                        }
                        catch (System.Exception ex)
                        {
                            Logger.DoLog("CadWizardFormat:string PackageFormFolder: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Replacement mapping for imported text. The CollectionType attributes describe it as
        /// string keys paired with string values.
        /// </summary>
        [Documentation("Replaces illegal characters in imported CAD file data with legal characters (e.g., '/' with '-').")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("string", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.String)]
        [CollectionType("string", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.String)]
        [PropertyStereoType(PropertyType.Collection)]
        public DictionaryProxy<string,string> IllegalChars
        {
            // There is no setter: callers change entries through the returned DictionaryProxy
            // instead of replacing it. This getter runs no transaction, retry or rollback step,
            // and returns null if _fieldIllegalChars is null.
            get { return this._fieldIllegalChars; }
        }

        #endregion //Custom Properties
        #endregion //Properties
    }
}
