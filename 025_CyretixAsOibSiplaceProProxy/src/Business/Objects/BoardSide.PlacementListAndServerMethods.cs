/*
 * Exposes this board side's placement-list link, its heavy-board flag and a set of server
 * operations as calls over the service channel returned by GetChannel(): adding fiducials and
 * inkspots, creating sub panels, and yes/no or count queries. Most members follow one pattern: a
 * retry loop bounded by SessionInstance.MaxNumberOfRetryAttempts that first checks IsServiceAlive,
 * makes one channel call identified by OID, ParentId and ServerObjectId, marks the service alive
 * on success, and hands CommunicationException or SocketException to ReliableChannelHelper.
 * Setters and methods run inside a TransactionScope that is committed after the loop, while the
 * two getters do not. Operations that create objects reload this board side and wrap the returned
 * contract object in a proxy. They then pass the result through an On...BusinessRuleCheck hook
 * before returning, and IsBoardSideEmpty does the same with its answer.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Net.Sockets;
using System.Security.Authentication;

using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Service;

using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;

using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	public sealed partial class BoardSide : NonServerObjectBase, IUndo
	{

        #region PlacementList
        /// <summary>
        /// The link is held as an id field (_fieldPlacementListId) plus a lazily filled object
        /// cache (_fieldPlacementList). The getter only resolves the cache from the id, while the
        /// setter writes to the server and keeps id, cache and rollback record in step.
        /// </summary>
        [Documentation("A Placement list contains all the necessary component placement data to place components on a board (via board sides and panels).  Use this type of link to maintain a live connection to a placement list.")]
        [System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
        [System.ComponentModel.DefaultValue((string)null)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Coupler)]
        public PlacementList PlacementList
		{
			get
			{
                // The cached object is resolved from the stored id on the first read, and only
                // when that id is loaded. With no loaded id the getter returns null without
                // calling GetOrCreateServerFromCoupler. Once cached, later reads return the same
                // instance without looking at the id again.
                try
                {
                    if (this._fieldPlacementList == null)
                    {
                        if (this._fieldPlacementListId.IsLoaded == true)
                        {
                            this._fieldPlacementList = ObjectInstanceHelper.GetOrCreateServerFromCoupler<PlacementList>(this.SessionInstance, this._fieldPlacementListId);
                        }
                    }
                    return this._fieldPlacementList;
                }
                catch (Exception ex)
                {
                    // Any failure while resolving is logged and rethrown unchanged, so callers see
                    // the original exception.
                    Logger.DoLog("BoardSide:ProxyBiz.PlacementList PlacementList: Got exception!", Logger.LogLevel.Error, ex);
					throw;
                }                
			}
			set 
			{
                // All work is skipped when the new value equals the cached list, or when the
                // stored id is unloaded and null is assigned, which means clearing an already
                // empty link. If the cache is still null while the id is loaded, the equality test
                // cannot match and the server call is made even for the same list.
                if (((this._fieldPlacementList != null) && (this._fieldPlacementList.Equals(value) == true)) || ((this._fieldPlacementListId.IsLoaded == false) && (value == null)))
                {
                    return;
                }
                this.ValidateObjectSessionInstances(value);
                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
                {
                    // The loop has no increment clause, so retries advances only through the ref
                    // argument passed to ReliableChannelHelper. The loop ends by break on success
                    // or once retries reaches MaxNumberOfRetryAttempts. If the budget runs out,
                    // control falls through with id and cache unchanged and the scope is still
                    // committed.
                    for (int retries = 0; retries < this.SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // While the session reports the service as down and is not
                            // initializing, the helper checks the connection with retries passed
                            // by reference. continue then restarts the loop without making the
                            // channel call.
                            if ((this.SessionInstance.IsServiceAlive == false) && (this.SessionInstance.IsInitializing == false))
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retries);
                                continue;
                            }
                            // A null value maps to a null OID. Clearing the link therefore sends
                            // null to the server, while the local id below is set to 0.
                            int? OID = (value != null ? (int?) value.OID : default(int?));
                            if (value != null)
                            {
                                // A non-null value goes through set_PlacementListRef, and the null
                                // branch below uses set_PlacementList instead.
                                GetChannel().set_PlacementListRef(this.OID, base.ParentId, base.ServerObjectId, OID); 
                                // The property is read here, before SetOID changes the id, so the
                                // getter loads the previous list into the cache if it was not
                                // loaded yet. RollbackManager.Set then receives the old object
                                // rather than an unresolved null.
                                this._fieldPlacementList = PlacementList;
                                this._fieldPlacementListId.SetOID(value.OID, this.SessionInstance);
                                this.RollbackManager.Set(this._fieldPlacementList, PropertyId.BoardSide_PlacementListRef, this);
                                // The cache takes the new value only after the rollback record was
                                // made, so the record holds the prior list and the cache the new
                                // one.
                                this._fieldPlacementList = value; 
                            }
                            else
                            {
                                GetChannel().set_PlacementList(this.OID, base.ParentId, base.ServerObjectId, OID); 
                                this._fieldPlacementList = PlacementList;
                                // For a cleared link the local id becomes 0, although the server
                                // call above was sent a null id.
                                this._fieldPlacementListId.SetOID(0, this.SessionInstance);
                                this.RollbackManager.Set(this._fieldPlacementList, PropertyId.BoardSide_PlacementListRef, this);
                                // The cache ends as null after the previous object has been handed
                                // to the rollback record.
                                this._fieldPlacementList = null; 
                            }
                            // The service is marked reachable, so later calls skip the alive check
                            // until the flag is set false again.
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException ce)
                        {
                         	// Transport failures are not rethrown here. The helper receives
                         	// retries by reference and so controls whether and how the loop
                         	// continues.
                         	ReliableChannelHelper.HandleCommunicationError(ref retries, ce, this.SessionInstance);
                        }
						catch (SocketException soex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retries, soex, this.SessionInstance);
						}
                        catch (Exception ex)
                        {
                            // Any other exception is logged and rethrown. This leaves the loop and
                            // the using block before Commit, so the scope is disposed without
                            // being committed.
                            Logger.DoLog("BoardSide:ProxyBiz.PlacementList PlacementList: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    // This line is reached on success and also when the retries run out, so an
                    // exhausted retry budget raises no error of its own.
                    scope.Commit();
                }
			}
		}
		#endregion

        #region IsBoardSideHeavy
        /// <summary>
        /// The heavy flag lives only on the server: each read and each write is a channel call, and
        /// no local copy is cached.
        /// </summary>
        [Model(false)]
        public bool IsBoardSideHeavy { 
            get
            {
				// This default is returned when every retry fails, so false can mean a light board
				// side or an unreachable service.
				bool bIsBoardSideHeavy = false;
                // Unlike the setter, the read runs outside any TransactionScope, using the same
                // alive check and retry budget.
                for (int retries = 0; retries < this.SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        if ((this.SessionInstance.IsServiceAlive == false) && (this.SessionInstance.IsInitializing == false))
                        {
                            ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retries);
                            continue;
                        }
                        bIsBoardSideHeavy = GetChannel().get_IsBoardSideHeavy(base.OID, base.ParentId, base.ServerObjectId); 
                        this.SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ce)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retries, ce, this.SessionInstance);
                    }
					catch (SocketException soex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retries, soex, this.SessionInstance);
					}
                    catch (Exception ex)
                    {
                        // Errors other than transport failures are logged with the getter's
                        // signature and rethrown at once, without further retries.
                        Logger.DoLog("BoardSide:bool IsBoardSideHeavy: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
				return bIsBoardSideHeavy;
            }
            set
            {
                // The write is wrapped in a scope committed after the loop, whether the call
                // succeeded or the retries ran out.
                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
                {
                    for (int retries = 0; retries < this.SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if ((this.SessionInstance.IsServiceAlive == false) && (this.SessionInstance.IsInitializing == false))
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retries);
                                continue;
                            }
                            // The value is sent on every assignment. Unlike the PlacementList
                            // setter, there is no comparison with the current state and no
                            // rollback record.
                            GetChannel().set_IsBoardSideHeavy(base.OID, base.ParentId, base.ServerObjectId, value); 
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, ce, this.SessionInstance);
                        }
						catch (SocketException soex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retries, soex, this.SessionInstance);
						}
                        catch (Exception ex)
                        {
                            Logger.DoLog("BoardSide:bool IsBoardSideHeavy: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    scope.Commit();
                }
            }
        }
        #endregion

        #region FiducialPlacement AddNewFiducial

        /// <summary>
        /// Create and add a new FiducialPlacement to referred BoardSide
        /// </summary>
        /// <param name="fiducialType">Type of FiducialPlacement, if set to null, it uses the FiducialType from the PlacementSettings</param>
        /// <param name="strKeyRef">Reference designator of the FiducialPlacement</param>
        /// <returns>Returns reference to the newly created FiducialPlacement</returns>
        public FiducialPlacement AddNewFiducial(FiducialType fiducialType, string strKeyRef)
        {
            // The outer try logs and rethrows any exception that escapes the method, including
            // ones from the loop, Reload, the proxy lookup or the rule check.
            try
            {
                // A null fiducialType is sent as a null id, otherwise its OID is sent, so a type
                // with OID 7 sends 7.
                int? fiducialTypeId = fiducialType == null ? (int?)null : fiducialType.OID;
                string sstrKeyRef = strKeyRef;

                // Holds the contract-level object returned by the service, which is wrapped in the
                // proxy-side FiducialPlacement further down.
                Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FiducialPlacement ofiducialplacement = null;
                FiducialPlacement ocFiducialPlacement = null;
                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
                {
                    // The inner handlers catch only CommunicationException and SocketException, so
                    // any other error skips the retries and goes straight to the outer catch.
                    for (int retries = 0; retries < this.SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if ((this.SessionInstance.IsServiceAlive == false) && (this.SessionInstance.IsInitializing == false))
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retries);
                                continue;
                            }
                            ofiducialplacement = this.GetChannel().AddNewFiducial(base.OID, base.ParentId, base.ServerObjectId, fiducialTypeId, sstrKeyRef); 
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, ce, this.SessionInstance);
                        }
						catch (SocketException soex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retries, soex, this.SessionInstance);
						}
                    }

                    // Reload runs after the loop whether or not the server call succeeded, and
                    // always before the new fiducial is wrapped.
                    this.Reload();
                    // The object stays null when the retries were exhausted or the service
                    // returned nothing. The method then returns whatever the rule check makes of
                    // null.
                    if (ofiducialplacement != null)
                    {
                        // An existing proxy for the contract object is returned, or a new one is
                        // created, passing the session, this board side and true.
                        ocFiducialPlacement = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FiducialPlacement, FiducialPlacement>(this.SessionInstance, ofiducialplacement, this, true);
                    }

                    scope.Commit();
                }
                // The rule check runs after Commit, outside the transaction, and also receives the
                // original arguments. Whatever it returns is what the caller receives.
                ocFiducialPlacement = this.OnAddNewFiducialBusinessRuleCheck(ocFiducialPlacement, fiducialType, strKeyRef); 
                return (ocFiducialPlacement);
            }
            catch (Exception ex)
            {
                Logger.DoLog("BoardSide.AddNewFiducial(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        #endregion

        #region FiducialPlacement AddNewInkspot

        /// <summary>
        /// Create and add a new FiducialPlacement to referred BoardSide
        /// </summary>
        /// <param name="fiducialType">Type of FiducialPlacement, if set to null, it uses the FiducialType from the PlacementSettings</param>
        /// <param name="strKeyRef">Reference designator of the FiducialPlacement</param>
        /// <returns>Returns reference to the newly created FiducialPlacement</returns>
        public FiducialPlacement AddNewInkspot(FiducialType fiducialType, string strKeyRef)
        {
            // The flow matches AddNewFiducial, but the channel call is AddNewInkspot and the
            // result goes through OnAddNewInkspotBusinessRuleCheck.
            try
            {
                // A null type becomes a null id here too, and strKeyRef is forwarded unchanged,
                // null included.
                int? fiducialTypeId = fiducialType == null ? (int?)null : fiducialType.OID;
                string sstrKeyRef = strKeyRef;

                Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FiducialPlacement ofiducialplacement = null;
                FiducialPlacement ocFiducialPlacement = null;
                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
                {
                    // This loop handles only transport errors, so other exceptions reach the outer
                    // catch, where they are logged and rethrown.
                    for (int retries = 0; retries < this.SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if ((this.SessionInstance.IsServiceAlive == false) && (this.SessionInstance.IsInitializing == false))
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retries);
                                continue;
                            }
                            ofiducialplacement = this.GetChannel().AddNewInkspot(base.OID, base.ParentId, base.ServerObjectId, fiducialTypeId, sstrKeyRef); 
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, ce, this.SessionInstance);
                        }
						catch (SocketException soex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retries, soex, this.SessionInstance);
						}
                    }

                    // The board side is reloaded before the result is wrapped, even when every
                    // retry failed and the result is null.
                    this.Reload();
                    if (ofiducialplacement != null)
                    {
                        ocFiducialPlacement = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FiducialPlacement, FiducialPlacement>(this.SessionInstance, ofiducialplacement, this, true);
                    }

                    scope.Commit();
                }
                // The hook sees the wrapped inkspot, or null, together with both original
                // arguments after the transaction has been committed.
                ocFiducialPlacement = this.OnAddNewInkspotBusinessRuleCheck(ocFiducialPlacement, fiducialType, strKeyRef); 
                return (ocFiducialPlacement);
            }
            catch (Exception ex)
            {
                Logger.DoLog("BoardSide.AddNewInkspot(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        #endregion

        #region FiducialPlacement AddNewGlobalInkspot

        /// <summary>
        /// Create and add a new FiducialPlacement to referred BoardSide
        /// </summary>
        /// <param name="fiducialType">Type of FiducialPlacement, if set to null, it uses the FiducialType from the PlacementSettings</param>
        /// <returns>Returns reference to the newly created FiducialPlacement</returns>
        public FiducialPlacement AddNewGlobalInkspot(FiducialType fiducialType)
        {
            // This differs from AddNewInkspot only in sending no reference designator: the channel
            // call takes the board-side identifiers and the optional fiducial type id.
            try
            {
                int? fiducialTypeId = fiducialType == null ? (int?)null : fiducialType.OID;

                Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FiducialPlacement ofiducialplacement = null;
                FiducialPlacement ocFiducialPlacement = null;
                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
                {
                    for (int retries = 0; retries < this.SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if ((this.SessionInstance.IsServiceAlive == false) && (this.SessionInstance.IsInitializing == false))
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retries);
                                continue;
                            }
                            // No key reference is passed, so any designator for this inkspot is
                            // left to the server.
                            ofiducialplacement = this.GetChannel().AddNewGlobalInkspot(base.OID, base.ParentId, base.ServerObjectId, fiducialTypeId); 
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, ce, this.SessionInstance);
                        }
						catch (SocketException soex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retries, soex, this.SessionInstance);
						}
                    }

                    // As in the other creating methods, the reload runs before wrapping and
                    // regardless of whether the call succeeded.
                    this.Reload();
                    if (ofiducialplacement != null)
                    {
                        ocFiducialPlacement = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FiducialPlacement, FiducialPlacement>(this.SessionInstance, ofiducialplacement, this, true);
                    }

                    scope.Commit();
                }
                // The hook receives only the wrapped result and the fiducial type, matching this
                // method's single parameter.
                ocFiducialPlacement = this.OnAddNewGlobalInkspotBusinessRuleCheck(ocFiducialPlacement, fiducialType); 
                return (ocFiducialPlacement);
            }
            catch (Exception ex)
            {
                Logger.DoLog("BoardSide.AddNewGlobalInkspot(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        #endregion

        #region bool IsBoardSideEmpty

        /// <summary>
        /// Checks if the BoardSide contains any Placement
        /// </summary>
        /// <returns>Returns true if the BoardSide is empty</returns>
        public bool IsBoardSideEmpty()
        {
            // This query only reads, yet it still runs inside a TransactionScope like the other
            // methods here.
            try
            {
                bool bIsBoardSideEmpty = false;
                // The server's answer stays false if every retry fails, so a failed query reports
                // the side as not empty.
                bool osIsBoardSideEmpty = false;
                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
                {
                    for (int retries = 0; retries < this.SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if ((this.SessionInstance.IsServiceAlive == false) && (this.SessionInstance.IsInitializing == false))
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retries);
                                continue;
                            }
                            osIsBoardSideEmpty = this.GetChannel().IsBoardSideEmpty(base.OID, base.ParentId, base.ServerObjectId); 
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, ce, this.SessionInstance);
                        }
						catch (SocketException soex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retries, soex, this.SessionInstance);
						}
                    }

                    // The raw server answer is copied inside the scope, and the rule check below
                    // sees it only after Commit.
                    bIsBoardSideEmpty = osIsBoardSideEmpty;
                    scope.Commit();
                }
                // The rule check's return value, not the raw server answer, is what the caller
                // receives.
                bIsBoardSideEmpty = this.OnIsBoardSideEmptyBusinessRuleCheck(bIsBoardSideEmpty); 
                return (bIsBoardSideEmpty);
            }
            catch (Exception ex)
            {
                Logger.DoLog("BoardSide.IsBoardSideEmpty(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        #endregion

        #region bool IsLeftCoordSys

        /// <summary>
        /// Checks the coordinate system of this BoardSide
        /// </summary>
        /// <returns>Returns true if the BoardSide uses a left coordinate system, otherwise false</returns>
        public bool IsLeftCoordSys()
        {
            try
            {
                // No rule-check hook follows this query, so the server's answer is returned as it
                // came.
                bool bIsLeftCoordSys = false;
                // The result stays false when the retries run out, which reads the same as a
                // coordinate system that is not left.
                bool osIsLeftCoordSys = false;
                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
                {
                    for (int retries = 0; retries < this.SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if ((this.SessionInstance.IsServiceAlive == false) && (this.SessionInstance.IsInitializing == false))
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retries);
                                continue;
                            }
                            osIsLeftCoordSys = this.GetChannel().IsLeftCoordSys(base.OID, base.ParentId, base.ServerObjectId); 
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, ce, this.SessionInstance);
                        }
						catch (SocketException soex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retries, soex, this.SessionInstance);
						}
                    }

                    // The copied answer is final: Commit follows and nothing else changes it
                    // before return.
                    bIsLeftCoordSys = osIsLeftCoordSys;
                    scope.Commit();
                }

                return (bIsLeftCoordSys);
            }
            catch (Exception ex)
            {
                Logger.DoLog("BoardSide.IsLeftCoordSys(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        #endregion

        #region FiducialPlacement AddNewDetectionInkspot

        /// <summary>
        /// Create and add a new FiducialPlacement to referred BoardSide
        /// </summary>
        /// <param name="fiducialType">Type of FiducialPlacement, if set to null, it uses the FiducialType from the PlacementSettings</param>
        /// <returns>Returns reference to the newly created FiducialPlacement</returns>
        public FiducialPlacement AddNewDetectionInkspot(FiducialType fiducialType)
        {
            // The shape matches AddNewGlobalInkspot, calling AddNewDetectionInkspot on the channel
            // and OnAddNewDetectionInkspotBusinessRuleCheck afterwards.
            try
            {
                int? fiducialTypeId = fiducialType == null ? (int?)null : fiducialType.OID;

                Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FiducialPlacement ofiducialplacement = null;
                FiducialPlacement ocFiducialPlacement = null;
                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
                {
                    for (int retries = 0; retries < this.SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if ((this.SessionInstance.IsServiceAlive == false) && (this.SessionInstance.IsInitializing == false))
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retries);
                                continue;
                            }
                            // Only the optional type id travels with the board-side identifiers,
                            // with no reference designator.
                            ofiducialplacement = this.GetChannel().AddNewDetectionInkspot(base.OID, base.ParentId, base.ServerObjectId, fiducialTypeId); 
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, ce, this.SessionInstance);
                        }
						catch (SocketException soex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retries, soex, this.SessionInstance);
						}
                    }

                    // The reload comes before wrapping, so the board side is refreshed even if no
                    // detection inkspot was created.
                    this.Reload();
                    if (ofiducialplacement != null)
                    {
                        ocFiducialPlacement = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FiducialPlacement, FiducialPlacement>(this.SessionInstance, ofiducialplacement, this, true);
                    }

                    scope.Commit();
                }
                // The rule check runs outside the transaction, and its result replaces the wrapped
                // object.
                ocFiducialPlacement = this.OnAddNewDetectionInkspotBusinessRuleCheck(ocFiducialPlacement, fiducialType); 
                return (ocFiducialPlacement);
            }
            catch (Exception ex)
            {
                Logger.DoLog("BoardSide.AddNewDetectionInkspot(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        #endregion

        #region int CalculateCountOfRepresentativePanels

        /// <summary>
        /// Calculates the count of representative panels in this BoardSide
        /// </summary>
        /// <returns>Returns the count of representative panels</returns>
        public int CalculateCountOfRepresentativePanels()
        {
            try
            {
                // 0 is returned both for a board side with no representative panels and when every
                // retry fails, and the caller cannot tell these apart.
                int iRetVal = 0;
                int osRetVal = 0;
                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
                {
                    for (int retries = 0; retries < this.SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if ((this.SessionInstance.IsServiceAlive == false) && (this.SessionInstance.IsInitializing == false))
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retries);
                                continue;
                            }
                            // The count is computed by the server on each call. Nothing is cached,
                            // so repeated calls each cost a round trip.
                            osRetVal = this.GetChannel().CalculateCountOfRepresentativePanels(base.OID, base.ParentId, base.ServerObjectId); 
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, ce, this.SessionInstance);
                        }
						catch (SocketException soex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retries, soex, this.SessionInstance);
						}
                    }

                    iRetVal = osRetVal;
                    scope.Commit();
                }

                // No rule check applies here, so the copied server value is returned directly.
                return (iRetVal);
            }
            catch (Exception ex)
            {
                Logger.DoLog("BoardSide.CalculateCountOfRepresentativePanels(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        #endregion

        #region PanelMatrix CreateSubPanel

        /// <summary>
        /// Create a sub panel
        /// </summary>
        /// <param name="dSizeX">Panel size X</param>
        /// <param name="dSizeY">Panel size Y</param>
        /// <param name="dOffsetX">Panel offset X</param>
        /// <param name="dOffsetY">Panel offset Y</param>
        /// <returns>Returns the reference to the newly created Panel</returns>
        public PanelMatrix CreateSubPanel(double dSizeX, double dSizeY, double dOffsetX, double dOffsetY)
        {
            try
            {
                // The local copies are what go over the channel, and the unchanged parameters go
                // to the rule check, so both see identical values.
                double dsSizeX = dSizeX;
                double dsSizeY = dSizeY;
                double dsOffsetX = dOffsetX;
                double dsOffsetY = dOffsetY;

                Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PanelMatrix oPanelMatrix = null;
                PanelMatrix ocPanelMatrix = null;
                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
                {
                    for (int retries = 0; retries < this.SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if ((this.SessionInstance.IsServiceAlive == false) && (this.SessionInstance.IsInitializing == false))
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retries);
                                continue;
                            }
                            // Sizes and offsets are not checked on this side, so a zero or
                            // negative size reaches the server unchanged.
                            oPanelMatrix = this.GetChannel().CreateSubPanel(base.OID, base.ParentId, base.ServerObjectId, dsSizeX, dsSizeY, dsOffsetX, dsOffsetY); 
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, ce, this.SessionInstance);
                        }
						catch (SocketException soex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retries, soex, this.SessionInstance);
						}
                    }

                    // This board side is reloaded before the returned panel matrix is wrapped,
                    // whether or not the call succeeded.
                    this.Reload();
                    if (oPanelMatrix != null)
                    {
                        // The contract PanelMatrix is turned into its proxy with this board side
                        // passed in, the same way the fiducial methods wrap their results.
                        ocPanelMatrix = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PanelMatrix, PanelMatrix>(this.SessionInstance, oPanelMatrix, this, true);
                    }

                    scope.Commit();
                }
                // The hook gets the wrapped panel, or null after failed retries, plus all four
                // original dimensions, and its return value is the method's result.
                ocPanelMatrix = this.OnCreateSubPanelBusinessRuleCheck(ocPanelMatrix, dSizeX, dSizeY, dOffsetX, dOffsetY); 
                return (ocPanelMatrix);
            }
            catch (Exception ex)
            {
                Logger.DoLog("BoardSide.CreateSubPanel(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        #endregion

        #region bool IsPanelInkSpot

        /// <summary>
        /// Checks if this Panel is InkSpot
        /// </summary>
        /// <param name="strRefDes">Panel ref des</param>
        /// <returns>Returns true if this Panel is InkSpot, otherwise false</returns>
        public bool IsPanelInkSpot(string strRefDes)
        {
            try
            {
                // The reference designator is forwarded as it is, null included, and any matching
                // is left to the server.
                string sstrRefDes = strRefDes;
                bool bIsPanelInkSpot = false;
                bool osIsPanelInkSpot = false;
                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
                {
                    for (int retries = 0; retries < this.SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if ((this.SessionInstance.IsServiceAlive == false) && (this.SessionInstance.IsInitializing == false))
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retries);
                                continue;
                            }
                            // The call identifies the panel only by the designator string
                            // alongside this board side's identifiers.
                            osIsPanelInkSpot = this.GetChannel().IsPanelInkSpot(base.OID, base.ParentId, base.ServerObjectId, sstrRefDes); 
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, ce, this.SessionInstance);
                        }
						catch (SocketException soex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retries, soex, this.SessionInstance);
						}
                    }

                    // The result is false both when the server says no and when every retry
                    // failed.
                    bIsPanelInkSpot = osIsPanelInkSpot;
                    scope.Commit();
                }

                // No rule-check hook applies to this query.
                return (bIsPanelInkSpot);
            }
            catch (Exception ex)
            {
                Logger.DoLog("BoardSide.IsPanelInkSpot(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        #endregion

        #region bool IsComponentPlacementOnSide

        /// <summary>
        /// Checks if the ComponentPlacement is on this BoardSide
        /// </summary>
        /// <param name="cp">Specified ComponentPlacement</param>
        /// <returns>True if the ComponentPlacement is on this BoardSide</returns>
        public bool IsComponentPlacementOnSide(ComponentPlacement cp)
        {
            try
            {
                // A null placement is sent as a null id rather than rejected here, and the
                // server's answer decides the result.
                int? cpId = cp == null ? (int?)null : cp.OID;
                bool bRet = false;
                bool osRet = false;
                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
                {
                    for (int retries = 0; retries < this.SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if ((this.SessionInstance.IsServiceAlive == false) && (this.SessionInstance.IsInitializing == false))
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retries);
                                continue;
                            }
                            // Only the placement's OID is sent, not the object, so the server
                            // compares by identity.
                            osRet = this.GetChannel().IsComponentPlacementOnSide(base.OID, base.ParentId, base.ServerObjectId, cpId); 
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, ce, this.SessionInstance);
                        }
						catch (SocketException soex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retries, soex, this.SessionInstance);
						}
                    }

                    // The result stays false if the retries were exhausted, which reads the same
                    // as a placement on another side.
                    bRet = osRet;
                    scope.Commit();
                }

                return (bRet);
            }
            catch (Exception ex)
            {
                Logger.DoLog("BoardSide.IsComponentPlacementOnSide(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        #endregion

    }
}
