/*
 * Holds one pickup offset (two pack position tolerances, an angle tolerance, an X/Y/Z component
 * location and a rotation angle) as a client-side proxy object that is filled from a contract data
 * object and registered in its session's object cache. Data enters through the data-taking
 * constructors or LoadDataFromBase, and both lead to LoadData, which maps negative OIDs, copies
 * the values and registers the object. After binary deserialization, OnDeserialization re-attaches
 * the session, cache entry and parents instead. Values are exposed read-only and change afterwards
 * only through IUndo.Undo, which swaps a recorded value with the current one. The public lookup
 * methods wrap Internal counterparts with logging, and those test this object's own OID before
 * deferring to On... hooks.
 */
using PropertyStereoType = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoTypeAttribute;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using RangeValue = Proxy.Architecture.Attributes.RangeValueAttribute;
    using Documentation = Proxy.Architecture.Attributes.DocumentationAttribute;
    using Model = Proxy.Architecture.Attributes.ModelAttribute;
    
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.Serialization;

using ContractData = Cyretix.As.Oib.SiplacePro.Contracts.Data;
using ContractService = Cyretix.As.Oib.SiplacePro.Contracts.Service;
using Proxy = Cyretix.As.Oib.SiplacePro.Proxy;	

    /// <summary>
    /// Marked serializable so the seven fields survive binary serialization; the session link and
    /// cache entry are rebuilt in OnDeserialization rather than carried over.
    /// </summary>
    [Serializable]
    public sealed class PickupOffset
        : Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase
        , IDeserializationCallback
        , Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy
        , Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo
    {
        /// <summary>
        /// Runs once the serializer has rebuilt the object graph, so parents and fields are already
        /// present when the session and cache are restored.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // The session must be set first, because the cache registration below and later
            // channel lookups go through it.
            this.SetSessionInstance(Proxy.Architecture.Objects.Session.InitializingSessionForDeserialization);

            // Only resource objects are put back into the cache, keyed by the deserialized OID; if
            // no session is set, the object is left out of the cache.
            if ((_session != null) && (this.IsResourceObject))
                _session.ObjectCache.AddStaticNonServer(OID, this);
            
	        // Parent links are restored last, after the session and cache steps.
	        SetParentsAfterDeserialization();	        			
        }

#region Constructors
        internal PickupOffset()   
        {	
        }
            
        
        /// <summary>
        /// Builds a proxy from contract data. The parent is set before LoadData, and the session
        /// comes from the base constructor, because LoadData uses SessionInstance for OID mapping
        /// and caching.
        /// </summary>
        internal PickupOffset(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PickupOffset data, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : base (session)
        {
            // The false argument is passed through to SetParent unchanged; the parent must be
            // known before the sub-object cache registration below.
            this.SetParent(parent, false);
            LoadData(data);
            
            // Registration happens last, so the cached object already carries its loaded OID and
            // values.
            AddToServerObjectSubObjectCache(parent);
        }
        

        /// <summary>
        /// Creates a proxy that has an association id but no data. IsLoaded is set to true by hand,
        /// so the fields keep their declared defaults until new data arrives.
        /// </summary>
        internal PickupOffset(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : base (session)
        {
            SetParent(parent, false);
            this._aid = aid;
			// Without this flag the object would count as unloaded even though no data will be
			// copied into it here.
			this.IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }      
        
        /// <summary>
        /// Same as the data constructor, except that the association id is stored after LoadData
        /// has run.
        /// </summary>
        internal PickupOffset (global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PickupOffset data, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, Proxy.Types.AssociationId aid, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : base (session)
        {
			SetParent(parent, false);
			LoadData (data);
			this._aid = aid;
            
            AddToServerObjectSubObjectCache(parent);
        }       
#endregion

        /// <summary>
        /// Entry point used with the base contract type; input of any other runtime type, including
        /// null, is silently ignored and leaves the object unchanged.
        /// </summary>
        internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			// The as-cast yields null instead of throwing, which is what allows the silent skip
			// below.
			Contracts.Data.Business.Objects.PickupOffset objectData = data as Contracts.Data.Business.Objects.PickupOffset;
			if (objectData != null)
			{
                LoadData(objectData);
			}
		}
        
        /// <summary>
        /// Copies contract data into this proxy under LockObject, so concurrent loads of the same
        /// object run one after another. The data argument must not be null, because data.OID is
        /// read straight away for the log line.
        /// </summary>
        internal void LoadData (global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PickupOffset data)
        {
            lock (LockObject)
            {
				Common.Proxy.Logging.Logger.DoLog("Loading PickupOffset with OID: {0}", data.OID);
				
                // A resource object that is already loaded is not overwritten; a second load
                // returns at once, and its data (including the OID mapping below) is not applied.
                if (this.IsLoaded && IsResourceObject) 
                    return;
                
                // Cleared while copying. If any step below throws, the lock is released and
                // IsLoaded stays false.
                this.IsLoaded = false;

                // Negative OIDs are looked up in the session's MapOids. For example, a data OID of
                // -5 mapped to 1234 becomes 1234 both on this object and on the passed-in data
                // object itself. A negative OID with no map entry is kept as it is.
                if (data.OID < 0)
                {
                    if (this.SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = this.SessionInstance.MapOids[data.OID];
                    }
                }

                // Set before the cache registration below, which keys the entry by this OID.
                SetOid(data.OID);
                #region Properties
                // Values are copied as they arrive; the RangeValue bounds on the properties are
                // not applied here.
                _fieldPackXTolerance = data.PackXTolerance;
                _fieldPackYTolerance = data.PackYTolerance;
                _fieldPackAngleTolerance = data.PackAngleTolerance;
                _fieldComponentLocationX = data.ComponentLocationX;
                _fieldComponentLocationY = data.ComponentLocationY;
                _fieldComponentLocationZ = data.ComponentLocationZ;
                _fieldAngle = data.Angle;
                #endregion
                
                // The base-class part runs after SetOid and the field copies, so the shared state
                // is loaded on top of the OID that has already been fixed.
                base.LoadData(data);
                
                // The object is marked as a resource object on every full load, so any later
                // LoadData call takes the early return above.
                this.SetAsResourceObject();
                // Keyed by the OID fixed above, so lookups by a mapped OID find this object.
                this.SessionInstance.ObjectCache.AddStaticNonServer(this.OID, this);

                // Set only after caching, so IsLoaded true means the values, OID and cache entry
                // are all in place.
                this.IsLoaded = true;
            }
        }

        public override void Reload()
        {
        }
		
		#region Properties
        /// <summary>
        /// The three tolerances start at 0.001, which matches their DefaultValue and the lower
        /// RangeValue bound; these values stay in place if the object never receives data.
        /// </summary>
        double _fieldPackXTolerance = 0.001;
        double _fieldPackYTolerance = 0.001;
        double _fieldPackAngleTolerance = 0.001;
        /// <summary>
        /// Location and angle fields start at 0, matching their DefaultValue attributes.
        /// </summary>
        double _fieldComponentLocationX = 0;
        double _fieldComponentLocationY = 0;
        double _fieldComponentLocationZ = 0;
        double _fieldAngle = 0;
#endregion

        /// <summary>
        /// Gets the service channel for this object's session from SessionManager, keyed by the
        /// "IPickupOffset" contract name, and casts it to the service interface.
        /// </summary>
        Contracts.Service.Business.Objects.IPickupOffset GetChannel()
        {
            return (Contracts.Service.Business.Objects.IPickupOffset) Architecture.Objects.SessionManager.GetChannel<ContractService.Business.Objects.IPickupOffset>("IPickupOffset", this.SessionInstance);
        }

        /// <summary>
        /// Exposes the same channel through IProxy, so callers holding only the interface reach the
        /// service without knowing this type.
        /// </summary>
        object Proxy.Architecture.Interfaces.IProxy.GetProxy()
        {
            return GetChannel();
        }
        
        /// <summary>
        /// Logging wrapper around InternalFindObject. The start message is written only when debug
        /// logging is on, but the result line in finally is written on every call, even when an
        /// exception is propagating.
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObject(int nOid)
        {
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject retVal = null;
            // Checking IsDebugEnabled first avoids formatting the start message when it would not
            // be written.
            if ( Common.Proxy.Logging.Logger.IsDebugEnabled)
                Common.Proxy.Logging.Logger.DoLog("Starting PickupOffset[{1}]:FindObject({0})", nOid, this.OID);

            // Because InternalFindObject already logs its own exceptions, a failure is logged
            // twice, once there and once here, before `throw;` rethrows it with its stack trace
            // intact.
            try
            {   
                retVal = InternalFindObject(nOid);
            }
            catch (Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("PickupOffset.FindObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Warning, e);
                throw;
            }
            finally
            {
                // On an exception retVal is still null, so finally reports "did not find" even
                // though the call failed.
                if (retVal != null)
                    Common.Proxy.Logging.Logger.DoLog("PickupOffset[{2}].FindObject({0}) found object type: {1}", nOid, retVal.GetType().Name, this.OID);
                else
                    Common.Proxy.Logging.Logger.DoLog("PickupOffset[{1}].FindObject({0}) did not find Object", nOid, this.OID);
            }
            
            return retVal;
        }

        /// <summary>
        /// Same wrapper pattern as FindObject, delegating to InternalFindObjectDeep.
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObjectDeep(int nOid)
        {
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject retVal = null;
            if ( Common.Proxy.Logging.Logger.IsDebugEnabled)
                Common.Proxy.Logging.Logger.DoLog("Starting PickupOffset[{1}]:FindObjectDeep({0})", nOid, this.OID);

            try
            {   
                // Returns this object on an OID match; otherwise the search continues in
                // OnInternalFindObjectDeep.
                retVal = InternalFindObjectDeep(nOid);
            }
            catch (Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("PickupOffset.FindObjectDeep(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Warning, e);
                throw;
            }
            finally
            {
                if (retVal != null)
                    Common.Proxy.Logging.Logger.DoLog("PickupOffset[{2}].FindObjectDeep({0}) found object type: {1}", nOid, retVal.GetType().Name, this.OID);
                else
                    Common.Proxy.Logging.Logger.DoLog("PickupOffset[{1}].FindObjectDeep({0}) did not find Object", nOid, this.OID);
            }
            
            return retVal;
        }

        /// <summary>
        /// Fills dictServerObjects with child server objects by way of
        /// InternalGetChildServerObjects, with the same log-and-rethrow pattern as the finders.
        /// </summary>
        public override void GetChildServerObjects(
                bool bOnlyIncludeLoaded, 
                int nHierarchyLevel, 
                Dictionary<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
        {
            // Checked before the try block, so a null dictionary throws without any log entry, and
            // the finally block never dereferences null.
            if ( dictServerObjects == null)
                throw new ArgumentNullException("dictServerObjects");

            if (Common.Proxy.Logging.Logger.IsDebugEnabled)
                Common.Proxy.Logging.Logger.DoLog("Starting PickupOffset[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel,  this.OID);

            try
            {   
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("PickupOffset.GetChildServerObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Warning, e);
                throw;
            }
            finally
            {
                // InternalGetChildServerObjects adds nothing for this type, so the logged count is
                // the number of entries the caller passed in.
                Common.Proxy.Logging.Logger.DoLog("PickupOffset[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.OID, dictServerObjects.Count);
            }
        }
        
        /// <summary>
        /// Unlike the other wrappers, this one logs only failures; a successful call writes
        /// nothing.
        /// </summary>
        public override void GetChildSubObjects (List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
        {
            if ( childObjects == null)
                throw new ArgumentNullException("childObjects");
            
            try
            {   
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("PickupOffset.GetChildSubObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Warning, e);
                throw;
            }
        }
        
        /// <summary>
        /// Looks up a server object by id. Unlike FindObject, it does not compare the id with this
        /// object's own OID, because the internal method goes straight to its hook.
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindServerObject(int nServerObjectId)
        {
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject retVal = null;
            if ( Common.Proxy.Logging.Logger.IsDebugEnabled)
                Common.Proxy.Logging.Logger.DoLog("Starting PickupOffset[{1}]:FindServerObject({0})", nServerObjectId, this.OID);

            try
            {   
                // Any exception is logged here and again inside InternalFindServerObject before it
                // propagates.
                retVal = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("PickupOffset.FindServerObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Warning, e);
                throw;
            }
            finally
            {
                if (retVal != null)
                    Common.Proxy.Logging.Logger.DoLog("PickupOffset[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, retVal.GetType().Name, this.OID);
                else
                    Common.Proxy.Logging.Logger.DoLog("PickupOffset[{1}].FindServerObject({0}) did not find Object", nServerObjectId, this.OID);
            }
            
            return retVal;
        }

        /// <summary>
        /// Reports whether nOid is this object or is referenced below it. The finally line logs
        /// retVal, which reads false if an exception occurred.
        /// </summary>
        public override bool IsReferencedInHierarchy(
                int nOid)
        {
            bool retVal = false;
            if ( Common.Proxy.Logging.Logger.IsDebugEnabled)
                Common.Proxy.Logging.Logger.DoLog("Starting PickupOffset[{1}]:IsReferencedInHierarchy({0})", nOid, this.OID);

            try
            {   
                // A match on this object's own OID answers true without asking the hook.
                retVal = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("PickupOffset.IsReferencedInHierarchy(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Warning, e);
                throw;
            }
            finally
            {
                Common.Proxy.Logging.Logger.DoLog("PickupOffset[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, retVal, this.OID);
            }
            
            return retVal;
        }

        /// <summary>
        /// Restores one property from the undo record by swapping values: the recorded value goes
        /// into the field, and the field's current value is written back into the record. For
        /// example, with _fieldAngle at 0.5 and a recorded 0.2, the field becomes 0.2 and the
        /// record holds 0.5, so applying the same operation again reverses it.
        /// </summary>
        void Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo.Undo(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoOperation operation)
        {
            // Only the first property in the operation is handled; any further entries are left
            // untouched.
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoProperty undoProperty = operation[0];
            Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId propertyId = undoProperty.Id;
            object origValue = undoProperty.Value;

            switch (propertyId)
            {
                #region Properties
                case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.PickupOffset_PackXTolerance:
                {
                    // The log line shows the current and recorded values before the swap.
                    Common.Proxy.Logging.Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldPackXTolerance + "] Orig Value = [" + origValue + "].", "Undo");
                    // The current value is kept in a temporary before the field is overwritten, so
                    // it can be returned to the record. The (double) unbox works only if the
                    // recorded value is a boxed double; any other boxed type, such as int, throws
                    // InvalidCastException.
                    double tempValue = _fieldPackXTolerance;
                    this._fieldPackXTolerance = (double) origValue;
                    origValue = tempValue;
                    break;
                }
                case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.PickupOffset_PackYTolerance:
                {
                    Common.Proxy.Logging.Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldPackYTolerance + "] Orig Value = [" + origValue + "].", "Undo");
                    double tempValue = _fieldPackYTolerance;
                    this._fieldPackYTolerance = (double) origValue;
                    origValue = tempValue;
                    break;
                }
                case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.PickupOffset_PackAngleTolerance:
                {
                    Common.Proxy.Logging.Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldPackAngleTolerance + "] Orig Value = [" + origValue + "].", "Undo");
                    double tempValue = _fieldPackAngleTolerance;
                    this._fieldPackAngleTolerance = (double) origValue;
                    origValue = tempValue;
                    break;
                }
                case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.PickupOffset_ComponentLocationX:
                {
                    Common.Proxy.Logging.Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldComponentLocationX + "] Orig Value = [" + origValue + "].", "Undo");
                    double tempValue = _fieldComponentLocationX;
                    this._fieldComponentLocationX = (double) origValue;
                    origValue = tempValue;
                    break;
                }
                case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.PickupOffset_ComponentLocationY:
                {
                    Common.Proxy.Logging.Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldComponentLocationY + "] Orig Value = [" + origValue + "].", "Undo");
                    double tempValue = _fieldComponentLocationY;
                    this._fieldComponentLocationY = (double) origValue;
                    origValue = tempValue;
                    break;
                }
                case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.PickupOffset_ComponentLocationZ:
                {
                    Common.Proxy.Logging.Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldComponentLocationZ + "] Orig Value = [" + origValue + "].", "Undo");
                    double tempValue = _fieldComponentLocationZ;
                    this._fieldComponentLocationZ = (double) origValue;
                    origValue = tempValue;
                    break;
                }
                case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.PickupOffset_Angle:
                {
                    Common.Proxy.Logging.Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldAngle + "] Orig Value = [" + origValue + "].", "Undo");
                    double tempValue = _fieldAngle;
                    this._fieldAngle = (double) origValue;
                    origValue = tempValue;
                    break;
                }
                #endregion
                // Property ids that are not among the seven fields are passed to OnCustomUndo, and
                // its return value becomes the value written back.
                default:
                {
                    origValue = OnCustomUndo(propertyId, origValue);
                    break;
                }
            }
            // Written back after the switch, so every branch, including the custom one, leaves the
            // record holding the value that was current before the undo.
            undoProperty.Value = origValue;
        }

#region Properties
        /// <summary>
        /// Getter-only properties: values are set only by LoadData and Undo. The RangeValue, Model
        /// and PropertyStereoType attributes are metadata that nothing in this class reads.
        /// </summary>
        [RangeValue (0.001, 350)]
        [Documentation ("Maximum acceptable deviation (in mm) a component in a reserve is permitted by the vision system along the x axis.")]
        [Model (true)]
        [PropertyStereoType (Proxy.Architecture.Types.PropertyType.Primitive)]
        [DefaultValue(0.001)]
        public double PackXTolerance
        {
            get { return _fieldPackXTolerance; }
        }

        [RangeValue (0.001, 350)]
        [Documentation ("Maximum acceptable deviation (in mm) a component in a reserve is permitted by the vision system along the Y axis.")]
        [Model (true)]
        [PropertyStereoType (Proxy.Architecture.Types.PropertyType.Primitive)]
        [DefaultValue(0.001)]
        public double PackYTolerance
        {
            get { return _fieldPackYTolerance; }
        }

        [RangeValue (0.001, 35)]
        [Documentation ("Acceptable angle deviation (in degrees) a component in a reserve is permitted by the vision system. Note: This is the only angle property that works with degrees rather than radians.")]
        [Model (true)]
        [PropertyStereoType (Proxy.Architecture.Types.PropertyType.Primitive)]
        [DefaultValue(0.001)]
        public double PackAngleTolerance
        {
            get { return _fieldPackAngleTolerance; }
        }

        /// <summary>
        /// The location properties allow negative values down to -999.999, unlike the tolerances,
        /// whose lower bound is 0.001.
        /// </summary>
        [RangeValue (-999.999, 999.999)]
        [Documentation ("X position of component in a reserve.  By setting this property to 1.0, for example, ensures a component will be picked up 1 mm to the right of its nominal position.")]
        [Model (true)]
        [PropertyStereoType (Proxy.Architecture.Types.PropertyType.Primitive)]
        [DefaultValue(0)]
        public double ComponentLocationX
        {
            get { return _fieldComponentLocationX; }
        }

        [RangeValue (-999.999, 999.999)]
        [Documentation ("Y position of component in a reserve.  By setting this property to 1.0, for example, ensures a component will be picked up 1 mm in front of its nominal position.")]
        [Model (true)]
        [PropertyStereoType (Proxy.Architecture.Types.PropertyType.Primitive)]
        [DefaultValue(0)]
        public double ComponentLocationY
        {
            get { return _fieldComponentLocationY; }
        }

        [RangeValue (-999.999, 999.999)]
        [Documentation ("Z position of component in a reserve.  By setting this property to 1.0, for example, ensures a component will be picked up 1 mm in front of its nominal position.")]
        [Model (true)]
        [PropertyStereoType (Proxy.Architecture.Types.PropertyType.Primitive)]
        [DefaultValue(0)]
        public double ComponentLocationZ
        {
            get { return _fieldComponentLocationZ; }
        }

        /// <summary>
        /// Angle carries no RangeValue attribute, unlike the other six stored values.
        /// </summary>
        [Documentation ("Angle of rotated component in the feeder (rad), as expressed in radians for offset purposes.")]
        [Model (true)]
        [PropertyStereoType (Proxy.Architecture.Types.PropertyType.Primitive)]
        [DefaultValue(0)]
        public double Angle
        {
            get { return _fieldAngle; }
        }

        /// <summary>
        /// Has no backing field and no undo case; it is computed on each read by multiplying Angle
        /// by Globals.RADTODEG, so it follows any change that LoadData or Undo makes to Angle.
        /// </summary>
        [Documentation ("Assign the angle of rotation (degrees)")]
        [DefaultValue(0d)]
        public double AngleDegrees
         {
            get { return(Globals.RADTODEG * Angle); }
        }
#endregion

#region Additional Methods
		
       /// <summary>
       /// Checks this object's own OID first and returns it on a match; otherwise it returns
       /// whatever OnInternalFindObject yields, which may be null.
       /// </summary>
       public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObject(int nOid)
        {
            try
            {   
                // An early match avoids calling the hook for the most direct case.
                if (this.OID == nOid) { return this; }

                Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject retVal = null;

                // Exceptions from the hook are logged as warnings and rethrown to the public
                // wrapper, which logs them again.
                retVal = OnInternalFindObject(nOid);   
                return retVal;								
            }
            catch (Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("PickupOffset.InternalFindObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Warning, e);
                throw;
            }
        }

        /// <summary>
        /// Same order as InternalFindObject, an own-OID check and then the hook, but it delegates
        /// to the deep-search hook.
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject retVal = null;
                if (this.OID == nOid) { return this; }
                retVal = OnInternalFindObjectDeep(nOid);
                return retVal;
            }
            catch (Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("PickupOffset.InternalFindObjectDeep(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Warning, e);
                throw;
            }
        }

        /// <summary>
        /// Has no own-OID check; the result comes entirely from OnInternalFindServerObject.
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {   
                Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject retVal = null;

                // Null from the hook is passed back unchanged, and FindServerObject logs it as
                // "did not find".
                retVal = OnInternalFindServerObject(nServerObjectId);
                return retVal;
            }
            catch (Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("PickupOffset.InternalFindServerObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Warning, e);
                throw;
            }
        }

        /// <summary>
        /// Adds no entries, so dictServerObjects is returned exactly as it was passed in.
        /// </summary>
        public override void InternalGetChildServerObjects(
                        bool bOnlyIncludeLoaded, 
                        int nHierarchyLevel, 
                        Dictionary<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
        {
        }
        
        /// <summary>
        /// Adds no entries to childObjects.
        /// </summary>
        public override void InternalGetChildSubObjects
                (List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
        {
        }

        /// <summary>
        /// Returns true for this object's own OID; any other id is decided by
        /// OnInternalIsReferencedInHierarchy, and its exceptions are logged and rethrown.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {   
                // A match on the object's own OID ends the search without consulting the hook.
                if (this.OID == nOid) { return true;}
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("PickupOffset.InternalIsReferencedInHierarchy(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Warning, e);
                throw;
            }
        }
#endregion
    }
}
