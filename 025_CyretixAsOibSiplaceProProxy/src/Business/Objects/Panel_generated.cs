/*
 * Client-side proxy operations for a panel object, each forwarded to a remote IPanel service
 * channel that is identified by OID, ParentId and ServerObjectId. Every public operation follows
 * the same path: it copies its arguments, opens a TransactionScope on the shared SessionInstance,
 * and tries the channel call up to SessionInstance.MaxNumberOfRetryAttempts times. A successful
 * call sets SessionInstance.IsServiceAlive to true and ends the loop; the scope is then committed
 * and an On...BusinessRuleCheck hook runs. Operations that create sub-objects call Reload and wrap
 * the returned data object as a local proxy. The internal notification handlers keep the panel's
 * child-panel, fiducial, polygon-point and height-measurement fields in step with create and
 * delete notifications from the server.
 */
using System;
using System.Net.Sockets;

using System.Runtime.Serialization;
using System.ServiceModel;

using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;

using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using DataObjects = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    public sealed partial class Panel : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
		#region Public Methods

		#region public methods Panel.SetNameAt

        /// <summary>
        /// SetNameAt
        /// </summary>
		/// <param name="strName">string</param>
		/// <param name="nRow">int</param>
		/// <param name="nColumn">int</param>
        public void SetNameAt(string strName, int nRow, int nColumn)
        {
            // The outer try covers the whole operation. Any exception that leaves the retry loop
            // (anything other than CommunicationException or SocketException) skips tx.Commit, is
            // logged here and is rethrown to the caller.
            try
            {
				// --- copy in-params ---
				string               l_strName                   = strName;
				// The channel call uses these local copies, while the business rule hook after the
				// transaction receives the original parameters.
				int                  l_nRow                      = nRow;
				int                  l_nColumn                   = nColumn;

				// --- Method entrance ---
				// Wraps method processing into atomic transaction.
				using(TransactionScope tx = new TransactionScope(SessionInstance))
				{
					// Each pass makes at most one channel call. For example, with
					// MaxNumberOfRetryAttempts of 3, a first call that throws SocketException goes
					// to HandleCommunicationError with retryCount 0, and the loop moves to 1 and
					// calls again; success there breaks out after two attempts.
					// HandleCommunicationError receives retryCount by ref and can change that
					// sequence.
					for(int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; ++retryCount)
					{
						try
						{
							// A call is skipped only when the service is marked dead and the
							// session is not initializing. While initializing, the call is
							// attempted even if IsServiceAlive is false.
							if(SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
							{
								// This pass makes no channel call, so it still uses up one attempt
								// unless ForceCheckAlive changes retryCount through the ref
								// argument.
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
							}
							else
							{
                                // invoke method
                                GetChannel().SetNameAt(OID, ParentId, ServerObjectId, l_strName, l_nRow, l_nColumn);

                                // Marking the service alive after a successful call lets the next
                                // proxy call on this session go straight to the channel instead of
                                // through ForceCheckAlive.
                                SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch(CommunicationException ex)
						{
							// Only communication and socket failures are retried here. Any other
							// exception leaves the loop and the using block without reaching
							// Commit.
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
						}
						catch(SocketException sockEx)
						{
							// timeout -> try again
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
						}
					}

					// Commit runs once the loop has ended, whether it ended by break or by running
					// out of attempts.
					tx.Commit();
				} // end for transaction

				// The hook runs after the transaction has been committed and disposed, so anything
				// it throws is logged by the outer catch but does not affect the commit.
				OnSetNameAtBusinessRuleCheck(strName, nRow, nColumn);
			}
			catch(Exception ex)
			{
				// A bare throw rethrows the same exception object with its original stack trace,
				// so the caller sees the channel or hook failure rather than a new exception.
				Logger.DoLog("Panel.SetNameAt(): Got exception!", Logger.LogLevel.Error, ex);  
				throw;
			}
        }

        #endregion public methods Panel.SetNameAt

		#region public methods Panel.GetNameAt

        /// <summary>
        /// GetNameAt
        /// </summary>
		/// <param name="nRow">int</param>
		/// <param name="nColumn">int</param>
		/// <returns></returns>
        public string GetNameAt(int nRow, int nColumn)
        {
            // Reads the name at a row and column through the same retry-and-transaction path as
            // SetNameAt. The string comes straight from the channel, with no local caching.
            try
            {
				// --- copy in-params ---
				int                  l_nRow                      = nRow;
				int                  l_nColumn                   = nColumn;
				// ret is declared outside the using block so it can be returned after the scope is
				// disposed.
				string               ret                         = null;

				// --- Method entrance ---
				// Wraps method processing into atomic transaction.
				using(TransactionScope tx = new TransactionScope(SessionInstance))
				{
					// r_ret starts as null, so if the loop ends without a successful call, null is
					// what gets returned.
					string r_ret                      = null;

					for(int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; ++retryCount)
					{
						try
						{
							if(SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
							}
							else
							{
                                // invoke method
                                r_ret     = GetChannel().GetNameAt(OID, ParentId, ServerObjectId, l_nRow, l_nColumn);

                                SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch(CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
						}
						catch(SocketException sockEx)
						{
							// timeout -> try again
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
						}
					}

					// The result is copied out before Commit, inside the scope.
					ret   = r_ret;

					tx.Commit();
				} // end for transaction

				// Returned after the transaction scope has been committed and disposed.
				return (ret);
			}
			catch(Exception ex)
			{
				Logger.DoLog("Panel.GetNameAt(): Got exception!", Logger.LogLevel.Error, ex);  
				throw;
			}
        }

        #endregion public methods Panel.GetNameAt

		#region public methods Panel.AddNewFiducial

        /// <summary>
        /// AddNewFiducial
        /// </summary>
		/// <param name="fiducialType">FiducialType</param>
		/// <param name="strKeyRef">string</param>
		/// <returns></returns>
        public FiducialPlacement AddNewFiducial(FiducialType fiducialType, string strKeyRef)
        {
            // Adds a fiducial placement on the server and returns it as a local proxy. The
            // fiducialType proxy is sent as its OID, or as null when no type is given, so the
            // channel only ever receives the integer identity.
            try
            {
				// --- copy in-params ---
				int?                 l_fiducialType              = (fiducialType != null) ? (int?)fiducialType.OID : null;
				string               l_strKeyRef                 = strKeyRef;
				FiducialPlacement    ret                         = null;

				// --- Method entrance ---
				// Wraps method processing into atomic transaction.
				using(TransactionScope tx = new TransactionScope(SessionInstance))
				{
					// The channel returns a data-contract object, not a proxy. It is converted
					// further down.
					DataObjects.FiducialPlacement r_ret = null;

					for(int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; ++retryCount)
					{
						try
						{
							if(SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
							}
							else
							{
                                // invoke method
                                r_ret     = GetChannel().AddNewFiducial(OID, ParentId, ServerObjectId, l_fiducialType, l_strKeyRef);

                                SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch(CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
						}
						catch(SocketException sockEx)
						{
							// timeout -> try again
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
						}
					}

					// Reload runs after the retry loop and before the returned data object is
					// wrapped. It is called even if no attempt succeeded.
					Reload();

					// A null result from the channel, or from a loop that never made a successful
					// call, leaves ret null, and no proxy is created.
					if(r_ret != null)
					{
						// GetOrCreateNonserver turns the data object into a FiducialPlacement
						// proxy, passing this panel as its parent. The helper's name says it
						// returns an existing instance when one is already known.
						ret = ObjectInstanceHelper.GetOrCreateNonserver<DataObjects.FiducialPlacement, FiducialPlacement>(SessionInstance, r_ret, this, true);
					}

					tx.Commit();
				} // end for transaction

				// The hook receives the wrapped result and may replace it. Its return value, not
				// the proxy built above, is what the caller gets.
				ret = OnAddNewFiducialBusinessRuleCheck(ret, fiducialType, strKeyRef);

				return (ret);
			}
			catch(Exception ex)
			{
				Logger.DoLog("Panel.AddNewFiducial(): Got exception!", Logger.LogLevel.Error, ex);  
				throw;
			}
        }

        #endregion public methods Panel.AddNewFiducial

		#region public methods Panel.UpdateInkspotsFromMatrixDimensionChange

        /// <summary>
        /// UpdateInkspotsFromMatrixDimensionChange
        /// </summary>
        public void UpdateInkspotsFromMatrixDimensionChange()
        {
            // Takes no arguments besides the panel identity. The server does the work, and the
            // proxy only retries, commits and runs the hook.
            try
            {
				// --- Method entrance ---
				// Wraps method processing into atomic transaction.
				using(TransactionScope tx = new TransactionScope(SessionInstance))
				{
					for(int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; ++retryCount)
					{
						try
						{
							if(SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
							}
							else
							{
                                // invoke method
                                GetChannel().UpdateInkspotsFromMatrixDimensionChange(OID, ParentId, ServerObjectId);

                                SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch(CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
						}
						catch(SocketException sockEx)
						{
							// timeout -> try again
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
						}
					}

					tx.Commit();
				} // end for transaction

				// Runs only after a commit. Any exception from the channel other than the two
				// retried kinds bypasses this hook.
				OnUpdateInkspotsFromMatrixDimensionChangeBusinessRuleCheck();
			}
			catch(Exception ex)
			{
				Logger.DoLog("Panel.UpdateInkspotsFromMatrixDimensionChange(): Got exception!", Logger.LogLevel.Error, ex);  
				throw;
			}
        }

        #endregion public methods Panel.UpdateInkspotsFromMatrixDimensionChange

		#region public methods Panel.GetMaxThicknessOfPanels

        /// <summary>
        /// GetMaxThicknessOfPanels
        /// </summary>
		/// <returns></returns>
        public double GetMaxThicknessOfPanels()
        {
            // Returns the value computed by the server for this panel. Nothing is calculated
            // locally.
            try
            {
				double               ret                         = default(double);

				// --- Method entrance ---
				// Wraps method processing into atomic transaction.
				using(TransactionScope tx = new TransactionScope(SessionInstance))
				{
					// If no call succeeds, the method returns this 0d default, which a caller
					// cannot tell apart from a real zero thickness.
					double r_ret                      = 0d;

					for(int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; ++retryCount)
					{
						try
						{
							if(SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
							}
							else
							{
                                // invoke method
                                r_ret     = GetChannel().GetMaxThicknessOfPanels(OID, ParentId, ServerObjectId);

                                SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch(CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
						}
						catch(SocketException sockEx)
						{
							// timeout -> try again
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
						}
					}

					ret   = r_ret;

					tx.Commit();
				} // end for transaction

				return (ret);
			}
			catch(Exception ex)
			{
				Logger.DoLog("Panel.GetMaxThicknessOfPanels(): Got exception!", Logger.LogLevel.Error, ex);  
				throw;
			}
        }

        #endregion public methods Panel.GetMaxThicknessOfPanels

		#region public methods Panel.Mirror

        /// <summary>
        /// Mirror
        /// </summary>
        public void Mirror()
        {
            // Mirrors the panel on the server. Unlike AddNewFiducial and CreateSubPanel, it does
            // not call Reload afterwards.
            try
            {
				// --- Method entrance ---
				// Wraps method processing into atomic transaction.
				using(TransactionScope tx = new TransactionScope(SessionInstance))
				{
					for(int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; ++retryCount)
					{
						try
						{
							if(SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
							}
							else
							{
                                // invoke method
                                GetChannel().Mirror(OID, ParentId, ServerObjectId);

                                SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch(CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
						}
						catch(SocketException sockEx)
						{
							// timeout -> try again
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
						}
					}

					tx.Commit();
				} // end for transaction

				// The hook takes no arguments and has no result to replace.
				OnMirrorBusinessRuleCheck();
			}
			catch(Exception ex)
			{
				Logger.DoLog("Panel.Mirror(): Got exception!", Logger.LogLevel.Error, ex);  
				throw;
			}
        }

        #endregion public methods Panel.Mirror

		#region public methods Panel.IsLeftCoordSys

        /// <summary>
        /// IsLeftCoordSys
        /// </summary>
		/// <returns></returns>
        public bool IsLeftCoordSys()
        {
            // Asks the server about the panel's coordinate system on every call. The answer is not
            // cached.
            try
            {
				bool                 ret                         = default(bool);

				// --- Method entrance ---
				// Wraps method processing into atomic transaction.
				using(TransactionScope tx = new TransactionScope(SessionInstance))
				{
					// A failed set of attempts yields false, the same as a real "not left" answer.
					bool r_ret                        = false;

					for(int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; ++retryCount)
					{
						try
						{
							if(SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
							}
							else
							{
                                // invoke method
                                r_ret     = GetChannel().IsLeftCoordSys(OID, ParentId, ServerObjectId);

                                SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch(CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
						}
						catch(SocketException sockEx)
						{
							// timeout -> try again
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
						}
					}

					ret   = r_ret;

					tx.Commit();
				} // end for transaction

				return (ret);
			}
			catch(Exception ex)
			{
				Logger.DoLog("Panel.IsLeftCoordSys(): Got exception!", Logger.LogLevel.Error, ex);  
				throw;
			}
        }

        #endregion public methods Panel.IsLeftCoordSys

		#region public methods Panel.GetFullName

        /// <summary>
        /// GetFullName
        /// </summary>
		/// <returns></returns>
        public string GetFullName()
        {
            // Same retry-and-commit path as GetNameAt, but without row or column arguments.
            try
            {
				string               ret                         = null;

				// --- Method entrance ---
				// Wraps method processing into atomic transaction.
				using(TransactionScope tx = new TransactionScope(SessionInstance))
				{
					string r_ret                      = null;

					for(int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; ++retryCount)
					{
						try
						{
							if(SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
							}
							else
							{
                                // invoke method
                                r_ret     = GetChannel().GetFullName(OID, ParentId, ServerObjectId);

                                SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch(CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
						}
						catch(SocketException sockEx)
						{
							// timeout -> try again
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
						}
					}

					ret   = r_ret;

					tx.Commit();
				} // end for transaction

				return (ret);
			}
			catch(Exception ex)
			{
				Logger.DoLog("Panel.GetFullName(): Got exception!", Logger.LogLevel.Error, ex);  
				throw;
			}
        }

        #endregion public methods Panel.GetFullName

		#region public methods Panel.CreateSubPanel

        /// <summary>
        /// CreateSubPanel
        /// </summary>
		/// <param name="dSizeX">double</param>
		/// <param name="dSizeY">double</param>
		/// <param name="dOffsetX">double</param>
		/// <param name="dOffsetY">double</param>
		/// <returns></returns>
        public PanelMatrix CreateSubPanel(double dSizeX, double dSizeY, double dOffsetX, double dOffsetY)
        {
            // Creates a sub-panel from size and offset values, forwarded unchanged to the server.
            // The result is a PanelMatrix proxy wrapped with this panel as parent, in the same way
            // as AddNewFiducial.
            try
            {
				// --- copy in-params ---
				double               l_dSizeX                    = dSizeX;
				double               l_dSizeY                    = dSizeY;
				double               l_dOffsetX                  = dOffsetX;
				double               l_dOffsetY                  = dOffsetY;
				PanelMatrix          ret                         = null;

				// --- Method entrance ---
				// Wraps method processing into atomic transaction.
				using(TransactionScope tx = new TransactionScope(SessionInstance))
				{
					DataObjects.PanelMatrix r_ret     = null;

					for(int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; ++retryCount)
					{
						try
						{
							if(SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
							}
							else
							{
                                // invoke method
                                r_ret     = GetChannel().CreateSubPanel(OID, ParentId, ServerObjectId, l_dSizeX, l_dSizeY, l_dOffsetX, l_dOffsetY);

                                SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch(CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
						}
						catch(SocketException sockEx)
						{
							// timeout -> try again
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
						}
					}

					// As in AddNewFiducial, the panel reloads before the new data object is
					// wrapped, and whether the call succeeded does not change that.
					Reload();

					if(r_ret != null)
					{
						// Wrapping happens inside the transaction, before Commit.
						ret = ObjectInstanceHelper.GetOrCreateNonserver<DataObjects.PanelMatrix, PanelMatrix>(SessionInstance, r_ret, this, true);
					}

					tx.Commit();
				} // end for transaction

				// The hook gets the original double arguments and may substitute the returned
				// PanelMatrix.
				ret = OnCreateSubPanelBusinessRuleCheck(ret, dSizeX, dSizeY, dOffsetX, dOffsetY);

				return (ret);
			}
			catch(Exception ex)
			{
				Logger.DoLog("Panel.CreateSubPanel(): Got exception!", Logger.LogLevel.Error, ex);  
				throw;
			}
        }

        #endregion public methods Panel.CreateSubPanel

		#region public methods Panel.RotateCenter

        /// <summary>
        /// RotateCenter
        /// </summary>
        public void RotateCenter()
        {
            // Rotation about the centre is a server-side operation. The local object is not
            // reloaded here.
            try
            {
				// --- Method entrance ---
				// Wraps method processing into atomic transaction.
				using(TransactionScope tx = new TransactionScope(SessionInstance))
				{
					for(int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; ++retryCount)
					{
						try
						{
							if(SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
							}
							else
							{
                                // invoke method
                                GetChannel().RotateCenter(OID, ParentId, ServerObjectId);

                                SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch(CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
						}
						catch(SocketException sockEx)
						{
							// timeout -> try again
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
						}
					}

					tx.Commit();
				} // end for transaction

				OnRotateCenterBusinessRuleCheck();
			}
			catch(Exception ex)
			{
				Logger.DoLog("Panel.RotateCenter(): Got exception!", Logger.LogLevel.Error, ex);  
				throw;
			}
        }

        #endregion public methods Panel.RotateCenter

		#region public methods Panel.RotateOrigin

        /// <summary>
        /// RotateOrigin
        /// </summary>
        public void RotateOrigin()
        {
            // Same path as RotateCenter; only the channel operation differs.
            try
            {
				// --- Method entrance ---
				// Wraps method processing into atomic transaction.
				using(TransactionScope tx = new TransactionScope(SessionInstance))
				{
					for(int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; ++retryCount)
					{
						try
						{
							if(SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
							}
							else
							{
                                // invoke method
                                GetChannel().RotateOrigin(OID, ParentId, ServerObjectId);

                                SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch(CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
						}
						catch(SocketException sockEx)
						{
							// timeout -> try again
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
						}
					}

					tx.Commit();
				} // end for transaction

				// The hook runs after commit, as in the other void operations.
				OnRotateOriginBusinessRuleCheck();
			}
			catch(Exception ex)
			{
				Logger.DoLog("Panel.RotateOrigin(): Got exception!", Logger.LogLevel.Error, ex);  
				throw;
			}
        }

        #endregion public methods Panel.RotateOrigin

		#endregion Public Methods

		#region Protected Methods

		#region protected methods Panel.OnUpdatedAssociation

        /// <summary>
        /// Called when the association has been changed.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            #region Tracing

            // The debug check avoids building the trace entry when debug logging is off.
            if (Logger.IsDebugEnabled)
            {
            	Logger.DoLog("Starting Panel.OnUpdatedAssociation()");
            }

			#endregion Tracing

			// Unlike the public methods, this loop is not wrapped in a TransactionScope, so there
			// is no Commit step.
			for(int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; ++retryCount)
			{
				try
				{
					if(SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
					}
					else
					{
						// OID is passed in the first position, as in the public methods. The
						// association id is sent as an int cast of _aid.
						GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
						SessionInstance.IsServiceAlive = true;
						// Return, rather than break, ends the method as soon as the server accepts
						// the association change.
						return;
					}
				}
				catch(CommunicationException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
				}
				catch(SocketException sockEx)
				{
					// timeout -> try again
					ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
				}
			    catch(Exception ex)
			    {
				    // Inside the loop, any exception other than the two retried kinds is logged
				    // and rethrown at once, which ends the remaining attempts.
				    Logger.DoLog("Panel.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex);  
				    throw;
			    }
		    }
        }

        #endregion protected methods Panel.OnUpdatedAssociation

		#endregion Protected Methods

		#region Private Methods

        /// <summary>
        /// GetChannel
        /// </summary>
        private IPanel GetChannel()
        {
            // forward
            return SessionManager.GetChannel<IPanel>("IPanel", SessionInstance) ;
        }


        #region internal methods IProxy

		/// <summary>
		/// The explicit IProxy implementation hands out the same channel that the operations use.
		/// GetChannel asks SessionManager for the "IPanel" channel of this session on every call,
		/// including each retry pass.
		/// </summary>
		object IProxy.GetProxy()
		{
			return GetChannel();
		}

        #endregion internal methods IProxy

		#endregion Private Methods

		#region Internal Methods

		#region internal methods Panel.ProcessCreateNotification

        /// <summary>
        /// ProcessCreateNotification
        /// </summary>
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            // The notification's integer AID selects which association field receives the created
            // sub-object.
            switch ((AssociationId)notificationCreate.AID_Int)
            {
                // Collection associations pass the notification on to the collection field, which
                // must be non-null here because it is dereferenced without a check.
                case AssociationId.Panel_m_spChildPanels:
                    {
                        _fieldChildPanels.ProcessCreateNotification(notificationCreate);
                        break;
                    }
                case AssociationId.Panel_m_spFiducialList:
                    {
                        // A single-reference field is replaced only when it is empty or holds an
                        // object with OID 0. A notification for an already populated field is
                        // ignored.
                        if (_fieldFiducialList == null || _fieldFiducialList.OID == 0)
                        {
                            _fieldFiducialList = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<FiducialList>(SessionInstance, notificationCreate, this);
                        }
                        break;
                    }
                case AssociationId.Panel_m_spPolygonPoints:
                    {
                        _fieldPolygonPoints.ProcessCreateNotification(notificationCreate);
                        break;
                    }
                case AssociationId.Panel_m_spHeightMeasurementPoints:
                    {
                        // This field is also typed as FiducialList and follows the same rule: it
                        // is filled only when null or OID 0.
                        if (_fieldHeightMeasurementPoints == null || _fieldHeightMeasurementPoints.OID == 0)
                        {
                            _fieldHeightMeasurementPoints = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<FiducialList>(SessionInstance, notificationCreate, this);
                        }
                        break;
                    }
                // Association ids not handled above go to the custom hook, so this switch never
                // throws for an unknown AID.
                default:
                    {
                        OnCustomProcessCreateNotification(notificationCreate);
                        break;
                    }
            }
        }

        #endregion internal methods Panel.ProcessCreateNotification

		#region internal methods Panel.ProcessDeleteSubObjectNotification

        /// <summary>
        /// Returns true once one field has claimed the deleted OID. Checks stop at the first match,
        /// and false means neither the fields nor the custom hook recognised it.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // Child panels are checked first. For example, for OID 42 held by the fiducial list,
            // this returns false, and the next check removes the list and returns true without
            // polygon points being checked.
            if (_fieldChildPanels.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }

            // A null field cannot match, so a delete notification for a sub-object that was never
            // created falls through.
            if (_fieldFiducialList != null && _fieldFiducialList.OID == nDeleteSubObjectOid)
            {
                // The sub-object is removed from the named server parent only when there is one;
                // the field is cleared either way.
                if (ServerParentNamed != null)
                {
                    ServerParentNamed.RemoveSubObject(_fieldFiducialList);
                }
                // Clearing the field lets a later create notification for this association fill it
                // again, because the create path checks for null.
                _fieldFiducialList = null;
                return true;
            }

            // Collection fields decide for themselves whether the OID belongs to them, in the same
            // way as child panels.
            if (_fieldPolygonPoints.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }

            // Same removal pattern as the fiducial list, applied to the height measurement points
            // field.
            if (_fieldHeightMeasurementPoints != null && _fieldHeightMeasurementPoints.OID == nDeleteSubObjectOid)
            {
                if (ServerParentNamed != null)
                {
                    ServerParentNamed.RemoveSubObject(_fieldHeightMeasurementPoints);
                }
                _fieldHeightMeasurementPoints = null;
                return true;
            }

            // Only OIDs that none of the four fields claimed reach the custom hook, whose result
            // becomes the method's result.
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        #endregion internal methods Panel.ProcessDeleteSubObjectNotification

        #endregion Internal Methods
    }
}
