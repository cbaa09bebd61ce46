/*
 * Keeps a client-side copy of one panel matrix held by a remote service and forwards reads, writes
 * and operations to a typed service channel that is fetched from SessionManager on each call. The
 * cached state is the row and column counts, the origin panel position, a duplicate id, the X and
 * Y offsets, one linked Panel and four dictionaries keyed by a pair of ints. Data enters through
 * LoadData, which copies a data object into the fields under a lock and reconciles the
 * dictionaries by key and version; the creating constructors, Reload and, through Reload,
 * Duplicate all end there. Cached setters call the service first, then log the old value with
 * RollbackManager, then write the field, and IUndo.Undo swaps logged and current values back.
 * Server notifications patch fields, the Panel and the dictionaries, and the find and
 * child-listing methods walk the Panel and then the dictionaries depth first.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Runtime.Serialization;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
	
    /// <summary>
    /// PanelMatrix proxy object class definition
    /// </summary>
	
    [Serializable]
    public sealed class PanelMatrix : Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        #region Private Fields
        /// <summary>Duplicate ID</summary>
        private int _fieldDuplicateId = 0;
        /// <summary>Link to all associated panels.Note: A panel is a portion of a printed circuit board, which is either a logical division of one board or one of several smaller boards made from one board.</summary>
        private Panel _fieldPanel;
        /// <summary>Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.Default: 0.0 mm.</summary>
        private double _fieldOffsetX = (double)0;
        /// <summary>Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.Default: 0.0 mm.</summary>
        private double _fieldOffsetY = (double)0;
        /// <summary>X coordinate of the original panel from which matrix is created.  Default: 1</summary>
        private int _fieldOriginalPanelPosX = 1;
        /// <summary>Y coordinate of the original panel from which matrix is created.  Default: 1</summary>
        private int _fieldOriginalPanelPosY = 1;
        /// <summary>Link to different inkspots on the current panel matrix.</summary>
        private DictionaryProxy<System.Collections.Generic.KeyValuePair<int,int>,string> _fieldPanelInkSpotReferences;
        /// <summary>Links to a list of uniquely-named panels on a board side or panel (for traceability purposes).  Note: Not to be confused with IPanel's Name property, which is obsolete.</summary>
        private DictionaryProxy<System.Collections.Generic.KeyValuePair<int,int>,string> _fieldPanelNames;
        /// <summary>Link to a list of available barcode values for the panel matrix from top right to left bottom.</summary>
        private DictionaryProxy<System.Collections.Generic.KeyValuePair<int,int>,string> _fieldPanelBarcodeFiducialReferences;
        /// <summary>A Link to a list of excluded panels in a panelmatrix by column and row.</summary>
        private DictionaryProxy<System.Collections.Generic.KeyValuePair<int,int>,bool> _fieldOmittedPanels;
        /// <summary>Number of columns (n) in this matrix. Columns represent Panels/Receptacles with respect to the x-Axis.</summary>
        private int _fieldColumns = 1;
        /// <summary>Number of rows (m) in this matrix. Rows represent Panels with respect to the y-Axis.</summary>
        private int _fieldRows = 1;
        #endregion //Private Fields
        #region Construction and Destrucion
        /// <summary>The Constructor creates a new instance of this proxy object type based on the supplied data parameters for both client- and server-side objects..</summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use PanelMatrix(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public PanelMatrix(System.Nullable<int> nRows, System.Nullable<int> nColumns, System.Nullable<int> nOriginalPanelPosX, System.Nullable<int> nOriginalPanelPosY, System.Nullable<int> nDuplicateId, System.Nullable<double> dOffsetX, System.Nullable<double> dOffsetY)
        {
            #region Tracing
            // Each argument left null keeps whatever the fresh data object already holds, so a
            // caller can set any subset. For example (2, 3, null, null, null, 1.5, null) sends
            // Rows 2, Columns 3 and OffsetX 1.5 and leaves the other four as the data object's own
            // values. This overload runs the base class's parameterless constructor, so
            // SessionInstance is whatever that base supplies.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting PanelMatrix(nRows,nColumns,nOriginalPanelPosX,nOriginalPanelPosY,nDuplicateId,dOffsetX,dOffsetY)");
            }
            #endregion //Tracing
            // The whole create runs inside one TransactionScope. Commit is reached only if the
            // retry loop ends without an exception escaping; a rethrow from the generic catch
            // leaves the using block with Commit never called.
            using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // The retry pattern used throughout this class: retry counts passes against
                // SessionInstance.MaxNumberOfRetryAttempts and is handed by ref to the
                // ReliableChannelHelper calls, which are the only code inside the loop that
                // changes it. The loop ends by break after a successful call, by an exception
                // escaping, or when the helpers have moved retry up to the maximum.
                int retry = 0;
                while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // When the session is flagged as not alive and is not initializing, this
                        // pass runs only the forced liveness check and makes no service call. The
                        // next pass tests both flags again before trying the real call.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                        }
                        else
                        {
                            // The data object is built inside the try block, so every retry starts
                            // from a new object rather than one partly filled by an earlier failed
                            // pass.
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PanelMatrix datatmp = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PanelMatrix();
                    if (nRows.HasValue) { datatmp.Rows = nRows.Value; }
                    if (nColumns.HasValue) { datatmp.Columns = nColumns.Value; }
                    if (nOriginalPanelPosX.HasValue) { datatmp.OriginalPanelPosX = nOriginalPanelPosX.Value; }
                    if (nOriginalPanelPosY.HasValue) { datatmp.OriginalPanelPosY = nOriginalPanelPosY.Value; }
                    if (nDuplicateId.HasValue) { datatmp.DuplicateId = nDuplicateId.Value; }
                    if (dOffsetX.HasValue) { datatmp.OffsetX = dOffsetX.Value; }
                    if (dOffsetY.HasValue) { datatmp.OffsetY = dOffsetY.Value; }
                            // CreateWithInitialData returns the server's data for the new object,
                            // and LoadData copies it into this proxy: it assigns the OID, fills
                            // the scalar fields, links the Panel and builds the dictionaries.
                            LoadData(GetChannel().CreateWithInitialData(datatmp));
                            // A successful call marks the service alive, so later calls skip the
                            // liveness check; break then leaves the retry loop.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException e)
                    {
                        // Communication and socket failures go to HandleCommunicationError
                        // together with the retry counter, and the loop goes round again; every
                        // other exception type falls through to the generic handler below.
                        ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                    }
                    catch (System.Exception e)
                    {
                        #region Tracing
                        // Any other error is logged and then rethrown with a bare throw, which
                        // keeps the original stack trace. No retry is attempted for such errors,
                        // and the transaction scope is disposed without a commit.
                        Logger.DoLog("PanelMatrix(int? nRows,int? nColumns,int? nOriginalPanelPosX,int? nOriginalPanelPosY,int? nDuplicateId,double? dOffsetX,double? dOffsetY): Got exception!", Logger.LogLevel.Error, e);
                        #endregion //Tracing
                        throw;
                    }
                }
                // Reached when the loop ends without an exception, whether by break or by the
                // counter reaching the maximum.
                scope.Commit();
            }
        }
        /// <summary>The Constructor creates a new instance of this proxy object type based on the supplied data parameters for both client- and server-side objects..</summary>
        public PanelMatrix(System.Nullable<int> nRows, System.Nullable<int> nColumns, System.Nullable<int> nOriginalPanelPosX, System.Nullable<int> nOriginalPanelPosY, System.Nullable<int> nDuplicateId, System.Nullable<double> dOffsetX, System.Nullable<double> dOffsetY, Session session) : 
                base(session)
        {
            #region Tracing
            // Same flow as the overload above. Here the session comes in through base(session), so
            // the channel lookup, the transaction scope and the retry limit all use the session
            // the caller passed.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting PanelMatrix(nRows,nColumns,nOriginalPanelPosX,nOriginalPanelPosY,nDuplicateId,dOffsetX,dOffsetY)");
            }
            #endregion //Tracing
            using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope scope = new TransactionScope(SessionInstance))
            {
                int retry = 0;
                while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                        }
                        else
                        {
                            // As above, only the arguments that have a value are copied onto the
                            // new data object; null arguments leave the data object's own values
                            // in place.
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PanelMatrix datatmp = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PanelMatrix();
                    if (nRows.HasValue) { datatmp.Rows = nRows.Value; }
                    if (nColumns.HasValue) { datatmp.Columns = nColumns.Value; }
                    if (nOriginalPanelPosX.HasValue) { datatmp.OriginalPanelPosX = nOriginalPanelPosX.Value; }
                    if (nOriginalPanelPosY.HasValue) { datatmp.OriginalPanelPosY = nOriginalPanelPosY.Value; }
                    if (nDuplicateId.HasValue) { datatmp.DuplicateId = nDuplicateId.Value; }
                    if (dOffsetX.HasValue) { datatmp.OffsetX = dOffsetX.Value; }
                    if (dOffsetY.HasValue) { datatmp.OffsetY = dOffsetY.Value; }
                            // The returned data goes through LoadData, which assigns the OID and
                            // registers the proxy in the session's object caches.
                            LoadData(GetChannel().CreateWithInitialData(datatmp));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                    }
                    catch (System.Exception e)
                    {
                        #region Tracing
                        Logger.DoLog("PanelMatrix(int? nRows,int? nColumns,int? nOriginalPanelPosX,int? nOriginalPanelPosY,int? nDuplicateId,double? dOffsetX,double? dOffsetY, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
                        #endregion //Tracing
                        throw;
                    }
                }
                scope.Commit();
            }
        }
        #endregion //Construction and Destrucion
        /// <summary>This method is called upon loading data transfer object data into this proxy instance.</summary>
        protected override void OnLoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase dataObjectBase)
        {
            // Only a PanelMatrix data object is handled; any other ObjectBase, or null, leaves the
            // proxy unchanged. This hook keeps the barcode fiducial dictionary in step with the
            // incoming data using the create-or-reconcile steps LoadData applies to the other
            // three dictionaries.
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PanelMatrix data = dataObjectBase as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PanelMatrix;
            if ((data != null))
            {
                // On the first load the dictionary is created with its association id and its
                // Adding, Removing and Clearing handlers attached. Unlike the three dictionaries
                // built in LoadData, this happens whether or not the object is a resource object.
                if ((_fieldPanelBarcodeFiducialReferences == null))
                {
                    // The association-end list holds two false entries, the same shape that is
                    // passed for every dictionary in this class.
                    System.Collections.Generic.List<bool> l_AssociationEnd = new System.Collections.Generic.List<bool>() ;
                    l_AssociationEnd.Add(false);
                    l_AssociationEnd.Add(false);
                    _fieldPanelBarcodeFiducialReferences = new DictionaryProxy<System.Collections.Generic.KeyValuePair<int,int>,string>(SessionInstance, this as IObject, AssociationId.PanelMatrix_m_spPanelBarcodeFiducialReferences, /* NA Owns Association? */ false, l_AssociationEnd );
                    _fieldPanelBarcodeFiducialReferences.DictionaryAdding += OnPanelBarcodeFiducialReferencesAdding;
                    _fieldPanelBarcodeFiducialReferences.DictionaryRemoving += OnPanelBarcodeFiducialReferencesRemoving;
                    _fieldPanelBarcodeFiducialReferences.DictionaryClearing += OnPanelBarcodeFiducialReferencesClearing;
                    // When the data carries no barcode records at all, the newly created
                    // dictionary simply stays empty.
                    if ((data.PanelBarcodeFiducialReferences_CR != null))
                    {
                        foreach(System.Collections.Generic.KeyValuePair<System.Collections.Generic.KeyValuePair<int,int>,System.Collections.Generic.KeyValuePair<int,string>> kvpCollection in data.PanelBarcodeFiducialReferences_CR)
                        {
                            // Each incoming record has the shape ((k1, k2), (version, value)). For
                            // ((2, 3), (5, "A1")) the entry is key (2, 3) with value "A1" at
                            // version 5.
                            _fieldPanelBarcodeFiducialReferences.AddInternal(new System.Collections.Generic.KeyValuePair<int, int>(kvpCollection.Key.Key, kvpCollection.Key.Value), kvpCollection.Value.Value, kvpCollection.Value.Key);
                        }
                    }
                }
                else
                {
                    // A dictionary that already exists is cleared when the data carries no
                    // records, rather than being left holding entries the server no longer sends.
                    if ((data.PanelBarcodeFiducialReferences_CR == null))
                    {
                        _fieldPanelBarcodeFiducialReferences.ClearInternal();
                    }
                    else
                    {
                       // keysToBeRemoved comes from GetItemsToBeRemovedSimple, and every key still
                       // in it after the loop below is deleted. Keys the loop re-adds are
                       // therefore struck from the list first, so the final sweep does not delete
                       // the fresh record.
                       System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, int>> keysToBeRemoved = CollectionHelper.GetItemsToBeRemovedSimple(ref _fieldPanelBarcodeFiducialReferences, data.PanelBarcodeFiducialReferences_CR);
                       foreach (System.Collections.Generic.KeyValuePair<System.Collections.Generic.KeyValuePair<int, int>, System.Collections.Generic.KeyValuePair<int, string>> kvpCollection in data.PanelBarcodeFiducialReferences_CR)
                       {
                           System.Collections.Generic.KeyValuePair<int, int> currentKey = new System.Collections.Generic.KeyValuePair<int, int>(kvpCollection.Key.Key, kvpCollection.Key.Value);
                           string currentValue = kvpCollection.Value.Value;
                           int version = kvpCollection.Value.Key;
                           // Like the other three dictionaries, this one matches by key and version.
                           // A record already present with the same version is left as is.
                           if (!_fieldPanelBarcodeFiducialReferences.ContainsCollectionRecord(currentKey, version))
                           {
                               // A key present at a different version is replaced, not edited in
                               // place: it is removed, struck from keysToBeRemoved, then added
                               // again. Example: a local entry (1, 2) at version 3 and an incoming
                               // (1, 2) at version 4 with value "B" end as (1, 2) → "B" at version
                               // 4.
                               if (_fieldPanelBarcodeFiducialReferences.ContainsKey(currentKey))
                               {
                                   _fieldPanelBarcodeFiducialReferences.RemoveInternal(currentKey);
                                   keysToBeRemoved.Remove(currentKey);
                               }
                               _fieldPanelBarcodeFiducialReferences.AddInternal(currentKey, currentValue, version);
                           }
                       }
                       // The final sweep deletes the keys the helper listed that the loop above
                       // did not re-add.
                       foreach (System.Collections.Generic.KeyValuePair<int, int> currentKey in keysToBeRemoved)
                       {
                           _fieldPanelBarcodeFiducialReferences.RemoveInternal(currentKey);
                       }
                    }
                }
            }
        }
        /// <summary>
        /// Handler for the barcode dictionary's DictionaryAdding event. The boxed key is cast back
        /// to a KeyValuePair of two ints and split into the two int arguments of
        /// PanelBarcodeFiducialReferencesAdd2. The version the service returns is handed back to
        /// the dictionary. A key of any other type throws InvalidCastException before the server is
        /// called.
        /// </summary>
        private int OnPanelBarcodeFiducialReferencesAdding(object sender, DictionaryChangeArgs args)
        {
            int version = -1;
            // Each handler makes a single server call in its own TransactionScope with no retry
            // loop, unlike the property setters. An exception from the call leaves the scope
            // uncommitted and propagates to the dictionary that raised the event.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                System.Collections.Generic.KeyValuePair<int, int> castedKey = (System.Collections.Generic.KeyValuePair<int, int>)args.Key;
                version = GetChannel().PanelBarcodeFiducialReferencesAdd2(OID, ParentId, ServerObjectId, castedKey.Key, castedKey.Value, (string)args.Value);
                scope.Commit();
            }
            return version;
        }
        /// <summary>
        /// Handler for DictionaryRemoving: it sends the two key parts to
        /// PanelBarcodeFiducialReferencesRemove. The remove call returns nothing, so the handler
        /// answers -1.
        /// </summary>
        private int OnPanelBarcodeFiducialReferencesRemoving(object sender, DictionaryChangeArgs args)
        {
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                System.Collections.Generic.KeyValuePair<int, int> castedKey = (System.Collections.Generic.KeyValuePair<int, int>)args.Key;
                GetChannel().PanelBarcodeFiducialReferencesRemove(OID, ParentId, ServerObjectId, castedKey.Key, castedKey.Value);
                scope.Commit();
            }
            return -1;
        }
        /// <summary>
        /// Hook run by OmitPanel once its transaction has committed; it calls BusinessRuleReload
        /// and does nothing else.
        /// </summary>
        private void OnOmitPanelBusinessRuleCheck(int nRow, int nColumn, bool bOmit)
        {
            BusinessRuleReload();
        }
        /// <summary>
        /// Hook run by PlaceAllPanels after its commit; it calls BusinessRuleReload.
        /// </summary>
        private void OnPlaceAllPanelsBusinessRuleCheck()
        {
            BusinessRuleReload();
        }
        /// <summary>
        /// Handler for DictionaryClearing: one PanelBarcodeFiducialReferencesClear call for the
        /// whole dictionary. It returns -1 because the clear call returns no version.
        /// </summary>
        private int OnPanelBarcodeFiducialReferencesClearing(object sender, DictionaryChangeArgs args)
        {
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().PanelBarcodeFiducialReferencesClear(OID, ParentId, ServerObjectId);
                scope.Commit();
            }
            return -1;
        }
        /// <summary>
        /// Hook run by SetMatrixSize after its commit; it calls BusinessRuleReload. Its arguments
        /// are the same rows and columns that were sent to the server.
        /// </summary>
        private void OnSetMatrixSizeBusinessRuleCheck(int lRows, int lColumns)
        {
            BusinessRuleReload();
        }
        /// <summary>
        /// Hook run by SetOffset after its commit. It writes both offsets straight into the cached
        /// fields and does not go through the OffsetX and OffsetY setters. That means no second
        /// server call is made and no RollbackManager entry is logged for these two values.
        /// </summary>
        private void OnSetOffsetBusinessRuleCheck(double dX, double dY)
        {
            _fieldOffsetX = dX;
            _fieldOffsetY = dY;
            // Instead of logging the old values for undo, the object is registered with the
            // session through RequiresReloadOnRollback.
            SessionInstance.RequiresReloadOnRollback(this);
        }
        private void OnOmitAllPanelsBusinessRuleCheck()
        {
            BusinessRuleReload();
        }
        /// <summary>
        /// Pass-through hook for Duplicate: it returns the proxy it was given unchanged, including
        /// null.
        /// </summary>
        private PanelMatrix OnDuplicateBusinessRuleCheck(PanelMatrix ret)
        {
            return ret;
        }
        /// <summary>
        /// Run after the Name setter commits. It looks two levels up (Parent.Parent) and reloads
        /// that object when it is a Panel, or otherwise when it is a BoardSide, then registers the
        /// reloaded object with RequiresReloadOnRollback. A missing parent or grandparent, or a
        /// grandparent of any other type, does nothing.
        /// </summary>
        private void OnBusinessRuleCheckSetName()
        {
            if (this.Parent !=null && this.Parent.Parent!=null)
            {
                Panel ParentAsPanel = this.Parent.Parent as Panel;
                BoardSide ParentAsBoardSide = this.Parent.Parent as BoardSide;
                
                // The Panel cast is tested first, so an object that passes that test never reaches
                // the BoardSide branch.
                if (ParentAsPanel != null)
                {
                    ParentAsPanel.Reload();
                    this.SessionInstance.RequiresReloadOnRollback(ParentAsPanel);
                }
                else if (ParentAsBoardSide != null)
                {
                    ParentAsBoardSide.Reload();
                    this.SessionInstance.RequiresReloadOnRollback(ParentAsBoardSide);
                }
            }
        }
        #region IDeserializationCallback Implementations
        
		/// <summary>IDeserializationCallback.OnDeserialization implementation.</summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Called once deserialization of this object graph is finished. The session is set
            // first to the shared InitializingSessionForDeserialization, before the
            // resource-object registration below and before the parent links are restored.
            SetSessionInstance(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session.InitializingSessionForDeserialization);
			if (_session != null && IsResourceObject)
			{
				// the object got deserialized and needs to register itself to be trackable for updates and
				// have it's SessionInstance be set if not set already.
				_session.ObjectCache.AddStaticNonServer(OID,this);
			}
			// Parent links are rebuilt last, after the OID has been registered in the static
			// cache.
			SetParentsAfterDeserialization();
        }
        #endregion // IDeserializationCallback Implementations
#region Construction and Destrucion
        /// <summary>The Constructor creates a new instance of this proxy object type - it is expected to be used internally.</summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use PanelMatrix(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public PanelMatrix()
        {
            #region Tracing
            // Creates a blank object on the server through Create and loads the data it returns.
            // Unlike the seven-argument overloads, no TransactionScope is opened here; the retry
            // and error handling are the same.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting PanelMatrix()");
            }
            #endregion //Tracing
            int retry = 0;
            while (retry < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                    }
                    else
                    {
                        // Create takes no arguments, so every field value in the proxy comes from
                        // the data object the server sends back.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                }
                catch (System.Exception e)
                {
                    #region Tracing
                    Logger.DoLog("PanelMatrix(): Got exception!", Logger.LogLevel.Error, e);
                    #endregion //Tracing
                    throw;
                }
            }
        }
        /// <summary>The Constructor creates a new instance of this proxy object type - it is expected to be used internally.</summary>
        public PanelMatrix(Session session) : 
                base(session)
        {
            #region Tracing
            // Same as the parameterless overload, but SessionInstance is the session passed in
            // through base(session).
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting PanelMatrix()");
            }
            #endregion //Tracing
            int retry = 0;
            while (retry < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                    }
                    else
                    {
                        // LoadData runs before the service is marked alive, so an exception from
                        // loading reaches the catch blocks below like one from the call itself.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                }
                catch (System.Exception e)
                {
                    #region Tracing
                    Logger.DoLog("PanelMatrix(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
                    #endregion //Tracing
                    throw;
                }
            }
        }
        /// <summary>The Constructor creates a new instance of this proxy object type - it is expected to be used internally.</summary>
        internal PanelMatrix(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PanelMatrix data, IObject parent, Session session) : 
                base(session)
        {
            // Wraps data that already exists on the server, under a parent that owns this matrix
            // exclusively. SetParent runs before LoadData, so the parent is already in place while
            // the fields, caches and dictionaries are built.
            SetParent(parent, /* IsExclusiveOwner */ true);
            LoadData(data);
            // The object is added to the parent's sub-object cache only after LoadData, by which
            // time the OID has been assigned.
            AddToServerObjectSubObjectCache(parent);
        }
        /// <summary>The Constructor creates a new instance of this proxy object type - it is expected to be used internally.</summary>
        internal PanelMatrix(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PanelMatrix data, IObject parent, AssociationId aid, Session session) : 
                base(session)
        {
            // Same as the constructor above, except that the parent is not the exclusive owner and
            // an association id is kept.
            SetParent(parent, /* IsExclusiveOwner */ false);
			LoadData(data);
            // _aid is stored after loading; OnUpdatedAssociation later sends it to the server.
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }
        /// <summary>The Constructor creates a new instance of this proxy object type - it is expected to be used internally.</summary>
        internal PanelMatrix(IObject parent, NotificationCreateSubObject notificationCreate, Session session) : 
                base(session, notificationCreate)
        {
            // Built from a create notification rather than from a data object. The object type is
            // set explicitly, and any attached update notification is applied before the
            // dictionaries exist. That works because the PanelMatrix cases of
            // ProcessUpdateNotification touch only the Panel and the scalar fields.
            SetParent(parent, /* IsExclusiveOwner */ false);
            UpdateObjectType(ObjectType.PanelMatrix);
            // The update part of the notification is optional; without it, the scalar fields keep
            // their declared defaults.
            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }
            // The three dictionaries start empty, each with its association id and its change
            // handlers, as LoadData builds them for a non-resource object. The barcode fiducial
            // dictionary is not created in this constructor.
            System.Collections.Generic.List<bool> l_Association_InkSpotRefs= new System.Collections.Generic.List<bool>();
            l_Association_InkSpotRefs.Add(false);
            l_Association_InkSpotRefs.Add(false);
            _fieldPanelInkSpotReferences = new DictionaryProxy<System.Collections.Generic.KeyValuePair<int,int>,string>(SessionInstance, this as IObject, AssociationId.PanelMatrix_m_spPanelInkSpotReferences, /* NA Owns Association? */ false, l_Association_InkSpotRefs );
            _fieldPanelInkSpotReferences.DictionaryAdding += OnPanelInkSpotReferencesAdding;
            _fieldPanelInkSpotReferences.DictionaryRemoving += OnPanelInkSpotReferencesRemoving;
            _fieldPanelInkSpotReferences.DictionaryClearing += OnPanelInkSpotReferencesClearing;
            System.Collections.Generic.List<bool> l_Association_OmittedPanels= new System.Collections.Generic.List<bool>();
            l_Association_OmittedPanels.Add(false);
            l_Association_OmittedPanels.Add(false);
            _fieldOmittedPanels = new DictionaryProxy<System.Collections.Generic.KeyValuePair<int,int>,bool>(SessionInstance, this as IObject, AssociationId.PanelMatrix_m_spOmittedPanels, /* NA Owns Association? */ false, l_Association_OmittedPanels );
            _fieldOmittedPanels.DictionaryAdding += OnOmittedPanelsAdding;
            _fieldOmittedPanels.DictionaryRemoving += OnOmittedPanelsRemoving;
            _fieldOmittedPanels.DictionaryClearing += OnOmittedPanelsClearing;
            System.Collections.Generic.List<bool> l_Association_PanelNames= new System.Collections.Generic.List<bool>();
            l_Association_PanelNames.Add(false);
            l_Association_PanelNames.Add(false);
            _fieldPanelNames = new DictionaryProxy<System.Collections.Generic.KeyValuePair<int,int>,string>(SessionInstance, this as IObject, AssociationId.PanelMatrix_m_spPanelNames, /* NA Owns Association? */ false, l_Association_PanelNames );
            _fieldPanelNames.DictionaryAdding += OnPanelNamesAdding;
            _fieldPanelNames.DictionaryRemoving += OnPanelNamesRemoving;
            _fieldPanelNames.DictionaryClearing += OnPanelNamesClearing;
            // The object counts as loaded from here on even though LoadData never ran. For a
            // resource object, a later LoadData call therefore returns at its first check.
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }
        /// <summary>The Constructor creates a new instance of this proxy object type - it is expected to be used internally.</summary>
        internal PanelMatrix(IObject parent, AssociationId aid, Session session) : 
                base(session)
        {
            // Same as the notification constructor, with no data to apply. The fields keep their
            // declared defaults: Rows 1, Columns 1, both origin positions 1, DuplicateId 0 and
            // both offsets 0.0.
            SetParent(parent, /* IsExclusiveOwner */ false);
            UpdateObjectType(ObjectType.PanelMatrix);
            System.Collections.Generic.List<bool> l_Association_InkSpotRefs= new System.Collections.Generic.List<bool>();
            l_Association_InkSpotRefs.Add(false);
            l_Association_InkSpotRefs.Add(false);
            _fieldPanelInkSpotReferences = new DictionaryProxy<System.Collections.Generic.KeyValuePair<int,int>,string>(SessionInstance, this as IObject, AssociationId.PanelMatrix_m_spPanelInkSpotReferences, /* NA Owns Association? */ false, l_Association_InkSpotRefs );
            _fieldPanelInkSpotReferences.DictionaryAdding += OnPanelInkSpotReferencesAdding;
            _fieldPanelInkSpotReferences.DictionaryRemoving += OnPanelInkSpotReferencesRemoving;
            _fieldPanelInkSpotReferences.DictionaryClearing += OnPanelInkSpotReferencesClearing;
            System.Collections.Generic.List<bool> l_Association_OmittedPanels= new System.Collections.Generic.List<bool>();
            l_Association_OmittedPanels.Add(false);
            l_Association_OmittedPanels.Add(false);
            _fieldOmittedPanels = new DictionaryProxy<System.Collections.Generic.KeyValuePair<int,int>,bool>(SessionInstance, this as IObject, AssociationId.PanelMatrix_m_spOmittedPanels, /* NA Owns Association? */ false, l_Association_OmittedPanels );
            _fieldOmittedPanels.DictionaryAdding += OnOmittedPanelsAdding;
            _fieldOmittedPanels.DictionaryRemoving += OnOmittedPanelsRemoving;
            _fieldOmittedPanels.DictionaryClearing += OnOmittedPanelsClearing;
            System.Collections.Generic.List<bool> l_Association_PanelNames= new System.Collections.Generic.List<bool>();
            l_Association_PanelNames.Add(false);
            l_Association_PanelNames.Add(false);
            _fieldPanelNames = new DictionaryProxy<System.Collections.Generic.KeyValuePair<int,int>,string>(SessionInstance, this as IObject, AssociationId.PanelMatrix_m_spPanelNames, /* NA Owns Association? */ false, l_Association_PanelNames );
            _fieldPanelNames.DictionaryAdding += OnPanelNamesAdding;
            _fieldPanelNames.DictionaryRemoving += OnPanelNamesRemoving;
            _fieldPanelNames.DictionaryClearing += OnPanelNamesClearing;
            // The association id is stored for OnUpdatedAssociation.
            _aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }
#endregion //Construction and Destrucion
		#region LoadDataFromBase
        /// <summary>This method is called by LoadDataFromBase to move correctly typed DTO contents around.</summary>
        /// <param name="data">This is the DTO to load</param>
        internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            // Typed entry point used by the base class: data of any other type, or null, is
            // ignored without an error.
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PanelMatrix castedData = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PanelMatrix;
            if ((castedData != null))
            {
                LoadData(castedData);
            }
        }
        /// <summary>Checks supplied data and SessionInstance-level caches for appropriate instance to reflect with the supplied data.  
        /// Creates new PanelMatrix via static List if not found.  OID collision scenarios get resolved here using the preceding steps.</summary>
        /// <param name="data">This is the proxy-ready DTO with which to reflect the proper PanelMatrix data-bearing proxy object.</param>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PanelMatrix data)
        {
            // The monitor of LockObject is held for the whole load, so two loads using the same
            // lock object cannot interleave. Monitor.Exit in the finally block releases it on
            // every path, including the early return and exceptions.
            object obj = LockObject;
            System.Threading.Monitor.Enter(obj);
            try
            {
                // A resource object that is already loaded ignores any further data, so its first
                // load is the one that stays.
                if ((IsLoaded && IsResourceObject))
                {
                    return;
                }
            #region Tracing
                Logger.DoLog("Loading PanelMatrix with OID: {0}", data.OID);
            #endregion //Tracing
                // IsLoaded stays false from here until the last step. If anything below throws,
                // the object is left marked as not loaded.
                IsLoaded = false;
                // A negative OID found in the session's MapOids is replaced by its mapped value,
                // and the data object itself is changed as well. For example, if -4 maps to 812,
                // both the data and this proxy end up with OID 812. A negative OID with no mapping
                // is kept as it is.
                if ((data.OID < 0))
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                SetOid(data.OID);
                // The scalar fields are overwritten from the data without any equality check or
                // rollback entry, replacing whatever the setters cached earlier.
                _fieldRows = data.Rows;
                _fieldColumns = data.Columns;
                _fieldOriginalPanelPosX = data.OriginalPanelPosX;
                _fieldOriginalPanelPosY = data.OriginalPanelPosY;
                _fieldDuplicateId = data.DuplicateId;
                _fieldOffsetX = data.OffsetX;
                _fieldOffsetY = data.OffsetY;

                // The OID is registered in two session object caches before base.LoadData runs, so
                // those caches already hold the proxy while the base class loads.
                SessionInstance.ObjectCache.AddNonServerReference(OID, this);
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
                // The base class loads before the Panel and the dictionaries below are touched.
                base.LoadData(data);
            #region SubObject Set
                // Null Panel data clears the link. Otherwise the existing Panel proxy is reused
                // only if both its OID and its object type match the incoming data.
                if ((data.Panel != null))
                {
                    // Example: a held Panel with OID 15 and incoming Panel data with OID 15 and
                    // the same type is refreshed in place. Incoming OID 16 takes the
                    // GetOrCreateNonserver branch instead.
                    if (((_fieldPanel != null) 
                                && ((_fieldPanel.OID == data.Panel.OID) 
                                && ((int)_fieldPanel.ObjectType == data.Panel.ObjectType_Int))))
                    {
                        _fieldPanel.LoadData(data.Panel);
                    }
                    else
                    {
                        _fieldPanel = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Panel,Panel>(SessionInstance, data.Panel, this, AssociationId.PanelMatrix_m_spPanel, /* NA Owns Association? */ false);
                    }
                }
                else
                {
                    // The Panel proxy is dropped from this matrix only; nothing is sent to the
                    // server here.
                    _fieldPanel = null;
                }
            #endregion //SubObject Set
            #region Collection Setup
                #region PanelInkSpotReferences SessionInstance Collection Setup
                // The three dictionaries below share one scheme. On the first load a resource
                // object gets a dictionary built without an association id and with no change
                // handlers, so edits to it make no server calls from this class. Any other object
                // gets the association id and the Adding, Removing and Clearing handlers.
                if ((_fieldPanelInkSpotReferences == null))
                {
                    System.Collections.Generic.List<bool> l_AssociationEnd = new System.Collections.Generic.List<bool>() ;
                    l_AssociationEnd.Add(false);
                    l_AssociationEnd.Add(false);
                    if (this.IsResourceObject)
                    {
                        _fieldPanelInkSpotReferences = new DictionaryProxy<System.Collections.Generic.KeyValuePair<int,int>,string>(SessionInstance, this as IObject, false, l_AssociationEnd );
                    }
                    else
                    {
                        _fieldPanelInkSpotReferences = new DictionaryProxy<System.Collections.Generic.KeyValuePair<int,int>,string>(SessionInstance, this as IObject, AssociationId.PanelMatrix_m_spPanelInkSpotReferences, /* NA Owns Association? */ false, l_AssociationEnd );
                        _fieldPanelInkSpotReferences.DictionaryAdding += OnPanelInkSpotReferencesAdding;
                        _fieldPanelInkSpotReferences.DictionaryRemoving += OnPanelInkSpotReferencesRemoving;
                        _fieldPanelInkSpotReferences.DictionaryClearing += OnPanelInkSpotReferencesClearing;
                    }
                    // Records are copied in through AddInternal, which is the path this class uses
                    // for data that arrives from the server, as opposed to the public edits that
                    // raise the handlers.
                    if ((data.PanelInkSpotReferences_CR != null))
                    {
                        foreach(System.Collections.Generic.KeyValuePair<System.Collections.Generic.KeyValuePair<int,int>,System.Collections.Generic.KeyValuePair<int,string>> kvpCollection in data.PanelInkSpotReferences_CR)
                        {
                            _fieldPanelInkSpotReferences.AddInternal(new System.Collections.Generic.KeyValuePair<int, int>(kvpCollection.Key.Key, kvpCollection.Key.Value), kvpCollection.Value.Value, kvpCollection.Value.Key);
                        }
                    }
                }
                else
                {
                    // An existing dictionary is emptied with ClearInternal when the data brings no
                    // ink spot records.
                    if ((data.PanelInkSpotReferences_CR == null))
                    {
                        _fieldPanelInkSpotReferences.ClearInternal();
                    }
                    else
                    {
                       // Worked trace: local {(1,1) v2, (1,2) v3} and incoming {(1,1) v2, (1,2)
                       // v4}. (1,1) matches on both key and version and is skipped. (1,2) is
                       // removed, struck from keysToBeRemoved and re-added at v4. The sweep then
                       // removes whatever the helper listed that the loop did not re-add.
                       System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, int>> keysToBeRemoved = CollectionHelper.GetItemsToBeRemovedSimple(ref _fieldPanelInkSpotReferences, data.PanelInkSpotReferences_CR);
                       foreach (System.Collections.Generic.KeyValuePair<System.Collections.Generic.KeyValuePair<int, int>, System.Collections.Generic.KeyValuePair<int, string>> kvpCollection in data.PanelInkSpotReferences_CR)
                       {
                           System.Collections.Generic.KeyValuePair<int, int> currentKey = new System.Collections.Generic.KeyValuePair<int, int>(kvpCollection.Key.Key, kvpCollection.Key.Value);
                           string currentValue = kvpCollection.Value.Value;
                           int version = kvpCollection.Value.Key;
                           if (!_fieldPanelInkSpotReferences.ContainsCollectionRecord(currentKey, version))
                           {
                               // shared objects can result in the collection already containing the key - so remove it before adding it again.
                               if (_fieldPanelInkSpotReferences.ContainsKey(currentKey))
                               {
                                   // Striking the key from the list keeps the final sweep from
                                   // deleting the record that is about to be re-added.
                                   _fieldPanelInkSpotReferences.RemoveInternal(currentKey);
                                   keysToBeRemoved.Remove(currentKey);
                               }
                               _fieldPanelInkSpotReferences.AddInternal(currentKey, currentValue, version);
                           }
                       }
                       // The sweep runs after the loop, so it only sees keys that were not
                       // refreshed.
                       foreach (System.Collections.Generic.KeyValuePair<int, int> currentKey in keysToBeRemoved)
                       {
                           _fieldPanelInkSpotReferences.RemoveInternal(currentKey);
                       }
                    }
                }
                #endregion //PanelInkSpotReferences SessionInstance Collection Setup
                #region OmittedPanels SessionInstance Collection Setup
                // Same create-or-reconcile scheme for the omitted-panels dictionary, whose values
                // are bool.
                if ((_fieldOmittedPanels == null))
                {
                    System.Collections.Generic.List<bool> l_AssociationEnd = new System.Collections.Generic.List<bool>() ;
                    l_AssociationEnd.Add(false);
                    l_AssociationEnd.Add(false);
                    if (this.IsResourceObject)
                    {
                        _fieldOmittedPanels = new DictionaryProxy<System.Collections.Generic.KeyValuePair<int,int>,bool>(SessionInstance, this as IObject, false, l_AssociationEnd );
                    }
                    else
                    {
                        _fieldOmittedPanels = new DictionaryProxy<System.Collections.Generic.KeyValuePair<int,int>,bool>(SessionInstance, this as IObject, AssociationId.PanelMatrix_m_spOmittedPanels, /* NA Owns Association? */ false, l_AssociationEnd );
                        _fieldOmittedPanels.DictionaryAdding += OnOmittedPanelsAdding;
                        _fieldOmittedPanels.DictionaryRemoving += OnOmittedPanelsRemoving;
                        _fieldOmittedPanels.DictionaryClearing += OnOmittedPanelsClearing;
                    }
                    if ((data.OmittedPanels_CR != null))
                    {
                        foreach(System.Collections.Generic.KeyValuePair<System.Collections.Generic.KeyValuePair<int,int>,System.Collections.Generic.KeyValuePair<int,bool>> kvpCollection in data.OmittedPanels_CR)
                        {
                            // Records have the shape ((k1, k2), (version, omitted)); for example
                            // ((1, 4), (2, true)) becomes key (1, 4) → true at version 2.
                            _fieldOmittedPanels.AddInternal(new System.Collections.Generic.KeyValuePair<int, int>(kvpCollection.Key.Key, kvpCollection.Key.Value), kvpCollection.Value.Value, kvpCollection.Value.Key);
                        }
                    }
                }
                else
                {
                    // No omitted-panel records in the data clears an existing dictionary.
                    if ((data.OmittedPanels_CR == null))
                    {
                        _fieldOmittedPanels.ClearInternal();
                    }
                    else
                    {
                       // The keys collected here and not re-added in the loop below are removed at
                       // the end.
                       System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, int>> keysToBeRemoved = CollectionHelper.GetItemsToBeRemovedSimple(ref _fieldOmittedPanels, data.OmittedPanels_CR);
                       foreach (System.Collections.Generic.KeyValuePair<System.Collections.Generic.KeyValuePair<int, int>, System.Collections.Generic.KeyValuePair<int, bool>> kvpCollection in data.OmittedPanels_CR)
                       {
                           System.Collections.Generic.KeyValuePair<int, int> currentKey = new System.Collections.Generic.KeyValuePair<int, int>(kvpCollection.Key.Key, kvpCollection.Key.Value);
                           bool currentValue = kvpCollection.Value.Value;
                           int version = kvpCollection.Value.Key;
                           if (!_fieldOmittedPanels.ContainsCollectionRecord(currentKey, version))
                           {
                               // shared objects can result in the collection already containing the key - so remove it before adding it again.
                               if (_fieldOmittedPanels.ContainsKey(currentKey))
                               {
                                   _fieldOmittedPanels.RemoveInternal(currentKey);
                                   keysToBeRemoved.Remove(currentKey);
                               }
                               _fieldOmittedPanels.AddInternal(currentKey, currentValue, version);
                           }
                       }
                       foreach (System.Collections.Generic.KeyValuePair<int, int> currentKey in keysToBeRemoved)
                       {
                           _fieldOmittedPanels.RemoveInternal(currentKey);
                       }
                    }
                }
                #endregion //OmittedPanels SessionInstance Collection Setup
                #region PanelNames SessionInstance Collection Setup
                // Same scheme again for the panel-names dictionary, whose values are strings.
                if ((_fieldPanelNames == null))
                {
                    System.Collections.Generic.List<bool> l_AssociationEnd = new System.Collections.Generic.List<bool>() ;
                    l_AssociationEnd.Add(false);
                    l_AssociationEnd.Add(false);
                    if (this.IsResourceObject)
                    {
                        _fieldPanelNames = new DictionaryProxy<System.Collections.Generic.KeyValuePair<int,int>,string>(SessionInstance, this as IObject, false, l_AssociationEnd );
                    }
                    else
                    {
                        _fieldPanelNames = new DictionaryProxy<System.Collections.Generic.KeyValuePair<int,int>,string>(SessionInstance, this as IObject, AssociationId.PanelMatrix_m_spPanelNames, /* NA Owns Association? */ false, l_AssociationEnd );
                        _fieldPanelNames.DictionaryAdding += OnPanelNamesAdding;
                        _fieldPanelNames.DictionaryRemoving += OnPanelNamesRemoving;
                        _fieldPanelNames.DictionaryClearing += OnPanelNamesClearing;
                    }
                    if ((data.PanelNames_CR != null))
                    {
                        foreach(System.Collections.Generic.KeyValuePair<System.Collections.Generic.KeyValuePair<int,int>,System.Collections.Generic.KeyValuePair<int,string>> kvpCollection in data.PanelNames_CR)
                        {
                            // The key pair comes from the outer KeyValuePair, the version from
                            // Value.Key and the name from Value.Value.
                            _fieldPanelNames.AddInternal(new System.Collections.Generic.KeyValuePair<int, int>(kvpCollection.Key.Key, kvpCollection.Key.Value), kvpCollection.Value.Value, kvpCollection.Value.Key);
                        }
                    }
                }
                else
                {
                    if ((data.PanelNames_CR == null))
                    {
                        _fieldPanelNames.ClearInternal();
                    }
                    else
                    {
                       // The reconciliation follows the same steps as the two dictionaries above:
                       // skip a matching key and version, replace a key with another version, and
                       // sweep out the leftovers.
                       System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, int>> keysToBeRemoved = CollectionHelper.GetItemsToBeRemovedSimple(ref _fieldPanelNames, data.PanelNames_CR);
                       foreach (System.Collections.Generic.KeyValuePair<System.Collections.Generic.KeyValuePair<int, int>, System.Collections.Generic.KeyValuePair<int, string>> kvpCollection in data.PanelNames_CR)
                       {
                           System.Collections.Generic.KeyValuePair<int, int> currentKey = new System.Collections.Generic.KeyValuePair<int, int>(kvpCollection.Key.Key, kvpCollection.Key.Value);
                           string currentValue = kvpCollection.Value.Value;
                           int version = kvpCollection.Value.Key;
                           if (!_fieldPanelNames.ContainsCollectionRecord(currentKey, version))
                           {
                               // shared objects can result in the collection already containing the key - so remove it before adding it again.
                               if (_fieldPanelNames.ContainsKey(currentKey))
                               {
                                   _fieldPanelNames.RemoveInternal(currentKey);
                                   keysToBeRemoved.Remove(currentKey);
                               }
                               _fieldPanelNames.AddInternal(currentKey, currentValue, version);
                           }
                       }
                       foreach (System.Collections.Generic.KeyValuePair<int, int> currentKey in keysToBeRemoved)
                       {
                           _fieldPanelNames.RemoveInternal(currentKey);
                       }
                    }
                }
                #endregion //PanelNames SessionInstance Collection Setup
            #endregion //Collection Setup
                // Resource objects are also put in the static non-server cache, the same
                // registration OnDeserialization performs.
                if (this.IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }
                // The object type is set and OnLoadDataComplete runs before IsLoaded turns true,
                // so that hook still sees the object as not loaded.
                UpdateObjectType(ObjectType.PanelMatrix);
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
            finally
            {
                System.Threading.Monitor.Exit(obj);
            }
        }
        #endregion //LoadDataFromBase
        #region Data Refresh Implementations
        /// <summary>Reloads the PanelMatrix data type proxy.</summary> 
        public override void Reload()
        {
            #region Tracing
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting PanelMatrix.Reload()");
            }
            #endregion //Tracing
            // Reload opens no TransactionScope of its own; it uses the same retry loop as the
            // other calls.
            int retry = 0;
            while (retry < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                    }
                    else
                    {
                        // The data is fetched by OID, ParentId and ServerObjectId and passed to
                        // LoadData. For an already loaded resource object, LoadData returns at
                        // once, so a reload leaves such an object unchanged.
                        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PanelMatrix data = GetChannel().Reload(OID, ParentId, ServerObjectId);
                        LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                }
                catch (System.Exception e)
                {
                    #region Tracing
                    Logger.DoLog("PanelMatrix.Reload(): Got exception!", Logger.LogLevel.Error, e);
                    #endregion //Tracing
                    throw;
                }
            }
        }        
        #endregion //Data Refresh Implementations
		#region Association Handlers
        /// <summary>
        /// Ink spot DictionaryAdding handler: the two key parts and the string value go to
        /// PanelInkSpotReferencesAdd2, and the returned version is passed back to the dictionary.
        /// </summary>
        private int OnPanelInkSpotReferencesAdding(object sender, DictionaryChangeArgs args)
        {
            int version = -1;
            // A single call in its own scope with no retry loop. An exception skips Commit and
            // reaches the dictionary that raised the event.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                System.Collections.Generic.KeyValuePair<int, int> castedKey = (System.Collections.Generic.KeyValuePair<int, int>)args.Key;
                version = GetChannel().PanelInkSpotReferencesAdd2(OID, ParentId, ServerObjectId, castedKey.Key, castedKey.Value, (string)args.Value);
                scope.Commit();
            }
            return version;
        }
        /// <summary>
        /// Removing handler: version is never reassigned, so the handler always answers -1.
        /// </summary>
        private int OnPanelInkSpotReferencesRemoving(object sender, DictionaryChangeArgs args)
        {
            int version = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                System.Collections.Generic.KeyValuePair<int, int> castedKey = (System.Collections.Generic.KeyValuePair<int, int>)args.Key;
                GetChannel().PanelInkSpotReferencesRemove(OID, ParentId, ServerObjectId, castedKey.Key, castedKey.Value);
                scope.Commit();
            }
            return version;
        }
        /// <summary>
        /// Clearing handler: one clear call for all ink spot entries; it answers -1.
        /// </summary>
        private int OnPanelInkSpotReferencesClearing(object sender, DictionaryChangeArgs args)
        {
            int version = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().PanelInkSpotReferencesClear(OID, ParentId, ServerObjectId);
                scope.Commit();
            }
            return version;
        }

        /// <summary>
        /// Omitted-panels DictionaryAdding handler: it sends the cell key and the omit flag, and
        /// returns the version from OmittedPanelsAdd2.
        /// </summary>
        private int OnOmittedPanelsAdding(object sender, DictionaryChangeArgs args)
        {
            int version = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                System.Collections.Generic.KeyValuePair<int, int> castedKey = (System.Collections.Generic.KeyValuePair<int, int>)args.Key;
                // (bool)args.Value unboxes the value while the arguments are being evaluated, so a
                // value that is not a bool throws InvalidCastException before the server is
                // called.
                version = GetChannel().OmittedPanelsAdd2(OID, ParentId, ServerObjectId, castedKey.Key, castedKey.Value, (bool)args.Value);
                scope.Commit();
            }
            return version;
        }
        /// <summary>
        /// Removing handler for one omitted-panel cell; it answers -1.
        /// </summary>
        private int OnOmittedPanelsRemoving(object sender, DictionaryChangeArgs args)
        {
            int version = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                System.Collections.Generic.KeyValuePair<int, int> castedKey = (System.Collections.Generic.KeyValuePair<int, int>)args.Key;
                GetChannel().OmittedPanelsRemove(OID, ParentId, ServerObjectId, castedKey.Key, castedKey.Value);
                scope.Commit();
            }
            return version;
        }
        /// <summary>
        /// Clearing handler for all omitted-panel entries; it answers -1.
        /// </summary>
        private int OnOmittedPanelsClearing(object sender, DictionaryChangeArgs args)
        {
            int version = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().OmittedPanelsClear(OID, ParentId, ServerObjectId);
                scope.Commit();
            }
            return version;
        }

        /// <summary>
        /// Panel-names DictionaryAdding handler: the cell key and the name go to PanelNamesAdd2,
        /// and the returned version goes back to the dictionary.
        /// </summary>
        private int OnPanelNamesAdding(object sender, DictionaryChangeArgs args)
        {
            int version = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                System.Collections.Generic.KeyValuePair<int, int> castedKey = (System.Collections.Generic.KeyValuePair<int, int>)args.Key;
                // (string)args.Value throws InvalidCastException for a value of another type; a
                // null value casts to a null string without error.
                version = GetChannel().PanelNamesAdd2(OID, ParentId, ServerObjectId, castedKey.Key, castedKey.Value, (string)args.Value);
                scope.Commit();
            }
            return version;
        }
        /// <summary>
        /// Removing handler for one named cell; it answers -1.
        /// </summary>
        private int OnPanelNamesRemoving(object sender, DictionaryChangeArgs args)
        {
            int version = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                System.Collections.Generic.KeyValuePair<int, int> castedKey = (System.Collections.Generic.KeyValuePair<int, int>)args.Key;
                GetChannel().PanelNamesRemove(OID, ParentId, ServerObjectId, castedKey.Key, castedKey.Value);
                scope.Commit();
            }
            return version;
        }
        /// <summary>
        /// Clearing handler for all panel names; it answers -1.
        /// </summary>
        private int OnPanelNamesClearing(object sender, DictionaryChangeArgs args)
        {
            int version = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().PanelNamesClear(OID, ParentId, ServerObjectId);
                scope.Commit();
            }
            return version;
        }

        #endregion //Association Handlers
        #region Properties
        #region PanelMatrix:  Panel Property Accessors
        /// <summary>Link to all associated panels.
        /// Note: A panel is a portion of a printed circuit board, which is either a logical division of one board or one of several smaller boards made from one board.</summary>
        [PropertyStereoType(PropertyType.Composite)]
        [Model(true)]
        [Documentation("Link to all associated panels.Note: A panel is a portion of a printed circuit board, which is either a logical division of one board or one of several smaller boards made from one board.")]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public Panel Panel
        {
            // Read-only: the link changes only through LoadData, create and delete notifications,
            // and update packets.
            get
            {
                return _fieldPanel;
            }
        }
        #endregion //PanelMatrix: Panel Property Accessors
        #region PanelMatrix: Rows Property Accessors
        /// <summary>Number of rows (m) in this matrix. Rows represent Panels with respect to the y-Axis.</summary>
        /// <value>Corresponds to the business interface <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix" /> property <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix.Rows" /><br/></value>
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [DefaultValue(1)]
        [Documentation(@"Number of rows (m) in this matrix. Rows represent Panels with respect to the y-Axis.")]
        [RangeValue(1, 999999)]
        public int Rows
        {
            // Returns the cached value with no server call; it reflects the last load, setter
            // call, update notification or undo.
            get
            {
                return _fieldRows;
            }
            set
            {
                // An equal value returns at once, with no server call, no transaction and no
                // rollback entry.
                if (_fieldRows.Equals(value))
                {
                    return;
                }
                // Every setter of a cached property opens its own TransactionScope around the
                // retry loop.
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    int retry = 0;
                    while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                            }
                            else
                            {
                                // The order matters: the server is updated first, then the old
                                // value is logged with RollbackManager, then the field changes. If
                                // set_Rows throws, neither the log nor the field is touched. For
                                // example, setting Rows from 4 to 6 logs 4 and caches 6 only after
                                // the call returns.
                                GetChannel().set_Rows(OID, ParentId, ServerObjectId, value);
                                RollbackManager.Set(_fieldRows, PropertyId.PanelMatrix_Rows, this);
                                _fieldRows = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                        catch (System.Exception e)
                        {
                            #region Tracing
                            Logger.DoLog("PanelMatrix:int Rows: Got exception!", Logger.LogLevel.Error, e);
                            #endregion //Tracing
                            throw;
                        }
                    }
                    scope.Commit();
                }
            }
        }
        #endregion //PanelMatrix:  Rows Property Accessors
        #region PanelMatrix: Columns Property Accessors
        /// <summary>Number of columns (n) in this matrix. Columns represent Panels/Receptacles with respect to the x-Axis.</summary>
        /// <value>Corresponds to the business interface <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix" /> property <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix.Columns" /><br/></value>
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [DefaultValue(1)]
        [Documentation(@"Number of columns (n) in this matrix. Columns represent Panels/Receptacles with respect to the x-Axis.")]
        [RangeValue(1, 999999)]
        public int Columns
        {
            // Returns the cached column count; no server call is made.
            get
            {
                return _fieldColumns;
            }
            set
            {
                // Setting the current value again returns without any server traffic.
                if (_fieldColumns.Equals(value))
                {
                    return;
                }
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    int retry = 0;
                    while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                            }
                            else
                            {
                                // Same order as Rows: server call, then a rollback entry holding
                                // the old count, then the cached field.
                                GetChannel().set_Columns(OID, ParentId, ServerObjectId, value);
                                RollbackManager.Set(_fieldColumns, PropertyId.PanelMatrix_Columns, this);
                                _fieldColumns = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                        catch (System.Exception e)
                        {
                            #region Tracing
                            Logger.DoLog("PanelMatrix:int Columns: Got exception!", Logger.LogLevel.Error, e);
                            #endregion //Tracing
                            throw;
                        }
                    }
                    scope.Commit();
                }
            }
        }
        #endregion //PanelMatrix:  Columns Property Accessors
        #region PanelMatrix: OriginalPanelPosX Property Accessors
        /// <summary>X coordinate of the original panel from which matrix is created.  Default: 1</summary>
        /// <value>Corresponds to the business interface <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix" /> property <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix.OriginalPanelPosX" /><br/></value>
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [DefaultValue(1)]
        [Documentation(@"X coordinate of the original panel from which matrix is created.  Default: 1")]
        public int OriginalPanelPosX
        {
            get
            {
                return _fieldOriginalPanelPosX;
            }
            set
            {
                // The equality check keeps repeated assignments from reaching the server.
                if (_fieldOriginalPanelPosX.Equals(value))
                {
                    return;
                }
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    int retry = 0;
                    while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                            }
                            else
                            {
                                // The server call comes before the rollback entry and the field
                                // write, so a failed call changes nothing locally.
                                GetChannel().set_OriginalPanelPosX(OID, ParentId, ServerObjectId, value);
                                RollbackManager.Set(_fieldOriginalPanelPosX, PropertyId.PanelMatrix_OriginalPanelPosX, this);
                                _fieldOriginalPanelPosX = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                        catch (System.Exception e)
                        {
                            #region Tracing
                            Logger.DoLog("PanelMatrix:int OriginalPanelPosX: Got exception!", Logger.LogLevel.Error, e);
                            #endregion //Tracing
                            throw;
                        }
                    }
                    scope.Commit();
                }
            }
        }
        #endregion //PanelMatrix:  OriginalPanelPosX Property Accessors
        #region PanelMatrix: OriginalPanelPosY Property Accessors
        /// <summary>Y coordinate of the original panel from which matrix is created.  Default: 1</summary>
        /// <value>Corresponds to the business interface <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix" /> property <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix.OriginalPanelPosY" /><br/></value>
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [DefaultValue(1)]
        [Documentation(@"Y coordinate of the original panel from which matrix is created.  Default: 1")]
        public int OriginalPanelPosY
        {
            get
            {
                return _fieldOriginalPanelPosY;
            }
            set
            {
                // Equal values return at once with no transaction.
                if (_fieldOriginalPanelPosY.Equals(value))
                {
                    return;
                }
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    int retry = 0;
                    while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                            }
                            else
                            {
                                // Same server-then-log-then-field order as the other cached
                                // setters.
                                GetChannel().set_OriginalPanelPosY(OID, ParentId, ServerObjectId, value);
                                RollbackManager.Set(_fieldOriginalPanelPosY, PropertyId.PanelMatrix_OriginalPanelPosY, this);
                                _fieldOriginalPanelPosY = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                        catch (System.Exception e)
                        {
                            #region Tracing
                            Logger.DoLog("PanelMatrix:int OriginalPanelPosY: Got exception!", Logger.LogLevel.Error, e);
                            #endregion //Tracing
                            throw;
                        }
                    }
                    scope.Commit();
                }
            }
        }
        #endregion //PanelMatrix:  OriginalPanelPosY Property Accessors
        #region PanelMatrix: Collection PanelInkSpotReferences Property Accessors
        /// <summary>Link to different inkspots on the current panel matrix.</summary>
        [ModelAttribute(true)]
        [CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Int)]
        [CollectionType("int", CollectionTypeAttribute.PartType.Key, 2, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Int)]
        [CollectionType("string", CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.String)]
        [PropertyStereoType(PropertyType.Collection)]
        [Documentation(@"Link to different inkspots on the current panel matrix.")]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryProxy<System.Collections.Generic.KeyValuePair<int,int>,string> PanelInkSpotReferences
        {
            // Returns the live dictionary. For a non-resource object, edits through it reach the
            // server via the handlers above. It stays null until LoadData or one of the
            // dictionary-building constructors has run.
            get
            {
                return _fieldPanelInkSpotReferences;
            }
        }
        #endregion //PanelMatrix: Collection PanelInkSpotReferences Property Accessors
        #region PanelMatrix: Collection OmittedPanels Property Accessors
        /// <summary>A Link to a list of excluded panels in a panelmatrix by column and row.</summary>
        [ModelAttribute(true)]
        [CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Int)]
        [CollectionType("int", CollectionTypeAttribute.PartType.Key, 2, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Int)]
        [CollectionType("bool", CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Bool)]
        [PropertyStereoType(PropertyType.Collection)]
        [Documentation(@"A Link to a list of excluded panels in a panelmatrix by column and row.")]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryProxy<System.Collections.Generic.KeyValuePair<int,int>,bool> OmittedPanels
        {
            // Returns the live omitted-panels dictionary, keyed by a cell pair with a bool value;
            // it is null before the first load.
            get
            {
                return _fieldOmittedPanels;
            }
        }
        #endregion //PanelMatrix: Collection OmittedPanels Property Accessors
        #region PanelMatrix: Collection PanelNames Property Accessors
        /// <summary>Links to a list of uniquely-named panels on a board side or panel (for traceability purposes).  Note: Not to be confused with IPanel's Name property, which is obsolete.</summary>
        [ModelAttribute(true)]
        [CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Int)]
        [CollectionType("int", CollectionTypeAttribute.PartType.Key, 2, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Int)]
        [CollectionType("string", CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.String)]
        [PropertyStereoType(PropertyType.Collection)]
        [Documentation(@"Links to a list of uniquely-named panels on a board side or panel (for traceability purposes).  Note: Not to be confused with IPanel's Name property, which is obsolete.")]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryProxy<System.Collections.Generic.KeyValuePair<int,int>,string> PanelNames
        {
            // Returns the live panel-names dictionary; it is null until LoadData or a
            // dictionary-building constructor has run.
            get
            {
                return _fieldPanelNames;
            }
        }
        #endregion //PanelMatrix: Collection PanelNames Property Accessors
        #region PanelMatrix: DuplicateId Property Accessors
        /// <summary>Duplicate ID</summary>
        /// <value>Corresponds to the business interface <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix" /> property <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix.DuplicateId" /><br/></value>
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [DefaultValue(0)]
        [Documentation("Duplicate ID")]
        public int DuplicateId
        {
            // Returns the cached value; no server call.
            get
            {
                return _fieldDuplicateId;
            }
            set
            {
                // Equal values skip the transaction and the server call.
                if (_fieldDuplicateId.Equals(value))
                {
                    return;
                }
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    int retry = 0;
                    while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                            }
                            else
                            {
                                // The old value is logged only after set_DuplicateId has returned,
                                // so a failed call leaves nothing to undo.
                                GetChannel().set_DuplicateId(OID, ParentId, ServerObjectId, value);
                                RollbackManager.Set(_fieldDuplicateId, PropertyId.PanelMatrix_DuplicateId, this);
                                _fieldDuplicateId = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                        catch (System.Exception e)
                        {
                            #region Tracing
                            Logger.DoLog("PanelMatrix:int DuplicateId: Got exception!", Logger.LogLevel.Error, e);
                            #endregion //Tracing
                            throw;
                        }
                    }
                    scope.Commit();
                }
            }
        }
        #endregion //PanelMatrix:  DuplicateId Property Accessors
        #region PanelMatrix: RowsWithNameUpdate Property Accessors
        /// <summary>Assign the number of rows in the panel matrix and assign default names to all panels</summary>
        /// <value>Corresponds to the business interface <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix" /> property <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix.RowsWithNameUpdate" /><br/></value>
        [Model(false)]
        [DefaultValue(1)]
        [Documentation("Assign the number of rows in the panel matrix and assign default names to all panels")]
        [RangeValue(1, 999999)]
        public int RowsWithNameUpdate
        {
            // Not cached: every read is a server round trip through the retry loop, and no
            // TransactionScope is opened for it.
            get
            {
                // returnValue starts at 0 and is replaced only by a successful
                // get_RowsWithNameUpdate call.
                int returnValue = 0;
                int retry = 0;
                while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                        }
                        else
                        {
                            returnValue = GetChannel().get_RowsWithNameUpdate(OID, ParentId, ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                    }
                    catch (System.Exception e)
                    {
                        #region Tracing
                        Logger.DoLog("PanelMatrix:int RowsWithNameUpdate: Got exception!", Logger.LogLevel.Error, e);
                        #endregion //Tracing
                        throw;
                    }
                }
                return returnValue;
            }
            set
            {
                // The setter has no equality check and logs no rollback entry. It does not write
                // _fieldRows either; the cached Rows changes only when new data, a Rows update
                // packet or an undo arrives.
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    int retry = 0;
                    while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                            }
                            else
                            {
                                // Only the server is told; this proxy keeps its old Rows value.
                                GetChannel().set_RowsWithNameUpdate(OID, ParentId, ServerObjectId, value);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                        catch (System.Exception e)
                        {
                            #region Tracing
                            Logger.DoLog("PanelMatrix:int RowsWithNameUpdate: Got exception!", Logger.LogLevel.Error, e);
                            #endregion //Tracing
                            throw;
                        }
                    }
                    scope.Commit();
                }
            }
        }
        #endregion //PanelMatrix:  RowsWithNameUpdate Property Accessors
        #region PanelMatrix: ColumnsWithNameUpdate Property Accessors
        /// <summary>Assign the number of columns in the panel matrix and assign default names to all panels</summary>
        /// <value>Corresponds to the business interface <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix" /> property <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix.ColumnsWithNameUpdate" /><br/></value>
        [Model(false)]
        [DefaultValue(1)]
        [Documentation("Assign the number of columns in the panel matrix and assign default names to all panels")]
        [RangeValue(1, 999999)]
        public int ColumnsWithNameUpdate
        {
            // Not cached: each read asks the server for the value.
            get
            {
                // returnValue keeps 0 unless get_ColumnsWithNameUpdate succeeds.
                int returnValue = 0;
                int retry = 0;
                while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                        }
                        else
                        {
                            returnValue = GetChannel().get_ColumnsWithNameUpdate(OID, ParentId, ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                    }
                    catch (System.Exception e)
                    {
                        #region Tracing
                        Logger.DoLog("PanelMatrix:int ColumnsWithNameUpdate: Got exception!", Logger.LogLevel.Error, e);
                        #endregion //Tracing
                        throw;
                    }
                }
                return returnValue;
            }
            set
            {
                // Like RowsWithNameUpdate, the setter always calls the server and leaves
                // _fieldColumns and the rollback log untouched.
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    int retry = 0;
                    while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                            }
                            else
                            {
                                GetChannel().set_ColumnsWithNameUpdate(OID, ParentId, ServerObjectId, value);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                        catch (System.Exception e)
                        {
                            #region Tracing
                            Logger.DoLog("PanelMatrix:int ColumnsWithNameUpdate: Got exception!", Logger.LogLevel.Error, e);
                            #endregion //Tracing
                            throw;
                        }
                    }
                    scope.Commit();
                }
            }
        }
        #endregion //PanelMatrix:  ColumnsWithNameUpdate Property Accessors
        #region PanelMatrix: Name Property Accessors
        /// <summary>Corresponds to the business interface <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix" /> property <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix.Name" /></summary>
        /// <value>Corresponds to the business interface <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix" /> property <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix.Name" /><br/></value>
        [Model(false)]
        public string Name 
        {
            get
            {
                // This property is NOT mirrored from SubServer.
                string returnValue = null;
                // returnValue stays null unless get_Name succeeds, and nothing is cached between
                // reads.
                int retry = 0;
                while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                        }
                        else
                        {
                            // Every read makes a fresh call with OID, ParentId and ServerObjectId.
                            returnValue = GetChannel().get_Name(OID, ParentId, ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                    }
                    catch (System.Exception e)
                    {
                        #region Tracing
                        Logger.DoLog("PanelMatrix:string Name: Got exception!", Logger.LogLevel.Error, e);
                        #endregion //Tracing
                        throw;
                    }
                }
                return returnValue;
            }
            set
            {
                // No equality check: every assignment reaches the server, even one that repeats
                // the current name.
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    int retry = 0;
                    while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                            }
                            else
                            {
                                GetChannel().set_Name(OID, ParentId, ServerObjectId, value);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                        catch (System.Exception e)
                        {
                            #region Tracing
                            Logger.DoLog("PanelMatrix:string Name: Got exception!", Logger.LogLevel.Error, e);
                            #endregion //Tracing
                            throw;
                        }
                    }
                    scope.Commit();
                }
                // Runs after the transaction has committed. If the set throws, this reload of the
                // grandparent is skipped.
                OnBusinessRuleCheckSetName();
            }
        }
        #endregion //PanelMatrix: Name Property Accessors
        #region PanelMatrix:  OffsetX Property Accessors
        /// <summary>Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.Default: 0.0 mm.</summary>
        /// <value>Corresponds to the business interface <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix" /> property <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix.OffsetX" /><br/></value>
        [Model(true)]
        [RangeValue(double.MinValue,double.MaxValue)]
        [DefaultValue(0)]
        [Documentation(@"Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.Default: 0.0 mm.")]
        public double OffsetX
        {
            // Returns the cached offset; no server call.
            get
            {
                return _fieldOffsetX;
            }
            set
            {
                // double.Equals treats NaN as equal to NaN, unlike ==, so assigning NaN over NaN
                // is skipped. 0.0 and -0.0 also compare equal, so changing only the sign of zero
                // is skipped as well.
                if (_fieldOffsetX.Equals(value))
                {
                    return;
                }
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    int retry = 0;
                    while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                            }
                            else
                            {
                                // The server is updated first, then the old offset is logged for
                                // rollback, then the field changes; a failed call leaves all three
                                // untouched.
                                GetChannel().set_OffsetX(OID, ParentId, ServerObjectId, value);
                                RollbackManager.Set(_fieldOffsetX, PropertyId.PanelMatrix_OffsetX, this);
                                _fieldOffsetX = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                        catch (System.Exception e)
                        {
                            #region Tracing
                            Logger.DoLog("PanelMatrix:double OffsetX: Got exception!", Logger.LogLevel.Error, e);
                            #endregion //Tracing
                            throw;
                        }
                    }
                    scope.Commit();
                }
            }
        }
        #endregion //PanelMatrix: OffsetX Property Accessors
        #region PanelMatrix:  OffsetY Property Accessors
        /// <summary>Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.Default: 0.0 mm.</summary>
        /// <value>Corresponds to the business interface <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix" /> property <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix.OffsetY" /><br/></value>
        [Model(true)]
        [RangeValue(double.MinValue,double.MaxValue)]
        [DefaultValue(0)]
        [Documentation(@"Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.Default: 0.0 mm.")]
        public double OffsetY
        {
            // Returns the cached Y offset.
            get
            {
                return _fieldOffsetY;
            }
            set
            {
                // Same Equals rules as OffsetX: NaN over NaN, or -0.0 over 0.0, returns without a
                // call.
                if (_fieldOffsetY.Equals(value))
                {
                    return;
                }
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    int retry = 0;
                    while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                            }
                            else
                            {
                                // Same server-then-log-then-field order as OffsetX.
                                GetChannel().set_OffsetY(OID, ParentId, ServerObjectId, value);
                                RollbackManager.Set(_fieldOffsetY, PropertyId.PanelMatrix_OffsetY, this);
                                _fieldOffsetY = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                        catch (System.Exception e)
                        {
                            #region Tracing
                            Logger.DoLog("PanelMatrix:double OffsetY: Got exception!", Logger.LogLevel.Error, e);
                            #endregion //Tracing
                            throw;
                        }
                    }
                    scope.Commit();
                }
            }
        }
        #endregion //PanelMatrix: OffsetY Property Accessors
        #endregion //Properties
        #region Operations
        #region PanelMatrix:  GetMatrixSize Operation
        /// <summary>This operation is used to dertmine the size of the matrix.</summary>
        /// <param name="plRows">Number(m) of rows in the matrix.</param>
        /// <param name="plColumns">Number(n) of columns in the matrix.</param>
        /// <value>Corresponds to the business interface <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix" /> operation <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix.GetMatrixSize" /><br/></value>
        public void GetMatrixSize(out int plRows, out int plColumns)
        {
            // In the operations, the inner loop has no generic catch. Any other exception escapes
            // to the outer catch, which logs it and rethrows it.
            try
            {
                int lRows = 0;
                int lColumns = 0;
                
                plRows = 0;
                plColumns = 0;
                
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                
                    int retry = 0;
                    while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                            }
                            else
                            {
                                // The values come from the server, not from the cached _fieldRows
                                // and _fieldColumns, and this call does not update those fields.
                                GetChannel().GetMatrixSize(OID, ParentId, ServerObjectId, ref lRows, ref lColumns);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                    }
                    // The out parameters receive whatever the ref round trip left in lRows and
                    // lColumns, which start at 0.
                    plRows = lRows;
                    plColumns = lColumns;
                    scope.Commit();
                }
            }
            catch (System.Exception e)
            {
                #region Tracing
                Logger.DoLog("PanelMatrix.GetMatrixSize(): Got exception!", Logger.LogLevel.Error, e);
                #endregion //Tracing
                throw;
            }
        }
        #endregion //PanelMatrix: GetMatrixSize Operation
        #region PanelMatrix: SetMatrixSize Operation
        /// <value>Corresponds to the business interface <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix" /> operation <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix.SetMatrixSize" /><br/></value>
        public void SetMatrixSize(int lRows, int lColumns)
        {
            // SetMatrixSize sends both counts in one call and then runs its business-rule hook.
            // The cached Rows and Columns are not written here.
            try
            {
                int rows = lRows;
                int columns = lColumns;
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    int retry = 0;
                    while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                            }
                            else
                            {
                                // One call carries both counts. Unlike the Rows and Columns
                                // setters, no rollback entries are logged.
                                GetChannel().SetMatrixSize(OID, ParentId, ServerObjectId, rows, columns);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                    }
                    scope.Commit();
                }
                // The hook runs only after Commit, with the original arguments. A failure before
                // this point skips it.
                OnSetMatrixSizeBusinessRuleCheck(lRows, lColumns);
            }
            catch (System.Exception e)
            {
                #region Tracing
                Logger.DoLog("PanelMatrix.SetMatrixSize(): Got exception!", Logger.LogLevel.Error, e);
                #endregion //Tracing
                throw;
            }
        }
        #endregion //PanelMatrix: SetMatrixSize Operation
        #region PanelMatrix: GetOffset Operation
        /// <value>Corresponds to the business interface <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix" /> operation <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix.GetOffset" /><br/></value>
        public void GetOffset(out double pdX, out double pdY)
        {
            // The outputs start at 0 and are filled from the ref round trip after the loop; the
            // cached offsets are neither read nor written.
            try
            {
                double lX = 0;
                double lY = 0;
                
                pdX = 0;
                pdY = 0;
                
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                
                    int retry = 0;
                    while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                            }
                            else
                            {
                                // The server writes the current X and Y offsets into lX and lY.
                                GetChannel().GetOffset(OID, ParentId, ServerObjectId, ref lX, ref lY);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                    }
                    // The server values are copied to the outputs before Commit.
                    pdX = lX;
                    pdY = lY;
                    scope.Commit();
                }
            }
            catch (System.Exception e)
            {
                #region Tracing
                Logger.DoLog("PanelMatrix.GetOffset(): Got exception!", Logger.LogLevel.Error, e);
                #endregion //Tracing
                throw;
            }
        }
        #endregion // PanelMatrix: GetOffset Operation
        #region PanelMatrix: SetOffset Operation
        /// <value>Corresponds to the business interface <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix" /> operation <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix.SetOffset" /><br/></value>
        public void SetOffset(double dX, double dY)
        {
            // Sets both offsets in a single call. The cached fields change only afterwards,
            // through OnSetOffsetBusinessRuleCheck.
            try
            {
                double x = dX;
                double y = dY;
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    int retry = 0;
                    while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                            }
                            else
                            {
                                // One call for both axes. Unlike the OffsetX and OffsetY setters,
                                // no rollback entry is logged here.
                                GetChannel().SetOffset(OID, ParentId, ServerObjectId, x, y);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                    }
                    scope.Commit();
                }
                // Runs after the commit, so a failure earlier in the method leaves _fieldOffsetX
                // and _fieldOffsetY unchanged.
                OnSetOffsetBusinessRuleCheck(dX, dY);   
            }
            catch (System.Exception e)
            {
                #region Tracing
                Logger.DoLog("PanelMatrix.SetOffset(): Got exception!", Logger.LogLevel.Error, e);
                #endregion //Tracing
                throw;
            }
        }
        #endregion //PanelMatrix: SetOffset Operation
        #region PanelMatrix: GetMatrixPanelOffsets Operation
        /// <value>Corresponds to the business interface <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix" /> operation <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix.GetMatrixPanelOffsets" /><br/></value>
        public Position GetMatrixPanelOffsets(int lrow, int lcol)
        {
            // Asks the server for the offset of one cell, given by lrow and lcol, and wraps the
            // result as a Position proxy.
            try
            {
                int row = lrow;
                int column = lcol;
                Position target = null;
                Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Position returnValue = null;
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                int retry = 0;
                while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                        }
                        else
                        {
                            returnValue = GetChannel().GetMatrixPanelOffsets(OID, ParentId, ServerObjectId, row, column);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                    }
                }
                // A null result from the server gives null. Otherwise a Position proxy is found or
                // created with this matrix as its parent.
                if ((returnValue != null))
                {
                    target = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Position,Position>(SessionInstance, returnValue, this, true);
                }
                scope.Commit();
                }
                // target is returned after the scope has been disposed; it stays null if no data
                // came back.
                return target;
            }
            catch (System.Exception e)
            {
                #region Tracing
                Logger.DoLog("PanelMatrix.GetMatrixPanelOffsets(): Got exception!", Logger.LogLevel.Error, e);
                #endregion //Tracing
                throw;
            }
        }
        #endregion // PanelMatrix: GetMatrixPanelOffsets Operation
        #region PanelMatrix: GetName Operation
        /// <value>Corresponds to the business interface <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix" /> operation <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix.GetName" /><br/></value>
        public string GetName(int lrow, int lcol)
        {
            // Reads the name of one cell from the server. The PanelNames dictionary held by this
            // proxy is neither consulted nor updated.
            try
            {
                int row = lrow;
                int column = lcol;
                string target = null;
                string returnValue = null;
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                int retry = 0;
                while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                        }
                        else
                        {
                            // row and column are passed in that order, matching the method's
                            // (lrow, lcol) parameters.
                            returnValue = GetChannel().GetName(OID, ParentId, ServerObjectId, row, column);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                    }
                }
                // The server's string is returned as is, including null.
                target = returnValue;
                scope.Commit();
                }
                return target;
            }
            catch (System.Exception e)
            {
                #region Tracing
                Logger.DoLog("PanelMatrix.GetName(): Got exception!", Logger.LogLevel.Error, e);
                #endregion //Tracing
                throw;
            }
        }
        #endregion // PanelMatrix: GetName Operation
        #region PanelMatrix: OmitAllPanels Operation
        /// <value>Corresponds to the business interface <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix" /> operation <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix.OmitAllPanels" /><br/></value>
        public void OmitAllPanels()
        {
            // Marks every panel as omitted on the server, then runs the business-rule hook. The
            // local OmittedPanels dictionary is not edited here.
            try
            {
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    int retry = 0;
                    while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                            }
                            else
                            {
                                // A single call with no arguments beyond the object's identity.
                                GetChannel().OmitAllPanels(OID, ParentId, ServerObjectId);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                    }
                    scope.Commit();
                }
                // The hook runs only after the transaction has committed.
                OnOmitAllPanelsBusinessRuleCheck();
            }
            catch (System.Exception e)
            {
                #region Tracing
                Logger.DoLog("PanelMatrix.OmitAllPanels(): Got exception!", Logger.LogLevel.Error, e);
                #endregion //Tracing
                throw;
            }
        }
        #endregion //PanelMatrix: OmitAllPanels Operation
        #region PanelMatrix:  OmitPanel Operation
        /// <value>Corresponds to the business interface <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix" /> operation <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix.OmitPanel" /><br/></value>
        public void OmitPanel(int nRow, int nColumn, bool bOmit)
        {
            // Sets or clears the omit flag of one cell on the server; bOmit false clears it.
            try
            {
                int row = nRow;
                int column = nColumn;
                bool omit = bOmit;
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    int retry = 0;
                    while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                            }
                            else
                            {
                                // Row, column and flag are sent in one call; the local
                                // OmittedPanels dictionary is not edited here.
                                GetChannel().OmitPanel(OID, ParentId,ServerObjectId, row, column, omit);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                    }
                    scope.Commit();
                }
                // The hook runs after the commit with the original arguments.
                OnOmitPanelBusinessRuleCheck(nRow, nColumn, bOmit);
            }
            catch (System.Exception e)
            {
                #region Tracing
                Logger.DoLog("PanelMatrix.OmitPanel(): Got exception!", Logger.LogLevel.Error, e);
                #endregion //Tracing
                throw;
            }
        }
        #endregion // PanelMatrix: OmitPanel Operation
        #region PanelMatrix: PlaceAllPanels Operation
        /// <value>Corresponds to the business interface <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix" /> operation <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix.PlaceAllPanels" /><br/></value>
        public void PlaceAllPanels()
        {
            // The counterpart of OmitAllPanels: one server call, then the business-rule hook.
            try
            {
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    int retry = 0;
                    while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                            }
                            else
                            {
                                // A single call identified by OID, ParentId and ServerObjectId.
                                GetChannel().PlaceAllPanels(OID, ParentId, ServerObjectId);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                    }
                    scope.Commit();
                }
                // The hook runs only once the scope has committed.
                OnPlaceAllPanelsBusinessRuleCheck();
            }
            catch (System.Exception e)
            {
                #region Tracing
                Logger.DoLog("PanelMatrix.PlaceAllPanels(): Got exception!", Logger.LogLevel.Error, e);
                #endregion //Tracing
                throw;
            }
        }
        #endregion // PanelMatrix: PlaceAllPanels Operation
        #region PanelMatrix: Duplicate Operation
        /// <value>Corresponds to the business interface <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix" /> operation <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix.Duplicate" /><br/></value>
        public PanelMatrix Duplicate()
        {
            // The server makes the copy. This proxy then reloads itself and wraps the returned
            // data as a new PanelMatrix proxy.
            try
            {
                PanelMatrix target = null;
                Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PanelMatrix returnValue = null;
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                int retry = 0;
                while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                        }
                        else
                        {
                            // returnValue holds the server's data for the copy, not for this
                            // object.
                            returnValue = GetChannel().Duplicate(OID, ParentId, ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                    }
                }
                // Reload runs inside this method's scope right after the copy is made, refreshing
                // this source object's own data. It has its own retry loop and runs even when the
                // server returned no copy.
                Reload();
                if ((returnValue != null))
                {
                    // The copy is wrapped through GetOrCreateNonserver with this matrix passed as
                    // the parent argument and true as the last flag.
                    target = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PanelMatrix,PanelMatrix>(SessionInstance, returnValue, this, true);
                }
                scope.Commit();
                }
                // The hook runs after the scope has been disposed and returns the proxy unchanged.
                target = OnDuplicateBusinessRuleCheck(target);
                return target;
            }
            catch (System.Exception e)
            {
                #region Tracing
                Logger.DoLog("PanelMatrix.Duplicate(): Got exception!", Logger.LogLevel.Error, e);
                #endregion //Tracing
                throw;
            }
        }
        #endregion // PanelMatrix: Duplicate Operation
        #endregion //Operations
        #region ProxyChannel/OnUpdateAssociation Implementations
        private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix GetChannel()
        {
            // The channel is fetched on every call from SessionManager, using the contract name
            // "IPanelMatrix" and this object's session; no channel is kept in this proxy.
            return (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix>("IPanelMatrix", SessionInstance));
        }
        /// <summary>Method intended to be used only internally - it allows access to the service channel by object model proxies.</summary>
        object Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy.GetProxy()
        {
            // Gives the architecture layer the same channel GetChannel returns.
            return GetChannel();
        }
        /// <summary>This method calls the server ObjectType specific AssociationChange.</summary>
        protected override void OnUpdatedAssociation()
        {
            #region Tracing
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting PanelMatrix.OnUpdatedAssociation()");
            }
            #endregion //Tracing
            // Reports to the server that this object's association changed. In this class only the
            // two constructors that take an aid argument assign _aid.
            int retry = 0;
            while (retry < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                    }
                    else
                    {
                        // OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                }
                catch (System.Exception e)
                {
                    #region Tracing
                    Logger.DoLog("PanelMatrix.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, e);
                    #endregion //Tracing
                    throw;
                }
            }
        }
        #endregion //ProxyChannel/OnUpdateAssociation Implementations
        #region Notification Processing
        /// <summary>Processes a create notification for a sub object of this PanelMatrix.</summary>
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            // Dispatches on the association id carried in the notification. Ids not listed below
            // are passed to OnCustomProcessCreateNotification.
            switch ((AssociationId)notificationCreate.AID_Int)
            {
                case AssociationId.PanelMatrix_m_spPanel:
                    // A Panel proxy is created only when none is held or the held one has OID 0;
                    // an existing Panel with a non-zero OID is kept.
                    if (_fieldPanel == null || _fieldPanel.OID == 0)
                    {
                        _fieldPanel = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<Panel>(SessionInstance, notificationCreate, this);
                    }
                    break;
                // The dictionary cases hand the notification to the dictionary itself, so that
                // dictionary must already exist when the notification arrives.
                case AssociationId.PanelMatrix_m_spPanelInkSpotReferences:
                    _fieldPanelInkSpotReferences.ProcessCreateNotification(notificationCreate);
                    break;
                case AssociationId.PanelMatrix_m_spOmittedPanels:
                    _fieldOmittedPanels.ProcessCreateNotification(notificationCreate);
                    break;
                case AssociationId.PanelMatrix_m_spPanelNames:
                    _fieldPanelNames.ProcessCreateNotification(notificationCreate);
                    break;
                // Anything not listed goes to the custom hook.
                default:
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
        }
        /// <summary>Processes a delete notification for a sub object of this PanelMatrix.</summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // Checks in a fixed order: the Panel, then each dictionary, then the custom hook. The
            // first one that claims the OID stops the search and makes the method return true.
            if (_fieldPanel != null)
            {
                if (_fieldPanel.OID == nDeleteSubObjectOid)
                {
                    // A deleted Panel is also removed from ServerParentNamed when there is one,
                    // before the link is cleared.
                    if (ServerParentNamed != null)
                    {
                        ServerParentNamed.RemoveSubObject(_fieldPanel);
                    }
                    _fieldPanel = null;
                    return true;
                }
            }
            // The dictionaries are called without a null check, so they must exist by the time a
            // delete notification arrives.
            if (_fieldPanelInkSpotReferences.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }
            else if (_fieldOmittedPanels.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }
            else if (_fieldPanelNames.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }
            // False from the custom hook means no part of this matrix held the OID.
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }
        /// <summary>Applies the property changes of an update notification to this PanelMatrix.</summary>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            // Packets are applied in order. Each one carries a version, and SetVersionAndUpdate
            // receives that version together with a ref to the matching field.
            foreach (NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                int version = packet.Version;
                // NewValue is cast to the field's type, so a packet whose value has another type
                // throws InvalidCastException and stops the packets after it.
                switch ((PropertyId)packet.PropertyId_Int)
                {
                    case PropertyId.PanelMatrix_Panel:
                        // The Panel link is updated through the same versioned path as the scalar
                        // fields.
                        this.SetVersionAndUpdate<Panel>(PropertyId.PanelMatrix_Panel, version, ref _fieldPanel, (Panel)packet.NewValue);
                        break;
                    case PropertyId.PanelMatrix_Rows:
                        this.SetVersionAndUpdate<int>(PropertyId.PanelMatrix_Rows, version, ref _fieldRows, (int)packet.NewValue);
                        break;
                    case PropertyId.PanelMatrix_Columns:
                        this.SetVersionAndUpdate<int>(PropertyId.PanelMatrix_Columns, version, ref _fieldColumns, (int)packet.NewValue);
                        break;
                    case PropertyId.PanelMatrix_OriginalPanelPosX:
                        this.SetVersionAndUpdate<int>(PropertyId.PanelMatrix_OriginalPanelPosX, version, ref _fieldOriginalPanelPosX, (int)packet.NewValue);
                        break;
                    case PropertyId.PanelMatrix_OriginalPanelPosY:
                        this.SetVersionAndUpdate<int>(PropertyId.PanelMatrix_OriginalPanelPosY, version, ref _fieldOriginalPanelPosY, (int)packet.NewValue);
                        break;
                    case PropertyId.PanelMatrix_DuplicateId:
                        this.SetVersionAndUpdate<int>(PropertyId.PanelMatrix_DuplicateId, version, ref _fieldDuplicateId, (int)packet.NewValue);
                        break;
                    case PropertyId.PanelMatrix_OffsetX:
                        this.SetVersionAndUpdate<double>(PropertyId.PanelMatrix_OffsetX, version, ref _fieldOffsetX, (double)packet.NewValue);
                        break;
                    case PropertyId.PanelMatrix_OffsetY:
                        this.SetVersionAndUpdate<double>(PropertyId.PanelMatrix_OffsetY, version, ref _fieldOffsetY, (double)packet.NewValue);
                        break;
                    // Property ids not listed here go to OnCustomProcessUpdateNotification.
                    default:
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }
        #endregion //Notification Processing
        #region Undo Support
        /// <summary>Used internally to create Undo-Commands.</summary>
        /// <param name="operation">operation is used to create the undo Command</param>
        void Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo.Undo(UndoOperation operation)
        {
            // Only the first entry of the operation is read. The stored value and the current
            // field are swapped, so running Undo again on the same operation re-applies the
            // change.
            UndoProperty propId = operation[0];
            PropertyId id = propId.Id;
            object value = propId.Value;
            
            // Example: Rows is 6 and the entry holds 4. Afterwards the field is 4 and the entry
            // holds 6. Only the cached field changes; no server call is made.
            switch (id)
            {
                case PropertyId.PanelMatrix_Rows:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] " + "PropertyId [" + id + "] " + "Value ] [" + _fieldRows + "] Orig Value = [" + value + "].", "Undo");
                    // The current value is kept as object before the field is overwritten, so it
                    // can be written back into the entry.
                    object currentValue = _fieldRows;
                    _fieldRows = ((int)(value));
                    value = currentValue;
                    break;
                case PropertyId.PanelMatrix_Columns:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] " + "PropertyId [" + id + "] " + "Value ] [" + _fieldColumns + "] Orig Value = [" + value + "].", "Undo");
                    object currentValue1 = _fieldColumns;
                    _fieldColumns = ((int)(value));
                    value = currentValue1;
                    break;
                case PropertyId.PanelMatrix_OriginalPanelPosX:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] " + "PropertyId [" + id + "] " + "Value ] [" + _fieldOriginalPanelPosX + "] Orig Value = [" + value + "].", "Undo");
                    object currentValue2 = _fieldOriginalPanelPosX;
                    _fieldOriginalPanelPosX = ((int)(value));
                    value = currentValue2;
                    break;
                case PropertyId.PanelMatrix_OriginalPanelPosY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] " + "PropertyId [" + id + "] " + "Value ] [" + _fieldOriginalPanelPosY + "] Orig Value = [" + value + "].", "Undo");
                    object currentValue3 = _fieldOriginalPanelPosY;
                    _fieldOriginalPanelPosY = ((int)(value));
                    value = currentValue3;
                    break;
                case PropertyId.PanelMatrix_DuplicateId:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] " + "PropertyId [" + id + "] " + "Value ] [" + _fieldDuplicateId + "] Orig Value = [" + value + "].", "Undo");
                    object currentValue4 = _fieldDuplicateId;
                    _fieldDuplicateId = ((int)(value));
                    value = currentValue4;
                    break;
                case PropertyId.PanelMatrix_OffsetX:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] " + "PropertyId [" + id + "] " + "Value ] [" + _fieldOffsetX + "] Orig Value = [" + value + "].", "Undo");
                    object currentValue5 = _fieldOffsetX;
                    _fieldOffsetX = ((double)(value));
                    value = currentValue5;
                    break;
                case PropertyId.PanelMatrix_OffsetY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] " + "PropertyId [" + id + "] " + "Value ] [" + _fieldOffsetY + "] Orig Value = [" + value + "].", "Undo");
                    object currentValue6 = _fieldOffsetY;
                    _fieldOffsetY = ((double)(value));
                    value = currentValue6;
                    break;
                default:
                    // Unlisted property ids go to OnCustomUndo, and its return value becomes the
                    // entry's new value.
                    value = OnCustomUndo(id, value);
                    break;
            }
            // Writing back into the same entry is what lets this operation be run again as a redo.
            propId.Value = value;
        }
        #endregion Undo Support
        #region Server Object Cache Support
        #region OnInternalFind<Sides/Root/All> Implementations

		#region InternalFindObject Implementations
        /// <value>Corresponds to the business interface <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix" /> operation <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Interfaces.IObject.InternalFindObject" /><br/></value>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObject(int nOid)
        {
            try
            {
                // A depth-first search by OID: this object first, then the Panel's subtree, then
                // each dictionary, and finally the custom hook. The first match wins.
                if ((OID == nOid))
                {
                    return this;
                }
                Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject returnValue = null;
                if ((_fieldPanel != null))
                {
                    // A child's own search runs before its direct OID check, so a match deeper in
                    // the Panel's subtree is returned ahead of a Panel with the same OID.
                    returnValue = ((InternalIObject)_fieldPanel).InternalFindObject(nOid);
                    if ((returnValue != null))
                    {
                        return returnValue;
                    }
                    if ((_fieldPanel.OID == nOid))
                    {
                        return _fieldPanel;
                    }
                }
                if ((_fieldPanelInkSpotReferences != null))
                {
                    returnValue = ((InternalIObject)_fieldPanelInkSpotReferences).InternalFindObject(nOid);
                    if ((returnValue != null))
                    {
                        return returnValue;
                    }
                    if ((_fieldPanelInkSpotReferences.OID == nOid))
                    {
                        return _fieldPanelInkSpotReferences;
                    }
                }
                if ((_fieldOmittedPanels != null))
                {
                    returnValue = ((InternalIObject)_fieldOmittedPanels).InternalFindObject(nOid);
                    if ((returnValue != null))
                    {
                        return returnValue;
                    }
                    if ((_fieldOmittedPanels.OID == nOid))
                    {
                        return _fieldOmittedPanels;
                    }
                }
                if ((_fieldPanelNames != null))
                {
                    returnValue = ((InternalIObject)_fieldPanelNames).InternalFindObject(nOid);
                    if ((returnValue != null))
                    {
                        return returnValue;
                    }
                    if ((_fieldPanelNames.OID == nOid))
                    {
                        return _fieldPanelNames;
                    }
                }
                // The custom hook runs only when nothing above matched; its result, possibly null,
                // is returned as is.
                returnValue = OnInternalFindObject(nOid);
                return returnValue;
            }
            catch (System.Exception e)
            {
                #region Tracing
                Logger.DoLog("PanelMatrix.InternalFindObject(): Got exception!", Logger.LogLevel.Error, e);
                #endregion //Tracing
                throw;
            }
        }
		#endregion //InternalFindObject Implementations

		#region InternalFindObjectDeep Implementations
        /// <value>Corresponds to the business interface <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix" /> operation <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Interfaces.IObject.InternalFindObjectDeep" /><br/></value>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                // Same order as InternalFindObject, but each child is searched through
                // InternalFindObjectDeep.
                Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject returnValue = null;
                if ((OID == nOid))
                {
                    return this;
                }
                if ((_fieldPanel != null))
                {
                    // The deep search of the Panel runs before the Panel's own OID comparison.
                    returnValue = ((InternalIObject)_fieldPanel).InternalFindObjectDeep(nOid);
                    if ((returnValue != null))
                    {
                        return returnValue;
                    }
                    if ((_fieldPanel.OID == nOid))
                    {
                        return _fieldPanel;
                    }
                }
                if ((_fieldPanelInkSpotReferences != null))
                {
                    returnValue = ((InternalIObject)_fieldPanelInkSpotReferences).InternalFindObjectDeep(nOid);
                    if ((returnValue != null))
                    {
                        return returnValue;
                    }
                    if ((_fieldPanelInkSpotReferences.OID == nOid))
                    {
                        return _fieldPanelInkSpotReferences;
                    }
                }
                if ((_fieldOmittedPanels != null))
                {
                    returnValue = ((InternalIObject)_fieldOmittedPanels).InternalFindObjectDeep(nOid);
                    if ((returnValue != null))
                    {
                        return returnValue;
                    }
                    if ((_fieldOmittedPanels.OID == nOid))
                    {
                        return _fieldOmittedPanels;
                    }
                }
                if ((_fieldPanelNames != null))
                {
                    returnValue = ((InternalIObject)_fieldPanelNames).InternalFindObjectDeep(nOid);
                    if ((returnValue != null))
                    {
                        return returnValue;
                    }
                    if ((_fieldPanelNames.OID == nOid))
                    {
                        return _fieldPanelNames;
                    }
                }
                returnValue = OnInternalFindObjectDeep(nOid);
                return returnValue;
            }
            catch (System.Exception e)
            {
                #region Tracing
                Logger.DoLog("PanelMatrix.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
                #endregion //Tracing
                throw;
            }
        }
		#endregion //InternalFindObjectDeep Implementations

		#region InternalFindServerObject Implementations
        /// <value>Corresponds to the business interface <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix" /> operation <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Interfaces.IObject.InternalFindServerObject" /><br/></value>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                // Unlike the OID searches, this object itself is not compared; only the Panel and
                // the dictionaries are searched, in that order, and then the custom hook.
                Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject returnValue = null;
                if ((_fieldPanel != null))
                {
                    returnValue = ((InternalIObject)_fieldPanel).InternalFindServerObject(nServerObjectId);
                    if ((returnValue != null))
                    {
                        return returnValue;
                    }
                }
                if ((_fieldPanelInkSpotReferences != null))
                {
                    returnValue = ((InternalIObject)_fieldPanelInkSpotReferences).InternalFindServerObject(nServerObjectId);
                    if ((returnValue != null))
                    {
                        return returnValue;
                    }
                }
                if ((_fieldOmittedPanels != null))
                {
                    returnValue = ((InternalIObject)_fieldOmittedPanels).InternalFindServerObject(nServerObjectId);
                    if ((returnValue != null))
                    {
                        return returnValue;
                    }
                }
                if ((_fieldPanelNames != null))
                {
                    returnValue = ((InternalIObject)_fieldPanelNames).InternalFindServerObject(nServerObjectId);
                    if ((returnValue != null))
                    {
                        return returnValue;
                    }
                }
                // Reached only when none of the four children found the server object id.
                returnValue = OnInternalFindServerObject(nServerObjectId);
                return returnValue;
            }
            catch (System.Exception e)
            {
                #region Tracing
                Logger.DoLog("PanelMatrix.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, e);
                #endregion //Tracing
                throw;
            }
        }
		#endregion //InternalFindServerObject Implementations

		#region InternalGetChildServerObjects Implementations
        /// <value>Corresponds to the business interface <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix" /> operation <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Interfaces.IObject.InternalGetChildServerObjects" /><br/></value>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase,int> dictServerObjects)
        {
            try
            {
                // The level is raised once here, so all four children and the custom hook are
                // visited at the caller's level plus one; a call at level 2 passes 3. The caller's
                // own variable does not change.
                nHierarchyLevel = (nHierarchyLevel + 1);
                // Children that are resource objects are skipped entirely, along with everything
                // below them.
                if ((_fieldPanel != null) 
                            && (!_fieldPanel.IsResourceObject))
                {
                    ((InternalIObject)_fieldPanel).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                if ((_fieldPanelInkSpotReferences != null) 
                            && (!_fieldPanelInkSpotReferences.IsResourceObject))
                {
                    ((InternalIObject)_fieldPanelInkSpotReferences).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                if ((_fieldOmittedPanels != null) 
                            && (!_fieldOmittedPanels.IsResourceObject))
                {
                    ((InternalIObject)_fieldOmittedPanels).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                if ((_fieldPanelNames != null) 
                            && (!_fieldPanelNames.IsResourceObject))
                {
                    ((InternalIObject)_fieldPanelNames).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                // The custom hook receives the same raised level as the children.
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (System.Exception e)
            {
                #region Tracing
                Logger.DoLog("PanelMatrix.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
                #endregion //Tracing
                throw;
            }
        }
		#endregion //InternalGetChildServerObjects Implementations

		#region InternalIsReferencedInHierarchy Implementations
        /// <value>Corresponds to the business interface <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix" /> operation <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Interfaces.IObject.InternalIsReferencedInHierarchy" /><br/></value>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // Returns true when this object, anything below the Panel, the Panel itself,
                // anything below a dictionary or a dictionary itself has the OID. Otherwise the
                // custom hook decides.
                if ((OID == nOid))
                {
                    return true;
                }
                if ((_fieldPanel != null))
                {
                    if (((InternalIObject)_fieldPanel).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if ((_fieldPanel.OID == nOid))
                    {
                        return true;
                    }
                }
                if ((_fieldPanelInkSpotReferences != null))
                {
                    if (((InternalIObject)_fieldPanelInkSpotReferences).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if ((_fieldPanelInkSpotReferences.OID == nOid))
                    {
                        return true;
                    }
                }
                if ((_fieldOmittedPanels != null))
                {
                    if (((InternalIObject)_fieldOmittedPanels).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if ((_fieldOmittedPanels.OID == nOid))
                    {
                        return true;
                    }
                }
                if ((_fieldPanelNames != null))
                {
                    if (((InternalIObject)_fieldPanelNames).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if ((_fieldPanelNames.OID == nOid))
                    {
                        return true;
                    }
                }
                // The custom hook decides only after all four children have returned false.
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (System.Exception e)
            {
                #region Tracing
                Logger.DoLog("PanelMatrix.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
                #endregion //Tracing
                throw;
            }
        }
		#endregion //InternalIsReferencedInHierarchy Implementations

		#region FindObject Implementations

        /// <summary>Search this Object and all parents upwards for Object with supplied Object Id.</summary>
        /// <value>Corresponds to the business interface <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix" /> operation <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Interfaces.IObject.FindObject" /><br/></value>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObject(int nOid)
        {
			#region Tracing
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting PanelMatrix[{1}]:FindObject({0})", nOid, OID);
            }
			#endregion //Tracing
			
            // A logging wrapper around InternalFindObject. The finally block logs the outcome on
            // every path, so when the search throws, "did not find" is logged before the rethrow
            // because returnValue is still null.
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject returnValue = null;
            
            #region InternalFind
            try
            {
                // Next find Object internally
                returnValue = InternalFindObject(nOid);
            }
            catch (System.Exception e)
            {
                #region Tracing
                Logger.DoLog("PanelMatrix.FindObject(): Got exception!", Logger.LogLevel.Error, e);
				#endregion //Tracing
                throw;
            }
            finally
            {
                // The log names the found object's runtime type.
                if ((returnValue != null))
                {
                    Logger.DoLog("PanelMatrix[{2}].FindObject({0}) found object type: {1}",nOid,returnValue.GetType().Name,OID);
                }
                else
                {
                    Logger.DoLog("PanelMatrix[{1}].FindObject({0}) did not find Object",nOid,OID);
                }
            }
            #endregion //InternalFind
            
            return returnValue;
        }
        /// <summary>Search this Object and all parents upwards for Object with supplied Object Id.</summary>
        /// <value>Corresponds to the business interface <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix" /> operation <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Interfaces.IObject.FindObjectDeep" /><br/></value>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObjectDeep(int nOid)
        {
			#region Tracing
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting PanelMatrix[{1}]:FindObjectDeep({0})", nOid, OID);
            }
			#endregion //Tracing
			
            // Same wrapper shape around InternalFindObjectDeep, with the same finally-block
            // logging.
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject returnValue = null;
            
            #region InternalFind
            try
            {
                // Next find Object internally
                returnValue = InternalFindObjectDeep(nOid);
            }
            catch (System.Exception e)
            {
                #region Tracing
                Logger.DoLog("PanelMatrix.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
				#endregion //Tracing
                throw;
            }
            finally
            {
                if ((returnValue != null))
                {
                    Logger.DoLog("PanelMatrix[{2}].FindObjectDeep({0}) found object type: {1}",nOid,returnValue.GetType().Name,OID);
                }
                else
                {
                    Logger.DoLog("PanelMatrix[{1}].FindObjectDeep({0}) did not find Object",nOid,OID);
                }
            }
            #endregion //InternalFind
            
            return returnValue;
        }
        /// <summary>Searches ServerObject cache for Object with supplied ServerObject Id.</summary>
        /// <value>Corresponds to the business interface <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix" /> operation <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Interfaces.IObject.FindServerObject" /><br/></value>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindServerObject(int nServerObjectId)
        {
			#region Tracing
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting PanelMatrix[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }
			#endregion //Tracing
			
            // Same wrapper around InternalFindServerObject. Because the inner search never
            // compares this object, FindServerObject never returns this matrix itself.
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject returnValue = null;
            
            #region InternalFind
            try
            {
                // Next find Object internally
                returnValue = InternalFindServerObject(nServerObjectId);
            }
            catch (System.Exception e)
            {
                #region Tracing
                Logger.DoLog("PanelMatrix.FindServerObject(): Got exception!", Logger.LogLevel.Error, e);
				#endregion //Tracing
                throw;
            }
            finally
            {
                if ((returnValue != null))
                {
                    Logger.DoLog("PanelMatrix[{2}].FindServerObject({0}) found object type: {1}",nServerObjectId,returnValue.GetType().Name,OID);
                }
                else
                {
                    Logger.DoLog("PanelMatrix[{1}].FindServerObject({0}) did not find Object",nServerObjectId,OID);
                }
            }
            #endregion //InternalFind
            
            return returnValue;
        }
        /// <summary>Determine whether supplied oid is referenced by ServerParent.</summary>
        /// <value>Corresponds to the business interface <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix" /> operation <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Interfaces.IObject.IsReferencedInHierarchy" /><br/></value>
		public override bool IsReferencedInHierarchy(int nOid)
        {
			#region Tracing
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting PanelMatrix[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }
			#endregion //Tracing
			
            // false is logged in the finally block when InternalIsReferencedInHierarchy throws,
            // before the exception is rethrown.
            bool returnValue = false;
            
            #region InternalFind
            try
            {
                returnValue = InternalIsReferencedInHierarchy(nOid);
            }
            catch (System.Exception e)
            {
                #region Tracing
                Logger.DoLog("PanelMatrix.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
				#endregion //Tracing
                throw;
            }
            finally
            {
                // The result is logged on every path, including the false left in place by an
                // exception.
                Logger.DoLog("PanelMatrix[{2}].IsReferencedInHierarchy({0}) returning: {1}",nOid,returnValue,OID);
            }
            #endregion //InternalFind
            
            return returnValue;
        }
		#endregion FindObject Implementations

        #endregion //OnInternalFind<Sides/Root/All> Implementations
        #region GetChildSubObjects Implementations
        /// <summary>Retrieve child subobjects.</summary>
        /// <value>Corresponds to the business interface <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix" /> operation <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Interfaces.IObject.GetChildSubObjects" /><br/></value>
        public override void GetChildSubObjects(System.Collections.Generic.List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
        {
            // The public entry point rejects a null list; InternalGetChildSubObjects does no such
            // check.
            if ((childObjects == null)) throw new ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (System.Exception e)
            {
                #region Tracing
                Logger.DoLog("PanelMatrix.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
                #endregion //Tracing
                throw;
            }
        }
        #endregion //GetChildSubObjects Implementations
        #region GetChildServerObjects Implementations
        /// <summary>Retrieve Child ServerObjects.</summary>
        /// <value>Corresponds to the business interface <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPanelMatrix" /> operation <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Interfaces.IObject.GetChildServerObjects" /><br/></value>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase,int> dictServerObjects)
        {
            // A null dictionary is rejected before logging starts, since the finally block below
            // reads its Count.
            if ((dictServerObjects == null)) throw new ArgumentNullException("dictServerObjects");
			#region Tracing
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting PanelMatrix[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }
			#endregion //Tracing
			#region Perform Query
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (System.Exception e)
            {
                #region Tracing
                Logger.DoLog("PanelMatrix.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
				#endregion //Tracing
                throw;
            }
            finally
            {
                // The count logged is the dictionary's total size, so it includes any entries the
                // caller put in before this call.
                Logger.DoLog("PanelMatrix[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.",bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
			#endregion //Perform Query
        }
        #endregion //GetChildServerObjects Implementations
        #region OnInternalGetChildren Implementations
        /// <summary>This is the actual implementation for GetChildSubObjects - unlike GetChildSubObjects this method does not check parameters.</summary>
        public override void InternalGetChildSubObjects(System.Collections.Generic.List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
        {
            try
            {
                // This object is added first, so the list comes out in pre-order: the parent
                // before its children.
                childObjects.Add(this);
                #region Process PanelMatrix ServerObject (Incl. Lists) Collections
                if ((_fieldPanel != null)
                            && ((!_fieldPanel.IsResourceObject) 
                            && (!_fieldPanel.IsNamedObject)))
                {
                    ((InternalIObject)_fieldPanel).InternalGetChildSubObjects(childObjects);
                }
                if ((_fieldPanelInkSpotReferences != null)
                            && ((!_fieldPanelInkSpotReferences.IsResourceObject) 
                            && (!_fieldPanelInkSpotReferences.IsNamedObject)))
                {
                    ((InternalIObject)_fieldPanelInkSpotReferences).InternalGetChildSubObjects(childObjects);
                }
                if ((_fieldOmittedPanels != null)
                            && ((!_fieldOmittedPanels.IsResourceObject) 
                            && (!_fieldOmittedPanels.IsNamedObject)))
                {
                    ((InternalIObject)_fieldOmittedPanels).InternalGetChildSubObjects(childObjects);
                }
                if ((_fieldPanelNames != null)
                            && ((!_fieldPanelNames.IsResourceObject) 
                            && (!_fieldPanelNames.IsNamedObject)))
                {
                    ((InternalIObject)_fieldPanelNames).InternalGetChildSubObjects(childObjects);
                }
                #endregion //Process PanelMatrix ServerObject (Incl. Lists) Collections
                // The custom hook runs after the Panel and the dictionaries have added their
                // objects; children that are resource or named objects are not descended into.
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (System.Exception e)
            {
                #region Tracing
                Logger.DoLog("PanelMatrix.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
                #endregion //Tracing
                throw;
            }
        }
        #endregion //OnInternalGetChildren Implementations
        #endregion Server Object Cache Support
    }
}
