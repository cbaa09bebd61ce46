namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	using System.Linq;
	
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Drawing.Design;
	using System.Net.Sockets;
	using Architecture = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
	using System.Runtime.Serialization;
	using System.ComponentModel;
	using Attributes = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
	
	using BizObjects = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
	using BizTypes = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
	using ProxyTypes = Cyretix.As.Oib.SiplacePro.Proxy.Types;
	using BaseClass = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
	using BizInterfaceProxy = Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;


		public sealed partial class ComponentShape : Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase, BizInterfaceProxy.IRestrictionObjectBase, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject, System.Runtime.Serialization.IDeserializationCallback, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo
		{
	/// <summary>
	/// Reloads the object.
	/// </summary>
	public override void Reload()
	{
		// The retry counter only moves forward inside the ReliableChannelHelper calls, which take
		// it by ref. The number of attempts is therefore decided there, not by this loop.
		int retry = 0;
		while (retry < SessionInstance.MaxNumberOfRetryAttempts)
		{
			try
			{
				// >>> Issue number: 000427 
				// >>> Comment: Check the status of session, it will help if service is not reachable when proxy is instantiate
				if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
				{
					// This path only probes the service and does not load anything. The while loop
					// then tries again once the session reports the service alive, or once the
					// helper has advanced retry.
					Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
				}
				else
				{
					// <<<
					BizObjects.ComponentShape bo = this.GetChannel().LoadNi(OID);
					// The local state is overwritten only after LoadNi has returned. A
					// communication failure during the call leaves the previously loaded values
					// untouched.
					this.LoadData(bo);

					// >>> Issue number: 000427 
					// >>> Comment: Set the flag to true, to indicate that server is running
					SessionInstance.IsServiceAlive = true;
					// <<<

					return;
				}
			}
			catch (System.ServiceModel.CommunicationException exceptionInstance)
			{
				// >>> Issue number: 000427 
				// >>> Comment: Check for the problem with communication
				Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, exceptionInstance, SessionInstance);
				// <<<
			}
			catch (SocketException exceptionInstance)
			{
				// >>> Issue number: 000427 
				// >>> Comment: Check for the problem with communication
				Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, exceptionInstance, SessionInstance);
				// <<<
			}
			catch (Exception e)
			{
				// Anything other than a communication or socket failure is logged and rethrown
				// without a retry. C# requires this general catch to come after the two specific
				// ones, or they would never be reached.
				Common.Proxy.Logging.Logger.DoLog("ComponentShape.Reload(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.FAIL, e);
				throw;
			}
		}
	}

/// <summary>
/// ComponentShape# Adding Handler.
/// </summary>
/// <param name="sender">Instance which triggered the event.</param>
/// <param name="args">Dictionary event parameters.</param>
/// <returns>Transaction identifier.</returns>
private int OnReserveTypesAdding(object sender, Architecture.Collections.DictionaryChangeArgs args)
{
	// Only the comment handlers fill in a server transaction identifier. Every other collection
	// handler returns -1.
	int TransactionID = -1;
	using (Architecture.Objects.TransactionScope scope = new Architecture.Objects.TransactionScope(SessionInstance))
	{
		// Both the key and the value must belong to this object's session before their OIDs are
		// sent to the server.
		ValidateObjectSessionInstances(args.Key);
		ValidateObjectSessionInstances(args.Value);
		// The key only needs to be an ObjectBase, but the value must be a FeederOffset. Any other
		// value type fails the cast before the server is called.
		this.GetChannel().ReserveTypesAdd(OID, ((Architecture.BaseClasses.ObjectBase)args.Key).OID, ((FeederOffset)args.Value).OID);
		scope.Commit();
	}
	// The business rule check runs only after the server change has been committed. If the server
	// call throws, the check is skipped.
	OnReserveTypesAddingBusinessRuleCheck(args);
	return TransactionID;
}

/// <summary>
/// ComponentShape# Removing Handler.
/// </summary>
/// <param name="sender">Instance which triggered the event.</param>
/// <param name="args">Dictionary event parameters.</param>
/// <returns>Transaction identifier.</returns>
private int OnReserveTypesRemoving(object sender, Architecture.Collections.DictionaryChangeArgs args)
{
	int TransactionID = -1;
	using (Architecture.Objects.TransactionScope scope = new Architecture.Objects.TransactionScope(SessionInstance))
	{
		// Removal is keyed on the reserve type alone, so the FeederOffset value plays no part
		// here.
		this.GetChannel().ReserveTypesRemove(OID, ((Architecture.BaseClasses.ObjectBase)args.Key).OID);
		scope.Commit();
	}
	// As with adding, the rule check runs only after the scope has committed.
	OnReserveTypesRemovingBusinessRuleCheck(args);
	return TransactionID;
}

/// <summary>
/// ComponentShape# Clearing Handler.
/// </summary>
/// <param name="sender">Instance which triggered the event.</param>
/// <param name="args">Dictionary event parameters.</param>
/// <returns>Transaction identifier.</returns>
private int OnReserveTypesClearing(object sender, Architecture.Collections.DictionaryChangeArgs args)
{
	int TransactionID = -1;
	using (Architecture.Objects.TransactionScope scope = new Architecture.Objects.TransactionScope(SessionInstance))
	{
		this.GetChannel().ReserveTypesClear(OID);
		scope.Commit();
	}
	return TransactionID;
}

/// <summary>
/// ComponentShape# Adding Handler.
/// </summary>
/// <param name="sender">Instance which triggered the event.</param>
/// <param name="args">Dictionary event parameters.</param>
/// <returns>Transaction identifier.</returns>
private int OnCommentsAdding(object sender, Architecture.Collections.DictionaryChangeArgs args)
{
	int TransactionID = -1;
	using (Architecture.Objects.TransactionScope scope = new Architecture.Objects.TransactionScope(SessionInstance))
	{
		// The key is unboxed straight to Int32, so a boxed key of any other numeric type throws
		// InvalidCastException. The transaction identifier returned by the server is passed back
		// to the caller.
		TransactionID = this.GetChannel().CommentsAdd2(OID, (System.Int32)args.Key, (System.String)args.Value);
		scope.Commit();
	}
	return TransactionID;
}

/// <summary>
/// ComponentShape# Removing Handler.
/// </summary>
/// <param name="sender">Instance which triggered the event.</param>
/// <param name="args">Dictionary event parameters.</param>
/// <returns>Transaction identifier.</returns>
private int OnCommentsRemoving(object sender, Architecture.Collections.DictionaryChangeArgs args)
{
	int TransactionID = -1;
	using (Architecture.Objects.TransactionScope scope = new Architecture.Objects.TransactionScope(SessionInstance))
	{
		this.GetChannel().CommentsRemove(OID, (System.Int32)args.Key);
		scope.Commit();
	}
	return TransactionID;
}

/// <summary>
/// ComponentShape# Clearing Handler.
/// </summary>
/// <param name="sender">Instance which triggered the event.</param>
/// <param name="args">Dictionary event parameters.</param>
/// <returns>Transaction identifier.</returns>
private int OnCommentsClearing(object sender, Architecture.Collections.DictionaryChangeArgs args)
{
	int TransactionID = -1;
	using (Architecture.Objects.TransactionScope scope = new Architecture.Objects.TransactionScope(SessionInstance))
	{
		this.GetChannel().CommentsClear(OID);
		scope.Commit();
	}
	return TransactionID;
}

/// <summary>
/// ComponentShape# Adding Handler.
/// </summary>
/// <param name="sender">Instance which triggered the event.</param>
/// <param name="args">List event parameters.</param>
/// <returns>Transaction identifier.</returns>
private int OnExternalLinksAdding(object sender, Architecture.Collections.ListChangeArgs args)
{
	int TransactionID = -1;
	using (Architecture.Objects.TransactionScope scope = new Architecture.Objects.TransactionScope(SessionInstance))
	{
		ValidateObjectSessionInstances(args.Item);
		// The item's OID is sent, so the item must already exist on the server in this session,
		// which the call above checks.
		this.GetChannel().ExternalLinksAdd(OID, ((ExternalLink)args.Item).OID);
		scope.Commit();
	}
	return TransactionID;
}

/// <summary>
/// ComponentShape# Removing Handler.
/// </summary>
/// <param name="sender">Instance which triggered the event.</param>
/// <param name="args">List event parameters.</param>
/// <returns>Transaction identifier.</returns>
private int OnExternalLinksRemoving(object sender, Architecture.Collections.ListChangeArgs args)
{
	int TransactionID = -1;
	using (Architecture.Objects.TransactionScope scope = new Architecture.Objects.TransactionScope(SessionInstance))
	{
		// The server removes by position, not by OID. The index is read from the local list, so
		// this handler must run while the item is still in ExternalLinks.
		this.GetChannel().ExternalLinksRemove(OID, ExternalLinks.IndexOf((ExternalLink)args.Item));
		scope.Commit();
	}
	return TransactionID;
}

/// <summary>
/// ComponentShape# Clearing Handler.
/// </summary>
/// <param name="sender">Instance which triggered the event.</param>
/// <param name="args">List event parameters.</param>
/// <returns>Transaction identifier.</returns>
private int OnExternalLinksClearing(object sender, Architecture.Collections.ListChangeArgs args)
{
	int TransactionID = -1;
	using (Architecture.Objects.TransactionScope scope = new Architecture.Objects.TransactionScope(SessionInstance))
	{
		this.GetChannel().ExternalLinksClear(OID);
		scope.Commit();
	}
	return TransactionID;
}

/// <summary>
/// ComponentShape# Swapping Handler.
/// </summary>
/// <param name="sender">Instance which triggered the event.</param>
/// <param name="args">List event parameters.</param>
/// <returns>Transaction identifier.</returns>
private int OnExternalLinksSwapping(object sender, Architecture.Collections.ListChangeArgs args)
{
	int TransactionID = -1;
	using (Architecture.Objects.TransactionScope scope = new Architecture.Objects.TransactionScope(SessionInstance))
	{
		// Value1 and Value2 are forwarded unchanged as the two positions to swap. This proxy does
		// not check them against the list length.
		this.GetChannel().ExternalLinksSwap(OID, args.Value1, args.Value2);
		scope.Commit();
	}
	return TransactionID;
}

/// <summary>
/// ComponentShape# Moving Handler.
/// </summary>
/// <param name="sender">Instance which triggered the event.</param>
/// <param name="args">List event parameters.</param>
/// <returns>Transaction identifier.</returns>
private int OnExternalLinksMoving(object sender, Architecture.Collections.ListChangeArgs args)
{
	int TransactionID = -1;
	using (Architecture.Objects.TransactionScope scope = new Architecture.Objects.TransactionScope(SessionInstance))
	{
		// Value1 and Value2 are forwarded unchanged as the move positions. Their meaning is
		// defined by the list that raises the event.
		this.GetChannel().ExternalLinksMove(OID, args.Value1, args.Value2);
		scope.Commit();
	}
	return TransactionID;
}

	/// <summary>
	/// Handling Information of the component shape
	/// </summary>
	[Attributes.PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
	[DefaultValue(0x00004002)]
	[Attributes.Model(true)]
	[Attributes.Documentation("Returns bit-packed values corresponding to t_HandlingInfo constants " +
	" (View them in VB's object browser), which affect how the component " +
	"associated with the component shape will be picked and placed.")]
	public System.Int32 HandlingInfo
	{
		get
		{
			return _fieldHandlingInfo;
		}
		set
		{
			// An unchanged value returns early. This avoids a server round trip and keeps a no-op
			// out of the rollback history.
			if (_fieldHandlingInfo.Equals(value) == true)
				return;
			// The scope wraps the whole retry loop, so all attempts belong to one transaction. If
			// an unexpected exception escapes, the scope is disposed without Commit.
			using (Architecture.Objects.TransactionScope scope = new Architecture.Objects.TransactionScope(SessionInstance))
			{
				int retry = 0;
				while (retry < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// >>> Issue number: 000427 
						// >>> Comment: Check the status of session, it will help if service is not reachable when proxy is instantiate
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							// When the session is marked as not alive, this iteration only checks
							// the connection. The value is sent on a later pass.
							Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
						}
						else
						{
							// <<<
							GetChannel().set_HandlingInfo(OID, value);
							// The order matters here. The server is updated first; the old value
							// is then recorded while _fieldHandlingInfo still holds it, and only
							// then is the field replaced. If set_HandlingInfo throws, no rollback
							// entry is written and the field keeps its old value.
							RollbackManager.Set(_fieldHandlingInfo, ProxyTypes.PropertyId.ComponentShape_HandlingInfo, this);
							// The DefaultValue of 0x00004002 is only metadata. The setter accepts
							// and sends any Int32.
							_fieldHandlingInfo = value;

							// >>> Issue number: 000427 
							// >>> Comment: Set the flag to true, to indicate that server is running
							SessionInstance.IsServiceAlive = true;
							// <<<

							break;
						}
					}
					catch (System.ServiceModel.CommunicationException exceptionInstance)
					{
						// >>> Issue number: 000427 
						// >>> Comment: Check for the problem with communication
						Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, exceptionInstance, SessionInstance);
						// <<<
					}
					catch (SocketException exceptionInstance)
					{
						// >>> Issue number: 000427 
						// >>> Comment: Check for the problem with communication
						Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, exceptionInstance, SessionInstance);
						// <<<
					}
					catch (Exception e)
					{
						Common.Proxy.Logging.Logger.DoLog("ComponentShape:int HandlingInfo: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.FAIL, e);
						throw;
					}
				}
				// Commit is reached after a successful break, and also whenever the loop ends
				// because retry has reached MaxNumberOfRetryAttempts.
				scope.Commit();
			}
		}
	}
	/// <summary>
	/// DIPF of the component shape
	/// </summary>
	[Architecture.Attributes.Model(true)]
	[Attributes.Documentation("A Device Independent Package Form, which defines the geometry of a component.")]
	[Attributes.PropertyStereoType(Architecture.Types.PropertyType.Composite)]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public DIPF DIPF
	{
		get
		{
			// This property has no setter, so the linked DIPF cannot be replaced through the
			// proxy.
			return _fieldDIPF;
		}
	}
	/// <summary>
	/// The feeder ReserveTypes of the component shape
	/// </summary>
	[Architecture.Attributes.Model(true)]
	[Attributes.Documentation("Accesses a list of allowed waffle pack trays and feeder reserves for a particular component/component shape.")]
	[Attributes.PropertyStereoType(Architecture.Types.PropertyType.Collection)]
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	[Architecture.Attributes.CollectionType("IReserveType", Architecture.Attributes.CollectionTypeAttribute.PartType.Key, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
	[Architecture.Attributes.CollectionType("FeederOffset", Architecture.Attributes.CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
	public Architecture.Collections.DictionaryProxy<BizInterfaceProxy.IReserveType, FeederOffset> ReserveTypes
	{
		get
		{
			// The dictionary instance itself is exposed. Changes to it reach the server through
			// the ReserveTypes handlers above.
			return _fieldReserveTypes;
		}
	}
	/// <summary>
	/// Nozzle camera Relation
	/// </summary>
	[Attributes.Documentation("Associates an appropriate camera(s) with an appropriate nozzle(s).")]
	[Architecture.Attributes.Model(true)]
	[Attributes.PropertyStereoType(Architecture.Types.PropertyType.Composite)]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public NozzleCameraRel NozzleCameraRel
	{
		get
		{
			// This property is read-only. The relation object cannot be exchanged through this
			// proxy.
			return _fieldNozzleCameraRel;
		}
	}
	/// <summary>
	/// Number of components per reel
	/// </summary>
	[Attributes.PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
	[DefaultValue(0)]
	[Attributes.Model(true)]
	[Attributes.Documentation("Sets the number of components per reel to support splice detection.  Note:" +
	"This property assumes you will be working with reels with a known number of " +
	"components (e.g., new reels).  An information message with be generated towards " +
	"the end of the reel to ensure easy splicing.")]
	[Attributes.RangeValue(0, 999999)]
	public System.Int32 ComponentsPerReel
	{
		get
		{
			return _fieldComponentsPerReel;
		}
		set
		{
			// Same sequence as HandlingInfo: skip when equal, send to the server, record the old
			// value, then store the new one.
			if (_fieldComponentsPerReel.Equals(value) == true)
				return;
			using (Architecture.Objects.TransactionScope scope = new Architecture.Objects.TransactionScope(SessionInstance))
			{
				int retry = 0;
				while (retry < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// >>> Issue number: 000427 
						// >>> Comment: Check the status of session, it will help if service is not reachable when proxy is instantiate
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
						}
						else
						{
							// <<<
							GetChannel().set_ComponentsPerReel(OID, value);
							// RangeValue(0, 999999) is not checked here, so an out-of-range count
							// is passed to the server as is.
							RollbackManager.Set(_fieldComponentsPerReel, ProxyTypes.PropertyId.ComponentShape_ComponentsPerReel, this);
							// The field is written only after both the server call and the
							// rollback record have succeeded.
							_fieldComponentsPerReel = value;

							// >>> Issue number: 000427 
							// >>> Comment: Set the flag to true, to indicate that server is running
							SessionInstance.IsServiceAlive = true;
							// <<<

							break;
						}
					}
					catch (System.ServiceModel.CommunicationException exceptionInstance)
					{
						// >>> Issue number: 000427 
						// >>> Comment: Check for the problem with communication
						Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, exceptionInstance, SessionInstance);
						// <<<
					}
					catch (SocketException exceptionInstance)
					{
						// >>> Issue number: 000427 
						// >>> Comment: Check for the problem with communication
						Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, exceptionInstance, SessionInstance);
						// <<<
					}
					catch (Exception e)
					{
						Common.Proxy.Logging.Logger.DoLog("ComponentShape:int ComponentsPerReel: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.FAIL, e);
						throw;
					}
				}
				scope.Commit();
			}
		}
	}
	/// <summary>
	/// The MTC Acceleration associated with the component shape.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[Architecture.Attributes.Model(true)]
	[Attributes.Documentation("Link to the MTCAcceleration, which contains data describing the rate at which " +
	"levels in a matrix tray changer move vertically and horizontally to facilitate " +
	"component pick up.")]
	[Attributes.PropertyStereoType(Architecture.Types.PropertyType.Composite)]
	public MTCAcceleration MTCAccel
	{
		get
		{
			// This property is read-only. The MTCAcceleration link is not set from this class.
			return _fieldMTCAccel;
		}
	}
	/// <summary>
	/// Blast air during placement.
	/// </summary>
	[Attributes.PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
	[DefaultValue(150)]
	[Attributes.Model(true)]
	[Attributes.Documentation("Amount of force (e.g., air pressure) required to clear the component from " +
	"a nozzle during placement. Units are in mBar(For 0201 Placement Process Support)")]
	[Attributes.RangeValue(0, 10000)]
	public System.Int32 BlastAirPlacement
	{
		get
		{
			return _fieldBlastAirPlacement;
		}
		set
		{
			// An equal value causes no server call and no rollback entry.
			if (_fieldBlastAirPlacement.Equals(value) == true)
				return;
			using (Architecture.Objects.TransactionScope scope = new Architecture.Objects.TransactionScope(SessionInstance))
			{
				int retry = 0;
				while (retry < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// >>> Issue number: 000427 
						// >>> Comment: Check the status of session, it will help if service is not reachable when proxy is instantiate
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
						}
						else
						{
							// <<<
							GetChannel().set_BlastAirPlacement(OID, value);
							// The old value is captured before the assignment below. Swapping
							// these two lines would record the new value as the rollback target.
							RollbackManager.Set(_fieldBlastAirPlacement, ProxyTypes.PropertyId.ComponentShape_BlastAirPlacement, this);
							// RangeValue(0, 10000) mbar is not enforced in this setter.
							_fieldBlastAirPlacement = value;

							// >>> Issue number: 000427 
							// >>> Comment: Set the flag to true, to indicate that server is running
							SessionInstance.IsServiceAlive = true;
							// <<<

							break;
						}
					}
					catch (System.ServiceModel.CommunicationException exceptionInstance)
					{
						// >>> Issue number: 000427 
						// >>> Comment: Check for the problem with communication
						Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, exceptionInstance, SessionInstance);
						// <<<
					}
					catch (SocketException exceptionInstance)
					{
						// >>> Issue number: 000427 
						// >>> Comment: Check for the problem with communication
						Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, exceptionInstance, SessionInstance);
						// <<<
					}
					catch (Exception e)
					{
						Common.Proxy.Logging.Logger.DoLog("ComponentShape:int BlastAirPlacement: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.FAIL, e);
						throw;
					}
				}
				scope.Commit();
			}
		}
	}
	/// <summary>
	/// Pickup waiting time, synchronizes the availability of a part on at the feeder with the availability of the nozzle to pick up the part.
	/// </summary>
	[Attributes.PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
	[DefaultValue(0)]
	[Attributes.Model(true)]
	[Attributes.Documentation("The waiting time (in ms) at the feeder for pickup. This property " +
	"synchronizes the availability of the component at the feeder with the " +
	"availability of the designated nozzle to pick up the component. Units are in [ms].")]
	[Attributes.RangeValue(0, 100000)]
	public System.Int32 PickupWaitingTime
	{
		get
		{
			return _fieldPickupWaitingTime;
		}
		set
		{
			// An equal value returns here without opening a transaction scope.
			if (_fieldPickupWaitingTime.Equals(value) == true)
				return;
			using (Architecture.Objects.TransactionScope scope = new Architecture.Objects.TransactionScope(SessionInstance))
			{
				int retry = 0;
				while (retry < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// >>> Issue number: 000427 
						// >>> Comment: Check the status of session, it will help if service is not reachable when proxy is instantiate
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
						}
						else
						{
							// <<<
							GetChannel().set_PickupWaitingTime(OID, value);
							// The waiting time is in milliseconds. RangeValue(0, 100000) allows up
							// to 100 s, but that range is not checked before sending.
							RollbackManager.Set(_fieldPickupWaitingTime, ProxyTypes.PropertyId.ComponentShape_PickupWaitingTime, this);
							// The cached value changes only after the server has accepted it.
							_fieldPickupWaitingTime = value;

							// >>> Issue number: 000427 
							// >>> Comment: Set the flag to true, to indicate that server is running
							SessionInstance.IsServiceAlive = true;
							// <<<

							break;
						}
					}
					catch (System.ServiceModel.CommunicationException exceptionInstance)
					{
						// >>> Issue number: 000427 
						// >>> Comment: Check for the problem with communication
						Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, exceptionInstance, SessionInstance);
						// <<<
					}
					catch (SocketException exceptionInstance)
					{
						// >>> Issue number: 000427 
						// >>> Comment: Check for the problem with communication
						Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, exceptionInstance, SessionInstance);
						// <<<
					}
					catch (Exception e)
					{
						Common.Proxy.Logging.Logger.DoLog("ComponentShape:int PickupWaitingTime: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.FAIL, e);
						throw;
					}
				}
				scope.Commit();
			}
		}
	}
	/// <summary>
	/// Blast air after placement.
	/// </summary>
	[Architecture.Attributes.Model(true)]
	[Attributes.Documentation("Amount of force (e.g., air pressure) required to ensure a nozzle is clear " +
	"after placement.  This occurs after BlastAirPlacement." +
	"Units are in mBar.(For 0201 Placement Process Support)")]
	[Attributes.PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
	[DefaultValue(150)]
	[Attributes.RangeValue(0, 10000)]
	public System.Int32 BlastAirPutdown
	{
		get
		{
			return _fieldBlastAirPutdown;
		}
		set
		{
			// An equal value causes no server call and no rollback entry.
			if (_fieldBlastAirPutdown.Equals(value) == true)
				return;
			using (Architecture.Objects.TransactionScope scope = new Architecture.Objects.TransactionScope(SessionInstance))
			{
				int retry = 0;
				while (retry < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// >>> Issue number: 000427 
						// >>> Comment: Check the status of session, it will help if service is not reachable when proxy is instantiate
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
						}
						else
						{
							// <<<
							GetChannel().set_BlastAirPutdown(OID, value);
							// The old value is recorded before the field is overwritten, as in the
							// other setters.
							RollbackManager.Set(_fieldBlastAirPutdown, ProxyTypes.PropertyId.ComponentShape_BlastAirPutdown, this);
							// RangeValue(0, 10000) mbar is not enforced in this setter.
							_fieldBlastAirPutdown = value;

							// >>> Issue number: 000427 
							// >>> Comment: Set the flag to true, to indicate that server is running
							SessionInstance.IsServiceAlive = true;
							// <<<

							break;
						}
					}
					catch (System.ServiceModel.CommunicationException exceptionInstance)
					{
						// >>> Issue number: 000427 
						// >>> Comment: Check for the problem with communication
						Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, exceptionInstance, SessionInstance);
						// <<<
					}
					catch (SocketException exceptionInstance)
					{
						// >>> Issue number: 000427 
						// >>> Comment: Check for the problem with communication
						Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, exceptionInstance, SessionInstance);
						// <<<
					}
					catch (Exception e)
					{
						Common.Proxy.Logging.Logger.DoLog("ComponentShape:int BlastAirPutdown: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.FAIL, e);
						throw;
					}
				}
				scope.Commit();
			}
		}
	}
	/// <summary>
	/// In position, synchronizes the availability of the component on the nozzle with the availability of the designated placement location on the board.
	/// </summary>
	[Attributes.PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
	[DefaultValue(0)]
	[Attributes.Model(true)]
	[Attributes.Documentation("The waiting time (in ms) to place a component.  This property synchronizes " +
	"the availability of the component on a nozzle with the availability of the " +
	"designated placement location on the board. Units are in [ms].")]
	[Attributes.RangeValue(0, 100000)]
	public System.Int32 PlaceWaitingTime
	{
		get
		{
			return _fieldPlaceWaitingTime;
		}
		set
		{
			// An equal value returns here without opening a transaction scope.
			if (_fieldPlaceWaitingTime.Equals(value) == true)
				return;
			using (Architecture.Objects.TransactionScope scope = new Architecture.Objects.TransactionScope(SessionInstance))
			{
				int retry = 0;
				while (retry < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// >>> Issue number: 000427 
						// >>> Comment: Check the status of session, it will help if service is not reachable when proxy is instantiate
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
						}
						else
						{
							// <<<
							GetChannel().set_PlaceWaitingTime(OID, value);
							// The value is in milliseconds, with RangeValue(0, 100000), and is not
							// range-checked here. The old value is recorded before the assignment.
							RollbackManager.Set(_fieldPlaceWaitingTime, ProxyTypes.PropertyId.ComponentShape_PlaceWaitingTime, this);
							_fieldPlaceWaitingTime = value;

							// >>> Issue number: 000427 
							// >>> Comment: Set the flag to true, to indicate that server is running
							SessionInstance.IsServiceAlive = true;
							// <<<

							break;
						}
					}
					catch (System.ServiceModel.CommunicationException exceptionInstance)
					{
						// >>> Issue number: 000427 
						// >>> Comment: Check for the problem with communication
						Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, exceptionInstance, SessionInstance);
						// <<<
					}
					catch (SocketException exceptionInstance)
					{
						// >>> Issue number: 000427 
						// >>> Comment: Check for the problem with communication
						Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, exceptionInstance, SessionInstance);
						// <<<
					}
					catch (Exception e)
					{
						Common.Proxy.Logging.Logger.DoLog("ComponentShape:int PlaceWaitingTime: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.FAIL, e);
						throw;
					}
				}
				scope.Commit();
			}
		}
	}
	/// <summary>
	/// Pickup Mode
	/// </summary>
	[Attributes.Documentation("For use with 0201 components.  Since 0201 components are extremely small lightweight components, " +
	"they can actually be picked up without actually contacting the nozzle (proximity-type pick up).")]
	[DefaultValue(BizTypes.PickupMode.WithContact)]
	[Attributes.Model(true)]
	public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PickupMode PickupMode
	{
		get
		{
			return _fieldPickupMode;
		}
		set
		{
			// Enum equality is compared on the underlying value, so an unchanged mode causes no
			// server call.
			if (_fieldPickupMode.Equals(value) == true)
				return;
			using (Architecture.Objects.TransactionScope scope = new Architecture.Objects.TransactionScope(SessionInstance))
			{
				int retry = 0;
				while (retry < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// >>> Issue number: 000427 
						// >>> Comment: Check the status of session, it will help if service is not reachable when proxy is instantiate
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
						}
						else
						{
							// <<<
							GetChannel().set_PickupMode_Int(OID, (int)value);
							// The server receives the enum as an int through set_PickupMode_Int,
							// but the rollback record keeps the enum value itself.
							RollbackManager.Set(_fieldPickupMode, ProxyTypes.PropertyId.ComponentShape_PickupMode, this);
							// Any int cast to PickupMode is accepted and sent, even one that is
							// not a defined member of the enum.
							_fieldPickupMode = value;

							// >>> Issue number: 000427 
							// >>> Comment: Set the flag to true, to indicate that server is running
							SessionInstance.IsServiceAlive = true;
							// <<<

							break;
						}
					}
					catch (System.ServiceModel.CommunicationException exceptionInstance)
					{
						// >>> Issue number: 000427 
						// >>> Comment: Check for the problem with communication
						Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, exceptionInstance, SessionInstance);
						// <<<
					}
					catch (SocketException exceptionInstance)
					{
						// >>> Issue number: 000427 
						// >>> Comment: Check for the problem with communication
						Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, exceptionInstance, SessionInstance);
						// <<<
					}
					catch (Exception e)
					{
						Common.Proxy.Logging.Logger.DoLog("ComponentShape:ProxyBizTypes.PickupMode PickupMode: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.FAIL, e);
						throw;
					}
				}
				// As in the other setters, Commit is reached both after a successful send and when
				// the retries run out.
				scope.Commit();
			}
		}
	}
	}
}
