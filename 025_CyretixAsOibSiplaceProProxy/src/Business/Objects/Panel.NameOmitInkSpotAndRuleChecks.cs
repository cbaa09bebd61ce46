using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using SiplaceBizClient = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using System.Net.Sockets;
using System.ServiceModel;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// A panel of a board side, optionally placed within a panel matrix.
    /// </summary>
    public sealed partial class Panel : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        #region Properties
        /// <summary>
        /// Sets the Column to the value in the matrix.             
        /// </summary>
        [Model(false)]
        [Obsolete("This property is a SIPLACE Pro Desk only property")]
        public int MatrixColumn
        {
            get
            {
                int maxRetry = 0;
                int returnValue = 0;
                // All the property accessors and the constructor use the same retry loop. maxRetry
                // is passed by ref to ForceCheckAlive and HandleCommunicationError, so only those
                // helpers move it toward MaxNumberOfRetryAttempts. This loop never increments it
                // by itself.
                while (maxRetry < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // While the service is marked dead, the remote call is skipped and a
                        // liveness check runs instead. The IsInitializing exemption lets calls
                        // made during session setup go through before liveness has been
                        // established.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref maxRetry);
                            // The continue re-tests the loop bound. This relies on ForceCheckAlive
                            // advancing maxRetry, or on it marking the service alive.
                            continue;
                        }

                        returnValue = GetChannel().get_MatrixColumn(OID, ParentId, ServerObjectId);
                        // A successful call marks the service alive again, so later calls skip the
                        // liveness probe.
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException comException)
                    {
                        // Communication and socket failures are counted as retryable by the
                        // helper. Any other exception is logged and rethrown below, and it ends
                        // the loop straight away.
                        ReliableChannelHelper.HandleCommunicationError(ref maxRetry, comException, SessionInstance);
                    }
                    catch (SocketException sockException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref maxRetry, sockException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("Panel:int MatrixColumn: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }

                // If every attempt is used up without success and no exception escapes the
                // helpers, the default of 0 is returned. Callers cannot tell that apart from a
                // real column 0.
                return returnValue;
            }
            set
            {
                // The write runs inside a session transaction. Commit is reached only when the
                // loop exits without an exception.
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    int maxRetry = 0;
                    while (maxRetry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref maxRetry);
                                continue;
                            }

                            GetChannel().set_MatrixColumn(OID, ParentId, ServerObjectId, value);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException comException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref maxRetry, comException, SessionInstance);
                        }
                        catch (SocketException sockException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref maxRetry, sockException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("Panel:int MatrixColumn: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    // Commit also runs when the retries ran out without a successful write,
                    // because the loop just ends. A rethrown exception skips Commit and leaves the
                    // scope to dispose.
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Row refers to the panel row if part of a PanelMatrix
        /// </summary>
        [RangeValue(1, 100000)]
        [DefaultValue(1)]
        [Documentation("The Row of this Panel for Display purposes only")]
        [Model(false)]
        [Obsolete("This property is a SIPLACE Pro Desk only property")]
        public int MatrixRowDisplay
        {
            get
            {
                int maxRetry = 0;
                int returnValue = 0;
                while (maxRetry < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref maxRetry);
                            continue;
                        }

                        returnValue = GetChannel().get_MatrixRowDisplay(OID, ParentId, ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException comException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref maxRetry, comException, SessionInstance);
                    }
                    catch (SocketException sockException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref maxRetry, sockException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("Panel:int MatrixRowDisplay: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }

                // The value is read-only and has no setter. On exhausted retries it returns 0,
                // even though the declared range starts at 1.
                return returnValue;
            }
        }

        /// <summary>
        /// Column refers to the panel Column if part of a PanelMatrix
        /// </summary>
        [RangeValue(1, 100000)]
        [DefaultValue(1)]
        [Documentation("The Column of this Panel for Display purposes only")]
        [Model(false)]
        [Obsolete("This property is a SIPLACE Pro Desk only property")]
        public int MatrixColumnDisplay
        {
            get
            {
                int maxRetry = 0;
                int returnValue = 0;
                while (maxRetry < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref maxRetry);
                            continue;
                        }

                        returnValue = GetChannel().get_MatrixColumnDisplay(OID, ParentId, ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException comException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref maxRetry, comException, SessionInstance);
                    }
                    catch (SocketException sockException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref maxRetry, sockException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("Panel:int MatrixColumnDisplay: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                // Like the row display value, this returns 0 when no attempt succeeds.
                return returnValue;
            }
        }

        /// <summary>
        /// Specify the panel name within the matrix
        /// </summary>
        [RangeValue(50)]
        [DefaultValue(" ")]
        [Documentation("Specify the panel name within the matrix. The Name property is obsolete.")]
        [Model(false)]
        [Obsolete("This property is a SIPLACE Pro Desk only property and only works correctly when setting MatrixColumn and MatrixRow properties before accessing this property. Please use PanelMatrix.GetName() method instead.")]
        public string Name
        {
            get
            {
                int maxRetry = 0;
                // A null return means either that the server returned null or that all retries
                // failed.
                string returnValue = null;
                while (maxRetry < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref maxRetry);
                            continue;
                        }

                        returnValue = GetChannel().get_Name(OID, ParentId, ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException comException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref maxRetry, comException, SessionInstance);
                    }
                    catch (SocketException sockException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref maxRetry, sockException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("Panel:string Name: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                // The Obsolete text says this only gives the right result after MatrixColumn and
                // MatrixRow have been set. The server call has no row or column argument of its
                // own.
                return returnValue;
            }
            set
            {
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    int maxRetry = 0;
                    while (maxRetry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref maxRetry);
                                continue;
                            }

                            GetChannel().set_Name(OID, ParentId, ServerObjectId, value);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException comException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref maxRetry, comException, SessionInstance);
                        }
                        catch (SocketException sockException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref maxRetry, sockException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("Panel:string Name: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// The omit state for this panel within the panel matrix.
        /// </summary>
        [DefaultValue(false)]
        [Documentation("Specify if the Panel is Omitted. This property is obsolete.")]
        [Model(false)]
        [Obsolete("This property is a SIPLACE Pro Desk only property and only works correctly when setting MatrixColumn and MatrixRow properties before accessing this property. Please use the GetOmit()/SetOmit() methods instead.")]
        public bool Omit
        {
            get
            {
                int maxRetry = 0;
                // When no attempt succeeds, this falls back to false, which means "not omitted".
                bool returnValue = false;
                while (maxRetry < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref maxRetry);
                            continue;
                        }

                        returnValue = GetChannel().get_Omit(OID, ParentId, ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException comException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref maxRetry, comException, SessionInstance);
                    }
                    catch (SocketException sockException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref maxRetry, sockException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("Panel:bool Omit: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                return returnValue;
            }
            set
            {
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    int maxRetry = 0;
                    while (maxRetry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref maxRetry);
                                continue;
                            }

                            // Per the Obsolete text, this applies to the matrix position picked
                            // earlier through MatrixColumn/MatrixRow.
                            GetChannel().set_Omit(OID, ParentId, ServerObjectId, value);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException comException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref maxRetry, comException, SessionInstance);
                        }
                        catch (SocketException sockException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref maxRetry, sockException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("Panel:bool Omit: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// The inkspot name to use for this panel. The same inkspot name does not need to be
        /// used in each panel.
        /// </summary>
        [Model(false)]
        [Obsolete("This property is a SIPLACE Pro Desk only property and only works correctly when setting MatrixColumn and MatrixRow properties before accessing this property. Please use the GetInkspotReferenceDesignator()/SetInkspotReferenceDesignator() methods instead.")]
        public string InkSpotName
        {
            get
            {
                int maxRetry = 0;
                // A null return means either that no name was assigned or that all retries failed.
                string returnValue = null;
                while (maxRetry < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref maxRetry);
                            continue;
                        }

                        returnValue = GetChannel().get_InkSpotName(OID, ParentId, ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException comException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref maxRetry, comException, SessionInstance);
                    }
                    catch (SocketException sockException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref maxRetry, sockException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("Panel:string InkSpotName: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                return returnValue;
            }
            set
            {
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    int maxRetry = 0;
                    while (maxRetry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref maxRetry);
                                continue;
                            }

                            // This goes through the same transaction and retry pattern as the
                            // other setters. It does no local check that the name exists.
                            GetChannel().set_InkSpotName(OID, ParentId, ServerObjectId, value);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException comException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref maxRetry, comException, SessionInstance);
                        }
                        catch (SocketException sockException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref maxRetry, sockException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("Panel:string InkSpotName: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// The InkSpot FiducialPlacement for this panel
        /// </summary>
        [Model(false)]
        [Obsolete("This property is a SIPLACE Pro Desk only property and only works correctly when setting MatrixColumn and MatrixRow properties before accessing this property. Please use the GetInkspotFiducialPlacement()/GetInkspotReferenceDesignator()/SetInkspotReferenceDesignator() methods instead.")]
        public FiducialPlacement InkSpot
        {
            get
            {
                int maxRetry = 0;
                FiducialPlacement returnValue = null;
                while (maxRetry < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref maxRetry);
                            continue;
                        }

                        var proxyFidu = GetChannel().get_InkSpotNi(OID, ParentId, ServerObjectId);
                        // If the server has no inkspot, the result stays null. A non-null result
                        // is mapped to a proxy through GetOrCreateNonserverReference, which can
                        // hand back an already-known instance instead of always building a new
                        // one.
                        if (proxyFidu != null) 
                        {
                            returnValue = ObjectInstanceHelper.GetOrCreateNonserverReference<SiplaceBizClient.FiducialPlacement,
                                FiducialPlacement>(SessionInstance, proxyFidu, this, ServerParentNamed);
                        }                        

                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException comException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref maxRetry, comException, SessionInstance);
                    }
                    catch (SocketException sockException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref maxRetry, sockException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("Panel:ProxyBiz.FiducialPlacement InkSpot: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                return returnValue;
            }
            set
            {
                // Reads the current inkspot through the retrying getter first, so that assigning a
                // value equal to the current one costs no transaction or remote write. Two nulls
                // count as equal too.
                FiducialPlacement existing = InkSpot;
                if((existing != null && existing.Equals(value)) ||
                   (existing == null && value == null))
                {
                    return; // Do not update
                }

                // The session check runs before the transaction is opened, so a value from another
                // session never starts a transaction.
                ValidateObjectSessionInstances(value);
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    int maxRetry = 0;
                    while (maxRetry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref maxRetry);
                                continue;
                            }
                            // A non-null value is sent to the server only as its OID reference,
                            // and never as the object itself. Null clears the inkspot through the
                            // plain setter.
                            if (null != value)
                            {
                                    GetChannel().set_InkSpotRef(OID, ParentId, ServerObjectId, value.OID);                                
                            }
                            else
                            {
                                GetChannel().set_InkSpot(OID, ParentId, ServerObjectId, null);
                            }
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException comException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref maxRetry, comException, SessionInstance);
                        }
                        catch (SocketException sockException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref maxRetry, sockException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("Panel:ProxyBiz.FiducialPlacement InkSpot: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Synapse only - not available in Desk.
        /// If True, this property enables users to work with uniquely-named panels on a board side (for traceability purposes).  Default: False
        /// </summary>
        [DefaultValue(false)]
        [Documentation(@"If True, this property enables users to work with uniquely-named panels on a board side (for traceability purposes).  Default: False")]
        [Model(true)]
        [PropertyStereoType(ProxyArch.Types.PropertyType.Primitive)]
        [Obsolete(@"This property was removed in SIPLACE Pro 11.1 since it was not used.")]        
        public bool Trace
        {
            // The property is kept only for compatibility. It always reads false, and any value
            // written to it is discarded.
            get { return false; }
            set { }
        }
        #endregion    

        #region BusinessRuleCheck functions omitted
        private void OnMirrorBusinessRuleCheck()
        {
            // The business-rule hooks below all start by reloading, so that the local state
            // matches the server after a server-side change.
            BusinessRuleReload();
        }

        private void OnBusinessRuleCheckSetOffsetX()
        {
            BusinessRuleReload();
        }

        private void OnBusinessRuleCheckSetOffsetY()
        {
            BusinessRuleReload();
        }

        private PanelMatrix OnCreateSubPanelBusinessRuleCheck(PanelMatrix proxyReturn, double dSizeX, double dSizeY, double dOffsetX, double dOffsetY)
        {
            BusinessRuleReload();
            // A looked-up key means the returned matrix is already in ChildPanels. That stored
            // instance is then returned, so callers keep one proxy per child.
            var existingMatrix = ChildPanels.KeyFromValue(proxyReturn);
            if (!string.IsNullOrEmpty(existingMatrix))
            {
                proxyReturn = ChildPanels[existingMatrix];  // If it already exists in the collection, return that existing value           
            }
            return proxyReturn;
        }

        private void OnRotateCenterBusinessRuleCheck()
        {
            BusinessRuleReload();
        }

        private void OnRotateOriginBusinessRuleCheck()
        {
            BusinessRuleReload();
        }

        private void OnSetNameAtBusinessRuleCheck(string strName, int nRow, int nColumn)
        {
            BusinessRuleReload();
        }

        /// <summary>
        /// This follows the same de-duplication as the sub-panel hook, but against
        /// FiducialList.FiducialPlacements.
        /// </summary>
        private FiducialPlacement OnAddNewFiducialBusinessRuleCheck(FiducialPlacement proxyReturn, FiducialType fiducialType, string strKeyRef)
        {
            BusinessRuleReload();
            var existingFiducialPlacement = FiducialList.FiducialPlacements.KeyFromValue(proxyReturn);
            if (!string.IsNullOrEmpty(existingFiducialPlacement))
            {
                proxyReturn = FiducialList.FiducialPlacements[existingFiducialPlacement];  // If it already exists in the collection, return that existing value
            }
            return proxyReturn;
        }

        private void OnUpdateInkspotsFromMatrixDimensionChangeBusinessRuleCheck()
        {
            BusinessRuleReload();
        }
        #endregion

        #region Additional Public Methods     

        /// <summary>
        /// Retrieves the name of a panel at the specified matrix position, in the parent PanelMatrix object.
        /// Matrix coordinates are one-based, i.e. the top-left panel is the one at row 1 and column 1.
        /// </summary>
        /// <param name="nRow"></param> Row position of the panel matrix.
        /// <param name="nColumn"></param> Column position of the panel matrix.
        /// <returns>Name of the panel at the specified matrix position, or an empty string, if
        /// the panel is not contained in the PanelMatrix object, or the matrix position does not exist.</returns>
        public string GetName(int nRow, int nColumn)
        {            
            // The matrix accessors work only when Parent is a PanelMatrix. Any other parent, or a
            // null one, gives the empty or default result.
            var panelMatrix = Parent as PanelMatrix;
            if(null != panelMatrix)
            {
                // The key is (row, column) in that order and is one-based. For example, (1, 2) is
                // the top row, second column. Swapping the arguments addresses a different panel.
                var panelMatrixKeyPair = new KeyValuePair<int, int>(nRow, nColumn);
                if (panelMatrix.PanelNames.ContainsKey(panelMatrixKeyPair))
                {
                    return panelMatrix.PanelNames[panelMatrixKeyPair];
                }
            }
            // The empty string covers three cases: no matrix parent, no entry at that position,
            // and a position outside the matrix.
            return string.Empty;
        }

        /// <summary>
        /// Assigns the specified name to a panel at specified matrix position, in the parent PanelMatrix object.
        /// If the panel is not matrix-compatible yet, subpanel placements like PanelNames, OmittedPanels or
        /// PanelInkSpotReferences will be prepared (by all panel matrix dimensions).
        /// Matrix coordinates are one-based, i.e. the top-left panel is the one at row 1 and column 1.
        /// </summary>
        /// <param name="nRow"></param> Row position of the panel matrix.
        /// <param name="nColumn"></param> Column position of the panel matrix.
        /// <param name="panelName"></param> Name to assign to the panel.
        public void SetName(int nRow, int nColumn, string panelName)
        {
            var panelMatrix = Parent as PanelMatrix;
            if (null != panelMatrix)
            {
                // This adds the entry if it is missing and overwrites it if it exists. A null name
                // is stored as given.
                var panelMatrixKeyPair = new KeyValuePair<int, int>(nRow, nColumn);
                if (panelMatrix.PanelNames.ContainsKey(panelMatrixKeyPair))
                {
                    panelMatrix.PanelNames[panelMatrixKeyPair] = panelName;
                }
                else
                {
                    // When the parent is not a PanelMatrix, the call does nothing and gives no
                    // error.
                    panelMatrix.PanelNames.Add(panelMatrixKeyPair, panelName);
                }
            }
        }

        /// <summary>
        /// Retrieves the omit state of a panel at the specified matrix position, in the parent PanelMatrix object.
        /// Matrix coordinates are one-based, i.e. the top-left panel is the one at row 1 and column 1.
        /// </summary>
        /// <param name="nRow"></param> Row position of the panel matrix.
        /// <param name="nColumn"></param> Column position of the panel matrix.
        /// <returns>True, if the panel at the specified matrix position is omitted , or false, if it is not.</returns>
        public bool GetOmit(int nRow, int nColumn)
        {
            var panelMatrix = Parent as PanelMatrix;
            if (null != panelMatrix)
            {
                var panelMatrixKeyPair = new KeyValuePair<int, int>(nRow, nColumn);
                if(panelMatrix.OmittedPanels.ContainsKey(panelMatrixKeyPair))
                {
                    return panelMatrix.OmittedPanels[panelMatrixKeyPair];
                }
            }
            // A position with no entry counts as not omitted.
            return false;
        }

        /// <summary>
        /// Sets the omit state of a panel at the specified matrix position, in the parent PanelMatrix object.
        /// If the panel is not matrix-compatible yet, subpanel placements like PanelNames, OmittedPanels or
        /// PanelInkSpotReferences will be prepared (by all panel matrix dimensions).
        /// Matrix coordinates are one-based, i.e. the top-left panel is the one at row 1 and column 1.
        /// </summary>
        /// <param name="nRow"></param> Row position of the panel matrix.
        /// <param name="nColumn"></param> Column position of the panel matrix.
        /// <param name="bOmit"></param> value to set.        
        public void SetOmit(int nRow, int nColumn, bool bOmit)
        {
            var panelMatrix = Parent as PanelMatrix;
            if(null != panelMatrix)
            {
                var panelMatrixKeyPair = new KeyValuePair<int, int>(nRow, nColumn);
                if (panelMatrix.OmittedPanels.ContainsKey(panelMatrixKeyPair))
                {
                    panelMatrix.OmittedPanels[panelMatrixKeyPair] = bOmit;
                }
                else
                {
                    // If there is no matrix parent, the omit state is silently dropped.
                    panelMatrix.OmittedPanels.Add(panelMatrixKeyPair, bOmit);
                }
            }
        }

        /// <summary>
        /// Retrieves the inkspot FiducialPlacement of a panel at the specified matrix position, in the parent PanelMatrix object.
        /// Matrix coordinates are one-based, i.e. the top-left panel is the one at row 1 and column 1.
        /// </summary>
        /// <param name="nRow"></param> Row position of the panel matrix.
        /// <param name="nColumn"></param> Column position of the panel matrix.
        /// <returns>FiducialPlacement as inkspot of the panel at the specified matrix position, or null.</returns>
        public FiducialPlacement GetInkspotFiducialPlacement(int nRow, int nColumn)
        {
            var panelMatrix = Parent as PanelMatrix;
            var boardSide = BoardSideOwner;
            // Both the matrix parent and the board side are needed, because the designator is
            // stored on the matrix while the placement lives in the board side's InkSpotList.
            if (null != panelMatrix && null != boardSide)
            {
                var panelMatrixKeyPair = new KeyValuePair<int, int>(nRow, nColumn);
                if (panelMatrix.PanelInkSpotReferences.ContainsKey(panelMatrixKeyPair))
                {
                    var inkSpotReferenceDesignator = panelMatrix.PanelInkSpotReferences[panelMatrixKeyPair];
                    // A designator that no longer appears in InkSpotList gives null instead of an
                    // error.
                    if (boardSide.InkSpotList.FiducialPlacements.ContainsKey(inkSpotReferenceDesignator))
                    {
                        return boardSide.InkSpotList.FiducialPlacements[inkSpotReferenceDesignator];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Retrieves the inkspot reference designator of a panel at the specified matrix position, in the parent PanelMatrix object.
        /// Matrix coordinates are one-based, i.e. the top-left panel is the one at row 1 and column 1.
        /// </summary>
        /// <param name="nRow"></param> Row position of the panel matrix.
        /// <param name="nColumn"></param> Column position of the panel matrix.
        /// <returns>reference designator of the panel at the specified matrix position, or null.</returns>
        public string GetInkspotReferenceDesignator(int nRow, int nColumn)
        {
            var panelMatrix = Parent as PanelMatrix;
            var boardSide = BoardSideOwner;
            // BoardSideOwner is required here even though only the matrix is read, so a missing
            // board side also gives null.
            if (null != panelMatrix && null != boardSide)
            {
                var panelMatrixKeyPair = new KeyValuePair<int, int>(nRow, nColumn);
                if (panelMatrix.PanelInkSpotReferences.ContainsKey(panelMatrixKeyPair))
                {                    
                    return panelMatrix.PanelInkSpotReferences[panelMatrixKeyPair];
                }
            }            
            return null;
        }

        /// <summary>
        /// Sets the inkspot reference designator of a panel at the specified matrix position, in the parent PanelMatrix object.
        /// If the panel is not matrix-compatible yet, subpanel placements like PanelNames, OmittedPanels or
        /// PanelInkSpotReferences will be prepared (by all panel matrix dimensions).
        /// Matrix coordinates are one-based, i.e. the top-left panel is the one at row 1 and column 1.
        /// If the BoardSide.InkspotList does not contain the specified inkspotReferenceDesignator,
        /// an ArgumentException is thrown.
        /// </summary>
        /// <param name="nRow"></param> Row position of the panel matrix.
        /// <param name="nColumn"></param> Column position of the panel matrix.
        /// <param name="inkspotReferenceDesignator"></param> Reference designator key to BoardSide.InkspotList.        
        public void SetInkspotReferenceDesignator(int nRow, int nColumn, string inkspotReferenceDesignator)
        {
            var panelMatrix = Parent as PanelMatrix;
            var boardSide = BoardSideOwner;
            // With no matrix parent or no board side, even an unknown designator is ignored
            // without an exception.
            if (null != panelMatrix && null != boardSide)
            {
                var panelMatrixKeyPair = new KeyValuePair<int, int>(nRow, nColumn);

                // The designator is validated before the matrix is touched, so an unknown one
                // leaves PanelInkSpotReferences unchanged.
                if (!boardSide.InkSpotList.FiducialPlacements.ContainsKey(inkspotReferenceDesignator))
                    throw new ArgumentException("There is no such Inkspot ReferenceDesignator in the BoardSide's InkspotList");

                if (panelMatrix.PanelInkSpotReferences.ContainsKey(panelMatrixKeyPair))
                {
                    panelMatrix.PanelInkSpotReferences[panelMatrixKeyPair] = inkspotReferenceDesignator;
                }
                else
                {
                    panelMatrix.PanelInkSpotReferences.Add(panelMatrixKeyPair, inkspotReferenceDesignator);
                }
            }
        }
        #endregion

        #region IDeserializationCallback Members
        /// <summary>
        /// runtime hosting environment notifying us that the entire graph of objects has been deserialized
        /// the constructor (which is ignored by so called 'object constructor') is used here for 
        /// initializing our transient objects of this object
        /// </summary>
        /// <param name="sender">the deserialized instance</param>
        void IDeserializationCallback.OnDeserialization(Object sender)
        {
            // The session has to be set before the cache registration, because _session is read
            // right after this.
            SetSessionInstance(Session.InitializingSessionForDeserialization);

            // Only resource objects go into the static non-server cache, keyed by OID.
            if ((_session != null) && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }

            // The parent links are restored last, after the session and cache are in place.
            SetParentsAfterDeserialization();
        }
        #endregion 

        #region Constructor
        /// <summary>
        /// Default constructor
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Panel(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Panel()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting Panel()");
            }

            // The constructor creates the server-side object through the same retry loop, and
            // LoadData fills this proxy from the result.
            int maxRetry = 0;
            while (maxRetry < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref maxRetry);
                        continue;
                    }

                    // If every retry fails and no exception escapes, the constructor returns
                    // without LoadData having run, so the proxy is not loaded.
                    LoadData(GetChannel().Create());

                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException comException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref maxRetry, comException, SessionInstance);
                }
                catch (SocketException sockException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref maxRetry, sockException, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("Panel(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }
        #endregion 
    }
}
