/*
 * Holds a read-only client copy of one camera type record fetched from a remote service, and
 * answers a few extra questions about it by calling that service again. The internal constructors
 * load the record by OID, by path or from a data contract already received. Each route ends in
 * LoadData, which copies every value into the private fields under the object's lock and registers
 * the object in the session's object cache. Plain properties read only those cached fields;
 * IsLedSensor, IsFlipChipOrLedSensor, StationDeviceId and SupportsPrecisionClass call the channel
 * on each access, all with the same retry loop. The find and hierarchy methods match only this
 * object's own OID and otherwise defer to base-class hooks.
 */
#pragma warning disable 1591

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects {
    
    
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification="Generated code.")]
    [System.Serializable()]
    public sealed class CameraType : Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.StaticObjectBase, System.Runtime.Serialization.IDeserializationCallback, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo {
        
        /// <summary>
        /// Server identifier of the camera type; it stays Undefined until LoadData runs, and IsPcb
        /// is decided from this value rather than from the species.
        /// </summary>
        private global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CameraType _fieldID = global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CameraType.Undefined;
        
        /// <summary>
        /// The double fields below start at 0 and the flags at false, so a default-constructed
        /// object reports those values until a record is loaded.
        /// </summary>
        private double _fieldFieldOfViewX = 0;
        
        private double _fieldFieldOfViewY = 0;
        
        private double _fieldMaxSizeX = 0;
        
        private double _fieldMaxSizeY = 0;
        
        private double _fieldMinPitch = 0;
        
        /// <summary>
        /// Starts as StationAssembled, which matches the DefaultValue attribute on
        /// AssemblyPosition.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CameraAssemblyPosition _fieldAssemblyPosition = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CameraAssemblyPosition.StationAssembled;
        
        private double _fieldFieldOfViewZ = 0;
        
        private bool _fieldSupports0201 = false;
        
        private double _fieldFieldOfViewZOffset = 0;
        
        private double _fieldFocusHeight = 0;
        
        /// <summary>
        /// Starts as Component, so a default-constructed object reports IsComponent true and the
        /// other species checks false; the four Is-species properties all read this field.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CameraSpecies _fieldCameraSpecies = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CameraSpecies.Component;
        
        private double _fieldResolutionX = 0;
        
        private double _fieldResolutionY = 0;
        
        private double _fieldMinBallSize = 0;
        
        private double _fieldMinLeadWidth = 0;
        
        private double _fieldMinBallPitch = 0;
        
        private double _fieldMinLeadPitch = 0;
        
        private bool _fieldSupports01005 = false;
        
        private double _fieldBodySizeX = 0;
        
        private double _fieldBodySizeY = 0;
        
        private double _fieldBodyOffsetX = 0;
        
        private double _fieldBodyOffsetY = 0;
        
        private bool _fieldSupports03015 = false;

        /// <summary>
        /// Kept as the raw integer from the data contract and never decoded here;
        /// SupportsPrecisionClass asks the server instead of testing bits of this value.
        /// </summary>
        private int _fieldSupportedPrecisionClass = 0;

        /// <summary>
        /// Each species property compares the cached species against one enum value and makes no
        /// remote call, so it reflects whatever LoadData last copied in.
        /// </summary>
        public bool IsComponentSensor
        {
            get
            {
                return this._fieldCameraSpecies == Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CameraSpecies.CompSensor;
            }
        }

        public bool IsFlipChip
        {
            get
            {
                return this._fieldCameraSpecies == Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CameraSpecies.FlipChip;
            }
        }

        public bool IsCoplanarityModule
        {
            get
            {
                return this._fieldCameraSpecies == Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CameraSpecies.Coplan;
            }
        }

        public bool IsComponent
        {
            get
            {
                return this._fieldCameraSpecies == Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CameraSpecies.Component;
            }
        }

        /// <summary>
        /// Decided from the camera ID, not the species: LpMvs and PcbCam_2000 give true, and every
        /// other ID, including Undefined, gives false.
        /// </summary>
        public bool IsPcb
        {
            get
            {
                // Both true cases fall through to a single return; any ID not listed leaves the
                // switch and reaches the false return.
                switch (this._fieldID)
                {
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CameraType.LpMvs:
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CameraType.PcbCam_2000:
                        return true;
                }

                return false;
            }
        }

        #region SupportsPrecisionClass business rule checks

        /// <summary>
        /// Hook applied to the server's answer after the transaction has been committed; it returns
        /// ret unchanged, so SupportsPrecisionClass reports exactly what the service said.
        /// </summary>
        private bool OnSupportsPrecisionClass_IntBusinessRuleCheck(bool ret, Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PrecisionClass nPrecisionClass)
        {
            return ret;
        }

        #endregion

        /// <summary>
        /// Runs after binary deserialization, when the object has no live session yet. The session
        /// has to be attached first, because the cache registration below goes through it; the
        /// object is cached as a static object only when that session is non-null and the object is
        /// a resource object. Parent links are restored last, whether or not the object was cached.
        /// </summary>
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
        {
            this.SetSessionInstance(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session.InitializingSessionForDeserialization);
            if (this._session != null && this.IsResourceObject)
            {
                this._session.ObjectCache.AddStaticObject(this.OID, this);
            }
            this.SetParentsAfterDeserialization();
        }

        /// <summary>Default Constructor</summary>
        public CameraType() {
            // No session is passed and nothing is fetched, so this object is marked loaded with
            // every field still at its declared default.
            this.IsLoaded = true;
        }
        
        /// <summary>
        /// Passes the session to the base class before Load runs, because Load reads
        /// SessionInstance for its retry limit and its channel.
        /// </summary>
        internal CameraType(
                    int nOid, 
                    Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : 
                base(session) {
            // Fetches the record by OID with retries; if every attempt fails without an exception
            // escaping, the object keeps its defaults.
            this.Load(nOid);
        }
        
        /// <summary>
        /// Same as the OID constructor, but the record is looked up by path on the server.
        /// </summary>
        internal CameraType(
                    string strPath, 
                    Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : 
                base(session) {
            this.Load(strPath);
        }
        
        /// <summary>
        /// Builds the object from a record already received, with no remote call.
        /// </summary>
        internal CameraType(
                    Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraType data, 
                    Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : 
                base(session) {
            this.LoadData(data);
        }
        
        /// <summary>
        /// Explicit cast: a record of another type throws InvalidCastException here, and a null
        /// record passes the cast but fails when LoadData reads its OID.
        /// </summary>
        internal CameraType(
                    Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NamedObjectBase data, 
                    Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : 
                base(session) {
            this.LoadData(((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraType)(data)));
        }
        
        /// <summary>
        /// Retry loop shared in shape with Reload and the remote properties. The method never
        /// increments index itself; only ForceCheckAlive and HandleCommunicationError receive it by
        /// ref, so those helpers decide how many attempts are made. When the loop ends without a
        /// successful load and no helper throws, the method returns quietly and the fields keep
        /// their previous values.
        /// </summary>
        private void Load(int nOid) {
            int index = 0;
            while (index < this.SessionInstance.MaxNumberOfRetryAttempts) {
                try {
                    // When the session already believes the service is down and is not
                    // initializing, the call is skipped and ForceCheckAlive runs instead; continue
                    // then re-tests the loop condition with the index that helper left.
                    if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing) {
                        Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref index);
                        continue;
                    }
                    // The service is marked alive only after LoadData returns, so a failure while
                    // copying the record does not flag the connection as healthy.
                    this.LoadData(this.GetChannel().LoadNi(nOid));
                    this.SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (System.ServiceModel.CommunicationException commException) {
                    // Communication and socket failures count as retryable and are handed to the
                    // helper together with the index; they are not logged here.
                    Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref index, commException, this.SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socketException) {
                    Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref index, socketException, this.SessionInstance);
                }
                catch (System.Exception e) {
                    // Every other exception, including one thrown from LoadData, is logged once
                    // and rethrown unchanged, ending the retries.
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("CameraType.Load(int nOid): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Unlike the OID version, this loop calls the service at once without first checking
        /// IsServiceAlive, so each attempt goes to the channel even when the session already marks
        /// the service as down.
        /// </summary>
        private void Load(string strPath) {
            int index = 0;
            while (index < this.SessionInstance.MaxNumberOfRetryAttempts) {
                try {
                    this.LoadData(this.GetChannel().LoadNi(strPath));
                    this.SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (System.ServiceModel.CommunicationException commException) {
                    Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref index, commException, this.SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socketException) {
                    Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref index, socketException, this.SessionInstance);
                }
                catch (System.Exception e) {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("CameraType.Load(string strPath): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Uses an "as" conversion, so a null record or a record of another contract type is
        /// ignored silently instead of throwing.
        /// </summary>
        internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data) {
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraType temp = (data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraType);
            if ((temp != null)) {
                this.LoadData(temp);
            }
        }
        
        /// <summary>
        /// Copies a server record into this object. The whole body runs under LockObject, so two
        /// loads of the same instance cannot interleave their field writes. Once the object is both
        /// loaded and a resource object, later calls, including the one made by Reload, return at
        /// the check below and leave the fields untouched.
        /// </summary>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraType data) {
            lock (this.LockObject) {
                // Reads data.OID before any check, so a null record throws NullReferenceException
                // here.
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Loading CameraType with OID: {0}", data.OID);
                if ((this.IsLoaded && this.IsResourceObject)) {
                    return;
                }
                // IsLoaded stays false while the fields are being replaced and is set back to true
                // only as the last step.
                this.IsLoaded = false;
                // Negative OIDs are looked up in the session's MapOids; for example, with -5
                // mapped to 1203 the record and this object both take 1203. A negative OID not in
                // the map is kept as it is. The incoming record is changed in place.
                if ((data.OID < 0)) {
                    if (this.SessionInstance.MapOids.ContainsKey(data.OID)) {
                        data.OID = this.SessionInstance.MapOids[data.OID];
                    }
                }
                // The OID is set before the cache registration below, so the cache key is the
                // final, remapped value.
                this.SetOid(data.OID);
                // Enum fields arrive as integers and are cast without a range check, so a number
                // the proxy enum does not name is stored as an unnamed value.
                this._fieldID = ((global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CameraType)(data.ID_Int));
                this._fieldFieldOfViewX = data.FieldOfViewX;
                this._fieldFieldOfViewY = data.FieldOfViewY;
                this._fieldMaxSizeX = data.MaxSizeX;
                this._fieldMaxSizeY = data.MaxSizeY;
                this._fieldMinPitch = data.MinPitch;
                this._fieldAssemblyPosition = ((Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CameraAssemblyPosition)(data.AssemblyPosition_Int));
                this._fieldFieldOfViewZ = data.FieldOfViewZ;
                this._fieldSupports0201 = data.Supports0201;
                this._fieldFieldOfViewZOffset = data.FieldOfViewZOffset;
                this._fieldFocusHeight = data.FocusHeight;
                this._fieldCameraSpecies = ((Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CameraSpecies)(data.CameraSpecies_Int));
                this._fieldResolutionX = data.ResolutionX;
                this._fieldResolutionY = data.ResolutionY;
                this._fieldMinBallSize = data.MinBallSize;
                this._fieldMinLeadWidth = data.MinLeadWidth;
                this._fieldMinBallPitch = data.MinBallPitch;
                this._fieldMinLeadPitch = data.MinLeadPitch;
                this._fieldSupports01005 = data.Supports01005;
                this._fieldBodySizeX = data.BodySizeX;
                this._fieldBodySizeY = data.BodySizeY;
                this._fieldBodyOffsetX = data.BodyOffsetX;
                this._fieldBodyOffsetY = data.BodyOffsetY;
                this._fieldSupports03015 = data.Supports03015;
                // The rest are plain copies; the record's values are not checked or converted.
                this._fieldSupportedPrecisionClass = data.SupportedPrecisionClass;
                // The base-class part of the record is loaded after the typed fields.
                base.LoadData(data);
                // Marks the object as a resource object before it is cached; from then on the
                // early return above blocks any later reload of the fields.
                this.SetAsResourceObject();
                // Registers this instance in the session cache under its OID, as a named object
                // here in contrast to the static-object entry made after deserialization.
                this.SessionInstance.ObjectCache.AddNamedObject(this.OID, this);
                this.UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.CameraType);
                // The completion hook receives the raw record after every field and the cache
                // entry are in place, but before IsLoaded turns true.
                this.OnLoadDataComplete(data);
                this.IsLoaded = true;
            }
        }
        
        /// <summary>
        /// Fetches the record again by the current OID with the same retry rules as Load(int) and
        /// hands it to LoadData, whose early return decides whether the fields actually change.
        /// </summary>
        public override void Reload() {
            int index = 0;
            while (index < this.SessionInstance.MaxNumberOfRetryAttempts) {
                try {
                    if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing) {
                        Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref index);
                        continue;
                    }
                    // The fetched record is kept in a local so the alive flag is set only after
                    // LoadData has returned.
                    Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraType temp = this.GetChannel().LoadNi(this.OID);
                    this.LoadData(temp);
                    this.SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (System.ServiceModel.CommunicationException commException) {
                    Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref index, commException, this.SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socketException) {
                    Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref index, socketException, this.SessionInstance);
                }
                catch (System.Exception e) {
                    // Non-communication failures are logged and rethrown, leaving the object as it
                    // was before the call.
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("CameraType.Reload(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// The DefaultValue attributes on these properties match the field initializers above, so
        /// an unloaded object reports those defaults.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CameraType.Undefined)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Read-only.  Identifies type equipment for download purposes.  For internal use.")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        public global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CameraType ID {
            // Read-only: this class has no setters, so these values change only through LoadData.
            get {
                return this._fieldID;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Read-only.  Area that the placement machine camera \'sees\' along its x axis.")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public double FieldOfViewX {
            // Each plain getter returns the cached field with no remote call and no lock, so a
            // read made during LoadData can see a mix of old and new values.
            get {
                return this._fieldFieldOfViewX;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Read-only.  Area that the placement machine camera \'sees\' along its y axis.")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public double FieldOfViewY {
            get {
                return this._fieldFieldOfViewY;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Read-only.  Used to determine whether a camera is able to measure, based on its" +
            " maximum resolution, a component shape\'s maximum dimensions along the x axis.  I" +
            "f so, the camera will work with the component either in one pass or multiple pas" +
            "ses, depending on component\'s size and the camera\'s field of view.")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public double MaxSizeX {
            // MaxSizeX and MaxSizeY are copied as sent by the server; the proxy does not compare
            // them with the field of view or with component sizes.
            get {
                return this._fieldMaxSizeX;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Read-only.  Used to determine whether a camera is able to measure, based on its" +
            " maximum resolution, a component shape\'s maximum dimensions along the y axis.  I" +
            "f so, the camera will work with the component either in one pass or multiple pas" +
            "ses, depending on component\'s size and the camera\'s field of view.")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public double MaxSizeY {
            get {
                return this._fieldMaxSizeY;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Read-only.  Used to determine whether a camera is able to measure, based on its" +
            " maximum resolution, the minimum pitch of a component shape\'s lead group.  If s" +
            "o, the camera will work with the component either in one pass or multiple passes" +
            ", depending on component\'s size and the camera\'s field of view.  Default: 0.0")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public double MinPitch {
            get {
                // Returned as sent by the server; nothing in this class uses it for a decision.
                return this._fieldMinPitch;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CameraAssemblyPosition.StationAssembled)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Read-only.  Indicates whether camera operations occur during a cycle (CAP_HEAD_A" +
            "SSEMBLED) or outside a cycle (CAP_STATION_ASSEMBLED).   CAP_STATION_ASSEMBLED aff" +
            "ects the optimization process.")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CameraAssemblyPosition AssemblyPosition {
            get {
                // Another enum copied from an integer in LoadData, so it can hold a value the enum
                // does not name.
                return this._fieldAssemblyPosition;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Read only.  Area that a placement machine\'s component sensor camera \'sees\' along" +
            " its z axis, so a small component (e.g., 0201) can be picked up correctly.  Defa" +
            "ult: 0.0")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public double FieldOfViewZ {
            get {
                // FieldOfViewZ, FieldOfViewZOffset and FocusHeight are independent copies; no
                // value here is derived from another.
                return this._fieldFieldOfViewZ;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Returns \'True\' if the feeder/nozzle/vision system/camera works with 201 compone" +
            "nts.  Default: False Notes:  Currently, only nozzles with a length ) 16.5 mm  sup" +
            "port 0201 components.   Only MVS 340 supports 0201 components at this time.  DCA" +
            " Cameras are 0201 capable.  Currently, only feeder 3x8_0201 supports 0201 compone" +
            "nts.")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public bool Supports0201 {
            get {
                // The support flags are passed through unchanged from the server record.
                return this._fieldSupports0201;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Adjusts the distance between a placement machine\'s component sensor camera and" +
            " the start of the area that it \'sees\' along its z axis (required for the compone" +
            "nt sensor, which checks for correct component height, so a small component (e.g." +
            ", 0201) can be picked up correctly. Default: 0.0")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public double FieldOfViewZOffset {
            get {
                return this._fieldFieldOfViewZOffset;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Height on which the components have to be presented to the camera, relative to" +
            " the camera origin. This is used mainly for IC / FC cameras and the component se" +
            "nsors")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public double FocusHeight {
            get {
                return this._fieldFocusHeight;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CameraSpecies.Component)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Used to set the appropriate member in the setup")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CameraSpecies CameraSpecies {
            get {
                // Same cached value that the IsComponentSensor, IsFlipChip, IsCoplanarityModule
                // and IsComponent checks compare against.
                return this._fieldCameraSpecies;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("The resolution of the camera in the specified direction")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public double ResolutionX {
            get {
                // ResolutionX and ResolutionY are copied separately, so the two axes can differ.
                return this._fieldResolutionX;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("The resolution of the camera in the specified direction")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public double ResolutionY {
            get {
                return this._fieldResolutionY;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Read-only.")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public double MinBallSize {
            get {
                return this._fieldMinBallSize;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Read-only.")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public double MinLeadWidth {
            get {
                return this._fieldMinLeadWidth;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Read-only.")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public double MinBallPitch {
            get {
                return this._fieldMinBallPitch;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Read-only.")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public double MinLeadPitch {
            get {
                return this._fieldMinLeadPitch;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Marks a Camera Type as part of the 01005 advanced technology")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public bool Supports01005 {
            get {
                return this._fieldSupports01005;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Size of the camera in X")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public double BodySizeX {
            get {
                // Body size and offset values come straight from the record; no unit conversion
                // takes place here.
                return this._fieldBodySizeX;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Size of the camera in Y")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public double BodySizeY {
            get {
                return this._fieldBodySizeY;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Body offset from the center of the field of view of the camera in X")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public double BodyOffsetX {
            get {
                return this._fieldBodyOffsetX;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Body offset from the center of the field of view of the camera in Y")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public double BodyOffsetY {
            get {
                return this._fieldBodyOffsetY;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Marks a Camera Type as part of the 03015 advanced technology")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public bool Supports03015 {
            get {
                return this._fieldSupports03015;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Bit coded flag, which precision classes are supported by the camera (t_Precisio" +
            "nClass)")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public int SupportedPrecisionClass {
            get {
                // Returns the raw integer; callers wanting to know about one class should use
                // SupportsPrecisionClass, which asks the server.
                return this._fieldSupportedPrecisionClass;
            }
        }

        #region Custom Properties
        
        /// <summary>
        /// Not cached: each read makes a remote call with the same retry loop as Reload.
        /// </summary>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(false)]
        public bool IsLedSensor {
            get {
				// Result when no attempt succeeds: if the retries run out without an exception
				// escaping, the property reports false, which looks the same as the server
				// answering false.
				bool temp = false;
                int index = 0;
                while (index < this.SessionInstance.MaxNumberOfRetryAttempts) {
                    try {
                        if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing) {
                            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref index);
                            continue;
                        }
                        // The server is asked by OID, so the answer depends on this object's
                        // current, possibly remapped, OID rather than on any cached field.
                        temp = this.GetChannel().get_IsLedSensor(this.OID);
                        this.SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException commException) {
                        Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref index, commException, this.SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException) {
                        Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref index, socketException, this.SessionInstance);
                    }
                    catch (System.Exception e) {
                        // Exceptions other than communication or socket failures are logged and
                        // rethrown from the getter.
                        Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("CameraType:bool IsLedSensor: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                        throw;
                    }
                }
				return temp;
            }
        }
        
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(false)]
        public bool IsFlipChipOrLedSensor {
            get {
				// Stays false when the retries run out without a result.
				bool temp = false;
                int index = 0;
                while (index < this.SessionInstance.MaxNumberOfRetryAttempts) {
                    try {
                        if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing) {
                            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref index);
                            continue;
                        }
                        temp = this.GetChannel().get_IsFlipChipOrLedSensor(this.OID);
                        this.SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException commException) {
                        Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref index, commException, this.SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException) {
                        Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref index, socketException, this.SessionInstance);
                    }
                    catch (System.Exception e) {
                        Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("CameraType:bool IsFlipChipOrLedSensor: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                        throw;
                    }
                }
				return temp;
            }
        }
        
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(false)]
        public int StationDeviceId {
            get {
				int temp = 0;
                int index = 0;
                while (index < this.SessionInstance.MaxNumberOfRetryAttempts) {
                    try {
                        if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing) {
                            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref index);
                            continue;
                        }
                        // Fetched from the server by OID; the value is not stored in a field, so
                        // consecutive reads can differ.
                        temp = this.GetChannel().get_StationDeviceId(this.OID);
                        this.SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException commException) {
                        Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref index, commException, this.SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException) {
                        Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref index, socketException, this.SessionInstance);
                    }
                    catch (System.Exception e) {
                        Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("CameraType:int StationDeviceId: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                        throw;
                    }
                }
				return temp;
            }
        }
        #endregion

        #region Business methods definitions

        /// <summary>
        /// Asks the server whether this camera supports one precision class. The enum is sent as
        /// its integer value inside a TransactionScope for the session. Only communication and
        /// socket failures are retried; any other exception leaves the using block without Commit,
        /// disposing the scope, and is then logged and rethrown by the outer catch.
        /// </summary>
        public bool SupportsPrecisionClass(Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PrecisionClass nPrecisionClass)
        {
            try
            {
                int nPrecisionClass_Int = ((int)(nPrecisionClass));
                bool ret = false;
                // Holds false until a remote call succeeds; if the retries run out, Commit still
                // runs and the method returns false.
                bool SupportsPrecisionClass_Int_Result = false;
                using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope transactionScope = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(this.SessionInstance))
                {
                    int index = 0;
                    while ((index < this.SessionInstance.MaxNumberOfRetryAttempts))
                    {
                        try
                        {
                            // Same alive check as the other remote members: while the session
                            // marks the service down and is not initializing, the helper is
                            // consulted instead of the channel.
                            if (((this.SessionInstance.IsServiceAlive == false)
                                        && (this.SessionInstance.IsInitializing == false)))
                            {
                                Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref index);
                                continue;
                            }
                            SupportsPrecisionClass_Int_Result = this.GetChannel().SupportsPrecisionClass_Int(this.OID, nPrecisionClass_Int);
                            // The service is flagged alive only after the server has answered.
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException commException)
                        {
                            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref index, commException, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref index, socketException, this.SessionInstance);
                        }
                    }
                    ret = SupportsPrecisionClass_Int_Result;
                    // Commit runs after the loop whether or not a call succeeded; it is reached
                    // only when no non-retryable exception escaped.
                    transactionScope.Commit();
                }
                // The business-rule hook is applied after the transaction has closed, so it cannot
                // take part in that transaction.
                ret = this.OnSupportsPrecisionClass_IntBusinessRuleCheck(ret, nPrecisionClass);
                return ret;
            }
            catch (System.Exception e)
            {
                // Any exception from the transaction, the retries or the hook ends here, is logged
                // once and rethrown.
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("CameraType.SupportsPrecisionClass_Int(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
        }
        #endregion

        #region Private Helper methods
        /// <summary>
        /// Every remote call in this class gets its typed channel here, asking SessionManager by
        /// the contract name "ICameraType" and this object's session.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.ICameraType GetChannel() {
            return ((Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.ICameraType)(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.ICameraType>("ICameraType", this.SessionInstance)));
        }
        #endregion

        #region Nested IProxy Implementation
        /// <summary>
        /// Explicit interface member: callers reach the service channel through IProxy, and it goes
        /// through the same GetChannel lookup as the other remote calls.
        /// </summary>
        object Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy.GetProxy() {
            return this.GetChannel();
        }
        #endregion

        #region Find object methods
        /// <summary>
        /// Logging wrapper around InternalFindObject. The start message is written only when debug
        /// logging is on, while the found or not-found message in finally is always written, even
        /// when an exception is propagating, in which case it reports not found before the rethrow
        /// reaches the caller.
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObject(int nOid)
        {
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject foundObject = null;

            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                    "Starting {1}:FindObject({0})",
                    nOid,
                    this.ToString());
            }

            try
            {
                // Matches this object's own OID or hands the search to InternalFindSubObject.
                foundObject = this.InternalFindObject(nOid);
            }
            catch (System.Exception ex)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                    "CameraType.FindObject(): Got exception!",
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (foundObject != null)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                        "{2}.FindObject({0}) found object type: {1}",
                        nOid,
                        foundObject.GetType().Name,
                        this.ToString());
                }
                else
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                        "{1}.FindObject({0}) did not find Object",
                        nOid,
                        this.ToString());
                }
            }

            return foundObject;
        }

        /// <summary>
        /// Same wrapper pattern as FindObject, around InternalFindObjectDeep.
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObjectDeep(int nOid)
        {
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject foundObject = null;

            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                    "Starting {1}:FindObjectDeep({0})",
                    nOid,
                    this.ToString());
            }

            try
            {
                foundObject = this.InternalFindObjectDeep(nOid);
            }
            catch (System.Exception ex)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                    "CameraType.FindObjectDeep(): Got exception!",
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (foundObject != null)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                        "{2}.FindObjectDeep({0}) found object type: {1}",
                        nOid,
                        foundObject.GetType().Name,
                        this.ToString());
                }
                else
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                        "{1}.FindObjectDeep({0}) did not find Object",
                        nOid,
                        this.ToString());
                }
            }

            return foundObject;
        }

        /// <summary>
        /// The null check comes first because the finally block reads dictServerObjects.Count and
        /// would otherwise throw from inside finally.
        /// </summary>
        public override void GetChildServerObjects(
            bool bOnlyIncludeLoaded, 
            int nHierarchyLevel, 
            System.Collections.Generic.Dictionary<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
        {
			if (dictServerObjects == null) throw new System.ArgumentNullException("dictServerObjects");

            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                    "Starting {2}:GetChildServerObjects({0},{1})",
                    bOnlyIncludeLoaded, nHierarchyLevel, 
                    this.ToString());
            }

            try
            {
                // InternalGetChildServerObjects adds nothing for this class, so the count logged
                // below is whatever the caller's dictionary already held.
                this.InternalGetChildServerObjects(
                    bOnlyIncludeLoaded, 
                    nHierarchyLevel, 
                    dictServerObjects);

            }
            catch (System.Exception ex)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                    "CameraType.GetChildServerObjects(): Got exception!",
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                    "{2}:GetChildServerObjects({0},{1}) returning {3} objects.",
                    bOnlyIncludeLoaded, nHierarchyLevel, 
                    this.ToString(), dictServerObjects.Count);
            }

        }

        /// <summary>
        /// The list must be non-null; InternalGetChildSubObjects adds nothing here, so the list
        /// comes back unchanged.
        /// </summary>
        public override void GetChildSubObjects(
            System.Collections.Generic.List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
        {
			if (childObjects == null) throw new System.ArgumentNullException("childObjects");

            try
            {
                this.InternalGetChildSubObjects(childObjects);
            }
            catch (System.Exception ex)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                    "CameraType.GetChildSubObjects(): Got exception!",
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Same wrapper pattern, around InternalFindServerObject; the ID is compared with this
        /// object's OID.
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindServerObject(
            int nServerObjectId)
        {
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject foundObject = null;

            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                    "Starting {1}:FindServerObject({0})",
                    nServerObjectId,
                    this.ToString());
            }

            try
            {
                foundObject = this.InternalFindServerObject(nServerObjectId);

            }
            catch (System.Exception ex)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                    "CameraType.FindServerObject(): Got exception!",
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (foundObject != null)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                        "{2}.FindServerObject({0}) found object type: {1}",
                        nServerObjectId,
                        foundObject.GetType().Name,
                        this.ToString());
                }
                else
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                        "{1}.FindServerObject({0}) did not find Object",
                        nServerObjectId,
                        this.ToString());
                }
            }

            return foundObject;
        }

        /// <summary>
        /// ret keeps false when the inner call throws, so the finally log reports false for a call
        /// that is about to rethrow.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool ret = false;

            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                    "Starting {1}:IsReferencedInHierarchy({0})",
                    nOid,
                    this.ToString());
            }

            try
            {
                // True at once when the OID is this object's own, otherwise the base-class hook
                // decides.
                ret = this.InternalIsReferencedInHierarchy(nOid);
            }
            catch (System.Exception ex)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                    "CameraType.IsReferencedInHierarchy(): Got exception!",
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                    "{2}.IsReferencedInHierarchy({0}) returning: {1}",
                    nOid,
                    ret,
                    this.ToString());
            }

            return ret;
        }

        /// <summary>
        /// Reads only the first entry of the undo operation; any further entries are ignored here.
        /// </summary>
        void Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo.Undo(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoOperation operation)
        {
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoProperty prop = operation[0];
            Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId propertyId = prop.Id;
            object value = prop.Value;
            // The value is passed through OnCustomUndo and written back into the undo entry; none
            // of this class's fields are set, since none of its properties have setters.
            value = this.OnCustomUndo(propertyId, value);
            prop.Value = value;
        }

        /// <summary>
        /// A direct OID match returns this object; otherwise the search goes to
        /// InternalFindSubObject, and any exception is logged and rethrown.
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObject(int nOid)
        {
            try
            {
                if (this.OID == nOid)
                {
                    return this;
                }
                else
                {
                    return this.InternalFindSubObject(nOid);
                }
            }
            catch (System.Exception ex)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                    "CameraType.InternalFindObject(): Got exception!",
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Same own-OID shortcut; a miss goes to the OnInternalFindObjectDeep hook, whose result,
        /// null included, is returned unchanged.
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                if (this.OID == nOid)
                {
                    return this;
                }
                Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject foundObject = null;
                foundObject = this.OnInternalFindObjectDeep(nOid);
                return foundObject;
            }
            catch (System.Exception ex)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                    "CameraType.InternalFindObjectDeep(): Got exception!",
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// The server object ID is compared with this object's OID; a miss is handed to the
        /// OnInternalFindServerObject hook.
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindServerObject(
            int nServerObjectId)
        {
            try
            {
                if (this.OID == nServerObjectId)
                {
                    return this;
                }
                Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject foundObject = null;
                foundObject = this.OnInternalFindServerObject(nServerObjectId);
                return foundObject;
            }
            catch (System.Exception ex)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                    "CameraType.InternalFindServerObject(): Got exception!",
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Empty: a camera type adds no child server objects to the dictionary.
        /// </summary>
        public override void InternalGetChildServerObjects(
            bool bOnlyIncludeLoaded, 
            int nHierarchyLevel,
            System.Collections.Generic.Dictionary<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
        {
        }

        /// <summary>
        /// Empty: a camera type adds no child sub-objects, so the list passed in is left as it is.
        /// </summary>
        public override void InternalGetChildSubObjects(
            System.Collections.Generic.List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
        {
        }

        /// <summary>
        /// A match on this object's own OID returns true without calling the hook; any other OID is
        /// decided by OnInternalIsReferencedInHierarchy.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (this.OID == nOid)
                {
                    return true;
                }
                return this.OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (System.Exception ex)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                    "CameraType.InternalIsReferencedInHierarchy(): Got exception!",
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }

        #endregion
    }
}

#pragma warning restore 1591
