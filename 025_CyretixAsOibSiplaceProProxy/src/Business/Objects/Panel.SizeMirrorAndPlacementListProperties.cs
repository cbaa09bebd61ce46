/*
 * Exposes a panel's offset, width, height, size point, mirroring, ink spot names, barcode
 * fiducial, rigid-body correction flag and placement-list link as properties that read from and
 * write to a server through GetChannel(). Every GetChannel() call sits in the same retry loop:
 * when the session is neither alive nor initializing, ReliableChannelHelper.ForceCheckAlive gets
 * that pass, communication and socket errors go to HandleCommunicationError, and any other
 * exception is logged and rethrown. Each setter that gets past its no-change test writes inside a
 * TransactionScope on the shared SessionInstance and commits it after the loop. Only OffsetY and
 * PlacementList, the two properties marked Model(true), keep a local field; every other property
 * queries the server on each get.
 */
using System;
using System.ComponentModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{

    /// <summary>
    ///    The Panel class
    /// </summary>
	public sealed partial class Panel : NonServerObjectBase
	{
        #region Properties
		/// <summary>
		///   Offset Y vector relative to the parent object in mm's.  
		///   The Y direction is perpendicular to the direction the board moves
		///   through the printer/placement machine.Default: 0.0 mm.
		/// </summary>
        [RangeValue(double.MinValue, double.MaxValue)]
        [DefaultValue(0)]
        [Documentation("Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.Default: 0.0 mm.")]
		[Model(true)]
		public  double  OffsetY
		{
			// Returns the locally held _fieldOffsetY without contacting the server, unlike the
			// Model(false) properties below, which read from the channel on every access.
			get
			{
				return _fieldOffsetY;
			}
			// The no-change test uses double.Equals, so setting 0.0 over 0.0 returns before any
			// transaction is opened, and NaN over NaN also counts as unchanged because
			// double.Equals treats two NaN values as equal.
			set
			{
				// If set to the same value, do nothing, just exit....
 				if (_fieldOffsetY.Equals(value))
					return;

				// Start transaction
				using (var transaction = new TransactionScope(SessionInstance))
				{
					// Each pass is one attempt, and counter is passed by ref to the helpers, which
					// can change it, so the number of passes is not fixed by
					// MaxNumberOfRetryAttempts alone. If no pass reaches break, the loop just ends
					// and the code after it still runs.
					for (var counter = 0; counter < SessionInstance.MaxNumberOfRetryAttempts; counter++)
					{
						try
						{
							// if not valid, create it
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								// With the session marked dead outside initialization, no server
								// call is made on this pass; the helper is given counter to
								// adjust, and continue moves to the next pass.
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref counter);
								continue;								
							}

							// send value to the server
							GetChannel().set_OffsetY(OID, ParentId, ServerObjectId, value);
							// The server write comes first, so if it throws, neither the rollback
							// entry nor the local field is touched and the next pass repeats the
							// whole step. RollbackManager receives the old value because
							// _fieldOffsetY is overwritten only on the following line; swapping
							// the two would record the new value instead.
							RollbackManager.Set(_fieldOffsetY, PropertyId.Panel_OffsetY, this);

							// update the private field.
							_fieldOffsetY = value;

							// Communication success.
							this.SessionInstance.IsServiceAlive = true;

							// done
							break;
						}
						catch (System.ServiceModel.CommunicationException newexception)
						{
							// Communication and socket failures are not rethrown here; the helper
							// steers the loop through the ref counter, and this loop sets
							// IsServiceAlive back to true only after a call succeeds.
							ReliableChannelHelper.HandleCommunicationError(ref counter, newexception, this.SessionInstance);
						}
						catch (System.Net.Sockets.SocketException newexception)
						{
							ReliableChannelHelper.HandleCommunicationError(ref counter, newexception, this.SessionInstance);
						}
						catch (Exception ex)
						{
							// Any other exception is logged with the property name and rethrown,
							// which leaves the using block before Commit, so the transaction is
							// only disposed and the local field keeps its old value.
							Logger.DoLog("Panel:double OffsetY: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}

					// Commit runs once the loop is over, whether it ended by break or by running
					// out of attempts.
					transaction.Commit();
				}

				// The business-rule hook runs only after the transaction block and only when the
				// value differed from the cached one, since the early return above skips it.
				OnBusinessRuleCheckSetOffsetY();
			}
		}

		/// <summary>
		///   Specify the panel width
		/// </summary>
		[RangeValue(0, 2000)]
        [DefaultValue(25)]
        [Documentation("Specify the panel width")]
		[Model(false)]
		public  double  SizeX
		{
			// Reads the width from the server on each access; returnValue starts at 0, so 0 is
			// what comes back if no attempt succeeds.
			get
			{
				double returnValue = 0;
				// Example: with MaxNumberOfRetryAttempts at 3, three communication errors in a row
				// and counter left unchanged by the helper, counter reaches 3, the loop exits
				// without a result and the getter returns 0.
				for (var counter = 0; counter < SessionInstance.MaxNumberOfRetryAttempts; counter++)
				{
					try
					{
						// if not valid, create it
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
											ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref counter);
											continue;								
						}

						// Get value from the server
						returnValue = GetChannel().get_SizeX(OID, ParentId, ServerObjectId);

						// Communication success.
						this.SessionInstance.IsServiceAlive = true;

						// done
						break;
					}
					catch (System.ServiceModel.CommunicationException newexception)
					{
						ReliableChannelHelper.HandleCommunicationError(ref counter, newexception, this.SessionInstance);
					}
					catch (System.Net.Sockets.SocketException newexception)
					{
						ReliableChannelHelper.HandleCommunicationError(ref counter, newexception, this.SessionInstance);
					}
					catch (Exception ex)
					{
						// Only exceptions other than communication and socket errors reach the
						// caller; those two kinds are absorbed by the retry handling above.
						Logger.DoLog("Panel:double SizeX: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				return returnValue;
			}
			// Unlike OffsetY there is no no-change test, no rollback entry and no local field, so
			// every assignment opens a transaction and sends the value. The RangeValue bounds of 0
			// to 2000 are not checked before the value is sent.
			set
			{
				// Start transaction
				using (var transaction = new TransactionScope(SessionInstance))
				{
					for (var counter = 0; counter < SessionInstance.MaxNumberOfRetryAttempts; counter++)
					{
						try
						{
							// if not valid, create it
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref counter);
								continue;								
							}

							// send value to the server
							GetChannel().set_SizeX(OID, ParentId, ServerObjectId, value);

							// Communication success.
							this.SessionInstance.IsServiceAlive = true;

							// done
							break;
						}
						catch (System.ServiceModel.CommunicationException newexception)
						{
							ReliableChannelHelper.HandleCommunicationError(ref counter, newexception, this.SessionInstance);
						}
						catch (System.Net.Sockets.SocketException newexception)
						{
							ReliableChannelHelper.HandleCommunicationError(ref counter, newexception, this.SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("Panel:double SizeX: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}

					// Committed after the loop; a subsequent get reads the width back from the
					// server rather than from any local copy.
					transaction.Commit();
				}
			}
		}

		/// <summary>
		///   Specify the panel height
		/// </summary>
		[RangeValue(0, 2000)]
        [DefaultValue(20)]
        [Documentation("Specify the panel height")]
		[Model(false)]
		public  double  SizeY
		{
			// Same scheme as SizeX for the height: one server read per access, with 0 returned if
			// no attempt succeeds.
			get
			{
				double returnValue = 0;
				for (var counter = 0; counter < SessionInstance.MaxNumberOfRetryAttempts; counter++)
				{
					try
					{
						// if not valid, create it
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
											ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref counter);
											continue;								
						}

						// Get value from the server
						returnValue = GetChannel().get_SizeY(OID, ParentId, ServerObjectId);

						// Communication success.
						this.SessionInstance.IsServiceAlive = true;

						// done
						break;
					}
					catch (System.ServiceModel.CommunicationException newexception)
					{
						ReliableChannelHelper.HandleCommunicationError(ref counter, newexception, this.SessionInstance);
					}
					catch (System.Net.Sockets.SocketException newexception)
					{
						ReliableChannelHelper.HandleCommunicationError(ref counter, newexception, this.SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("Panel:double SizeY: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				return returnValue;
			}
			// Each assignment is sent even when it equals the current height, since nothing here
			// compares old and new values.
			set
			{
				// Start transaction
				using (var transaction = new TransactionScope(SessionInstance))
				{
					for (var counter = 0; counter < SessionInstance.MaxNumberOfRetryAttempts; counter++)
					{
						try
						{
							// if not valid, create it
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref counter);
								continue;								
							}

							// send value to the server
							GetChannel().set_SizeY(OID, ParentId, ServerObjectId, value);

							// Communication success.
							this.SessionInstance.IsServiceAlive = true;

							// done
							break;
						}
						catch (System.ServiceModel.CommunicationException newexception)
						{
							ReliableChannelHelper.HandleCommunicationError(ref counter, newexception, this.SessionInstance);
						}
						catch (System.Net.Sockets.SocketException newexception)
						{
							ReliableChannelHelper.HandleCommunicationError(ref counter, newexception, this.SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("Panel:double SizeY: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}

					transaction.Commit();
				}
			}
		}

		/// <summary>
		/// Size returns the panel size as a PolygonPoint proxy object; the getter calls get_SizeNi
		/// and wraps the contract object it receives.
		/// </summary>
		[Model(false)]
		public  PolygonPoint  Size
		{
			get
			{
				PolygonPoint returnValue = null;
				for (var counter = 0; counter < SessionInstance.MaxNumberOfRetryAttempts; counter++)
				{
					try
					{
						// if not valid, create it
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
											ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref counter);
											continue;								
						}

						// Get value from the server
						var data = GetChannel().get_SizeNi(OID, ParentId, ServerObjectId);
 						// A null from the server stays null; otherwise GetOrCreateNonserver maps
 						// the contract PolygonPoint to the proxy PolygonPoint, with this panel
 						// passed along as the last argument.
 						if (data != null)
							returnValue = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PolygonPoint, PolygonPoint>(SessionInstance, data, this);

						// Communication success.
						this.SessionInstance.IsServiceAlive = true;

						// done
						break;
					}
					catch (System.ServiceModel.CommunicationException newexception)
					{
						ReliableChannelHelper.HandleCommunicationError(ref counter, newexception, this.SessionInstance);
					}
					catch (System.Net.Sockets.SocketException newexception)
					{
						ReliableChannelHelper.HandleCommunicationError(ref counter, newexception, this.SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("Panel:ProxyBiz.PolygonPoint Size: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				return returnValue;
			}
			set
			{
				// The current size is fetched through the getter, so the no-change test costs one
				// server round trip. Example: old null and new null returns at once; a non-null
				// old value that Equals the new one returns; old null with a non-null value goes
				// on to the write.
				var oldValue = Size;
				if ((oldValue != null && oldValue.Equals(value)) || oldValue == null && value == null)
					return;

				// Check if the business object has been initialized correctly...
				ValidateObjectSessionInstances(value);

				// Start transaction
				using (var transaction = new TransactionScope(SessionInstance))
				{
					// A non-null value is sent by its OID through set_SizeRef, so only the
					// object's id is transmitted; null goes through set_Size to clear it. No local
					// field or rollback entry is kept for Size.
					for (var counter = 0; counter < SessionInstance.MaxNumberOfRetryAttempts; counter++)
					{
						try
						{
							// if not valid, create it
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref counter);
								continue;								
							}

							// send value to the server
							if (value != null)
								GetChannel().set_SizeRef(OID, ParentId, ServerObjectId, value.OID);
							else
								GetChannel().set_Size(OID, ParentId, ServerObjectId, null);

							// Communication success.
							this.SessionInstance.IsServiceAlive = true;

							// done
							break;
						}
						catch (System.ServiceModel.CommunicationException newexception)
						{
							ReliableChannelHelper.HandleCommunicationError(ref counter, newexception, this.SessionInstance);
						}
						catch (System.Net.Sockets.SocketException newexception)
						{
							ReliableChannelHelper.HandleCommunicationError(ref counter, newexception, this.SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("Panel:ProxyBiz.PolygonPoint Size: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}

					// Committed after the loop; the new size is visible only through the next
					// getter call, which reads it from the server again.
					transaction.Commit();
				}
			}
		}

		/// <summary>
		///   Specify if the Panel is Mirrored or not.
		/// </summary>
        [DefaultValue(false)]
        [Documentation("Specify if the Panel is Mirrored or not.")]
		[Model(false)]
		public  bool  Mirrored
		{
			// Read from the server on each access; false also comes back when no attempt succeeds,
			// so the caller gets the same result for a failed read and an unmirrored panel.
			get
			{
				bool returnValue = false;
				for (var counter = 0; counter < SessionInstance.MaxNumberOfRetryAttempts; counter++)
				{
					try
					{
						// if not valid, create it
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
											ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref counter);
											continue;								
						}

						// Get value from the server
						returnValue = GetChannel().get_Mirrored(OID, ParentId, ServerObjectId);

						// Communication success.
						this.SessionInstance.IsServiceAlive = true;

						// done
						break;
					}
					catch (System.ServiceModel.CommunicationException newexception)
					{
						ReliableChannelHelper.HandleCommunicationError(ref counter, newexception, this.SessionInstance);
					}
					catch (System.Net.Sockets.SocketException newexception)
					{
						ReliableChannelHelper.HandleCommunicationError(ref counter, newexception, this.SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("Panel:bool Mirrored: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				return returnValue;
			}
			// There is no comparison with the current flag, so setting the same value still opens
			// a transaction and calls set_Mirrored.
			set
			{
				// Start transaction
				using (var transaction = new TransactionScope(SessionInstance))
				{
					for (var counter = 0; counter < SessionInstance.MaxNumberOfRetryAttempts; counter++)
					{
						try
						{
							// if not valid, create it
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref counter);
								continue;								
							}

							// send value to the server
							GetChannel().set_Mirrored(OID, ParentId, ServerObjectId, value);

							// Communication success.
							this.SessionInstance.IsServiceAlive = true;

							// done
							break;
						}
						catch (System.ServiceModel.CommunicationException newexception)
						{
							ReliableChannelHelper.HandleCommunicationError(ref counter, newexception, this.SessionInstance);
						}
						catch (System.Net.Sockets.SocketException newexception)
						{
							ReliableChannelHelper.HandleCommunicationError(ref counter, newexception, this.SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("Panel:bool Mirrored: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}

					transaction.Commit();
				}
			}
		}

		/// <summary>
		///   Returns a static string Array of the available InkSpots for this Panel
		/// </summary>
		[Documentation("Returns a static string Array of the available InkSpots for this Panel")]
		[Model(false)]
		public  System.Collections.ArrayList  InkSpotNameList
		{
			// Read-only, as there is no setter. The ArrayList from the channel is returned
			// directly, and null is returned if no attempt succeeds.
			get
			{
				System.Collections.ArrayList returnValue = null;
				for (var counter = 0; counter < SessionInstance.MaxNumberOfRetryAttempts; counter++)
				{
					try
					{
						// if not valid, create it
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
											ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref counter);
											continue;								
						}

						// Get value from the server
						returnValue = GetChannel().get_InkSpotNameList(OID, ParentId, ServerObjectId);

						// Communication success.
						this.SessionInstance.IsServiceAlive = true;

						// done
						break;
					}
					catch (System.ServiceModel.CommunicationException newexception)
					{
						ReliableChannelHelper.HandleCommunicationError(ref counter, newexception, this.SessionInstance);
					}
					catch (System.Net.Sockets.SocketException newexception)
					{
						ReliableChannelHelper.HandleCommunicationError(ref counter, newexception, this.SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("Panel:System.Collections.ArrayList InkSpotNameList: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				return returnValue;
			}
		}

		/// <summary>
		/// BarcodeFiducial follows the same pattern as Size: a FiducialPlacement proxy is built
		/// from get_BarcodeFiducialNi data, and writes either send the fiducial's OID or clear the
		/// link with null.
		/// </summary>
		[Model(false)]
		public  FiducialPlacement  BarcodeFiducial
		{
			get
			{
				FiducialPlacement returnValue = null;
				for (var counter = 0; counter < SessionInstance.MaxNumberOfRetryAttempts; counter++)
				{
					try
					{
						// if not valid, create it
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
											ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref counter);
											continue;								
						}

						// Get value from the server
						var data = GetChannel().get_BarcodeFiducialNi(OID, ParentId, ServerObjectId);
 						if (data != null)
							returnValue = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FiducialPlacement, FiducialPlacement>(SessionInstance, data, this);

						// Communication success.
						this.SessionInstance.IsServiceAlive = true;

						// done
						break;
					}
					catch (System.ServiceModel.CommunicationException newexception)
					{
						ReliableChannelHelper.HandleCommunicationError(ref counter, newexception, this.SessionInstance);
					}
					catch (System.Net.Sockets.SocketException newexception)
					{
						ReliableChannelHelper.HandleCommunicationError(ref counter, newexception, this.SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("Panel:ProxyBiz.FiducialPlacement BarcodeFiducial: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				return returnValue;
			}
			set
			{
				// Reading the old value goes to the server through the getter; the same null and
				// Equals rules as in Size decide whether the write is skipped.
				var oldValue = BarcodeFiducial;
				if ((oldValue != null && oldValue.Equals(value)) || oldValue == null && value == null)
					return;

				// Check if the business object has been initialized correctly...
				ValidateObjectSessionInstances(value);

				// Start transaction
				using (var transaction = new TransactionScope(SessionInstance))
				{
					// ValidateObjectSessionInstances has already run on value, including when
					// value is null, before this transaction opens.
					for (var counter = 0; counter < SessionInstance.MaxNumberOfRetryAttempts; counter++)
					{
						try
						{
							// if not valid, create it
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref counter);
								continue;								
							}

							// send value to the server
							if (value != null)
								GetChannel().set_BarcodeFiducialRef(OID, ParentId, ServerObjectId, value.OID);
							else
								GetChannel().set_BarcodeFiducial(OID, ParentId, ServerObjectId, null);

							// Communication success.
							this.SessionInstance.IsServiceAlive = true;

							// done
							break;
						}
						catch (System.ServiceModel.CommunicationException newexception)
						{
							ReliableChannelHelper.HandleCommunicationError(ref counter, newexception, this.SessionInstance);
						}
						catch (System.Net.Sockets.SocketException newexception)
						{
							ReliableChannelHelper.HandleCommunicationError(ref counter, newexception, this.SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("Panel:ProxyBiz.FiducialPlacement BarcodeFiducial: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}

					transaction.Commit();
				}
			}
		}

		/// <summary>
		/// Boolean flag held only on the server; the getter reads it each time and the setter
		/// writes without comparing against the current value.
		/// </summary>
		[Model(false)]
		public  bool  IsRigidBodyPositionCorrection
		{
			get
			{
				bool returnValue = false;
				for (var counter = 0; counter < SessionInstance.MaxNumberOfRetryAttempts; counter++)
				{
					try
					{
						// if not valid, create it
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
											ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref counter);
											continue;								
						}

						// Get value from the server
						returnValue = GetChannel().get_IsRigidBodyPositionCorrection(OID, ParentId, ServerObjectId);

						// Communication success.
						this.SessionInstance.IsServiceAlive = true;

						// done
						break;
					}
					catch (System.ServiceModel.CommunicationException newexception)
					{
						ReliableChannelHelper.HandleCommunicationError(ref counter, newexception, this.SessionInstance);
					}
					catch (System.Net.Sockets.SocketException newexception)
					{
						ReliableChannelHelper.HandleCommunicationError(ref counter, newexception, this.SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("Panel:bool IsRigidBodyPositionCorrection: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				// false is returned when the loop ends without a successful read.
				return returnValue;
			}
			set
			{
				// Start transaction
				using (var transaction = new TransactionScope(SessionInstance))
				{
					for (var counter = 0; counter < SessionInstance.MaxNumberOfRetryAttempts; counter++)
					{
						try
						{
							// if not valid, create it
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref counter);
								continue;								
							}

							// send value to the server
							GetChannel().set_IsRigidBodyPositionCorrection(OID, ParentId, ServerObjectId, value);

							// Communication success.
							this.SessionInstance.IsServiceAlive = true;

							// done
							break;
						}
						catch (System.ServiceModel.CommunicationException newexception)
						{
							ReliableChannelHelper.HandleCommunicationError(ref counter, newexception, this.SessionInstance);
						}
						catch (System.Net.Sockets.SocketException newexception)
						{
							ReliableChannelHelper.HandleCommunicationError(ref counter, newexception, this.SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("Panel:bool IsRigidBodyPositionCorrection: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}

					// Committed after the loop; as with the other Model(false) properties, nothing
					// is cached locally, so no rollback entry is made here.
					transaction.Commit();
				}
			}
		}

        /// <summary>
        ///   A Placement list contains all the necessary component placement data to place components on a board (via board sides and panels).  Use this type of link to maintain a live connection to a placement list.
        /// </summary>
        [Documentation("A Placement list contains all the necessary component placement data to place components on a board (via board sides and panels).  Use this type of link to maintain a live connection to a placement list.")]

        [TypeConverter(typeof(ExpandableObjectConverter))]
        [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
        [DefaultValue(null)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Coupler)]
        public PlacementList PlacementList
        {
            // Lazily resolves the linked list: only when nothing is cached and the coupler id
            // reports IsLoaded is the object created or fetched from that id, and from then on the
            // cached object is returned without another lookup. With no loaded id and nothing
            // cached, null is returned.
            get
            {
                try
                {
                    // if not loaded, load it from server
                    if (_fieldPlacementList == null && _fieldPlacementListId.IsLoaded)
                        _fieldPlacementList = ObjectInstanceHelper.GetOrCreateServerFromCoupler<PlacementList>(SessionInstance, _fieldPlacementListId);

                    return _fieldPlacementList;
                }
                catch (Exception ex)
                {
                    // Lookup failures are logged and rethrown; there is no retry loop here because
                    // no GetChannel() call is made directly in this getter.
                    Logger.DoLog("Panel:ProxyBiz.PlacementList PlacementList: Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
            // The write is skipped when value Equals the cached object, or when value is null and
            // no id is loaded, so there is nothing to clear. If an id is loaded but nothing is
            // cached yet, the Equals test cannot match and the write goes ahead even for the same
            // list.
            set
            {
                // Has a changed happened?
                if ((_fieldPlacementList != null && _fieldPlacementList.Equals(value)) ||
                    !_fieldPlacementListId.IsLoaded && value == null)
                    return;

                // Check if the business object has been initialized correctly...
                ValidateObjectSessionInstances(value);

                // send new ID to the server
                using (var transaction = new TransactionScope(this.SessionInstance))
                {
                    for (var counter = 0; counter < SessionInstance.MaxNumberOfRetryAttempts; counter++)
                    {
                        try
                        {
                            // if not valid, create it
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref counter);
                                continue;
                            }


                            // The server is updated first, and local state changes only after that
                            // call returns, so a communication error leaves the id and cache as
                            // they were for the next attempt.
                            if (value != null)
                            {
                                GetChannel().set_PlacementListRef(OID, ParentId, ServerObjectId, value.OID);
                                // Reading PlacementList here runs the getter while
                                // _fieldPlacementListId still holds the old id, so the previous
                                // list is loaded if it was not cached; that old object is what
                                // gets recorded for rollback. Moving SetOID above this line could
                                // make the getter resolve the new id instead.
                                _fieldPlacementList = PlacementList;
                                // The coupler id is switched to the new list's OID only after the
                                // old object has been captured.
                                _fieldPlacementListId.SetOID(value.OID, SessionInstance);
                                // The rollback entry stores the previous list under
                                // Panel_PlacementListRef before the cache is pointed at value on
                                // the next line.
                                RollbackManager.Set(_fieldPlacementList, PropertyId.Panel_PlacementListRef, this);
                                _fieldPlacementList = value;
                            }
                            else
                            {
                                // Clearing sends null through set_PlacementList rather than the
                                // Ref call, then follows the same order of capturing the old list,
                                // changing the id, recording it and replacing the cache, with 0
                                // stored as the id.
                                GetChannel().set_PlacementList(OID, ParentId, ServerObjectId, null);
                                _fieldPlacementList = PlacementList;
                                _fieldPlacementListId.SetOID(0, SessionInstance);
                                RollbackManager.Set(_fieldPlacementList, PropertyId.Panel_PlacementListRef, this);
                                _fieldPlacementList = null;
                            }

                            // Communication success.
                            SessionInstance.IsServiceAlive = true;

                            // done
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException newexception)
                        {
                            // As in the other setters, these two handlers keep the loop going
                            // under the helper's control instead of passing the error to the
                            // caller.
                            ReliableChannelHelper.HandleCommunicationError(ref counter, newexception, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException newexception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref counter, newexception, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // An unexpected exception stops the loop and skips Commit; if it was
                            // thrown by the server call, the id and cache are still unchanged.
                            Logger.DoLog("Panel:ProxyBiz.PlacementList PlacementList: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }

                    // Commit follows the loop even when no attempt got through, in which case the
                    // id and cache were never changed.
                    transaction.Commit();
                }
            }
        }
		#endregion Properties
	}
}
