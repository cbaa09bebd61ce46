/*
 * Holds the settings of a CAD import format as proxy properties: two text values, a radix number,
 * column positions for reference designator, component, package form, board side and comment, X, Y
 * and angle values, and a top-side list name. Each getter returns a locally cached field and never
 * contacts the server. Each setter returns at once when the value is unchanged. Otherwise it opens
 * a TransactionScope on the shared session, sends the value to the server channel keyed by OID,
 * records the old value with RollbackManager and then updates the cache. Communication failures
 * are retried through ReliableChannelHelper against the session's IsServiceAlive flag and
 * MaxNumberOfRetryAttempts.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;

using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    public sealed partial class CadWizardFormat : ServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        #region PROPERTIES

        /// <summary>
        /// These attributes are metadata only. DefaultValue from System.ComponentModel never
        /// assigns the backing field, so the starting value of LegalChars comes from wherever
        /// _fieldLegalChars is set, not from this attribute.
        /// </summary>
        [RangeValue(50)]
        [DefaultValue("")]
        [Documentation(@"Enables you to replace illegal characters with 'legal' characters in Cad file data.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public string LegalChars
        {
            // Reads only the cached backing field with no server round trip, so it shows the last
            // value stored there. It may return null, because the setter forwards null.
            // String.Equals also treats null and the empty string as different, so assigning ""
            // over null sends "".
            get { return _fieldLegalChars; }
            set
            {
                // The backing field may be null here. A null
                // value differs from any non-empty string, so it goes on to the server. An
                // unchanged value returns at once: no transaction is opened, no server call is
                // made and no undo entry is recorded.
                if (String.Equals(_fieldLegalChars, value))
                    return;

                // Every server write for this property runs inside a TransactionScope on the
                // shared session. Commit is reached only when the loop ends normally. A rethrown
                // exception leaves the using block without Commit, and the scope is then only
                // disposed.
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    // The loop header never advances retries. The loop ends on a successful break,
                    // or through the helpers that take retries by ref, so ending it after failures
                    // depends on them changing retries. If MaxNumberOfRetryAttempts is zero or
                    // less, the body never runs, nothing is sent and Commit still follows.
                    for (int retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // While the session is marked not alive and is not initializing, the
                            // write is not tried on this pass. ForceCheckAlive gets retries by
                            // ref, and the loop comes round again. During initialization the call
                            // goes ahead even when the service is marked not alive.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                            else
                            {
                                // The server is updated before any local state. If this call
                                // throws, the field and the rollback log keep their old contents,
                                // so a later pass sends the same value again from an unchanged
                                // state.
                                GetChannel().set_LegalChars(OID, value);
                                // Records the old value under this property's id before the field
                                // is overwritten. After the next line the old value would be gone
                                // and undo could not restore it. Example: field "ab", value "cd":
                                // the code sends "cd", records "ab", then stores "cd".
                                RollbackManager.Set(_fieldLegalChars, PropertyId.CadWizardFormat_LegalChars, this);
                                _fieldLegalChars = value;
                                // A completed call shows the channel works, so the shared session
                                // flag is set back to true. Later writes through this session then
                                // skip the ForceCheckAlive branch.
                                SessionInstance.IsServiceAlive = true;
                                // Leaves the retry loop at once so Commit runs. Without it the
                                // same value would be sent again on the next pass.
                                break;
                            }
                        }
                        catch (CommunicationException commEx)
                        {
                            // This catch does not rethrow. The helper receives retries by ref and,
                            // through it, decides whether the loop tries again. When the loop runs
                            // out this way, Commit still runs while the field and the rollback log
                            // stay unchanged.
                            ReliableChannelHelper.HandleCommunicationError(ref retries, commEx, SessionInstance);
                        }
                        catch (SocketException sockEx)
                        {
                            // SocketException does not derive from CommunicationException, so it
                            // needs its own catch to get the same retry handling. Both catches
                            // must stay above the general Exception catch, which would otherwise
                            // take these faults.
                            ReliableChannelHelper.HandleCommunicationError(ref retries, sockEx, SessionInstance);
                        }
                        catch (Exception genEx)
                        {
                            // Any other failure is logged and rethrown with no retry. This
                            // includes one thrown by RollbackManager.Set after the server has
                            // already accepted the value. In that case the field is not updated
                            // and Commit is skipped.
                            Logger.DoLog("CadWizardFormat:string LegalChars: Got exception!", Logger.LogLevel.Error, genEx);
                            throw;
                        }
                    }
                    // Reached after a successful break or after the retries run out. Both paths
                    // commit, so committing alone does not show that the value was written.
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Uses the same write path as LegalChars. Only the channel method set_CommentLine, the
        /// rollback id and the log text differ, so a change to one setter's retry logic usually has
        /// to be copied to every setter here.
        /// </summary>
        [RangeValue(50)]
        [DefaultValue("")]
        [Documentation(@"Stores user comments from a placement list imported via CAD file into SIPLACE Pro.  Note: SIPLACE Pro Desk's user interface does not display user comments at this time.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public string CommentLine
        {
            // Returns the cached comment text without a server call. It can be null as well as
            // empty, so callers that concatenate or measure it need to allow for null.
            get { return _fieldCommentLine; }
            set
            {
                // The same null rule as LegalChars applies here: a null value is sent on.
                if (String.Equals(_fieldCommentLine, value))
                    return;

                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                            else
                            {
                                // The order is server call, then rollback record, then field
                                // update. If the field were stored first, a failed call would
                                // leave the proxy showing a comment the server never received.
                                GetChannel().set_CommentLine(OID, value);
                                RollbackManager.Set(_fieldCommentLine, PropertyId.CadWizardFormat_CommentLine, this);
                                _fieldCommentLine = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException commEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, commEx, SessionInstance);
                        }
                        catch (SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, sockEx, SessionInstance);
                        }
                        catch (Exception genEx)
                        {
                            // The log text names the property and its type, so an error entry can
                            // be traced back to this setter.
                            Logger.DoLog("CadWizardFormat:string CommentLine: Got exception!", Logger.LogLevel.Error, genEx);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// An int property compares the values with Equals, so assigning the current number (for
        /// example 0 over 0) returns before any transaction or server call.
        /// </summary>
        [DefaultValue(46)]
        [Documentation(@"Numeric Radix code - comma or decimal point. Digit grouping symbols. Affects whether a comma or period will be used in numeric values for imported CAD files.  For instance, if 1.5 and 1,6 appear in the file, setting the Radix property to '1' will ensure the values will be imported as 1.5 and 1.6. 0 = Comma 1= period.  Default = 0")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int Radix
        {
            // Returns the cached radix code without contacting the server.
            get { return _fieldRadix; }
            set
            {
                if (_fieldRadix.Equals(value))
                    return;

                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                            else
                            {
                                // Example: field 0, value 1. The code sends set_Radix(OID, 1), the
                                // rollback log receives 0 and the field becomes 1. No range check
                                // is made here, so any int, including negative ones, goes to the
                                // server.
                                GetChannel().set_Radix(OID, value);
                                RollbackManager.Set(_fieldRadix, PropertyId.CadWizardFormat_Radix, this);
                                _fieldRadix = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException commEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, commEx, SessionInstance);
                        }
                        catch (SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, sockEx, SessionInstance);
                        }
                        catch (Exception genEx)
                        {
                            Logger.DoLog("CadWizardFormat:int Radix: Got exception!", Logger.LogLevel.Error, genEx);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Column positions are plain ints with no local check. Zero and negative numbers are sent
        /// as given, so any check happens outside this setter.
        /// </summary>
        [DefaultValue(0)]
        [Documentation(@"Column position of Reference Designator data in CAD file to be imported.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int RefDesPos
        {
            get { return _fieldRefDesPos; }
            set
            {
                if (_fieldRefDesPos.Equals(value))
                    return;

                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                            else
                            {
                                GetChannel().set_RefDesPos(OID, value);
                                // Has its own PropertyId, so undo can restore RefDesPos separately
                                // from the other column positions.
                                RollbackManager.Set(_fieldRefDesPos, PropertyId.CadWizardFormat_RefDesPos, this);
                                _fieldRefDesPos = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException commEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, commEx, SessionInstance);
                        }
                        catch (SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, sockEx, SessionInstance);
                        }
                        catch (Exception genEx)
                        {
                            Logger.DoLog("CadWizardFormat:int RefDesPos: Got exception!", Logger.LogLevel.Error, genEx);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Follows the same unchanged-value shortcut, retry loop and commit order as the other int
        /// positions.
        /// </summary>
        [DefaultValue(0)]
        [Documentation(@"Column position of component data in CAD file to be imported.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int ComponentPos
        {
            get { return _fieldComponentPos; }
            set
            {
                if (_fieldComponentPos.Equals(value))
                    return;

                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                            else
                            {
                                // The call is keyed by OID, so it targets this object on the
                                // server. Every setter in this group sends the same OID.
                                GetChannel().set_ComponentPos(OID, value);
                                RollbackManager.Set(_fieldComponentPos, PropertyId.CadWizardFormat_ComponentPos, this);
                                _fieldComponentPos = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException commEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, commEx, SessionInstance);
                        }
                        catch (SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, sockEx, SessionInstance);
                        }
                        catch (Exception genEx)
                        {
                            Logger.DoLog("CadWizardFormat:int ComponentPos: Got exception!", Logger.LogLevel.Error, genEx);
                            throw;
                        }
                    }
                    // Commits even when no attempt succeeded. In that case ComponentPos still
                    // holds its old value.
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Same pattern as ComponentPos. Only the channel method, the rollback id and the log text
        /// change.
        /// </summary>
        [DefaultValue(0)]
        [Documentation(@"Column position of package form (also called component shape) data in CAD file to be imported.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int PackageFormPos
        {
            get { return _fieldPackageFormPos; }
            set
            {
                if (_fieldPackageFormPos.Equals(value))
                    return;

                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                            else
                            {
                                // If this call throws a communication or socket error, the
                                // rollback log gets no entry for this pass. Undo then holds at
                                // most one record per successful write.
                                GetChannel().set_PackageFormPos(OID, value);
                                RollbackManager.Set(_fieldPackageFormPos, PropertyId.CadWizardFormat_PackageFormPos, this);
                                _fieldPackageFormPos = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException commEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, commEx, SessionInstance);
                        }
                        catch (SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, sockEx, SessionInstance);
                        }
                        catch (Exception genEx)
                        {
                            Logger.DoLog("CadWizardFormat:int PackageFormPos: Got exception!", Logger.LogLevel.Error, genEx);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// The X value is kept as an int. The setter does no scaling or conversion, and the number
        /// goes to the server exactly as assigned.
        /// </summary>
        [DefaultValue(0)]
        [Documentation(@"X coordinates of placement data imported from a CAD file.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int XPosition
        {
            get { return _fieldXPosition; }
            set
            {
                if (_fieldXPosition.Equals(value))
                    return;

                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                            else
                            {
                                GetChannel().set_XPosition(OID, value);
                                RollbackManager.Set(_fieldXPosition, PropertyId.CadWizardFormat_XPosition, this);
                                // The field changes only after both the server call and the
                                // rollback record have succeeded. A failure in either leaves the
                                // old X value in place.
                                _fieldXPosition = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException commEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, commEx, SessionInstance);
                        }
                        catch (SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, sockEx, SessionInstance);
                        }
                        catch (Exception genEx)
                        {
                            Logger.DoLog("CadWizardFormat:int XPosition: Got exception!", Logger.LogLevel.Error, genEx);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Same write path as XPosition, using set_YPosition and its own rollback id, so X and Y
        /// can be undone separately.
        /// </summary>
        [DefaultValue(0)]
        [Documentation(@"Y coordinates of placement data imported from a CAD file.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int YPosition
        {
            get { return _fieldYPosition; }
            set
            {
                if (_fieldYPosition.Equals(value))
                    return;

                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                            else
                            {
                                GetChannel().set_YPosition(OID, value);
                                RollbackManager.Set(_fieldYPosition, PropertyId.CadWizardFormat_YPosition, this);
                                _fieldYPosition = value;
                                // Setting the flag here also ends any not-alive state that a
                                // failed earlier write on this session left behind.
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException commEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, commEx, SessionInstance);
                        }
                        catch (SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, sockEx, SessionInstance);
                        }
                        catch (Exception genEx)
                        {
                            Logger.DoLog("CadWizardFormat:int YPosition: Got exception!", Logger.LogLevel.Error, genEx);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// The angle is stored as an int like the other positions. No wrap or normalisation is
        /// done, so 0 and 360 count as different values and each is sent.
        /// </summary>
        [DefaultValue(0)]
        [Documentation(@"Angle of placement data imported from a CAD file.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int AnglePosition
        {
            get { return _fieldAnglePosition; }
            set
            {
                if (_fieldAnglePosition.Equals(value))
                    return;

                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                            else
                            {
                                // Example: field 90, value 180. The code sends
                                // set_AnglePosition(OID, 180), the rollback log receives 90 and
                                // the field becomes 180.
                                GetChannel().set_AnglePosition(OID, value);
                                RollbackManager.Set(_fieldAnglePosition, PropertyId.CadWizardFormat_AnglePosition, this);
                                _fieldAnglePosition = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException commEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, commEx, SessionInstance);
                        }
                        catch (SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, sockEx, SessionInstance);
                        }
                        catch (Exception genEx)
                        {
                            Logger.DoLog("CadWizardFormat:int AnglePosition: Got exception!", Logger.LogLevel.Error, genEx);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Another column position with the same unchecked int handling.
        /// </summary>
        [DefaultValue(0)]
        [Documentation(@"Column position of BoardSide data in CAD file to be imported.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int SidePos
        {
            get { return _fieldSidePos; }
            set
            {
                if (_fieldSidePos.Equals(value))
                    return;

                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                            else
                            {
                                // Only a completed call reaches the rollback and field lines
                                // below. A channel error sends control to the catch blocks and
                                // leaves SidePos untouched.
                                GetChannel().set_SidePos(OID, value);
                                RollbackManager.Set(_fieldSidePos, PropertyId.CadWizardFormat_SidePos, this);
                                _fieldSidePos = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException commEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, commEx, SessionInstance);
                        }
                        catch (SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, sockEx, SessionInstance);
                        }
                        catch (Exception genEx)
                        {
                            Logger.DoLog("CadWizardFormat:int SidePos: Got exception!", Logger.LogLevel.Error, genEx);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Column position of the comment data. This is separate from CommentLine, which holds the
        /// comment text as a string.
        /// </summary>
        [DefaultValue(0)]
        [Documentation(@"Column position of user comments in CAD file to be imported.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int CommentPos
        {
            get { return _fieldCommentPos; }
            set
            {
                if (_fieldCommentPos.Equals(value))
                    return;

                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                            else
                            {
                                GetChannel().set_CommentPos(OID, value);
                                RollbackManager.Set(_fieldCommentPos, PropertyId.CadWizardFormat_CommentPos, this);
                                _fieldCommentPos = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException commEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, commEx, SessionInstance);
                        }
                        catch (SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, sockEx, SessionInstance);
                        }
                        catch (Exception genEx)
                        {
                            // A rethrow here skips Commit and the field update. The caller sees
                            // the original exception after it has been logged.
                            Logger.DoLog("CadWizardFormat:int CommentPos: Got exception!", Logger.LogLevel.Error, genEx);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// A string property like LegalChars and CommentLine, with the same attributes and write
        /// path, sent through set_TopName.
        /// </summary>
        [RangeValue(50)]
        [DefaultValue("")]
        [Documentation(@"Name of a placement list associated with the topside of a board from an imported CAD file.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public string TopName
        {
            // Returns the cached top-side name without a server round trip. It may be null after a
            // null assignment.
            get { return _fieldTopName; }
            set
            {
                // The current top name may be null for this comparison. A null value differs
                // from any non-empty name and is sent to the server.
                if (String.Equals(_fieldTopName, value))
                    return;

                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                            else
                            {
                                // A null or empty name is sent to the server as given. The setter
                                // does no trimming or length check, whatever the attributes
                                // declare.
                                GetChannel().set_TopName(OID, value);
                                RollbackManager.Set(_fieldTopName, PropertyId.CadWizardFormat_TopName, this);
                                _fieldTopName = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException commEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, commEx, SessionInstance);
                        }
                        catch (SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, sockEx, SessionInstance);
                        }
                        catch (Exception genEx)
                        {
                            Logger.DoLog("CadWizardFormat:string TopName: Got exception!", Logger.LogLevel.Error, genEx);
                            throw;
                        }
                    }
                    // Closes the last property's transaction. As in every setter here, it runs
                    // after success or after the retries run out, but not after a rethrown
                    // exception.
                    transactionScope.Commit();
                }
            }
        }

        #endregion
    }
}
