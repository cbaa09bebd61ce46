/*
 * Exposes tray reserve settings (zero-point Y offset, colour, component-height handling, default
 * feeder speed profile, X pickup/place rule, and tray length, width and height) as properties that
 * read and write through a remote channel keyed by the object's OID. The first five keep a local
 * field: their getters return it with no remote call, while their setters skip resource objects
 * and unchanged values, push the value to the server inside a session transaction, record the old
 * value for rollback and only then update the field. IsCustomObject, BaseResourceObjectId and the
 * three dimensions keep no local copy and query the server on every read, and the dimension
 * setters write straight through. Every remote call sits in the same retry loop, bounded by the
 * session's MaxNumberOfRetryAttempts, which checks first that the session is alive and hands
 * communication and socket failures to ReliableChannelHelper.
 */
using System;
using System.Drawing;
using System.Linq;
using System.ComponentModel;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using BizObj = Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	public sealed partial class TrayReserveType : ServerObjectBase, IReserveType
    {
		#region Auto Generated Attributes
		/// <summary>
		/// The range and default are declared as attribute metadata for the property; the setter
		/// below does not read them itself.
		/// </summary>
		[RangeValue(-999.999, 999.999)]
		[DefaultValue(0)]
		[Documentation("Offset Y vector from object's origin to 0 point of current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointY Offset is the vector from that origin to the X coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's).               IBoardside\tIPanel\tIReceptacle\tITrayReserveTypeMax\t480.0\t480.0\t999.999\t                  999.999Min\t-480.0\t-480.0\t-999.999\t                 -999.999Default\t0.0\t0.0\t0.0\t                  0.0Refer to online help for more extensive offset information. Refer to OffsetZeroPointY Property for a code example.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double OffsetZeroPointY
        {
            #region Property getter
            // Returns the locally held value with no server round trip, so it reflects the last
            // successful set or whatever filled the field from outside this property.
            get
            {
				return _fieldOffsetZeroPointY;
			}
			#endregion

			#region Property setter
			set
			{
				// Resource objects are read-only from the client side: the setter logs an error
				// and returns, leaving both the server and the local field unchanged.
				if (IsResourceObject)
				{
					Logger.DoLog("TrayReserveType.OffsetZeroPointY: Calling setter on a Resource object " +
								 "will just return. Please adjust the client code to check if IsResourceObject " +
								 "before making calls.", Logger.LogLevel.Error);
					return;
				}

				// An unchanged value returns before any transaction or remote call is made, so
				// setting 1.5 when the field already holds 1.5 costs nothing and adds no rollback
				// entry.
				if (_fieldOffsetZeroPointY.Equals(value)) return;

				// The transaction wraps the whole retry loop, so the write and its rollback record
				// belong to one commit.
				using (var ts = new TransactionScope(SessionInstance))
				{
					int i = 0;
					// The counter i is the shared retry budget; both the liveness check and the
					// error handler receive it by reference, so their changes to it decide whether
					// another attempt is made.
					while (i < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							// While the session is marked dead and is not initializing, no remote
							// call is tried; the helper checks the service and the loop starts
							// over, with no call reaching the channel until the session is alive
							// or initializing.
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
							// The server is written first; if this call throws, the rollback
							// record and the local field below are never touched.
							GetChannel().set_OffsetZeroPointY(OID, value);
							// The old value is recorded before the field is overwritten, so a
							// rollback can restore what the property held before this set.
							RollbackManager.Set(_fieldOffsetZeroPointY, PropertyId.TrayReserveType_OffsetZeroPointY, this);
							_fieldOffsetZeroPointY = value;
							// A successful call marks the session alive again, which lets later
							// calls on the same session skip the liveness branch.
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ex)
						{
							// Communication and socket failures are handed to the helper with the
							// counter and the loop runs again; if the counter reaches the limit,
							// the loop ends without having set the field.
							ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
						catch (Exception e)
						{
							// Any other exception is logged as a warning and rethrown, which
							// leaves the using block before Commit, so the transaction is not
							// committed.
							Logger.DoLog("TrayReserveType:double OffsetZeroPointY: Got exception!", Logger.LogLevel.Warn, e);
							throw;
						}
					}
					// Commit runs whenever the loop exits normally, both after a successful write
					// and after the retry budget runs out.
					ts.Commit();
				}
			}
			#endregion

		}
		[DefaultValue(null)]
		[Documentation(@"Changes an object's color in SIPLACE Pro Desk.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public Color Color
        {
            #region Property getter
            get
            {
				return _fieldColor;
			}
			#endregion

			#region Property setter
			set
			{
				if (IsResourceObject)
				{
					Logger.DoLog("TrayReserveType.Color: Calling setter on a Resource object " +
								 "will just return. Please adjust the client code to check if IsResourceObject " +
								 "before making calls.", Logger.LogLevel.Error);
					return;
				}

				// Color.Equals compares more than ARGB: a known or named colour and the same
				// colour built from ARGB values are not equal, so swapping one for the other still
				// triggers a server call.
				if (_fieldColor.Equals(value)) return;

				using (var ts = new TransactionScope(SessionInstance))
				{
					int i = 0;
					while (i < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
							GetChannel().set_Color(OID, value);
							RollbackManager.Set(_fieldColor, PropertyId.TrayReserveType_Color, this);
							_fieldColor = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
						catch (Exception e)
						{
							Logger.DoLog("TrayReserveType:System.Drawing.Color Color: Got exception!", Logger.LogLevel.Warn, e);
							throw;
						}
					}
					ts.Commit();
				}
			}
			#endregion

		}
		[DefaultValue(true)]
		[Documentation(@"Read only for ILinearReserveType and  ITapeFixedReserveType.  'True' indicates if the height of a component factors into the z axis of its pick-up coordinates.   For instance, if a component would normally be picked up at x1, y1, and z1 in a feeder's reserve and ConsiderComponentHeight is True, the new pick-up coordinates are (x1,y1,z1+ the height of the component). Default: False.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public bool ConsiderComponentHeight
        {
            #region Property getter
            get
            {
				return _fieldConsiderComponentHeight;
			}
			#endregion

			#region Property setter
			set
			{
				if (IsResourceObject)
				{
					Logger.DoLog("TrayReserveType.ConsiderComponentHeight: Calling setter on a Resource object " +
								 "will just return. Please adjust the client code to check if IsResourceObject " +
								 "before making calls.", Logger.LogLevel.Error);
					return;
				}

				if (_fieldConsiderComponentHeight.Equals(value)) return;

				using (var ts = new TransactionScope(SessionInstance))
				{
					int i = 0;
					while (i < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
							// The bool goes to the server unchanged; the default declared above is
							// true.
							GetChannel().set_ConsiderComponentHeight(OID, value);
							RollbackManager.Set(_fieldConsiderComponentHeight, PropertyId.TrayReserveType_ConsiderComponentHeight, this);
							_fieldConsiderComponentHeight = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
						catch (Exception e)
						{
							Logger.DoLog("TrayReserveType:bool ConsiderComponentHeight: Got exception!", Logger.LogLevel.Warn, e);
							throw;
						}
					}
					ts.Commit();
				}
			}
			#endregion

		}
		/// <summary>
		/// The declared range is 0 to 100; the value is sent as a plain int with no conversion.
		/// </summary>
		[RangeValue(0, 100)]
		[DefaultValue(0)]
		[Documentation(@"Always 0 one case of old feeders --) will be named 'default' in guiProbably 2 in case of x feeders medium")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public int DefaultFeederSpeedProfile
        {
            #region Property getter
            get
            {
				return _fieldDefaultFeederSpeedProfile;
			}
			#endregion

			#region Property setter
			set
			{
				if (IsResourceObject)
				{
					Logger.DoLog("TrayReserveType.DefaultFeederSpeedProfile: Calling setter on a Resource object " +
								 "will just return. Please adjust the client code to check if IsResourceObject " +
								 "before making calls.", Logger.LogLevel.Error);
					return;
				}

				// Int equality is exact, so only a different profile number reaches the server.
				if (_fieldDefaultFeederSpeedProfile.Equals(value)) return;

				using (var ts = new TransactionScope(SessionInstance))
				{
					int i = 0;
					while (i < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
							GetChannel().set_DefaultFeederSpeedProfile(OID, value);
							RollbackManager.Set(_fieldDefaultFeederSpeedProfile, PropertyId.TrayReserveType_DefaultFeederSpeedProfile, this);
							_fieldDefaultFeederSpeedProfile = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
						catch (Exception e)
						{
							Logger.DoLog("TrayReserveType:int DefaultFeederSpeedProfile: Got exception!", Logger.LogLevel.Warn, e);
							throw;
						}
					}
					ts.Commit();
				}
			}
			#endregion

		}
		[DefaultValue(PickUpPlaceX.Normal)]
		[Documentation(@"Rules required to pickup and place components based on their width (X dimensions).")]
		[Model(true)]
		public PickUpPlaceX PickUpPlaceX
        {
            #region Property getter
            get
            {
				return _fieldPickUpPlaceX;
			}
			#endregion

			#region Property setter
			set
			{
				if (IsResourceObject)
				{
					Logger.DoLog("TrayReserveType.PickUpPlaceX: Calling setter on a Resource object " +
								 "will just return. Please adjust the client code to check if IsResourceObject " +
								 "before making calls.", Logger.LogLevel.Error);
					return;
				}

				if (_fieldPickUpPlaceX.Equals(value)) return;

				using (var ts = new TransactionScope(SessionInstance))
				{
					int i = 0;
					while (i < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
							// The channel takes the enum as its underlying int, so the server sees
							// the numeric value of the PickUpPlaceX member, not its name.
							GetChannel().set_PickUpPlaceX_Int(OID, (int)value);
							// The rollback record stores the enum value, not the int that was
							// sent.
							RollbackManager.Set(_fieldPickUpPlaceX, PropertyId.TrayReserveType_PickUpPlaceX, this);
							_fieldPickUpPlaceX = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
						catch (Exception e)
						{
							Logger.DoLog("TrayReserveType:ProxyBizTypes.PickUpPlaceX PickUpPlaceX: Got exception!", Logger.LogLevel.Warn, e);
							throw;
						}
					}
					ts.Commit();
				}
			}
			#endregion

		}

		#region GetOnly
		/// <summary>
		/// Not held locally: each read is a fresh server call, so repeated reads cost repeated
		/// round trips.
		/// </summary>
		[Model(false)]
		public bool IsCustomObject
		{
			get
			{
				// Stays false if the loop ends without a successful call, for example when the
				// retry budget is used up.
				bool value = false;
				int i = 0;
				while (i < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}
						value = GetChannel().get_IsCustomObject(OID);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (Exception e)
					{
						Logger.DoLog("TrayReserveType:bool IsCustomObject: Got exception!", Logger.LogLevel.Warn, e);
						throw;
					}
				}
				// The value returned is either the server's answer or the initial false when no
				// attempt succeeded.
				return value;
			}
		}
		[Model(false)]
		public ResourceIDs BaseResourceObjectId
		{
			get
			{
				// Undefined is what the caller gets if no attempt succeeds.
				ResourceIDs value = ResourceIDs.Undefined;
				int i = 0;
				while (i < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}
						// The channel returns an int that is cast to ResourceIDs; C# enum casts do
						// not check membership, so an int with no named member still comes through
						// as a ResourceIDs value.
						value = (ResourceIDs)GetChannel().get_BaseResourceObjectId_Int(OID);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (Exception e)
					{
						Logger.DoLog("TrayReserveType:ProxyBizTypes.ResourceIDs BaseResourceObjectId: Got exception!", Logger.LogLevel.Warn, e);
						throw;
					}
				}
				return value;
			}
		}
		#endregion
		#region GetSet
		/// <summary>
		/// The tray dimensions keep no local field; every get and set goes to the server.
		/// </summary>
		[DefaultValue(0)]
		[Documentation(@"Specify the Length of the Waffle Pack Tray")]
		[Model(false)]
		public double Length
		{
			get
			{
				// Stays 0 if every attempt fails, so a 0 here can mean either a real zero length
				// or no answer.
				double value = 0;
				int i = 0;
				while (i < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}
						// The channel result is cast to double before it is returned.
						value = (double)GetChannel().get_Length(OID);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (Exception e)
					{
						Logger.DoLog("TrayReserveType:double Length: Got exception!", Logger.LogLevel.Warn, e);
						throw;
					}
				}
				return value;
			}
			// Unlike the properties above, this setter has no resource-object guard, no equality
			// check and no rollback record: every assignment, even of the current value, goes to
			// the server inside a transaction.
			set
			{
				using (var ts = new TransactionScope(SessionInstance))
				{
					int i = 0;
					while (i < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
							// On success only the session liveness flag changes locally, because
							// no copy of the length is kept here.
							GetChannel().set_Length(OID, value);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
						catch (Exception e)
						{
							Logger.DoLog("TrayReserveType:double Length: Got exception!", Logger.LogLevel.Warn, e);
							throw;
						}
					}
					// Reached after success or after the retry budget runs out, so the transaction
					// is committed in both cases.
					ts.Commit();
				}
			}
		}
		#endregion
		#region GetSet
		/// <summary>
		/// Width follows the same pattern as Length: read from the server each time, with a default
		/// of 0 when no attempt succeeds.
		/// </summary>
		[DefaultValue(0)]
		[Documentation(@"Specify the Width of the Waffle Pack Tray")]
		[Model(false)]
		public double Width
		{
			get
			{
				double value = 0;
				int i = 0;
				while (i < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}
						// The channel result is cast to double before it is returned.
						value = (double)GetChannel().get_Width(OID);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (Exception e)
					{
						Logger.DoLog("TrayReserveType:double Width: Got exception!", Logger.LogLevel.Warn, e);
						throw;
					}
				}
				return value;
			}
			set
			{
				using (var ts = new TransactionScope(SessionInstance))
				{
					int i = 0;
					while (i < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
							// Written straight to the server with no check against the current
							// width and no rollback entry.
							GetChannel().set_Width(OID, value);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
						catch (Exception e)
						{
							Logger.DoLog("TrayReserveType:double Width: Got exception!", Logger.LogLevel.Warn, e);
							throw;
						}
					}
					// Committed whether the loop ended on success or on an exhausted retry budget.
					ts.Commit();
				}
			}
		}
		#endregion
		#region GetSet
		/// <summary>
		/// Height follows the same uncached pattern as Length and Width.
		/// </summary>
		[DefaultValue(0)]
		[Documentation(@"Specify the Height of the Waffle Pack Tray")]
		[Model(false)]
		public double Height
		{
			get
			{
				double value = 0;
				int i = 0;
				while (i < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}
						// The channel result is cast to double before it is returned.
						value = (double)GetChannel().get_Height(OID);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (Exception e)
					{
						Logger.DoLog("TrayReserveType:double Height: Got exception!", Logger.LogLevel.Warn, e);
						throw;
					}
				}
				// Returns 0 when no attempt succeeded, which a caller cannot tell apart from a
				// real height of 0.
				return value;
			}
			set
			{
				using (var ts = new TransactionScope(SessionInstance))
				{
					int i = 0;
					while (i < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
							// Written straight to the server; a later get reads it back from
							// there, not from a local field.
							GetChannel().set_Height(OID, value);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
						catch (Exception e)
						{
							Logger.DoLog("TrayReserveType:double Height: Got exception!", Logger.LogLevel.Warn, e);
							throw;
						}
					}
					// Committed on loop exit; an exception other than a communication or socket
					// failure skips this because it is rethrown first.
					ts.Commit();
				}
			}
		}
		#endregion
		#endregion
    }
}
