using Cyretix.As.Oib.SiplacePro.Types;
#pragma warning disable 1591 // Avoid warning CS1591 because no Documentation available
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	using System;
	using System.ComponentModel;
	using System.ServiceModel;
	using System.ServiceModel.Channels;
	using System.ServiceModel.Description;
	using System.Drawing.Design;
	using System.Runtime.Serialization;
	using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
	using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
	using Cyretix.As.Oib.SiplacePro.Proxy.Types;
	using Common.Proxy.Logging;


	public sealed partial class Component : ServerObjectBase, IRestrictionObjectBase, IObject, IDeserializationCallback, IProxy, IUndo
	{
#region Properties

		/// <summary>
		/// No of repicks
		/// </summary>
		[RangeValue(1, 255)]
		[System.ComponentModel.DefaultValue(3)]
		[Documentation("No of Repicks")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public int NumberOfRepicks
		{
			// The declared range of 1 to 255 is carried by the attribute only, and the setter
			// forwards any int to the server unchecked.
			get { return _fieldNumberOfRepicks; }
			set
			{
				// Assigning the current value returns without opening a transaction or calling the
				// server.
				if (_fieldNumberOfRepicks.Equals(value)) return;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int reliableChannelRetryCount = 0;
					// The counter is passed by reference to the helpers, which are the only places
					// that can advance it. A successful write leaves through the break, and
					// otherwise the loop ends once MaxNumberOfRetryAttempts is reached.
					while (reliableChannelRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
                            //If the connection to the server is not alive ...
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                // Check is the server is reachable
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref reliableChannelRetryCount);

                            }
                            else
                            {
                                // The server is updated before the rollback entry is recorded and
                                // the field is changed. A failing call therefore leaves the local
                                // value and the rollback log unchanged for the next attempt.
                                GetChannel().set_NumberOfRepicks(OID, value);
                                
                                // The old value is handed to the rollback manager before it is
                                // overwritten, so an undo can restore what was there before this
                                // assignment.
                                RollbackManager.Set(_fieldNumberOfRepicks, PropertyId.Component_NumberOfRepicks, this);
                                _fieldNumberOfRepicks = value;
                                // A completed call proves the connection works, so the alive flag
                                // is set again for later setters.
                                SessionInstance.IsServiceAlive = true;
                                break; //no errors occured -> exit loop
                            }
						}
						catch (CommunicationException ce)
						{
							// Connection-level failures are retried instead of thrown. The helper
							// receives the counter and the session so it can count the attempt and
							// update the connection state.
							ReliableChannelHelper.HandleCommunicationError(ref reliableChannelRetryCount, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref reliableChannelRetryCount, se, SessionInstance);
						}
						catch (Exception ex)
						{
                            // Any other exception is logged and rethrown. The scope is then
                            // disposed by the using block without reaching Commit.
                            Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Component:int NumberOfRepicks: Got exception!",Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					// the current transaction will be completed
					scope.Commit();
				}
			}
		}

		/// <summary>
		/// Reference to the default ReserverType for this Component.
		/// </summary>
		[Documentation("Reference to the default ReserverType for this Component.")]
		[TypeConverterAttribute(typeof(ExpandableObjectConverter))]
		[SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor",
			"Siemens.SiplacePro.Framework")]
		[System.ComponentModel.DefaultValue(null)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Coupler)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IReserveType DefaultReserveType
		{
			get { return _fieldDefaultReserveType; }
			set
			{
				// The early return only happens when a reserve type is already set. Assigning null
				// while the field is already null still performs a server round trip and records a
				// rollback entry.
				if (_fieldDefaultReserveType != null && _fieldDefaultReserveType.Equals(value))
					return;
				// Session validation runs before the transaction opens, so a value from another
				// session is turned away before anything is sent.
				ValidateObjectSessionInstances(value);
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
                    int reliableChannelRetryCount = 0;
					while (reliableChannelRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
                            //If the connection to the server is not alive ...
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                // Check is the server is reachable
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref reliableChannelRetryCount);

                            }
                            else
                            {
                                // The casts to object force a reference comparison. An
                                // Equals-equal but distinct instance still causes the old one to
                                // be detached from the sub-object cache and parent. When the same
                                // instance is assigned again it stays attached.
                                if (_fieldDefaultReserveType != null && (object)_fieldDefaultReserveType != (object)value)
                                {
                                    ((ObjectBase)_fieldDefaultReserveType).RemoveFromSubObjectCacheAndSetParentNull();
                                }
                                if (value != null)
                                {
                                    // The server call comes first. If it throws, neither the
                                    // rollback log nor the local field has been touched, so the
                                    // proxy still mirrors the server.
                                    GetChannel().set_DefaultReserveType(OID, value.OID);
                                    RollbackManager.Set(_fieldDefaultReserveType, PropertyId.Component_DefaultReserveTypeRef, this);
                                    // After the field changes, the new reserve type is re-parented
                                    // to this component and registered in its sub-object cache.
                                    // The old one was detached above.
                                    _fieldDefaultReserveType = value;
                                    ((ObjectBase)_fieldDefaultReserveType).SetParent(this, false);
                                    ((ObjectBase)_fieldDefaultReserveType).AddToServerObjectSubObjectCache(this);
                                }
                                else
                                {
                                    GetChannel().set_DefaultReserveType(OID, null);
                                    RollbackManager.Set(_fieldDefaultReserveType, PropertyId.Component_DefaultReserveTypeRef, this);
                                    _fieldDefaultReserveType = null;
                                }
                                SessionInstance.IsServiceAlive = true;
                                break; //no errors occured -> exit loop
                            }
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref reliableChannelRetryCount, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref reliableChannelRetryCount, se, SessionInstance);
						}
						catch (Exception ex)
						{
                            Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Component:ProxyBizi.IReserveType DefaultReserveType: Got exception!",Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					// the current transaction will be completed
					scope.Commit();
				}
#region Required Referenced Objects
				// The business rule check runs only after the transaction has been committed and
				// disposed, so it sees the stored reserve type, not an intermediate state.
				OnBusinessRuleCheckSetDefaultReserveType();
#endregion
			}
		}

		/// <summary>
		/// Collection of Comments.
		/// </summary>
		[Documentation("Collection of Comments.")]
		[TypeConverterAttribute(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Int)]
		[CollectionType("string", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.String)]
		[PropertyStereoType(PropertyType.Collection)]
		public DictionaryProxy<int, string> Comments
		{
			// Only a getter exists, and the dictionary proxy instance itself is never replaced
			// here. Changes are made through the proxy's own members.
			get { return this._fieldComments; }
		}
		/// <summary>
		/// Default pitch value of the component. (spacing between successive components).  This value overwrites the pitch entries in the componentshape (in case it's not zero). It get?s itself overwritten by the pitch values entered in the feeder offset for each assigned feeder (in case there is a value higher that zero)In general: values of the component always overwrite values of the component shape.
		/// </summary>
		[RangeValue(0, 999)]
		[System.ComponentModel.DefaultValue(0)]
		[Documentation("Global Pitch value of the component. (spacing between successive components).  This value overwrites the pitch entries in the componentshape (in case it's not zero). It get?s itself overwritten by the pitch values entered in the feeder offset for each assigned feeder (in case there is a value higher that zero)In general: values of the component always overwrite values of the component shape.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public int Pitch
		{
			// The attribute declares a range of 0 to 999, but the setter does not enforce it. Per
			// the description, zero means the shape's pitch applies and a non-zero value overrides
			// it.
			get { return _fieldPitch; }
			set
			{
				if (_fieldPitch.Equals(value)) return;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int reliableChannelRetryCount = 0;
					while (reliableChannelRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
                            //If the connection to the server is not alive ...
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                // Check is the server is reachable
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref reliableChannelRetryCount);

                            }
                            else
                            {
                                GetChannel().set_Pitch(OID, value);
                                
                                RollbackManager.Set(_fieldPitch, PropertyId.Component_Pitch, this);
                                _fieldPitch = value;
                                SessionInstance.IsServiceAlive = true;
                                break; //no errors occured -> exit loop
                            }
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref reliableChannelRetryCount, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref reliableChannelRetryCount, se, SessionInstance);
						}
						catch (Exception ex)
						{
                            Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Component:int Pitch: Got exception!",Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					// the current transaction will be completed
					scope.Commit();
				}
			}
		}

		[System.ComponentModel.DefaultValue(ComponentType.Undefined)]
		[Documentation("Defines possible types components according its functional usage.This can cause that special placement process technologies have to be used.")]
		[Model(true)]
		public ComponentType ComponentType
		{
			get { return _fieldComponentType; }
			set
			{
				if (_fieldComponentType.Equals(value)) return;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int reliableChannelRetryCount = 0;
					while (reliableChannelRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
                            //If the connection to the server is not alive ...
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                // Check is the server is reachable
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref reliableChannelRetryCount);

                            }
                            else
                            {
                                // The enum is sent as its underlying int value, so the numeric
                                // values of ComponentType must stay in step with the server's.
                                GetChannel().set_ComponentType_Int(OID, (int)value);
                                
                                // Rollback stores the enum value, not the int that was sent to the
                                // server.
                                RollbackManager.Set(_fieldComponentType, PropertyId.Component_ComponentType, this);
                                _fieldComponentType = value;
                                SessionInstance.IsServiceAlive = true;
                                break; //no errors occured -> exit loop
                            }
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref reliableChannelRetryCount, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref reliableChannelRetryCount, se, SessionInstance);
						}
						catch (Exception ex)
						{
                            Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Component:ProxyBizTypes.ComponentType ComponentType: Got exception!",Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					// the current transaction will be completed
					scope.Commit();
				}
			}
		}

		/// <summary>
		/// Selects a component for shortage tracking.
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		[Documentation("Selects a component for shortage tracking.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public bool ShortageTracking
		{
			get { return _fieldShortageTracking; }
			set
			{
				if (_fieldShortageTracking.Equals(value)) return;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int reliableChannelRetryCount = 0;
					while (reliableChannelRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
                            //If the connection to the server is not alive ...
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                // Check is the server is reachable
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref reliableChannelRetryCount);

                            }
                            else
                            {
                                GetChannel().set_ShortageTracking(OID, value);
                                
                                RollbackManager.Set(_fieldShortageTracking, PropertyId.Component_ShortageTracking, this);
                                _fieldShortageTracking = value;
                                SessionInstance.IsServiceAlive = true;
                                break; //no errors occured -> exit loop
                            }
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref reliableChannelRetryCount, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref reliableChannelRetryCount, se, SessionInstance);
						}
						catch (Exception ex)
						{
                            Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Component:bool ShortageTracking: Got exception!",Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					// the current transaction will be completed
					scope.Commit();
				}
			}
		}

		/// <summary>
		/// Specifies that the orientation of the component has to be checked by the operator, whenever a component is setup on the station. This includes especially the refill operations.
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		[Documentation("Specifies that the orientation of the component has to be checked by the operator, whenever a component is setup on the station. This includes especially the refill operations.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public bool OrientationCheckByOperator
		{
			get { return _fieldOrientationCheckByOperator; }
			set
			{
				if (_fieldOrientationCheckByOperator.Equals(value)) return;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int reliableChannelRetryCount = 0;
					while (reliableChannelRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
                            //If the connection to the server is not alive ...
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                // Check is the server is reachable
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref reliableChannelRetryCount);

                            }
                            else
                            {
                                GetChannel().set_OrientationCheckByOperator(OID, value);
                                
                                RollbackManager.Set(_fieldOrientationCheckByOperator, PropertyId.Component_OrientationCheckByOperator, this);
                                _fieldOrientationCheckByOperator = value;
                                SessionInstance.IsServiceAlive = true;
                                break; //no errors occured -> exit loop
                            }
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref reliableChannelRetryCount, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref reliableChannelRetryCount, se, SessionInstance);
						}
						catch (Exception ex)
						{
                            Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Component:bool OrientationCheckByOperator: Got exception!",Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					// the current transaction will be completed
					scope.Commit();
				}
			}
		}

		/// <summary>
		/// Specifies that the station has to measure the pickup position of the component before pickup for each pick.
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		[Documentation("Specifies that the station has to measure the pickup position of the component before pickup for each pick.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public bool MeasurePickupPositionPerPick
		{
			get { return _fieldMeasurePickupPositionPerPick; }
			set
			{
				if (_fieldMeasurePickupPositionPerPick.Equals(value)) return;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int reliableChannelRetryCount = 0;
					while (reliableChannelRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
                            //If the connection to the server is not alive ...
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                // Check is the server is reachable
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref reliableChannelRetryCount);

                            }
                            else
                            {
                                GetChannel().set_MeasurePickupPositionPerPick(OID, value);
                                
                                RollbackManager.Set(_fieldMeasurePickupPositionPerPick, PropertyId.Component_MeasurePickupPositionPerPick, this);
                                _fieldMeasurePickupPositionPerPick = value;
                                SessionInstance.IsServiceAlive = true;
                                break; //no errors occured -> exit loop
                            }
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref reliableChannelRetryCount, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref reliableChannelRetryCount, se, SessionInstance);
						}
						catch (Exception ex)
						{
                            Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Component:bool MeasurePickupPositionPerPick: Got exception!",Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					// the current transaction will be completed
					scope.Commit();
				}
			}
		}

		/// <summary>
		/// Collection which contains references to external documents.
		/// </summary>
		[Documentation("Collection which contains references to external documents.")]
		[TypeConverterAttribute(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[CollectionType("ExternalLink", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
		[PropertyStereoType(PropertyType.Collection)]
		public ListProxy<ExternalLink> ExternalLinks
		{
			// Like Comments, this collection is read-only at property level, and entries are
			// edited through the list proxy.
			get { return this._fieldExternalLinks; }
		}
		/// <summary>
		/// Switch the scanning of the individual bar code on and off. In order to use this feature a barcode fiducial needs to be assigned to the feeder offset.
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		[Documentation("Switch the scanning of the individual bar code on and off. In order to use this feature a barcode fiducial needs to be assigned to the feeder offset.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public bool ScanIndividualBarcode
		{
			get { return _fieldScanIndividualBarcode; }
			set
			{
				if (_fieldScanIndividualBarcode.Equals(value)) return;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int reliableChannelRetryCount = 0;
					while (reliableChannelRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
                            //If the connection to the server is not alive ...
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                // Check is the server is reachable
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref reliableChannelRetryCount);

                            }
                            else
                            {
                                GetChannel().set_ScanIndividualBarcode(OID, value);
                                
                                RollbackManager.Set(_fieldScanIndividualBarcode, PropertyId.Component_ScanIndividualBarcode, this);
                                _fieldScanIndividualBarcode = value;
                                SessionInstance.IsServiceAlive = true;
                                break; //no errors occured -> exit loop
                            }
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref reliableChannelRetryCount, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref reliableChannelRetryCount, se, SessionInstance);
						}
						catch (Exception ex)
						{
                            Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Component:bool ScanIndividualBarcode: Got exception!",Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					// the current transaction will be completed
					scope.Commit();
				}
			}
		}

		/// <summary>
		/// Contains all information regarding alternative component shapes.
		/// </summary>
		[Documentation("Contains all information regarding alternative component shapes.")]
		[TypeConverterAttribute(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[PropertyStereoType(PropertyType.Composite)]
		public AlternativeComponentShapeDefinitions AlternativeComponentShapeDefinitions
		{
			// The definitions object is exposed as is, with no lazy load or server call in this
			// getter.
			get { return this._fieldAlternativeComponentShapeDefinitions; }
		}
		/// <summary>
		/// This object property links to a ComponentShape object, which describes the geometry of a component and provides pickup information.  Use this type of link to maintain a live connection to a component shape.
		/// </summary>
		[Documentation("This object property links to a ComponentShape object, which describes the geometry of a component and provides pickup information.  Use this type of link to maintain a live connection to a component shape.")]
		[TypeConverterAttribute(typeof(ExpandableObjectConverter))]
		[SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor",
			"Siemens.SiplacePro.Framework")]
		[System.ComponentModel.DefaultValue(null)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Coupler)]
		public ComponentShape ComponentShape
		{
			get
			{
				try
                {
				// The shape is resolved only on first read and only when a coupler id is loaded.
				// With no id loaded the getter returns null without contacting the server.
				if (this._fieldComponentShape == null)
				{
					if (this._fieldComponentShapeId.IsLoaded)
					{
						// The result is cached in the field, so later reads reuse this instance
						// until the setter replaces or clears it.
						this._fieldComponentShape = ObjectInstanceHelper.GetOrCreateServerFromCoupler<ComponentShape>(SessionInstance, _fieldComponentShapeId);
					}
				}
				return this._fieldComponentShape;
                }
                catch (Exception ex)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Component:ProxyBiz.ComponentShape ComponentShape: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, ex);
                    throw;
                }
			}
			set
			{
				// Nothing is sent when the value equals the cached shape, or when null is assigned
				// while no shape id is loaded, because the link is already empty then. A shape
				// that has not been loaded yet is never compared here, so assigning it still calls
				// the server.
				if ((_fieldComponentShape != null && _fieldComponentShape.Equals(value)) || (!this._fieldComponentShapeId.IsLoaded && value == null)) return;
				ValidateObjectSessionInstances(value);
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int reliableChannelRetryCount = 0;
					while (reliableChannelRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
                            //If the connection to the server is not alive ...
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                // Check is the server is reachable
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref reliableChannelRetryCount);

                            }
                            else
                            {
                                if (value != null)
                                {
                                    GetChannel().set_ComponentShapeRef(OID, value.OID);
                                    // The coupler id is updated together with the cached object,
                                    // so a later lazy load in the getter resolves the same shape
                                    // the server now holds.
                                    _fieldComponentShape = ComponentShape;
                                    _fieldComponentShapeId.SetOID(value.OID, SessionInstance);
                                    RollbackManager.Set(_fieldComponentShape, PropertyId.Component_ComponentShapeRef, this);
                                    _fieldComponentShape = value;
                                }
                                else
                                {
                                    // This goes through set_ComponentShape rather than
                                    // set_ComponentShapeRef, so clearing the link and setting it
                                    // use two different channel operations.
                                    GetChannel().set_ComponentShape(OID, null);
                                    // Zero marks the coupler as holding no shape. Clearing it
                                    // keeps the getter from re-creating the old shape from a stale
                                    // id after the cached field is set to null.
                                    this._fieldComponentShape = ComponentShape;
                                    this._fieldComponentShapeId.SetOID(0, SessionInstance);
                                    RollbackManager.Set(_fieldComponentShape, PropertyId.Component_ComponentShapeRef, this);
                                    _fieldComponentShape = null;
                                }
                                SessionInstance.IsServiceAlive = true;
                                break; //no errors occured -> exit loop
                            }
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref reliableChannelRetryCount, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref reliableChannelRetryCount, se, SessionInstance);
						}
						catch (Exception ex)
						{
                            Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Component:ProxyBiz.ComponentShape ComponentShape: Got exception!",Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					// the current transaction will be completed
					scope.Commit();
				}
			}
		}
		/// <summary>
		/// Reserve type that is associated with a component -- all component feeders can assign thisReservetype by default, i.e. the default reserve type for all feeders having a component assigned that has no default reserve type assigned
		/// </summary>
		[Model(true)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IReserveType EffectiveDefaultReserveType
		{
			// This read-only value is kept apart from DefaultReserveType. Per its description it
			// is the type feeders fall back to when none is set explicitly.
			get { return this._fieldEffectiveDefaultReserveType; }
		}
		/// <summary>
		/// Feeder type that is associated with a component -- if no feeder type has been associated with a feeder, this feeder type will be used by default
		/// </summary>
		[Model(true)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeederType EffectiveDefaultFeederType
		{
			// This getter returns the cached field only. Nothing in this class assigns it.
			get { return this._fieldEffectiveDefaultFeederType; }
		}
#endregion

    }
}
