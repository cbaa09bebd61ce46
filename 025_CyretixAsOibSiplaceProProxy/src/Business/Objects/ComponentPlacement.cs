using Cyretix.As.Oib.SiplacePro.Types;
using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using System.Net.Sockets;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;
using System.ServiceModel;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.Common.Utilities;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>Describes a single component placed onto a board.  The ComponentPlacement 
    ///          object has links to its individual parts, which specify offset, angle and 
    ///          the individual component. You usually encounter this object when you import 
    ///          a CAD file or manipulate it directly.  SIPLACE Pro includes tools that enable 
    ///          you to view and manipulate hundreds of component placements quickly if you 
    ///          don't want to handle each one during setup.</summary>
    [global::System.Serializable()]
    public sealed class ComponentPlacement : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        /// <summary>
        /// Cache of the Component object for the id held in _fieldComponentId. LoadData clears it
        /// to null and Undo replaces it. The Component getter, InternalFindObjectDeep,
        /// InternalFindServerObject and InternalGetChildServerObjects fill it from the coupler when
        /// it is null and the coupler is loaded.
        /// </summary>
        private Component _fieldComponent;
        /// <summary>
        /// Coupler holding the referenced component's OID. It is readonly, so the same coupler
        /// instance lives for the whole object and only its id changes through SetOID; the setter
        /// and Undo store 0 in it when there is no component.
        /// </summary>
        private readonly Coupler _fieldComponentId = new Coupler();
        /// <summary>
        /// Local mirror of Color. Unlike the other scalar fields, the update-notification path
        /// writes it directly from ColorValue, with no version check.
        /// </summary>
        private System.Drawing.Color _fieldColor;
        /// <summary>
        /// Owned list of alternative components. It is created either by a notification constructor
        /// or on the first LoadData. For resource objects it is built without an association id and
        /// without change handlers, so edits to that list are not forwarded to the service by this
        /// class.
        /// </summary>
        private ListProxy<AlternativeComponent> _fieldAlternativeComponents;
        /// <summary>
        /// Owned offset sub-object, or null. It is assigned by LoadData, the PlacementOffset
        /// setter, a create notification and Undo, and it is cleared by a matching delete-subobject
        /// notification.
        /// </summary>
        private PlacementOffset _fieldPlacementOffset;
        /// <summary>
        /// Owned dictionary keyed by inspection type. It is created under the same rules as the
        /// alternative-component list, but only the Adding, Removing and Clearing events are wired
        /// for it.
        /// </summary>
        private DictionaryProxy<PlacementPositionInspectionType, PlacementPositionInspection> _fieldInspectionTypes;
        /// <summary>
        /// The initial values of these scalar fields match the DefaultValue attributes on their
        /// properties (0, empty strings, false, and 50 for TransparencyLevel). They hold only until
        /// LoadData or an update notification overwrites them.
        /// </summary>
        private double _fieldOffsetY = 0;
        private double _fieldOffsetX = 0;
        private double _fieldAngle = 0;
        private int _fieldLevel = 0;
        private string _fieldCADShape = "";
        private string _fieldCADDescription = "";
        private string _fieldComponentDescription = "";
        private bool _fieldTransparent = false;
        /// <summary>
        /// Starts at 50, which lies inside the 0–100 range declared on TransparencyLevel and
        /// matches its DefaultValue attribute.
        /// </summary>
        private int _fieldTransparencyLevel = 50;
        private bool _fieldTeachPosition = false;
        private bool _fieldGlue = false;
        private bool _fieldOpticalCenteringOfTopSide = false;
        private bool _fieldOmit = false;
        private bool _fieldExclusive = false;
        /// <summary>
        /// Has no initializer, so it stays null until data is loaded, while the other string fields
        /// start as empty strings; the RefDesignator setter uses string.Equals, so null and ""
        /// count as different values.
        /// </summary>
        private string _fieldRefDesignator;

        #region Constructors

        /// <summary>
        /// This constructor is obsolete. Please use 
        /// ComponentPlacement(double? dOffsetY,double? dOffsetX,ProxyBiz.Component objComponent,double? dAngle,System.Drawing.Color? objColor,int? nLevel,string strCADShape,string strCADDescription,string strComponentDescription,bool? bTransparent,int? nTransparencyLevel,bool? bTeachPosition,ProxyBiz.PlacementOffset objPlacementOffset,bool? bGlue,bool? bOpticalCenteringOfTopSide,bool? bOmit,bool? bExclusive,string strRefDesignator, ProxyArch.Session session) instead.
        /// </summary>
        /// <param name="dOffsetY">Offset Y vector relative to the parent object in mils.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine. Equivalent to attribute m_lOffsY in PlacementData.</param>
        /// <param name="dOffsetX">Offset X vector relative to the parent object in mils.  The X direction is parallel to the direction the board moves through the printer/placement machine. Equivalent to the attribute m_lOffsY in PlacementData.</param>
        /// <param name="objComponent">The Component object stores pick-up information unique to a particular type of electronic/mechanical device to be mounted on a board.  Use this type of link to maintain a live connection to a component.</param>
        /// <param name="dAngle">Angle as expressed in radians for offset purposes. Different objects have different max/min values.  Default: 0.0 (rad). Equivalent to the attribute m_dAngle in PlacementData.</param>
        /// <param name="objColor">Optional color value of a component placement. Currently not used in SIPLACE Pro Desk.</param>
        /// <param name="nLevel">Levels enable you to control the order in which a particular component will be placed relative to other components for efficiency purposes.  Taller components, for instance, should be placed after shorter components to eliminate unnecessary lateral movements by the head.  Default: 0Note: The higher the level, the later the component will be placed relative to other components. Equivalent to the attribute m_iLevel in PlacementData.</param>
        /// <param name="strCADShape">Contains the name of the component shape in the BOM (bill of materials) file at the time of import.</param>
        /// <param name="strCADDescription">Contains comments about an imported component shape (which help to recognize fiducial data and to clean up unneeded data in an imported CAD file) from a BOM (bill of materials) file.</param>
        /// <param name="strComponentDescription">Contains comments about an imported component from a CAD file.  Max: 50 chars.</param>
        /// <param name="bTransparent">If the component is transparent.</param>
        /// <param name="nTransparencyLevel">Specifies the level of transparency. Is evaluated if Transparent property is set to true.</param>
        /// <param name="bTeachPosition">Determine if a offset of a placement position has to be taught on the station. This attribute is used in conjunction with the PlacementOffset object.</param>
        /// <param name="objPlacementOffset">Contains additional offset information, which is relevant for the feature teaching of placement positions. In case the reference is null the position hadn't been taught.</param>
        /// <param name="bGlue">Selects a  placement position to be glued.</param>
        /// <param name="bOpticalCenteringOfTopSide">Determines of the component top side needs to be optically centered. For this a special processes and a LED Offset Sensor have to be used. Supported by station software version 707 ff.</param>
        /// <param name="bOmit">Specify if the component should be skipped during the placement process. Also handles the Exclusive flag as well.</param>
        /// <param name="bExclusive">Exclusive. Also handles the Omit flag as well.</param>
        /// <param name="strRefDesignator"></param>
        [System.Obsolete("This constructor only works when connecting to one SPI adapter. Please use ComponentPlacement(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public ComponentPlacement(double? dOffsetY, double? dOffsetX, Component objComponent, double? dAngle, System.Drawing.Color? objColor, int? nLevel, string strCADShape, string strCADDescription, string strComponentDescription, bool? bTransparent, int? nTransparencyLevel, bool? bTeachPosition, PlacementOffset objPlacementOffset, bool? bGlue, bool? bOpticalCenteringOfTopSide, bool? bOmit, bool? bExclusive, string strRefDesignator)
        {
            // Runs only when debug logging is on. The message is a fixed text naming the
            // parameters, not their actual values, so it cannot show which arguments were passed.
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting ComponentPlacement(dOffsetY,dOffsetX,objComponent==null?0:objComponent.OID,dAngle,objColor,nLevel,strCADShape,strCADDescription,strComponentDescription,bTransparent,nTransparencyLevel,bTeachPosition,objPlacementOffset==null?0:objPlacementOffset.OID,bGlue,bOpticalCenteringOfTopSide,bOmit,bExclusive,strRefDesignator)");
            // Wraps the whole creation in one scope on SessionInstance; Commit is called after the
            // retry loop, and an exception leaving the block disposes the scope uncommitted.
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                // Runs at most MaxNumberOfRetryAttempts passes. The counter is passed by ref to
                // ReliableChannelHelper, so the helper can change how many passes remain.
                for (int nRetryCnt = 0; nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts; nRetryCnt++)
                {
                    try
                    {
                        // When the session marks the service as down and is not initializing, this
                        // pass sends nothing and only lets ForceCheckAlive probe the connection.
                        // The create is tried on a later pass once the service counts as alive
                        // again.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                        }
                        else
                        {
                            // Builds the data contract sent to the service. Each argument is
                            // copied only when it is not null, so a null argument leaves that
                            // field at the contract's own default. Example: dAngle = null and
                            // nLevel = 3 send Level 3 and whatever Angle a fresh contract holds.
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentPlacement data = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentPlacement();
                            if (dOffsetY != null) data.OffsetY = (double)dOffsetY;
                            if (dOffsetX != null) data.OffsetX = (double)dOffsetX;
                            // The component is sent as its OID cast to int, not as a full object;
                            // a null objComponent leaves the contract's Component field unset.
                            if (objComponent != null) data.Component = (int)objComponent.OID;
                            if (dAngle != null) data.Angle = (double)dAngle;
                            // The nullable Color is unwrapped here; a null objColor leaves the
                            // contract's Color untouched.
                            if (objColor != null) data.Color = (System.Drawing.Color)objColor;
                            if (nLevel != null) data.Level = (int)nLevel;
                            if (strCADShape != null) data.CADShape = strCADShape;
                            if (strCADDescription != null) data.CADDescription = strCADDescription;
                            if (strComponentDescription != null) data.ComponentDescription = strComponentDescription;
                            if (bTransparent != null) data.Transparent = (bool)bTransparent;
                            if (nTransparencyLevel != null) data.TransparencyLevel = (int)nTransparencyLevel;
                            if (bTeachPosition != null) data.TeachPosition = (bool)bTeachPosition;
                            // The offset is sent as a new contract object carrying only the OID,
                            // so the service receives a reference to an existing offset rather
                            // than its field values.
                            if (objPlacementOffset != null) data.PlacementOffset = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementOffset() { OID = objPlacementOffset.OID };
                            if (bGlue != null) data.Glue = (bool)bGlue;
                            if (bOpticalCenteringOfTopSide != null) data.OpticalCenteringOfTopSide = (bool)bOpticalCenteringOfTopSide;
                            if (bOmit != null) data.Omit = (bool)bOmit;
                            if (bExclusive != null) data.Exclusive = (bool)bExclusive;
                            if (strRefDesignator != null) data.RefDesignator = strRefDesignator;
                            // CreateWithInitialData returns the created placement's data. LoadData
                            // copies it into the fields, assigns the OID (remapping negative ones)
                            // and registers the object in the session caches, so the instance has
                            // no identity before this call succeeds.
                            LoadData(GetChannel().CreateWithInitialData(data));
                            // A successful round trip marks the service alive, so later calls skip
                            // the forced check, and break ends the retry loop.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        // Communication faults are handed to ReliableChannelHelper with the
                        // counter by ref. The helper decides whether another pass runs or an
                        // exception ends the constructor.
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                    }
                    catch (SocketException sex)
                    {
                        // Socket errors take the same retry path as communication faults.
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, sex, SessionInstance);
                    }
                    catch (System.Exception exc)
                    {
                        // Any other exception is logged at error level and rethrown unchanged.
                        // Leaving the using block this way skips Commit, and the instance is not
                        // fully constructed.
                        Logger.DoLog("ComponentPlacement(double? dOffsetY,double? dOffsetX,ProxyBiz.Component objComponent,double? dAngle,System.Drawing.Color? objColor,int? nLevel,string strCADShape,string strCADDescription,string strComponentDescription,bool? bTransparent,int? nTransparencyLevel,bool? bTeachPosition,ProxyBiz.PlacementOffset objPlacementOffset,bool? bGlue,bool? bOpticalCenteringOfTopSide,bool? bOmit,bool? bExclusive,string strRefDesignator): Got exception!", Logger.LogLevel.ERROR, exc);
                        throw;
                    }
                }

                // Reached when the loop exits, either by the break after a successful create or by
                // using up its attempts.
                ts.Commit();
            }
        }

        /// <summary>Constructor for ComponentPlacement.</summary>
        /// <param name="dOffsetY">Offset Y vector relative to the parent object in mils.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.</param>
        /// <param name="dOffsetX">Offset X vector relative to the parent object in mils.  The X direction is parallel to the direction the board moves through the printer/placement machine.</param>
        /// <param name="objComponent">The Component object stores pick-up information unique to a particular type of electronic/mechanical device to be mounted on a board.  Use this type of link to maintain a live connection to a component.</param>
        /// <param name="dAngle">Angle as expressed in radians for offset purposes. Different objects have different max/min values.  Default: 0.0 (rad)</param>
        /// <param name="objColor">Optional color value of a component placement. Currently not used in SIPLACE Pro Desk.</param>
        /// <param name="nLevel">Levels enable you to control the order in which a particular component will be placed relative to other components for efficiency purposes.  Taller components, for instance, should be placed after shorter components to eliminate unnecessary lateral movements by the head.  Default: 0Note: The higher the level, the later the component will be placed relative to other components.</param>
        /// <param name="strCADShape">Contains the name of the component shape in the BOM (bill of materials) file at the time of import.</param>
        /// <param name="strCADDescription">Contains comments about an imported component shape (which help to recognize fiducial data and to clean up unneeded data in an imported CAD file) from a BOM (bill of materials) file.</param>
        /// <param name="strComponentDescription">Contains comments about an imported component from a CAD file.  Max: 50 chars.</param>
        /// <param name="bTransparent">If the component is transparent.</param>
        /// <param name="nTransparencyLevel">Specifies the level of transparency. Is evaluated if Transparent property is set to true.</param>
        /// <param name="bTeachPosition">Determine if a offset of a placement position has to be taught on the station. This attribute is used in conjunction with the PlacementOffset object.</param>
        /// <param name="objPlacementOffset">Contains additional offset information, which is relevant for the feature teaching of placement positions. In case the reference is null the position hadn't been taught.</param>
        /// <param name="bGlue">Selects a  placement position to be glued.</param>
        /// <param name="bOpticalCenteringOfTopSide">Determines of the component top side needs to be optically centered. For this a special processes and a LED Offset Sensor have to be used. Supported by station software version 707 ff.</param>
        /// <param name="bOmit">Specify if the component should be skipped during the placement process. Also handles the Exclusive flag as well.</param>
        /// <param name="bExclusive">Exclusive. Also handles the Omit flag as well.</param>
        /// <param name="strRefDesignator"></param>
        /// <param name="session">The object's Session.</param>
        public ComponentPlacement(double? dOffsetY, double? dOffsetX, Component objComponent, double? dAngle, System.Drawing.Color? objColor, int? nLevel, string strCADShape, string strCADDescription, string strComponentDescription, bool? bTransparent, int? nTransparencyLevel, bool? bTeachPosition, PlacementOffset objPlacementOffset, bool? bGlue, bool? bOpticalCenteringOfTopSide, bool? bOmit, bool? bExclusive, string strRefDesignator, Session session)
            : base(session)
        {
            // Same debug-only message as the session-less variant. Because base(session) has
            // already run, SessionInstance here is the session passed in, and every channel call
            // below goes through it.
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting ComponentPlacement(dOffsetY,dOffsetX,objComponent==null?0:objComponent.OID,dAngle,objColor,nLevel,strCADShape,strCADDescription,strComponentDescription,bTransparent,nTransparencyLevel,bTeachPosition,objPlacementOffset==null?0:objPlacementOffset.OID,bGlue,bOpticalCenteringOfTopSide,bOmit,bExclusive,strRefDesignator)");
            // All work for this create happens inside a scope on the supplied session, committed
            // after the loop.
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                // The same bounded retry loop as in the other creating constructors.
                // MaxNumberOfRetryAttempts is read from the supplied session on every pass.
                for (int nRetryCnt = 0; nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts; nRetryCnt++)
                {
                    try
                    {
                        // A service marked as not alive is probed instead of called, unless the
                        // session is still initializing; in that case the create is attempted
                        // anyway.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            // ForceCheckAlive may advance nRetryCnt, so a dead service can use up
                            // the remaining attempts without the create ever being sent.
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                        }
                        else
                        {
                            // Only arguments that are not null are copied into the new contract;
                            // the other fields keep the contract's defaults.
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentPlacement data = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentPlacement();
                            if (dOffsetY != null) data.OffsetY = (double)dOffsetY;
                            if (dOffsetX != null) data.OffsetX = (double)dOffsetX;
                            // Component reference as an int OID. A component's OID must fit in int
                            // for this cast.
                            if (objComponent != null) data.Component = (int)objComponent.OID;
                            if (dAngle != null) data.Angle = (double)dAngle;
                            if (objColor != null) data.Color = (System.Drawing.Color)objColor;
                            if (nLevel != null) data.Level = (int)nLevel;
                            if (strCADShape != null) data.CADShape = strCADShape;
                            if (strCADDescription != null) data.CADDescription = strCADDescription;
                            if (strComponentDescription != null) data.ComponentDescription = strComponentDescription;
                            if (bTransparent != null) data.Transparent = (bool)bTransparent;
                            if (nTransparencyLevel != null) data.TransparencyLevel = (int)nTransparencyLevel;
                            if (bTeachPosition != null) data.TeachPosition = (bool)bTeachPosition;
                            // Only the OID of the offset is carried over; the offset's other
                            // values are not sent with this request.
                            if (objPlacementOffset != null) data.PlacementOffset = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementOffset() { OID = objPlacementOffset.OID };
                            if (bGlue != null) data.Glue = (bool)bGlue;
                            if (bOpticalCenteringOfTopSide != null) data.OpticalCenteringOfTopSide = (bool)bOpticalCenteringOfTopSide;
                            if (bOmit != null) data.Omit = (bool)bOmit;
                            if (bExclusive != null) data.Exclusive = (bool)bExclusive;
                            // RefDesignator is sent only when not null, so this constructor cannot
                            // explicitly send a null designator.
                            if (strRefDesignator != null) data.RefDesignator = strRefDesignator;
                            // LoadData takes the OID and all field values from the service's
                            // reply, not from the arguments, so values the service changed or
                            // defaulted win.
                            LoadData(GetChannel().CreateWithInitialData(data));
                            // Marks the supplied session's service as alive before leaving the
                            // loop.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        // Retry handling for communication faults; the helper may rethrow when
                        // attempts are exhausted.
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                    }
                    catch (SocketException sex)
                    {
                        // Retry handling for socket failures, with the same ref counter.
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, sex, SessionInstance);
                    }
                    catch (System.Exception exc)
                    {
                        // The message names this overload, including the session parameter, so log
                        // entries tell the two creating constructors apart.
                        Logger.DoLog("ComponentPlacement(double? dOffsetY,double? dOffsetX,ProxyBiz.Component objComponent,double? dAngle,System.Drawing.Color? objColor,int? nLevel,string strCADShape,string strCADDescription,string strComponentDescription,bool? bTransparent,int? nTransparencyLevel,bool? bTeachPosition,ProxyBiz.PlacementOffset objPlacementOffset,bool? bGlue,bool? bOpticalCenteringOfTopSide,bool? bOmit,bool? bExclusive,string strRefDesignator, ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, exc);
                        // Rethrowing keeps the original stack trace, and the scope is disposed
                        // uncommitted.
                        throw;
                    }
                }

                // Commit happens once, after the loop, whether or not a pass succeeded.
                ts.Commit();
            }
        }
        /// <summary>
        /// This constructor is obsolete. Please use 
        /// ComponentPlacement(double? dOffsetY,double? dOffsetX,ProxyBiz.Component objComponent,double? dAngle,System.Drawing.Color? objColor,int? nLevel,string strCADShape,string strCADDescription,string strComponentDescription,bool? bTransparent,int? nTransparencyLevel,bool? bTeachPosition,ProxyBiz.PlacementOffset objPlacementOffset,bool? bGlue,bool? bOpticalCenteringOfTopSide,bool? bOmit,bool? bExclusive,string strRefDesignator, ProxyArch.Session session) instead.
        /// </summary>
        [Obsolete("Please use ComponentPlacement(double? dOffsetY,double? dOffsetX,ProxyBiz.Component objComponent,double? dAngle,System.Drawing.Color? objColor,int? nLevel,string strCADShape,string strCADDescription,string strComponentDescription,bool? bTransparent,int? nTransparencyLevel,bool? bTeachPosition,ProxyBiz.PlacementOffset objPlacementOffset,bool? bGlue,bool? bOpticalCenteringOfTopSide,bool? bOmit,bool? bExclusive,string strRefDesignator, ProxyArch.Session session) instead!")]
        public ComponentPlacement(double? dOffsetY, double? dOffsetX, Component objComponent, double? dAngle, System.Drawing.Color? objColor, int? nLevel, string strCADShape, string strCADDescription, string strComponentDescription, bool? bTransparent, int? nTransparencyLevel, bool? bTeachPosition, PlacementOffset objPlacementOffset, bool? bGlue, bool? bOmit, bool? bExclusive, string strRefDesignator, Session session)
            : this(dOffsetY, dOffsetX, objComponent, dAngle, objColor, nLevel, strCADShape, strCADDescription, strComponentDescription, bTransparent, nTransparencyLevel, bTeachPosition, objPlacementOffset, bGlue, null, bOmit, bExclusive, strRefDesignator, session)
        {
        }
        /// <summary>
        /// This constructor is obsolete. Please use 
        /// ComponentPlacement(double? dOffsetY,double? dOffsetX,ProxyBiz.Component objComponent,double? dAngle,System.Drawing.Color? objColor,int? nLevel,string strCADShape,string strCADDescription,string strComponentDescription,bool? bTransparent,int? nTransparencyLevel,bool? bTeachPosition,ProxyBiz.PlacementOffset objPlacementOffset,bool? bGlue,bool? bOpticalCenteringOfTopSide,bool? bOmit,bool? bExclusive,string strRefDesignator, ProxyArch.Session session) instead.
        /// </summary>
        [Obsolete("Please use ComponentPlacement(double? dOffsetY,double? dOffsetX,ProxyBiz.Component objComponent,double? dAngle,System.Drawing.Color? objColor,int? nLevel,string strCADShape,string strCADDescription,string strComponentDescription,bool? bTransparent,int? nTransparencyLevel,bool? bTeachPosition,ProxyBiz.PlacementOffset objPlacementOffset,bool? bGlue,bool? bOpticalCenteringOfTopSide,bool? bOmit,bool? bExclusive,string strRefDesignator, ProxyArch.Session session) instead!")]
        public ComponentPlacement(double? dOffsetY, double? dOffsetX, Component objComponent, double? dAngle, System.Drawing.Color? objColor, int? nLevel, string strCADShape, string strCADDescription, string strComponentDescription, bool? bTransparent, int? nTransparencyLevel, bool? bTeachPosition, PlacementOffset objPlacementOffset, bool? bGlue, bool? bOmit, bool? bExclusive, string strRefDesignator)
            : this(dOffsetY, dOffsetX, objComponent, dAngle, objColor, nLevel, strCADShape, strCADDescription, strComponentDescription, bTransparent, nTransparencyLevel, bTeachPosition, objPlacementOffset, bGlue, null, bOmit, bExclusive, strRefDesignator, Session.CurrentSession)
        {
        }
        #endregion

        #region Helpers

        /// <summary>Assign the angle of rotation (degrees)</summary>
        [Documentation("Assign the angle of rotation (degrees)")]
        [DefaultValue(0.0)]
        public double AngleDegrees
        {
            // Computed on every read from the stored radians, using the Globals conversion
            // constant; nothing is stored in degrees.
            get { return Globals.RADTODEG * Angle; }
            // Goes through the Angle setter, so a degree value is also sent to the service,
            // recorded for rollback, and skipped when the converted radians equal the current
            // value exactly. A value that converts to a slightly different double is sent as a
            // change.
            set { Angle = value * Globals.DEGTORAD; }
        }

        #endregion

        #region ToString (for diagnostics)

        public override string ToString()
        {
            // Collects the diagnostic text; anything appended before a failure is kept.
            StringBuilder output = new StringBuilder();
            // All formatting runs inside one try whose catch swallows every exception, so ToString
            // never throws and may return text that stops at the first failing field.
            try
            {
                // Reading Component can create the Component proxy from the coupler id as a side
                // effect of producing diagnostic text.
                output.AppendFormatSafe("Component: '{0}' ,", Component);
                output.AppendFormatSafe("RefDesignator: '{0}', ", RefDesignator);
                // OffsetX and OffsetY are read from local fields only; no service call is made for
                // them.
                output.AppendFormatSafe("OffsetX: '{0}' ,", OffsetX);
                output.AppendFormatSafe("OffsetY: '{0}', ", OffsetY);
                // Shows degrees derived from the stored radians, not the raw Angle value.
                output.AppendFormatSafe("AngleDegrees: '{0}', ", AngleDegrees);
                output.AppendFormatSafe("Omit: '{0}', ", Omit);
                // The last entry has no trailing separator, unlike the earlier ones.
                output.AppendFormatSafe("Exclusive: '{0}'", Exclusive);
            }
            catch
            {
                // Ignore
            }
            
            // Returns the text built so far, possibly partial if an exception was swallowed above.
            return output.ToString();
        }
        #endregion
        /// <summary>
        /// Runs after the formatter has rebuilt the object graph, so other objects in the graph are
        /// present when parents are fixed.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Serialized data carries no session, so the session active for deserialization is
            // attached here; it must be set before deserializing, or _session ends up null.
            SetSessionInstance(Session.InitializingSessionForDeserialization);

            // Resource objects are put in the session's static cache only when a session is
            // available; without one this step is skipped, but parents are still fixed below.
            if (_session != null && IsResourceObject)
            {
                // Keyed by OID, the same key LoadData uses for resource objects.
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }

            // We need to implement IDeserializationCallback to fix parent references in deserialization
            SetParentsAfterDeserialization();
        }

        // Reload the parent PlacementList to build correct component placement references with the new ref designator
        private void OnBusinessRuleCheckSetRefDesignator()
        {
            // Both links are checked before use; a placement that has no parent or no grandparent
            // skips the rebuild entirely.
            if (Parent != null && Parent.Parent != null)
            {
                // Only a PlacementList grandparent triggers the rebuild; any other grandparent
                // type is left alone.
                if (Parent.Parent is PlacementList)
                {
                    ((PlacementList)Parent.Parent).Reload();
                    // After the reload, the list is handed to RequiresReloadOnRollback on the
                    // session, so the session tracks this list for rollback as well.
                    SessionInstance.RequiresReloadOnRollback((Architecture.BaseClasses.ObjectBase)Parent.Parent);
                }
            }
        }

        #region Newly-Created Constructors

        /// <summary>
        /// Create a new ComponentPlacement in the object database, created with an initial
        /// set of data values.
        ///
        /// WARNING: This constructor is obsolete and will be removed in future releases.
        ///
        /// This constructor only works when connecting to one SPI adapter. Please use 
        /// ComponentPlacement(Proxy.Session session) if you are connecting to more
        /// than one adapter.
        ///</summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ComponentPlacement(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public ComponentPlacement()
        {
            // No TransactionScope wraps this creation, unlike the constructors that take initial
            // data. The base class is built with its parameterless constructor, so SessionInstance
            // comes from there.
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting ComponentPlacement()");
            // Bounded retry loop; the counter is shared by ref with ReliableChannelHelper.
            for (int nRetryCnt = 0; nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts; nRetryCnt++)
            {
                try
                {
                    // Probe instead of call while the service is marked down and the session is
                    // not initializing.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                    }
                    else
                    {
                        // Create() asks the service for a new placement with its default values.
                        // LoadData then takes the OID and every field from the reply, so the field
                        // initializers only matter until this point.
                        LoadData(GetChannel().Create());
                        // Marks the service alive and stops retrying.
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    // Communication faults go to the shared retry helper.
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                }
                catch (SocketException sex)
                {
                    // Socket failures take the same retry path.
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, sex, SessionInstance);
                }
                catch (System.Exception e)
                {
                    // Logs and rethrows unexpected errors, leaving the object without loaded data.
                    Logger.DoLog("ComponentPlacement(): Got exception!", Logger.LogLevel.ERROR, e);
                    // The original exception propagates out of the constructor.
                    throw;
                }
            }
        }

        /// <summary>
        /// Create a new ComponentPlacement in the object database, created with an initial
        /// set of data values.
        /// </summary>
        /// <param name="session">The object's Session.</param>
        public ComponentPlacement(Session session)
            : base(session)
        {
            // The log text is the same as in the parameterless constructor, so a debug log does
            // not show which overload ran.
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting ComponentPlacement()");
            // Like the parameterless version, no transaction scope wraps this create; the loop
            // runs against the supplied session.
            for (int nRetryCnt = 0; nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts; nRetryCnt++)
            {
                try
                {
                    // Forced liveness probe while the supplied session's service is marked down
                    // and the session is not initializing.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                    }
                    else
                    {
                        // Creates a default placement on the service and loads the reply, which
                        // supplies the OID and all field values.
                        LoadData(GetChannel().Create());
                        // Records success on the supplied session.
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    // Communication faults are retried through the helper.
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                }
                catch (SocketException sex)
                {
                    // Socket failures are retried the same way.
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, sex, SessionInstance);
                }
                catch (System.Exception e)
                {
                    // The message names this overload, so it differs from the parameterless
                    // variant's log line.
                    Logger.DoLog("ComponentPlacement(ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, e);
                    // Rethrows after logging.
                    throw;
                }
            }
        }

        #endregion

        #region Constructors with required data.
        ///<summary>
        /// For internal use only.  Constructs a new ComponentPlacement from an existing data.        
        ///</summary>
        ///<param name="data"></param>
        ///<param name="parent"></param>
        ///<param name="session">The object's Session.</param>
        internal ComponentPlacement(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentPlacement data, IObject parent, Session session)
            : base(session)
        {
            // The parent is attached before loading, passing true as SetParent's second argument.
            // The aid-taking variant below passes false instead.
            SetParent(parent, true);
            // Loads the given contract directly; no service call happens in this constructor, so
            // the caller must supply complete data.
            LoadData(data);
            // Registered after LoadData, because LoadData assigns the OID (possibly remapped) that
            // the cache entry depends on.
            AddToServerObjectSubObjectCache(parent);
        }

        ///<summary>
        /// For internal use only.  Constructs a new ComponentPlacement from a existing data.        
        ///</summary>
        ///<param name="data"></param>
        ///<param name="parent"></param>
        ///<param name="aid"></param>
        ///<param name="session">The object's Session.</param>
        internal ComponentPlacement(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentPlacement data, IObject parent, AssociationId aid, Session session) : base(session)
        {
            // Like the constructor above, but SetParent gets false.
            SetParent(parent, false);
            // Fields, OID and child collections come from the supplied contract.
            LoadData(data);
            // The association id is kept for OnUpdatedAssociation, which sends it to the service
            // as an int.
            _aid = aid;
            // Cached after the OID is known from LoadData.
            AddToServerObjectSubObjectCache(parent);
        }

        #endregion

        #region Constructors used by NotificationHandler.
        ///<summary>
        /// For internal use only.  Constructs a new ComponentPlacement as a result of a create notification.
        ///</summary>
        ///<param name="parent"></param>
        ///<param name="notificationCreate"></param>
        ///<param name="session">The object's Session.</param>
        internal ComponentPlacement(IObject parent, NotificationCreateSubObject notificationCreate, Session session)
            : base(session, notificationCreate)
        {
            // Built from a create notification, so the base class receives the notification along
            // with the session.
            SetParent(parent, false);

            // LoadData, which normally sets the object type, does not run here, so the type is set
            // explicitly.
            UpdateObjectType(ObjectType.ComponentPlacement);
            // A create notification may carry initial values; without them the fields keep their
            // initializers.
            if (notificationCreate.NotificationUpdate != null)
            {
                // Applies each packet through the version-checked update path, before the
                // collections below exist. None of the handled packets touch the list or the
                // dictionary, so that order is safe.
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }

            // The list starts empty: no items are copied in here. It is bound to the
            // alternative-components association, so the handlers below forward user edits.
            _fieldAlternativeComponents = new ListProxy<AlternativeComponent>(SessionInstance, this, AssociationId.ComponentPlacement_m_spAlternativeComponents, false, false);
            // Each list operation on a non-resource placement is forwarded to the service by one
            // of these handlers.
            _fieldAlternativeComponents.ListAdding += OnAlternativeComponentsAdding;
            _fieldAlternativeComponents.ListRemoving += OnAlternativeComponentsRemoving;
            _fieldAlternativeComponents.ListClearing += OnAlternativeComponentsClearing;
            _fieldAlternativeComponents.ListSwapping += OnAlternativeComponentsSwapping;
            _fieldAlternativeComponents.ListMoving += OnAlternativeComponentsMoving;
            // A one-element list holding false, the same shape LoadData builds for the dictionary
            // proxy.
            List<bool> fieldPrimationKeyInspectionTypes = new List<bool>();
            fieldPrimationKeyInspectionTypes.Add(false);
            // Bound to the inspection-types association; its entries start empty.
            _fieldInspectionTypes = new DictionaryProxy<PlacementPositionInspectionType, PlacementPositionInspection>(SessionInstance, this, AssociationId.ComponentPlacement_m_spInspectionTypes, false, fieldPrimationKeyInspectionTypes);
            // Only add, remove and clear are forwarded for the dictionary; it has no swap or move
            // handlers.
            _fieldInspectionTypes.DictionaryAdding += OnInspectionTypesAdding;
            _fieldInspectionTypes.DictionaryRemoving += OnInspectionTypesRemoving;
            _fieldInspectionTypes.DictionaryClearing += OnInspectionTypesClearing;

            // Marks the object as loaded even though LoadData never ran.
            IsLoaded = true;
            // Registered with the parent's sub-object cache last, after the object and its
            // collections are complete.
            AddToServerObjectSubObjectCache(parent);
        }

        ///<summary>
        /// For internal use only.  Constructs a new ComponentPlacement as a result of a create notification.
        ///</summary>
        ///<param name="parent"></param>
        ///<param name="aid"></param>
        ///<param name="session">The object's Session.</param>
        internal ComponentPlacement(IObject parent, AssociationId aid, Session session) : base(session)
        {
            // Attaches the parent without reading any data; every field keeps its initializer
            // value.
            SetParent(parent, false);

            // The object type is set explicitly, because no LoadData runs in this constructor.
            UpdateObjectType(ObjectType.ComponentPlacement);

            // Same list setup as the other notification constructor, bound to its association and
            // wired with all five handlers.
            _fieldAlternativeComponents = new ListProxy<AlternativeComponent>(SessionInstance, this, AssociationId.ComponentPlacement_m_spAlternativeComponents, false, false);
            _fieldAlternativeComponents.ListAdding += OnAlternativeComponentsAdding;
            _fieldAlternativeComponents.ListRemoving += OnAlternativeComponentsRemoving;
            _fieldAlternativeComponents.ListClearing += OnAlternativeComponentsClearing;
            _fieldAlternativeComponents.ListSwapping += OnAlternativeComponentsSwapping;
            _fieldAlternativeComponents.ListMoving += OnAlternativeComponentsMoving;
            // A one-element list holding false, as in LoadData, passed to the dictionary proxy.
            List<bool> fieldPrimationKeyInspectionTypes = new List<bool>();
            fieldPrimationKeyInspectionTypes.Add(false);
            // Inspection dictionary bound to its association; entries start empty.
            _fieldInspectionTypes = new DictionaryProxy<PlacementPositionInspectionType, PlacementPositionInspection>(SessionInstance, this, AssociationId.ComponentPlacement_m_spInspectionTypes, false, fieldPrimationKeyInspectionTypes);
            _fieldInspectionTypes.DictionaryAdding += OnInspectionTypesAdding;
            _fieldInspectionTypes.DictionaryRemoving += OnInspectionTypesRemoving;
            _fieldInspectionTypes.DictionaryClearing += OnInspectionTypesClearing;

            // Stores the association id used later by OnUpdatedAssociation.
            _aid = aid;
            // Counts as loaded without any data having been read.
            IsLoaded = true;
            // Cached under the parent once construction is complete.
            AddToServerObjectSubObjectCache(parent);
        }

        #endregion

        #region LoadData
        /// <summary>
        /// The entry point the base class uses for loading. It narrows to this type's contract.
        /// </summary>
        internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            // A contract of any other type fails the pattern match and is ignored without error.
            if (data is Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentPlacement loadData)
            {
                // Delegates to the typed overload, which does the actual work under the lock.
                LoadData(loadData);
            }
        }

        ///<summary>For internal use only.  Loads the ComponentPlacement's data.</summary> 
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentPlacement data)
        {
            // Serializes loads on this object, so a Reload and a notification-driven load cannot
            // interleave their field writes.
            lock (LockObject)
            {
                // Resource objects load only once. A second LoadData for a loaded resource object
                // returns here without touching anything, so Reload cannot refresh such an object.
                if (IsLoaded && IsResourceObject)
                    return;
                // Logged at the default level on every load, not only in debug mode.
                Logger.DoLog("Loading ComponentPlacement with OID: {0}", data.OID);
                // Cleared while fields are rewritten and set again only at the end. An exception
                // part-way through leaves the object marked as not loaded.
                IsLoaded = false;

                // Make sure if the map for negative OIDs contains an entry that we
                // set the OID to a more current one (determined by a create or a rollback)
                if (data.OID < 0)
                {
                    // A negative OID is temporary. When the session has already mapped it to a
                    // newer OID (after a create or a rollback), that OID replaces it. Example:
                    // data.OID = -5 with MapOids[-5] = 812 means the object is keyed as 812.
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                // The OID is set before any cache registration below, because those entries are
                // keyed by it.
                SetOid(data.OID);
                // Plain copies from the contract; no rollback entries are recorded, because a load
                // reflects service state rather than a user change.
                _fieldOffsetY = data.OffsetY;
                _fieldOffsetX = data.OffsetX;
                _fieldAngle = data.Angle;
                // Color is copied as given by the contract, including its named or ARGB form.
                _fieldColor = data.Color;
                _fieldLevel = data.Level;
                _fieldCADShape = data.CADShape;
                _fieldCADDescription = data.CADDescription;
                _fieldComponentDescription = data.ComponentDescription;
                _fieldTransparent = data.Transparent;
                _fieldTransparencyLevel = data.TransparencyLevel;
                _fieldTeachPosition = data.TeachPosition;
                _fieldGlue = data.Glue;
                _fieldOpticalCenteringOfTopSide = data.OpticalCenteringOfTopSide;
                _fieldOmit = data.Omit;
                _fieldExclusive = data.Exclusive;
                // RefDesignator is copied without running the PlacementList rebuild that the
                // setter triggers.
                _fieldRefDesignator = data.RefDesignator;

                // Registers this proxy under its OID in the session's non-server reference cache.
                SessionInstance.ObjectCache.AddNonServerReference(OID, this);
                // Also registered as newly created under the same OID, for every load, not only
                // the first.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

                // The base-class load runs after this class's fields are set and before child
                // objects are rebuilt.
                base.LoadData(data);
                // Only the component id is stored; the Component object itself is not fetched
                // here.
                _fieldComponentId.SetOID(data.Component, SessionInstance);
                // Clearing the cached Component makes the next access re-resolve it from the new
                // coupler id. Without this, a changed reference would keep returning the old
                // object.
                _fieldComponent = null;
                // First load: the list proxy does not exist yet, so it is created and filled in
                // order.
                if (_fieldAlternativeComponents == null)
                {
                    // Resource objects get a list with no association id and no handlers, so
                    // changes to their list are not sent through this class's channel handlers.
                    if (IsResourceObject)
                    {
                        _fieldAlternativeComponents = new ListProxy<AlternativeComponent>(SessionInstance, this, false, false);
                    }
                    else
                    {
                        // Non-resource objects get a list bound to the association, with handlers
                        // that forward later user edits.
                        _fieldAlternativeComponents = new ListProxy<AlternativeComponent>(SessionInstance, this, AssociationId.ComponentPlacement_m_spAlternativeComponents, false, false);
                        _fieldAlternativeComponents.ListAdding += OnAlternativeComponentsAdding;
                        _fieldAlternativeComponents.ListRemoving += OnAlternativeComponentsRemoving;
                        _fieldAlternativeComponents.ListClearing += OnAlternativeComponentsClearing;
                        _fieldAlternativeComponents.ListSwapping += OnAlternativeComponentsSwapping;
                        _fieldAlternativeComponents.ListMoving += OnAlternativeComponentsMoving;
                    }
                    // A null list in the contract leaves the new proxy empty.
                    if (data.AlternativeComponents != null)
                    {
                        foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AlternativeComponent tempData in data.AlternativeComponents)
                        {
                            // Reuses an existing proxy for the item when the session already has
                            // one, otherwise creates one parented to the list.
                            AlternativeComponent item = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AlternativeComponent, AlternativeComponent>(SessionInstance, tempData, _fieldAlternativeComponents, AssociationId.ComponentPlacement_m_spAlternativeComponents, false);
                            // AddInternal changes the list without raising the ListAdding event,
                            // so loading does not send adds back to the service; -1 is passed as
                            // the index.
                            _fieldAlternativeComponents.AddInternal(item, -1);
                        }
                    }
                }
                else
                {
                    // Later loads merge into the existing list instead of replacing it, so proxies
                    // already held elsewhere stay valid.
                    if (data.AlternativeComponents != null)
                    {
                        // The helper maps positions in the incoming data to existing proxies, by
                        // index; which positions count as new is decided inside CollectionHelper.
                        Dictionary<int, AlternativeComponent> itemsToBeAdded = CollectionHelper.GetNewIndexesAndObjects<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AlternativeComponent, AlternativeComponent>(_fieldAlternativeComponents, data.AlternativeComponents);
                        // Process the rest including all existing items
                        List<AlternativeComponent> newAlternativeComponents = new List<AlternativeComponent>(data.AlternativeComponents.Count);
                        // Position in the incoming data, used as the key into itemsToBeAdded.
                        int ccIndex = 0;
                        // Walks the incoming items in order, so the rebuilt list follows the
                        // service's order.
                        foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AlternativeComponent tempData in data.AlternativeComponents)
                        {
                            AlternativeComponent item = null;

                            // Check for newly added items
                            if (itemsToBeAdded.ContainsKey(ccIndex))
                            {
                                // A proxy picked for this position is reused and refreshed from
                                // its data, rather than a new proxy being created.
                                item = itemsToBeAdded[ccIndex];
                                item.LoadData(tempData);
                            }
                            else
                            {
                                // Every other position is resolved through the session's instance
                                // helper, which can return an already known proxy.
                                item = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AlternativeComponent, AlternativeComponent>(SessionInstance, tempData, _fieldAlternativeComponents, AssociationId.ComponentPlacement_m_spAlternativeComponents, false);
                            }
                            // The list is built in the incoming order, one entry per incoming
                            // item.
                            newAlternativeComponents.Add(item);
                            ccIndex++;
                        }
                        // SyncInternal makes the proxy list match the new list without raising the
                        // change events that would call the service.
                        _fieldAlternativeComponents.SyncInternal(newAlternativeComponents);
                    }
                    else
                    {
                        // A null list from the service empties the local list, again without the
                        // clearing event.
                        _fieldAlternativeComponents.ClearInternal();
                    }
                }
                // A non-null offset in the contract is either refreshed in place or replaced.
                if (data.PlacementOffset != null)
                {
                    // The same proxy is kept only when both OID and object type match the incoming
                    // data; otherwise a different proxy is looked up or created.
                    if ((_fieldPlacementOffset != null) && (_fieldPlacementOffset.OID == data.PlacementOffset.OID) && ((int)_fieldPlacementOffset.ObjectType == data.PlacementOffset.ObjectType_Int))
                    {
                        // Refreshing in place keeps existing references to this offset proxy
                        // valid.
                        _fieldPlacementOffset.LoadData(data.PlacementOffset);
                    }
                    else
                    {
                        // Looked up or created with this placement as parent, under the offset
                        // association.
                        _fieldPlacementOffset = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementOffset, PlacementOffset>(SessionInstance, data.PlacementOffset, this, AssociationId.ComponentPlacement_m_spPlacementOffset, false);
                    }
                }
                else
                {
                    // No offset in the contract clears the field; the previous offset is not
                    // detached from any cache here, unlike in the setter.
                    _fieldPlacementOffset = null;
                }
                // First load of the inspection dictionary: it is created and filled from the
                // contract.
                if (_fieldInspectionTypes == null)
                {
                    // A one-element list holding false, passed to the dictionary proxy; the
                    // notification constructors build the same list.
                    List<bool> primationKeyInspectionTypes = new List<bool>();
                    primationKeyInspectionTypes.Add(false);
                    if (IsResourceObject)
                    {
                        // Resource objects get a dictionary without association id or handlers.
                        _fieldInspectionTypes = new DictionaryProxy<PlacementPositionInspectionType, PlacementPositionInspection>(SessionInstance, this, false, primationKeyInspectionTypes);
                    }
                    else
                    {
                        // Non-resource objects get a dictionary bound to the association, with
                        // add, remove and clear handlers.
                        _fieldInspectionTypes = new DictionaryProxy<PlacementPositionInspectionType, PlacementPositionInspection>(SessionInstance, this, AssociationId.ComponentPlacement_m_spInspectionTypes, false, primationKeyInspectionTypes);
                        _fieldInspectionTypes.DictionaryAdding += OnInspectionTypesAdding;
                        _fieldInspectionTypes.DictionaryRemoving += OnInspectionTypesRemoving;
                        _fieldInspectionTypes.DictionaryClearing += OnInspectionTypesClearing;
                    }
                    // The contract keys the dictionary by int; a null dictionary leaves the proxy
                    // empty.
                    if (data.InspectionTypes_Int != null)
                    {
                        foreach (System.Collections.Generic.KeyValuePair<int, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementPositionInspection> dicEntry in data.InspectionTypes_Int)
                        {
                            int primativeKeyInspectionTypes = dicEntry.Key;
                            // Casts the int key to the enum. C# allows this for any int, so a key
                            // with no named member still becomes a key here.
                            Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PlacementPositionInspectionType InspectionTypesKey = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PlacementPositionInspectionType)primativeKeyInspectionTypes;
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementPositionInspection InspectionTypesTemp = dicEntry.Value;
                            // Looks up or creates the value proxy, parented to the dictionary.
                            PlacementPositionInspection InspectionTypesValue = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementPositionInspection, PlacementPositionInspection>(SessionInstance, InspectionTypesTemp, _fieldInspectionTypes, AssociationId.ComponentPlacement_m_spInspectionTypes, false);
                            // Inserted without raising DictionaryAdding, so loading sends nothing
                            // back to the service.
                            _fieldInspectionTypes.AddInternal(InspectionTypesKey, InspectionTypesValue, -1);
                        }
                    }
                }
                else
                {
                    // Later loads reconcile the existing dictionary key by key.
                    if (data.InspectionTypes_Int != null)
                    {
                        Dictionary<PlacementPositionInspectionType, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementPositionInspection> inspectionTypesOldValues;
                        // The helper returns the entries that are unused and, as an out value, the
                        // keys whose values count as old; both sets are computed by
                        // CollectionHelper from the current dictionary and the incoming data.
                        Dictionary<PlacementPositionInspectionType, PlacementPositionInspection> UnusedInspectionTypesValuesMap = CollectionHelper.GetItemsToBeRemovedPrimiveKeyEnum(_fieldInspectionTypes, data.InspectionTypes_Int, out inspectionTypesOldValues);
                        foreach (System.Collections.Generic.KeyValuePair<int, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementPositionInspection> dicEntry in data.InspectionTypes_Int)
                        {
                            int primativeKey = dicEntry.Key;
                            // The same int-to-enum cast as on the first load.
                            Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PlacementPositionInspectionType InspectionTypesKey = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PlacementPositionInspectionType)primativeKey;
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementPositionInspection InspectionTypesTemp = dicEntry.Value;
                            // The value proxy is resolved for every incoming entry, even when the
                            // branch below leaves the existing entry untouched.
                            PlacementPositionInspection InspectionTypesValue = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementPositionInspection, PlacementPositionInspection>(SessionInstance, InspectionTypesTemp, _fieldInspectionTypes, AssociationId.ComponentPlacement_m_spInspectionTypes, false);
                            // A key the dictionary lacks is simply added. Example: local keys {A,
                            // B}, incoming {B, C} means C takes this branch.
                            if (!_fieldInspectionTypes.ContainsKey(InspectionTypesKey))
                            {
                                _fieldInspectionTypes.AddInternal(InspectionTypesKey, InspectionTypesValue, -1);
                            }
                            else if (inspectionTypesOldValues.ContainsKey(InspectionTypesKey))
                            {
                                // For a key reported among the old values, the entry is removed
                                // and re-added, so the key ends up holding the freshly resolved
                                // value proxy.
                                _fieldInspectionTypes.RemoveInternal(InspectionTypesKey);
                                _fieldInspectionTypes.AddInternal(InspectionTypesKey, InspectionTypesValue, -1);
                            }
                            else if (_fieldInspectionTypes.ContainsKey(InspectionTypesKey))
                            {
                                // do not touch
                            }
                        }
                        // Entries reported as unused are removed without the removal event, so the
                        // service is not told about them.
                        foreach (System.Collections.Generic.KeyValuePair<Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PlacementPositionInspectionType, PlacementPositionInspection> dicEntry in UnusedInspectionTypesValuesMap)
                        {
                            _fieldInspectionTypes.RemoveInternal(dicEntry.Key);
                        }
                        // Runs after all removals. Each removed value that is not null has its
                        // parent set to the dictionary again and is added back to the sub-object
                        // cache.
                        foreach (System.Collections.Generic.KeyValuePair<Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PlacementPositionInspectionType, PlacementPositionInspection> dicEntry in UnusedInspectionTypesValuesMap)
                        {
                            if (dicEntry.Value != null)
                            {
                                dicEntry.Value.SetParent(_fieldInspectionTypes, false);
                                dicEntry.Value.AddToServerObjectSubObjectCache(_fieldInspectionTypes);
                            }
                        }
                    }
                    else
                    {
                        // A null dictionary from the service clears the local one without raising
                        // the clearing event.
                        _fieldInspectionTypes.ClearInternal();
                    }
                }
                // Resource objects are also kept in the session's static cache under their OID,
                // which the early return at the top depends on.
                if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }
                // Object type is fixed on every load.
                UpdateObjectType(ObjectType.ComponentPlacement);
                // The completion hook sees the fully loaded state, including the rebuilt child
                // collections.
                OnLoadDataComplete(data);
                // Set last, so IsLoaded is true only after the whole load succeeded.
                IsLoaded = true;
            }
        }
        #endregion LoadData

        #region Reload

        /// <summary>Just reloads the object from the object database.</summary>
        public override void Reload()
        {
            // Logs only when debug logging is enabled.
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting ComponentPlacement.Reload()");
            // Same retry pattern as the other service calls; there is no transaction scope,
            // because nothing is changed on the service.
            for (int nRetryCnt = 0; nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts; nRetryCnt++)
            {
                try
                {
                    // A service marked down is probed instead of queried unless the session is
                    // initializing.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                    }
                    else
                    {
                        // The object is identified to the service by its OID, parent id and
                        // server-object id together, as in every other channel call of this class.
                        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentPlacement data = GetChannel().Reload(OID, ParentId, ServerObjectId);
                        // Goes through LoadData, so a loaded resource object ignores the result
                        // because of LoadData's early return.
                        LoadData(data);
                        // A successful reload marks the service alive.
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    // Communication faults are retried.
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                }
                catch (SocketException sex)
                {
                    // Socket failures are retried.
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, sex, SessionInstance);
                }
                catch (System.Exception e)
                {
                    // Other errors are logged and rethrown, leaving the previous local state
                    // unchanged.
                    Logger.DoLog("ComponentPlacement.Reload(): Got exception!", Logger.LogLevel.ERROR, e);
                    throw;
                }
            }
        }

        #endregion

        #region Event handlers for collection properties

        //<summary Event handler for collection property m_spAlternativeComponents.</summary>
        private int OnAlternativeComponentsAdding(object sender, ListChangeArgs args)
        {
            // Every handler returns -1; the value is never changed inside the handler.
            int nResult = -1;
            // The forwarding call runs in its own scope, committed when the service accepted it.
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                // Rejects an item from another session before anything is sent to the service.
                ValidateObjectSessionInstances(args.Item);
                // Sends only the item's OID; the list position is not part of the add request.
                GetChannel().AlternativeComponentsAdd(OID, ParentId, ServerObjectId, (((AlternativeComponent)args.Item).OID));
                // Committed only if AlternativeComponentsAdd returned without throwing; none of
                // these handlers retry.
                ts.Commit();
            }
            // The list proxy receives -1 from this handler.
            return nResult;
        }

        //<summary Event handler for collection property m_spAlternativeComponents.</summary>
        private int OnAlternativeComponentsRemoving(object sender, ListChangeArgs args)
        {
            // Result is always -1 for removals as well.
            int nResult = -1;
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                // The removed item is identified by its index, looked up in AlternativeComponents
                // when the handler runs.
                GetChannel().AlternativeComponentsRemove(OID, ParentId, ServerObjectId, AlternativeComponents.IndexOf((AlternativeComponent)args.Item));
                // A failed remove throws before Commit, and the scope is disposed uncommitted.
                ts.Commit();
            }
            return nResult;
        }

        //<summary Event handler for collection property m_spAlternativeComponents.</summary>
        private int OnAlternativeComponentsClearing(object sender, ListChangeArgs args)
        {
            // Result is always -1 for clearing.
            int nResult = -1;
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                // Clearing sends a single request, not one per item.
                GetChannel().AlternativeComponentsClear(OID, ParentId, ServerObjectId);
                ts.Commit();
            }
            return nResult;
        }

        //<summary Event handler for collection property m_spAlternativeComponents.</summary>
        private int OnAlternativeComponentsSwapping(object sender, ListChangeArgs args)
        {
            // Result is always -1 for swaps.
            int nResult = -1;
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                // Value1 and Value2 are passed through unchanged as the two swap arguments.
                GetChannel().AlternativeComponentsSwap(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
                ts.Commit();
            }
            return nResult;
        }

        //<summary Event handler for collection property m_spAlternativeComponents.</summary>
        private int OnAlternativeComponentsMoving(object sender, ListChangeArgs args)
        {
            // Result is always -1 for moves.
            int nResult = -1;
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                // Value1 and Value2 are passed unchanged to AlternativeComponentsMove.
                GetChannel().AlternativeComponentsMove(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
                ts.Commit();
            }
            return nResult;
        }

        //<summary Event handler for collection property m_spInspectionTypes.</summary>
        private int OnInspectionTypesAdding(object sender, DictionaryChangeArgs args)
        {
            // Result is always -1 for dictionary adds.
            int nResult = -1;
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                // The value must belong to this object's session, checked before the service call.
                ValidateObjectSessionInstances(args.Value);
                // The enum key is sent as its int value and the value as its OID.
                GetChannel().InspectionTypes_IntAdd(OID, ParentId, ServerObjectId, (int)args.Key, ((PlacementPositionInspection)args.Value).OID);
                ts.Commit();
            }
            return nResult;
        }

        //<summary Event handler for collection property m_spInspectionTypes.</summary>
        private int OnInspectionTypesRemoving(object sender, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryChangeArgs args)
        {
            // Result is always -1 for dictionary removes.
            int nResult = -1;
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                // Removal is by key only, sent as the key's int value.
                GetChannel().InspectionTypes_IntRemove(OID, ParentId, ServerObjectId, (int)args.Key);
                ts.Commit();
            }
            return nResult;
        }

        //<summary Event handler for collection property m_spInspectionTypes.</summary>
        private int OnInspectionTypesClearing(object sender, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryChangeArgs args)
        {
            // Result is always -1 for dictionary clears.
            int nResult = -1;
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                // Clears all inspection entries on the service in one call.
                GetChannel().InspectionTypes_IntClear(OID, ParentId, ServerObjectId);
                ts.Commit();
            }
            return nResult;
        }
        #endregion

        #region Properties
        ///<summary>Offset Y vector relative to the parent object in mils.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine. Equivalent to attribute m_lOffsY in PlacementData.</summary>
        [RangeValue(-9999.999, 9999.999)]
        [DefaultValue(0)]
        [Documentation("Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double OffsetY
        {
            // Returns the local copy with no service round trip; the value is as fresh as the last
            // load, set or update notification.
            get
            {
                return _fieldOffsetY;
            }
            // Changes are sent to the service first. The old value is recorded for rollback only
            // after the call succeeds, and the field is written last, so a failed call leaves both
            // unchanged.
            set
            {
                // Check if value is same as the current value and return from here. No need to sync up.
                if (_fieldOffsetY.Equals(value))
                    return;

                // Each property change gets its own scope on the session, committed after the
                // loop.
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    // Bounded retry loop, as in the constructors.
                    for (int nRetryCnt = 0; nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts; nRetryCnt++)
                    {
                        try
                        {

                            // A dead service is probed instead of called.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                            }
                            else
                            {
                                // Sends the raw double; the declared range of ±9999.999 is not
                                // checked in this setter.
                                GetChannel().set_OffsetY(OID, ParentId, ServerObjectId, value);
                                // Records the value from before the change, which Undo later swaps
                                // back in.
                                RollbackManager.Set(_fieldOffsetY, PropertyId.ComponentPlacement_OffsetY, this);
                                // The local field changes only after both the service call and the
                                // rollback record succeeded.
                                _fieldOffsetY = value;
                                // Marks the service alive before leaving the loop.
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            // Communication faults are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                        }
                        catch (SocketException sex)
                        {
                            // Socket failures are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, sex, SessionInstance);
                        }
                        catch (System.Exception exc)
                        {
                            // Other errors are logged and rethrown; the field keeps its old value.
                            Logger.DoLog("ComponentPlacement:double OffsetY: Got exception!", Logger.LogLevel.ERROR, exc);
                            throw;
                        }
                    }
                    // Committed after the loop, also when the loop ended by running out of
                    // attempts.
                    ts.Commit();
                }
            }
        }

        ///<summary>Offset X vector relative to the parent object in mils.  The X direction is parallel to the direction the board moves through the printer/placement machine. Equivalent to the attribute m_lOffsY in PlacementData.</summary>
        [RangeValue(-9999.999, 9999.999)]
        [DefaultValue(0)]
        [Documentation("Offset X vector relative to the parent object in mm's.  The X direction is parallel to the direction the board moves through the printer/placement machine.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double OffsetX
        {
            // Reads the local copy only.
            get
            {
                // Returns the value last loaded, set or updated by notification.
                return _fieldOffsetX;
            }
            // Same send-then-record-then-assign order as OffsetY.
            set
            {
                // Check if value is same as the current value and return from here. No need to sync up.
                if (_fieldOffsetX.Equals(value))
                    return;

                // Its own scope per change.
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    // Bounded retry loop.
                    for (int nRetryCnt = 0; nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts; nRetryCnt++)
                    {
                        try
                        {

                            // Probe while the service is marked down and not initializing.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                            }
                            else
                            {
                                // The new X offset goes to the service before any local state
                                // changes.
                                GetChannel().set_OffsetX(OID, ParentId, ServerObjectId, value);
                                // The old X value is recorded for Undo.
                                RollbackManager.Set(_fieldOffsetX, PropertyId.ComponentPlacement_OffsetX, this);
                                // The local field is updated last.
                                _fieldOffsetX = value;
                                // Records success.
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            // Communication faults are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                        }
                        catch (SocketException sex)
                        {
                            // Socket failures are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, sex, SessionInstance);
                        }
                        catch (System.Exception exc)
                        {
                            // Logged and rethrown.
                            Logger.DoLog("ComponentPlacement:double OffsetX: Got exception!", Logger.LogLevel.ERROR, exc);
                            throw;
                        }
                    }
                    // Commit after the loop.
                    ts.Commit();
                }
            }
        }

        ///<summary>The Component object stores pick-up information unique to a particular type of electronic/mechanical device to be mounted on a board.  Use this type of link to maintain a live connection to a component.</summary>
        [DefaultValue(null)]
        [Documentation("The Component object stores pick-up information unique to a particular type of electronic/mechanical device to be mounted on a board.  Use this type of link to maintain a live connection to a component.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Coupler)]
        public Component Component
        {
            // Resolves the Component on demand: nothing is looked up until the first read after a
            // load or a coupler change.
            get
            {
                // Errors from resolution are logged and rethrown.
                try
                {
                    // Uses the cached object when one is there.
                    if (_fieldComponent == null)
                    {
                        // An unloaded coupler (no reference) leaves the result null.
                        if (_fieldComponentId.IsLoaded)
                        {
                            // Resolves the object for the coupler's id through the session's
                            // instance helper and caches it for later reads.
                            _fieldComponent = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Component>(SessionInstance, _fieldComponentId);
                        }
                    }
                    // Null when there is no reference or the coupler is not loaded.
                    return _fieldComponent;
                }
                catch (System.Exception exc)
                {
                    // Logged and rethrown.
                    Logger.DoLog("ComponentPlacement:ProxyBiz.Component Component: Got exception!", Logger.LogLevel.ERROR, exc);
                    throw;
                }
            }
            // Sends either a reference by OID or a null, then records the previous Component for
            // rollback and updates both the coupler and the cache.
            set
            {
                // Returns early for the same object, or when there is no reference and null is
                // assigned. If the cache has not been resolved yet, an equal value is not caught
                // here and is sent again.
                if ((_fieldComponent != null && _fieldComponent.Equals(value))
                    || (!_fieldComponentId.IsLoaded && value == null))
                    return;
                // Rejects a Component that belongs to another session, before opening a scope.
                ValidateObjectSessionInstances(value);

                // Its own scope per change.
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    // Bounded retry loop.
                    for (int nRetryCnt = 0; nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts; nRetryCnt++)
                    {
                        try
                        {

                            // Probe while the service is marked down.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                            }
                            else
                            {
                                // A new reference goes through set_ComponentRef with the OID;
                                // clearing uses set_Component with null.
                                if (value != null)
                                {
                                    // The component's OID is cast to int for the service call.
                                    GetChannel().set_ComponentRef(OID, ParentId, ServerObjectId, (int)value.OID);
                                    // The old Component is resolved and recorded before the
                                    // coupler is updated, so the entry stores the old Component
                                    // object, not its id; Undo rebuilds the id from that object.
                                    RollbackManager.Set(Component, PropertyId.ComponentPlacement_ComponentRef, this);
                                    // The coupler takes the new id, so later resolution and the
                                    // server-object search use it.
                                    _fieldComponentId.SetOID(value.OID, SessionInstance);
                                    // The cache is set directly, so no lookup is needed for the
                                    // next read.
                                    _fieldComponent = value;
                                }
                                else
                                {
                                    // The reference is cleared on the service first.
                                    GetChannel().set_Component(OID, ParentId, ServerObjectId, null);
                                    // Reading Component here resolves the old object (if any)
                                    // before it is recorded, as for a new reference.
                                    RollbackManager.Set(Component, PropertyId.ComponentPlacement_ComponentRef, this);
                                    // Id 0 marks the coupler as having no reference.
                                    _fieldComponentId.SetOID(0, SessionInstance);
                                    // The cache is cleared together with the coupler.
                                    _fieldComponent = null;
                                }
                                // Records success.
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            // Communication faults are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                        }
                        catch (SocketException sex)
                        {
                            // Socket failures are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, sex, SessionInstance);
                        }
                        catch (System.Exception exc)
                        {
                            // Logged and rethrown; coupler and cache keep their previous state.
                            Logger.DoLog("ComponentPlacement:ProxyBiz.Component Component: Got exception!", Logger.LogLevel.ERROR, exc);
                            throw;
                        }
                    }
                    // Commit after the loop.
                    ts.Commit();
                }
            }
        }

        ///<summary>Angle as expressed in radians for offset purposes. Different objects have different max/min values.  Default: 0.0 (rad). Equivalent to the attribute m_dAngle in PlacementData.</summary>
        [RangeValue(-2.0 * Math.PI, 2.0 * Math.PI)]
        [DefaultValue(0)]
        [Documentation("Angle as expressed in radians for offset purposes. Different objects have different max/min values.  Default: 0.0 (rad)")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double Angle
        {
            // Returns the stored radians; AngleDegrees converts from this.
            get
            {
                // Local copy only.
                return _fieldAngle;
            }
            // Same send, record, assign order. The ±2π range declared in the attribute is not
            // enforced in this setter.
            set
            {
                // Check if value is same as the current value and return from here. No need to sync up.
                if (_fieldAngle.Equals(value))
                    return;

                // Its own scope.
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    // Bounded retry loop.
                    for (int nRetryCnt = 0; nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts; nRetryCnt++)
                    {
                        try
                        {

                            // Probe while the service is marked down.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                            }
                            else
                            {
                                // Sends radians; AngleDegrees callers arrive here already
                                // converted.
                                GetChannel().set_Angle(OID, ParentId, ServerObjectId, value);
                                // Records the old radians for Undo.
                                RollbackManager.Set(_fieldAngle, PropertyId.ComponentPlacement_Angle, this);
                                // Updates the local copy last.
                                _fieldAngle = value;
                                // Records success.
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            // Communication faults are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                        }
                        catch (SocketException sex)
                        {
                            // Socket failures are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, sex, SessionInstance);
                        }
                        catch (System.Exception exc)
                        {
                            // Logged and rethrown.
                            Logger.DoLog("ComponentPlacement:double Angle: Got exception!", Logger.LogLevel.ERROR, exc);
                            throw;
                        }
                    }
                    // Commit after the loop.
                    ts.Commit();
                }
            }
        }

        ///<summary>Optional color value of a component placement. Currently not used in SIPLACE Pro Desk.</summary>
        [DefaultValue(null)]
        [Documentation("Optional color value of a component placement. Currently not used in SIPLACE Pro Desk.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public System.Drawing.Color Color
        {
            // Local copy only.
            get
            {
                // Returns the last loaded, set or notified color.
                return _fieldColor;
            }
            // System.Drawing.Color equality also compares whether a color is named, so Color.Red
            // and Color.FromArgb with the same ARGB values count as different and the new one is
            // sent.
            set
            {
                // Check if value is same as the current value and return from here. No need to sync up.
                if (_fieldColor.Equals(value))
                    return;

                // Its own scope.
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    // Bounded retry loop.
                    for (int nRetryCnt = 0; nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts; nRetryCnt++)
                    {
                        try
                        {

                            // Probe while the service is marked down.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                            }
                            else
                            {
                                // Sends the color struct as is.
                                GetChannel().set_Color(OID, ParentId, ServerObjectId, value);
                                // Records the old color for Undo.
                                RollbackManager.Set(_fieldColor, PropertyId.ComponentPlacement_Color, this);
                                // Updates the local color last.
                                _fieldColor = value;
                                // Records success.
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            // Communication faults are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                        }
                        catch (SocketException sex)
                        {
                            // Socket failures are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, sex, SessionInstance);
                        }
                        catch (System.Exception exc)
                        {
                            // Logged and rethrown.
                            Logger.DoLog("ComponentPlacement:System.Drawing.Color Color: Got exception!", Logger.LogLevel.ERROR, exc);
                            throw;
                        }
                    }
                    // Commit after the loop.
                    ts.Commit();
                }
            }
        }

        ///<summary>Levels enable you to control the order in which a particular component will be placed relative to other components for efficiency purposes.  Taller components, for instance, should be placed after shorter components to eliminate unnecessary lateral movements by the head.  Default: 0Note: The higher the level, the later the component will be placed relative to other components. Equivalent to the attribute m_iLevel in PlacementData.</summary>
        [RangeValue(0, 32762)]
        [DefaultValue(0)]
        [Documentation("Levels enable you to control the order in which a particular component will be placed relative to other components for efficiency purposes.  Taller components, for instance, should be placed after shorter components to eliminate unnecessary lateral movements by the head.  Default: 0Note: The higher the level, the later the component will be placed relative to other components.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int Level
        {
            // Local copy only.
            get
            {
                // Returns the current level.
                return _fieldLevel;
            }
            // Int comparison: the same level returns without a call. The declared 0–32762 range is
            // not checked here.
            set
            {
                // Check if value is same as the current value and return from here. No need to sync up.
                if (_fieldLevel.Equals(value))
                    return;

                // Its own scope.
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    // Bounded retry loop.
                    for (int nRetryCnt = 0; nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts; nRetryCnt++)
                    {
                        try
                        {

                            // Probe while the service is marked down.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                            }
                            else
                            {
                                // The level is sent before local state changes.
                                GetChannel().set_Level(OID, ParentId, ServerObjectId, value);
                                // Records the old level for Undo.
                                RollbackManager.Set(_fieldLevel, PropertyId.ComponentPlacement_Level, this);
                                // Updates the local level last.
                                _fieldLevel = value;
                                // Records success.
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            // Communication faults are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                        }
                        catch (SocketException sex)
                        {
                            // Socket failures are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, sex, SessionInstance);
                        }
                        catch (System.Exception exc)
                        {
                            // Logged and rethrown.
                            Logger.DoLog("ComponentPlacement:int Level: Got exception!", Logger.LogLevel.ERROR, exc);
                            throw;
                        }
                    }
                    // Commit after the loop.
                    ts.Commit();
                }
            }
        }

        ///<summary>Contains the name of the component shape in the BOM (bill of materials) file at the time of import.</summary>
        [RangeValue(125)]
        [DefaultValue("")]
        [Documentation("Contains the name of the component shape in the BOM (bill of materials) file at the time of import.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public string CADShape
        {
            // Local copy only.
            get
            {
                // Returns the stored CAD shape name.
                return _fieldCADShape;
            }
            // String.Equals is ordinal, case-sensitive and null-safe, so changing only the letter
            // case still counts as a change, and null differs from "".
            set
            {
                // Check if value is same as the current value and return from here. No need to sync up.
                if (String.Equals(_fieldCADShape, value))
                    return;

                // Its own scope.
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    // Bounded retry loop.
                    for (int nRetryCnt = 0; nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts; nRetryCnt++)
                    {
                        try
                        {

                            // Probe while the service is marked down.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                            }
                            else
                            {
                                // The string is sent unchanged; the 125 declared in RangeValue is
                                // not applied in this setter.
                                GetChannel().set_CADShape(OID, ParentId, ServerObjectId, value);
                                // Records the old string for Undo.
                                RollbackManager.Set(_fieldCADShape, PropertyId.ComponentPlacement_CADShape, this);
                                // Updates the local string last.
                                _fieldCADShape = value;
                                // Records success.
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            // Communication faults are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                        }
                        catch (SocketException sex)
                        {
                            // Socket failures are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, sex, SessionInstance);
                        }
                        catch (System.Exception exc)
                        {
                            // Logged and rethrown.
                            Logger.DoLog("ComponentPlacement:string CADShape: Got exception!", Logger.LogLevel.ERROR, exc);
                            throw;
                        }
                    }
                    // Commit after the loop.
                    ts.Commit();
                }
            }
        }

        ///<summary>Contains comments about an imported component shape (which help to recognize fiducial data and to clean up unneeded data in an imported CAD file) from a BOM (bill of materials) file.</summary>
        [RangeValue(256)]
        [DefaultValue("")]
        [Documentation("Contains comments about an imported component shape (which help to recognize fiducial data and to clean up unneeded data in an imported CAD file) from a BOM (bill of materials) file.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public string CADDescription
        {
            // Local copy only.
            get
            {
                // Returns the stored CAD description.
                return _fieldCADDescription;
            }
            // Ordinal, null-safe comparison; an identical string returns without a call.
            set
            {
                // Check if value is same as the current value and return from here. No need to sync up.
                if (String.Equals(_fieldCADDescription, value))
                    return;

                // Its own scope.
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    // Bounded retry loop.
                    for (int nRetryCnt = 0; nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts; nRetryCnt++)
                    {
                        try
                        {

                            // Probe while the service is marked down.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                            }
                            else
                            {
                                // The string is sent unchanged.
                                GetChannel().set_CADDescription(OID, ParentId, ServerObjectId, value);
                                // Records the old description for Undo.
                                RollbackManager.Set(_fieldCADDescription, PropertyId.ComponentPlacement_CADDescription, this);
                                // Updates the local copy last.
                                _fieldCADDescription = value;
                                // Records success.
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            // Communication faults are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                        }
                        catch (SocketException sex)
                        {
                            // Socket failures are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, sex, SessionInstance);
                        }
                        catch (System.Exception exc)
                        {
                            // Logged and rethrown.
                            Logger.DoLog("ComponentPlacement:string CADDescription: Got exception!", Logger.LogLevel.ERROR, exc);
                            throw;
                        }
                    }
                    // Commit after the loop.
                    ts.Commit();
                }
            }
        }

        ///<summary>Contains comments about an imported component from a CAD file.  Max: 50 chars.</summary>
        [RangeValue(256)]
        [DefaultValue("")]
        [Documentation("Contains comments about an imported component from a CAD file.  Max: 50 chars.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public string ComponentDescription
        {
            // Local copy only.
            get
            {
                // Returns the stored component description.
                return _fieldComponentDescription;
            }
            // Ordinal comparison. The summary mentions 50 characters and the attribute 256, but
            // neither limit is checked in this setter.
            set
            {
                // Check if value is same as the current value and return from here. No need to sync up.
                if (String.Equals(_fieldComponentDescription, value))
                    return;

                // Its own scope.
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    // Bounded retry loop.
                    for (int nRetryCnt = 0; nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts; nRetryCnt++)
                    {
                        try
                        {

                            // Probe while the service is marked down.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                            }
                            else
                            {
                                // Sent as given.
                                GetChannel().set_ComponentDescription(OID, ParentId, ServerObjectId, value);
                                // Records the old text for Undo.
                                RollbackManager.Set(_fieldComponentDescription, PropertyId.ComponentPlacement_ComponentDescription, this);
                                // Updates the local copy last.
                                _fieldComponentDescription = value;
                                // Records success.
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            // Communication faults are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                        }
                        catch (SocketException sex)
                        {
                            // Socket failures are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, sex, SessionInstance);
                        }
                        catch (System.Exception exc)
                        {
                            // Logged and rethrown.
                            Logger.DoLog("ComponentPlacement:string ComponentDescription: Got exception!", Logger.LogLevel.ERROR, exc);
                            throw;
                        }
                    }
                    // Commit after the loop.
                    ts.Commit();
                }
            }
        }

        ///<summary>If the component is transparent.</summary>
        [DefaultValue(false)]
        [Documentation("If the component is transparent.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool Transparent
        {
            // Local copy only.
            get
            {
                // Returns the stored flag.
                return _fieldTransparent;
            }
            // Setting the current value returns without a call. TransparencyLevel is a separate
            // property and is not changed here.
            set
            {
                // Check if value is same as the current value and return from here. No need to sync up.
                if (_fieldTransparent.Equals(value))
                    return;

                // Its own scope.
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    // Bounded retry loop.
                    for (int nRetryCnt = 0; nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts; nRetryCnt++)
                    {
                        try
                        {

                            // Probe while the service is marked down.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                            }
                            else
                            {
                                // The flag is sent first.
                                GetChannel().set_Transparent(OID, ParentId, ServerObjectId, value);
                                // Records the old flag for Undo.
                                RollbackManager.Set(_fieldTransparent, PropertyId.ComponentPlacement_Transparent, this);
                                // Updates the local flag last.
                                _fieldTransparent = value;
                                // Records success.
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            // Communication faults are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                        }
                        catch (SocketException sex)
                        {
                            // Socket failures are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, sex, SessionInstance);
                        }
                        catch (System.Exception exc)
                        {
                            // Logged and rethrown.
                            Logger.DoLog("ComponentPlacement:bool Transparent: Got exception!", Logger.LogLevel.ERROR, exc);
                            throw;
                        }
                    }
                    // Commit after the loop.
                    ts.Commit();
                }
            }
        }

        ///<summary>Specifies the level of transparency. Is evaluated if Transparent property is set to true.</summary>
        [RangeValue(0, 100)]
        [DefaultValue(50)]
        [Documentation("Specifies the level of transparency. Is evaluated if Transparent property is set to true.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int TransparencyLevel
        {
            // Local copy only.
            get
            {
                // Returns the stored level, 50 until data is loaded.
                return _fieldTransparencyLevel;
            }
            // The declared 0–100 range is not enforced here; any int that differs from the current
            // value is sent.
            set
            {
                // Check if value is same as the current value and return from here. No need to sync up.
                if (_fieldTransparencyLevel.Equals(value))
                    return;

                // Its own scope.
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    // Bounded retry loop.
                    for (int nRetryCnt = 0; nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts; nRetryCnt++)
                    {
                        try
                        {

                            // Probe while the service is marked down.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                            }
                            else
                            {
                                // Sent before local state changes.
                                GetChannel().set_TransparencyLevel(OID, ParentId, ServerObjectId, value);
                                // Records the old level for Undo.
                                RollbackManager.Set(_fieldTransparencyLevel, PropertyId.ComponentPlacement_TransparencyLevel, this);
                                // Updates the local copy last.
                                _fieldTransparencyLevel = value;
                                // Records success.
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            // Communication faults are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                        }
                        catch (SocketException sex)
                        {
                            // Socket failures are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, sex, SessionInstance);
                        }
                        catch (System.Exception exc)
                        {
                            // Logged and rethrown.
                            Logger.DoLog("ComponentPlacement:int TransparencyLevel: Got exception!", Logger.LogLevel.ERROR, exc);
                            throw;
                        }
                    }
                    // Commit after the loop.
                    ts.Commit();
                }
            }
        }

        ///<summary>Determine if a offset of a placement position has to be taught on the station. This attribute is used in conjunction with the PlacementOffset object.</summary>
        [DefaultValue(false)]
        [Documentation("Determine if a offset of a placement position has to be taught on the station. This attribute is used in conjunction with the PlacementOffset object.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool TeachPosition
        {
            // Local copy only.
            get
            {
                // Returns the stored flag.
                return _fieldTeachPosition;
            }
            // Changing this flag does not create, change or remove the PlacementOffset sub-object
            // in this class.
            set
            {
                // Check if value is same as the current value and return from here. No need to sync up.
                if (_fieldTeachPosition.Equals(value))
                    return;

                // Its own scope.
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    // Bounded retry loop.
                    for (int nRetryCnt = 0; nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts; nRetryCnt++)
                    {
                        try
                        {

                            // Probe while the service is marked down.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                            }
                            else
                            {
                                // The flag is sent first.
                                GetChannel().set_TeachPosition(OID, ParentId, ServerObjectId, value);
                                // Records the old flag for Undo.
                                RollbackManager.Set(_fieldTeachPosition, PropertyId.ComponentPlacement_TeachPosition, this);
                                // Updates the local flag last.
                                _fieldTeachPosition = value;
                                // Records success.
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            // Communication faults are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                        }
                        catch (SocketException sex)
                        {
                            // Socket failures are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, sex, SessionInstance);
                        }
                        catch (System.Exception exc)
                        {
                            // Logged and rethrown.
                            Logger.DoLog("ComponentPlacement:bool TeachPosition: Got exception!", Logger.LogLevel.ERROR, exc);
                            throw;
                        }
                    }
                    // Commit after the loop.
                    ts.Commit();
                }
            }
        }

        ///<summary>Link to a vector that defines all alternative components for a placement position.</summary>
        [Documentation("Link to a vector that defines all alternative components for a placement position.")]
        [CollectionType("AlternativeComponent", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [Model(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PropertyStereoType(PropertyType.Collection)]
        public ListProxy<AlternativeComponent> AlternativeComponents
        {
            // The list proxy is exposed directly. For non-resource objects, callers edit it, and
            // the wired handlers forward each edit to the service.
            get
            {
                // Null until a constructor or the first LoadData has created the proxy.
                return _fieldAlternativeComponents;
            }

        }

        ///<summary>Contains additional offset information, which is relevant for the feature teaching of placement positions. In case the reference is null the position hadn't been taught.</summary>
        [Documentation("Contains additional offset information, which is relevant for the feature teaching of placement positions. In case the reference is null the position hadn't been taught.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [PropertyStereoType(PropertyType.Aggregate)]
        public PlacementOffset PlacementOffset
        {
            // Returns the owned sub-object without a service call.
            get
            {
                // Null when no offset is set.
                return _fieldPlacementOffset;
            }
            // Besides the service call and rollback record, this setter maintains parent links and
            // the sub-object cache for the old and new offset.
            set
            {
                // Only a non-null current offset equal to the value short-circuits. Assigning null
                // when the field is already null still sends a null to the service.
                if ((_fieldPlacementOffset != null) && (_fieldPlacementOffset.Equals(value)))
                    return;
                // A value from another session is rejected before the scope opens.
                ValidateObjectSessionInstances(value);
                // Its own scope.
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    // Bounded retry loop.
                    for (int nRetryCnt = 0; nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts; nRetryCnt++)
                    {
                        try
                        {
                            // Probe while the service is marked down.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                            }
                            else
                            {
                                #region Clean Up Old Value if needed
                                // A different offset replacing the current one causes the old one
                                // to be removed from the sub-object cache and its parent cleared,
                                // so it no longer shows up under this placement.
                                if ((_fieldPlacementOffset != null) && (_fieldPlacementOffset != value))
                                {
                                    // This runs before the service call in the same pass.
                                    _fieldPlacementOffset.RemoveFromSubObjectCacheAndSetParentNull();
                                }
                                #endregion

                                // A new offset goes to the service as an int OID, and clearing
                                // sends null.
                                if (value != null)
                                {
                                    // The service gets the offset's OID, not its values.
                                    GetChannel().set_PlacementOffset(OID, ParentId, ServerObjectId, (int)value.OID);
                                    // The previous offset object is recorded, so Undo can
                                    // re-attach it.
                                    RollbackManager.Set(_fieldPlacementOffset, PropertyId.ComponentPlacement_PlacementOffset, this);
                                    // The new offset becomes the owned child.
                                    _fieldPlacementOffset = value;
                                    // The new offset is re-parented to this placement, passing
                                    // false as SetParent's second argument.
                                    _fieldPlacementOffset.SetParent(this, false);
                                    // The offset is registered as a sub-object through this
                                    // placement, so the find methods reach it.
                                    _fieldPlacementOffset.AddToServerObjectSubObjectCache((IObject)this);
                                }
                                else
                                {
                                    // Clears the offset on the service.
                                    GetChannel().set_PlacementOffset(OID, ParentId, ServerObjectId, null);
                                    // Records the old offset, so Undo can restore it.
                                    RollbackManager.Set(_fieldPlacementOffset, PropertyId.ComponentPlacement_PlacementOffset, this);
                                    // Drops the local reference.
                                    _fieldPlacementOffset = null;
                                }
                                // Records success.
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            // Communication faults are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                        }
                        catch (SocketException sex)
                        {
                            // Socket failures are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, sex, SessionInstance);
                        }
                        catch (System.Exception exc)
                        {
                            // Logged and rethrown.
                            Logger.DoLog("ComponentPlacement:ProxyBiz.PlacementOffset PlacementOffset: Got exception!", Logger.LogLevel.ERROR, exc);
                            throw;
                        }
                    }
                    // Commit after the loop.
                    ts.Commit();
                }
            }
        }

        ///<summary>Selects a  placement position to be glued.</summary>
        [DefaultValue(false)]
        [Documentation("Selects a  placement position to be glued.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool Glue
        {
            // Local copy only.
            get
            {
                // Returns the stored glue flag.
                return _fieldGlue;
            }
            // No call is made when the value is unchanged.
            set
            {
                // Check if value is same as the current value and return from here. No need to sync up.
                if (_fieldGlue.Equals(value))
                    return;

                // Its own scope.
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    // Bounded retry loop.
                    for (int nRetryCnt = 0; nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts; nRetryCnt++)
                    {
                        try
                        {

                            // Probe while the service is marked down.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                            }
                            else
                            {
                                // Sent first.
                                GetChannel().set_Glue(OID, ParentId, ServerObjectId, value);
                                // Records the old flag for Undo.
                                RollbackManager.Set(_fieldGlue, PropertyId.ComponentPlacement_Glue, this);
                                // Updates the local flag last.
                                _fieldGlue = value;
                                // Records success.
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            // Communication faults are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                        }
                        catch (SocketException sex)
                        {
                            // Socket failures are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, sex, SessionInstance);
                        }
                        catch (System.Exception exc)
                        {
                            // Logged and rethrown.
                            Logger.DoLog("ComponentPlacement:bool Glue: Got exception!", Logger.LogLevel.ERROR, exc);
                            throw;
                        }
                    }
                    // Commit after the loop.
                    ts.Commit();
                }
            }
        }

        ///<summary>Determines of the component top side needs to be optically centered. For this a special processes and a LED Offset Sensor have to be used. Supported by station software version 707 ff.</summary>
        [DefaultValue(false)]
        [Documentation("Determines of the component top side needs to be optically centered. For this a special processes and a LED Offset Sensor have to be used. Supported by station software version 707 ff.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool OpticalCenteringOfTopSide
        {
            // Local copy only.
            get
            {
                // Returns the stored flag.
                return _fieldOpticalCenteringOfTopSide;
            }
            // No call is made when the value is unchanged.
            set
            {
                // Check if value is same as the current value and return from here. No need to sync up.
                if (_fieldOpticalCenteringOfTopSide.Equals(value))
                    return;

                // Its own scope.
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    // Bounded retry loop.
                    for (int nRetryCnt = 0; nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts; nRetryCnt++)
                    {
                        try
                        {

                            // Probe while the service is marked down.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                            }
                            else
                            {
                                // Sent first; any station-version support rule mentioned in the
                                // summary is not checked here.
                                GetChannel().set_OpticalCenteringOfTopSide(OID, ParentId, ServerObjectId, value);
                                // Records the old flag for Undo.
                                RollbackManager.Set(_fieldOpticalCenteringOfTopSide, PropertyId.ComponentPlacement_OpticalCenteringOfTopSide, this);
                                // Updates the local flag last.
                                _fieldOpticalCenteringOfTopSide = value;
                                // Records success.
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            // Communication faults are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                        }
                        catch (SocketException sex)
                        {
                            // Socket failures are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, sex, SessionInstance);
                        }
                        catch (System.Exception exc)
                        {
                            // Logged and rethrown.
                            Logger.DoLog("ComponentPlacement:bool OpticalCenteringOfTopSide: Got exception!", Logger.LogLevel.ERROR, exc);
                            throw;
                        }
                    }
                    // Commit after the loop.
                    ts.Commit();
                }
            }
        }

        ///<summary>Map which contains the relevant data for optical inspection by the vision system.</summary>
        [Documentation("Map which contains the relevant data for optical inspection by the vision system.")]
        [CollectionType("PlacementPositionInspectionType", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Enum)]
        [CollectionType("PlacementPositionInspection", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [Model(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PropertyStereoType(PropertyType.Collection)]
        public DictionaryProxy<PlacementPositionInspectionType, PlacementPositionInspection> InspectionTypes
        {
            // The dictionary proxy is exposed directly. For non-resource objects, adds, removes
            // and clears on it are forwarded by the handlers.
            get
            {
                // Null until a constructor or the first LoadData has created it.
                return _fieldInspectionTypes;
            }

        }

        ///<summary>Specify the associated component shape object</summary>
        [DefaultValue(null)]
        [Documentation("Specify the associated component shape object")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
        [Model(false)]
        public ComponentShape ComponentShape
        {
            // Nothing is cached locally: every read asks the service, so two reads can give
            // different results, and each one costs a round trip.
            get
            {
                // Stays null when the service returns no shape or every attempt ends without a
                // call.
                ComponentShape result = null;
                // Bounded retry loop, without a transaction scope for the read.
                for (int nRetryCnt = 0; nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts; nRetryCnt++)
                {
                    try
                    {
                        // Probe while the service is marked down.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                        }
                        else
                        {
                            // The service returns shape data or null.
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentShape temp = GetChannel().get_ComponentShapeNi(OID, ParentId, ServerObjectId);
                            if (temp != null)
                            {
                                // Shape data is turned into a server-object proxy through the
                                // session's instance helper, which can return an already known
                                // proxy.
                                result = ObjectInstanceHelper.GetOrCreateServer<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentShape, ComponentShape>(SessionInstance, temp);
                            }
                            // Records success.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        // Communication faults are retried.
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                    }
                    catch (SocketException sex)
                    {
                        // Socket failures are retried.
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, sex, SessionInstance);
                    }
                    catch (System.Exception exc)
                    {
                        // Logged and rethrown.
                        Logger.DoLog("ComponentPlacement:ProxyBiz.ComponentShape ComponentShape: Got exception!", Logger.LogLevel.ERROR, exc);
                        throw;
                    }
                }
                // Null means no shape is associated, or the loop ran out of attempts without a
                // call.
                return result;
            }
            // Reads the current shape through the getter (one extra service call) to decide
            // whether anything changes. No rollback entry is recorded and no local field is
            // written.
            set
            {
                // Comparing against a fresh read means the decision reflects the service's current
                // state.
                ComponentShape oldValue = ComponentShape;
                // Returns early for an equal shape or when both old and new are null.
                if ((oldValue != null && oldValue.Equals(value)) || (oldValue == null && value == null))
                    return;
                // A shape from another session is rejected before the scope opens.
                ValidateObjectSessionInstances(value);
                // Its own scope.
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    // The setter uses its own counter, separate from the one the getter used for
                    // its read.
                    for (int nRetryCntSet = 0; nRetryCntSet < SessionInstance.MaxNumberOfRetryAttempts; nRetryCntSet++)
                    {
                        try
                        {
                            // Probe while the service is marked down.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCntSet);
                            }
                            else
                            {
                                // A shape is set by reference with its OID, and clearing sends
                                // null through a different call.
                                if (value != null)
                                {
                                    // Sent as an int OID.
                                    GetChannel().set_ComponentShapeRef(OID, ParentId, ServerObjectId, (int)value.OID);
                                }
                                else
                                {
                                    // Clears the shape reference on the service.
                                    GetChannel().set_ComponentShape(OID, ParentId, ServerObjectId, null);
                                }
                                // Records success.
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            // Communication faults are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCntSet, ce, SessionInstance);
                        }
                        catch (SocketException sex)
                        {
                            // Socket failures are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCntSet, sex, SessionInstance);
                        }
                        catch (System.Exception exc)
                        {
                            // Logged and rethrown.
                            Logger.DoLog("ComponentPlacement:ProxyBiz.ComponentShape ComponentShape: Got exception!", Logger.LogLevel.ERROR, exc);
                            throw;
                        }
                    }
                    // Commit after the loop.
                    ts.Commit();
                }
            }
        }

        ///<summary>Specify if the component should be skipped during the placement process. Also handles the Exclusive flag as well.</summary>
        [DefaultValue(false)]
        [Documentation("Specify if the component should be skipped during the placement process. Also handles the Exclusive flag as well.")]
        [Model(true)]
        public bool Omit
        {
            // Local copy only.
            get
            {
                // Returns the stored omit flag.
                return _fieldOmit;
            }
            // Only Omit is changed locally; Exclusive is not adjusted by this setter, though the
            // service may change it and report that by notification.
            set
            {
                // Check if value is same as the current value and return from here. No need to sync up.
                if (_fieldOmit.Equals(value))
                    return;

                // Its own scope.
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    // Bounded retry loop.
                    for (int nRetryCnt = 0; nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts; nRetryCnt++)
                    {
                        try
                        {

                            // Probe while the service is marked down.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                            }
                            else
                            {
                                // Sent first.
                                GetChannel().set_Omit(OID, ParentId, ServerObjectId, value);
                                // Records the old flag for Undo.
                                RollbackManager.Set(_fieldOmit, PropertyId.ComponentPlacement_Omit, this);
                                // Updates the local flag last.
                                _fieldOmit = value;
                                // Records success.
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            // Communication faults are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                        }
                        catch (SocketException sex)
                        {
                            // Socket failures are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, sex, SessionInstance);
                        }
                        catch (System.Exception exc)
                        {
                            // Logged and rethrown.
                            Logger.DoLog("ComponentPlacement:bool Omit: Got exception!", Logger.LogLevel.ERROR, exc);
                            throw;
                        }
                    }
                    // Commit after the loop.
                    ts.Commit();
                }
            }
        }

        ///<summary>Exclusive. Also handles the Omit flag as well.</summary>
        [DefaultValue(false)]
        [Documentation("Exclusive. Also handles the Omit flag as well.")]
        [Model(true)]
        public bool Exclusive
        {
            // Local copy only.
            get
            {
                // Returns the stored exclusive flag.
                return _fieldExclusive;
            }
            // Only this field is written locally; Omit changes only through its own setter or
            // notifications.
            set
            {
                // Check if value is same as the current value and return from here. No need to sync up.
                if (_fieldExclusive.Equals(value))
                    return;

                // Its own scope.
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    // Bounded retry loop.
                    for (int nRetryCnt = 0; nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts; nRetryCnt++)
                    {
                        try
                        {

                            // Probe while the service is marked down.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                            }
                            else
                            {
                                // Sent first.
                                GetChannel().set_Exclusive(OID, ParentId, ServerObjectId, value);
                                // Records the old flag for Undo.
                                RollbackManager.Set(_fieldExclusive, PropertyId.ComponentPlacement_Exclusive, this);
                                // Updates the local flag last.
                                _fieldExclusive = value;
                                // Records success.
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            // Communication faults are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                        }
                        catch (SocketException sex)
                        {
                            // Socket failures are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, sex, SessionInstance);
                        }
                        catch (System.Exception exc)
                        {
                            // Logged and rethrown.
                            Logger.DoLog("ComponentPlacement:bool Exclusive: Got exception!", Logger.LogLevel.ERROR, exc);
                            throw;
                        }
                    }
                    // Commit after the loop.
                    ts.Commit();
                }
            }
        }

        ///<summary>Specify a local fiducial ID (i.e. 1....n)</summary>
        [Lookup("LocalFiducialList")]
        [SPIEditor("Siemens.SiplacePro.Windows.UI.Editors.LookupEditor", "Siemens.SiplacePro.Framework")]
        [Model(false)]
        public string LocalFiducial
        {
            // Read from the service on every access; no local copy.
            get
            {
                // Stays null when the loop ends without a successful call.
                string result = null;
                // Bounded retry loop, without a scope for the read.
                for (int nRetryCnt = 0; nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts; nRetryCnt++)
                {
                    try
                    {
                        // Probe while the service is marked down.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                        }
                        else
                        {
                            // Returns the service's value unchanged.
                            result = GetChannel().get_LocalFiducial(OID, ParentId, ServerObjectId);
                            // Records success.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        // Communication faults are retried.
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                    }
                    catch (SocketException sex)
                    {
                        // Socket failures are retried.
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, sex, SessionInstance);
                    }
                    catch (System.Exception exc)
                    {
                        // Logged and rethrown.
                        Logger.DoLog("ComponentPlacement:string LocalFiducial: Got exception!", Logger.LogLevel.ERROR, exc);
                        throw;
                    }
                }
                // Null when no call succeeded.
                return result;
            }
            // Always sent, with no equality check and no rollback entry, so Undo does not restore
            // this value.
            set
            {
                // Its own scope.
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    // Separate counter for the write.
                    for (int nRetryCntSet = 0; nRetryCntSet < SessionInstance.MaxNumberOfRetryAttempts; nRetryCntSet++)
                    {
                        try
                        {
                            // Probe while the service is marked down.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCntSet);
                            }
                            else
                            {
                                // Passed through unchanged; checking it against LocalFiducialList
                                // is left to the service.
                                GetChannel().set_LocalFiducial(OID, ParentId, ServerObjectId, value);
                                // Records success.
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            // Communication faults are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCntSet, ce, SessionInstance);
                        }
                        catch (SocketException sex)
                        {
                            // Socket failures are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCntSet, sex, SessionInstance);
                        }
                        catch (System.Exception exc)
                        {
                            // Logged and rethrown.
                            Logger.DoLog("ComponentPlacement:string LocalFiducial: Got exception!", Logger.LogLevel.ERROR, exc);
                            throw;
                        }
                    }
                    // Commit after the loop.
                    ts.Commit();
                }
            }
        }

        ///<summary>Specify a 2. local fiducial ID (i.e. 1....n)</summary>
        [Lookup("LocalFiducialList")]
        [SPIEditor("Siemens.SiplacePro.Windows.UI.Editors.LookupEditor", "Siemens.SiplacePro.Framework")]
        [Model(false)]
        public string LocalFiducial2
        {
            // Read from the service on every access.
            get
            {
                // Null unless a call succeeds.
                string result = null;
                // Bounded retry loop.
                for (int nRetryCnt = 0; nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts; nRetryCnt++)
                {
                    try
                    {
                        // Probe while the service is marked down.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                        }
                        else
                        {
                            // The second fiducial id is fetched separately from the first.
                            result = GetChannel().get_LocalFiducial2(OID, ParentId, ServerObjectId);
                            // Records success.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        // Communication faults are retried.
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                    }
                    catch (SocketException sex)
                    {
                        // Socket failures are retried.
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, sex, SessionInstance);
                    }
                    catch (System.Exception exc)
                    {
                        // Logged and rethrown.
                        Logger.DoLog("ComponentPlacement:string LocalFiducial2: Got exception!", Logger.LogLevel.ERROR, exc);
                        throw;
                    }
                }
                // Null when no call succeeded.
                return result;
            }
            // Always sent; no equality check and no rollback entry.
            set
            {
                // Its own scope.
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    // Separate counter for the write.
                    for (int nRetryCntSet = 0; nRetryCntSet < SessionInstance.MaxNumberOfRetryAttempts; nRetryCntSet++)
                    {
                        try
                        {
                            // Probe while the service is marked down.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCntSet);
                            }
                            else
                            {
                                // Passed through unchanged.
                                GetChannel().set_LocalFiducial2(OID, ParentId, ServerObjectId, value);
                                // Records success.
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            // Communication faults are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCntSet, ce, SessionInstance);
                        }
                        catch (SocketException sex)
                        {
                            // Socket failures are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCntSet, sex, SessionInstance);
                        }
                        catch (System.Exception exc)
                        {
                            // Logged and rethrown.
                            Logger.DoLog("ComponentPlacement:string LocalFiducial2: Got exception!", Logger.LogLevel.ERROR, exc);
                            throw;
                        }
                    }
                    // Commit after the loop.
                    ts.Commit();
                }
            }
        }

        ///<summary>Specify all local fiducial IDs that can be selected (i.e. 1....n)</summary>
        [Model(false)]
        public string[] LocalFiducialList
        {
            // Read-only; fetched from the service and copied on every access.
            get
            {
                // Holds the copy that is returned; it is still null when the copy step below is
                // reached.
                String[] arrayResult = null;
                // Raw array from the service.
                String[] result = null;
                // Bounded retry loop.
                for (int nRetryCnt = 0; nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts; nRetryCnt++)
                {
                    try
                    {
                        // Probe while the service is marked down.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                        }
                        else
                        {
                            // The service's array is kept only locally.
                            result = GetChannel().get_LocalFiducialList(OID, ParentId, ServerObjectId);
                            // Records success.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        // Communication faults are retried.
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                    }
                    catch (SocketException sex)
                    {
                        // Socket failures are retried.
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, sex, SessionInstance);
                    }
                    catch (System.Exception exc)
                    {
                        // Logged and rethrown.
                        Logger.DoLog("ComponentPlacement:string [] LocalFiducialList: Got exception!", Logger.LogLevel.ERROR, exc);
                        throw;
                    }
                }
                // A null result from the service gives a null return, not an empty array.
                if (result != null)
                {
                    // Always true at this point, so whenever the service returned an array it is
                    // copied.
                    if (arrayResult == null)
                    {
                        // Copying element by element gives the caller a new array, so changing the
                        // returned array does not touch the one the channel returned. Example:
                        // {"1","2"} comes back as a new {"1","2"}.
                        List<string> tmpArray = new List<string>();
                        foreach (string element in result)
                        {
                            tmpArray.Add(element);
                        }
                        // Same length and order as the service result.
                        arrayResult = tmpArray.ToArray();
                    }
                }
                // Null, or a fresh copy.
                return arrayResult;
            }
        }

        ///<summary>Determines of the ref designators (i.e. R1,R2,C1, etc.,)</summary>
        [Model(true)]
        public string RefDesignator
        {
            // Local copy only.
            get
            {
                // Null until loaded, since the field has no initializer.
                return _fieldRefDesignator;
            }

            // Besides the usual send, record and assign, a successful change triggers the
            // PlacementList rebuild afterwards.
            set
            {
                // An unchanged designator returns here, so no service call and no list reload
                // happen.
                if (string.Equals(_fieldRefDesignator, value)) return;

                // Its own scope for the service change.
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    // Bounded retry loop.
                    for (int nRetryCnt = 0; nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts; nRetryCnt++)
                    {
                        try
                        {
                            // Probe while the service is marked down.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                            }
                            else
                            {
                                // Sent first.
                                GetChannel().set_RefDesignator(OID, ParentId, ServerObjectId, value);
                                // Records the old designator for Undo; Undo itself does not reload
                                // the list.
                                RollbackManager.Set(_fieldRefDesignator, PropertyId.ComponentPlacement_RefDesignator, this);
                                // Updates the local copy.
                                _fieldRefDesignator = value;
                                // Records success.
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            // Communication faults are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                        }
                        catch (SocketException sex)
                        {
                            // Socket failures are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, sex, SessionInstance);
                        }
                        catch (System.Exception exc)
                        {
                            // Logged and rethrown, which also skips the rebuild below.
                            Logger.DoLog("ComponentPlacement:string RefDesignator: Got exception!", Logger.LogLevel.ERROR, exc);
                            throw;
                        }
                    }
                    // The scope is committed before the rebuild runs.
                    ts.Commit();
                }
                #region Business Rule
                // Runs after the commit. It reloads a PlacementList grandparent, so the list's
                // references use the new designator.
                OnBusinessRuleCheckSetRefDesignator();
                #endregion
            }
        }

        ///<summary>Height of the component in top direction at nozzle.</summary>
        [Model(false)]
        public double TopHeight
        {
            // Read-only; asked from the service on every access.
            get
            {
                // Stays 0.0 when no call succeeds, which looks the same as a real height of zero.
                double result = 0.0;
                // Bounded retry loop.
                for (int nRetryCnt = 0; nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts; nRetryCnt++)
                {
                    try
                    {
                        // Probe while the service is marked down.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                        }
                        else
                        {
                            // The service value is cast to double.
                            result = (double)GetChannel().get_TopHeight(OID, ParentId, ServerObjectId);
                            // Records success.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        // Communication faults are retried.
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                    }
                    catch (SocketException sex)
                    {
                        // Socket failures are retried.
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, sex, SessionInstance);
                    }
                    catch (System.Exception exc)
                    {
                        // Logged and rethrown.
                        Logger.DoLog("ComponentPlacement:double TopHeight: Got exception!", Logger.LogLevel.ERROR, exc);
                        throw;
                    }
                }
                // 0.0 when every attempt ended without a call.
                return result;
            }
        }

        ///<summary>Offset X vector relative to the parent object in mils, which is relevant for the feature teaching of placement positions. </summary>
        [RangeValue(-9999.999, 9999.999)]
        [DefaultValue(0)]
        [Documentation("Offset X vector relative to the parent object in mm's, which is relevant for the feature teaching of placement positions. ")]
        [Model(false)]
        public double TeachPlacementOffsetX
        {
            // Not cached: read from the service every time.
            get
            {
                // Stays 0.0 without a successful call, which cannot be told apart from a real zero
                // offset.
                double result = 0.0;
                // Bounded retry loop.
                for (int nRetryCnt = 0; nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts; nRetryCnt++)
                {
                    try
                    {
                        // Probe while the service is marked down.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                        }
                        else
                        {
                            // Cast to double from the service result.
                            result = (double)GetChannel().get_TeachPlacementOffsetX(OID, ParentId, ServerObjectId);
                            // Records success.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        // Communication faults are retried.
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                    }
                    catch (SocketException sex)
                    {
                        // Socket failures are retried.
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, sex, SessionInstance);
                    }
                    catch (System.Exception exc)
                    {
                        // Logged and rethrown.
                        Logger.DoLog("ComponentPlacement:double TeachPlacementOffsetX: Got exception!", Logger.LogLevel.ERROR, exc);
                        throw;
                    }
                }
                // The fetched offset, or 0.0.
                return result;
            }
            // Always sent; no equality check, no rollback entry and no local field, so Undo does
            // not cover it.
            set
            {
                // Its own scope.
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    // Separate counter for the write.
                    for (int nRetryCntSet = 0; nRetryCntSet < SessionInstance.MaxNumberOfRetryAttempts; nRetryCntSet++)
                    {
                        try
                        {
                            // Probe while the service is marked down.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCntSet);
                            }
                            else
                            {
                                // Sent unchanged; the declared range is not checked here.
                                GetChannel().set_TeachPlacementOffsetX(OID, ParentId, ServerObjectId, value);
                                // Records success.
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            // Communication faults are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCntSet, ce, SessionInstance);
                        }
                        catch (SocketException sex)
                        {
                            // Socket failures are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCntSet, sex, SessionInstance);
                        }
                        catch (System.Exception exc)
                        {
                            // Logged and rethrown.
                            Logger.DoLog("ComponentPlacement:double TeachPlacementOffsetX: Got exception!", Logger.LogLevel.ERROR, exc);
                            throw;
                        }
                    }
                    // Commit after the loop.
                    ts.Commit();
                }
            }
        }

        ///<summary>Offset Y vector relative to the parent object in mils, which is relevant for the feature teaching of placement positions. </summary>
        [RangeValue(-9999.999, 9999.999)]
        [DefaultValue(0)]
        [Documentation("Offset Y vector relative to the parent object in mm's, which is relevant for the feature teaching of placement positions. ")]
        [Model(false)]
        public double TeachPlacementOffsetY
        {
            // Not cached: read from the service every time.
            get
            {
                // Stays 0.0 without a successful call.
                double result = 0.0;
                // Bounded retry loop.
                for (int nRetryCnt = 0; nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts; nRetryCnt++)
                {
                    try
                    {
                        // Probe while the service is marked down.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                        }
                        else
                        {
                            // Cast to double from the service result.
                            result = (double)GetChannel().get_TeachPlacementOffsetY(OID, ParentId, ServerObjectId);
                            // Records success.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        // Communication faults are retried.
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                    }
                    catch (SocketException sex)
                    {
                        // Socket failures are retried.
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, sex, SessionInstance);
                    }
                    catch (System.Exception exc)
                    {
                        // Logged and rethrown.
                        Logger.DoLog("ComponentPlacement:double TeachPlacementOffsetY: Got exception!", Logger.LogLevel.ERROR, exc);
                        throw;
                    }
                }
                // The fetched offset, or 0.0.
                return result;
            }
            // Always sent; nothing is recorded for rollback.
            set
            {
                // Its own scope.
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    // Separate counter for the write.
                    for (int nRetryCntSet = 0; nRetryCntSet < SessionInstance.MaxNumberOfRetryAttempts; nRetryCntSet++)
                    {
                        try
                        {
                            // Probe while the service is marked down.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCntSet);
                            }
                            else
                            {
                                // Sent unchanged.
                                GetChannel().set_TeachPlacementOffsetY(OID, ParentId, ServerObjectId, value);
                                // Records success.
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            // Communication faults are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCntSet, ce, SessionInstance);
                        }
                        catch (SocketException sex)
                        {
                            // Socket failures are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCntSet, sex, SessionInstance);
                        }
                        catch (System.Exception exc)
                        {
                            // Logged and rethrown.
                            Logger.DoLog("ComponentPlacement:double TeachPlacementOffsetY: Got exception!", Logger.LogLevel.ERROR, exc);
                            throw;
                        }
                    }
                    // Commit after the loop.
                    ts.Commit();
                }
            }
        }

        ///<summary>TeachPlacementAngle relative to the parent coordinate system, which is relevant for the feature teaching of placement positions. </summary>
        [RangeValue(-9999.999, 9999.999)]
        [DefaultValue(0)]
        [Documentation("TeachPlacementAngle relative to the parent coordinate system, which is relevant for the feature teaching of placement positions. ")]
        [Model(false)]
        public double TeachPlacementAngle
        {
            // Read from the service every time, with no local conversion.
            get
            {
                // Stays 0.0 without a successful call.
                double result = 0.0;
                // Bounded retry loop.
                for (int nRetryCnt = 0; nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts; nRetryCnt++)
                {
                    try
                    {
                        // Probe while the service is marked down.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                        }
                        else
                        {
                            // Cast to double from the service result.
                            result = (double)GetChannel().get_TeachPlacementAngle(OID, ParentId, ServerObjectId);
                            // Records success.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        // Communication faults are retried.
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                    }
                    catch (SocketException sex)
                    {
                        // Socket failures are retried.
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, sex, SessionInstance);
                    }
                    catch (System.Exception exc)
                    {
                        // Logged and rethrown.
                        Logger.DoLog("ComponentPlacement:double TeachPlacementAngle: Got exception!", Logger.LogLevel.ERROR, exc);
                        throw;
                    }
                }
                // The fetched angle, or 0.0.
                return result;
            }
            // Always sent; not recorded for rollback.
            set
            {
                // Its own scope.
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    // Separate counter for the write.
                    for (int nRetryCntSet = 0; nRetryCntSet < SessionInstance.MaxNumberOfRetryAttempts; nRetryCntSet++)
                    {
                        try
                        {
                            // Probe while the service is marked down.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCntSet);
                            }
                            else
                            {
                                // Sent unchanged.
                                GetChannel().set_TeachPlacementAngle(OID, ParentId, ServerObjectId, value);
                                // Records success.
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            // Communication faults are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCntSet, ce, SessionInstance);
                        }
                        catch (SocketException sex)
                        {
                            // Socket failures are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCntSet, sex, SessionInstance);
                        }
                        catch (System.Exception exc)
                        {
                            // Logged and rethrown.
                            Logger.DoLog("ComponentPlacement:double TeachPlacementAngle: Got exception!", Logger.LogLevel.ERROR, exc);
                            throw;
                        }
                    }
                    // Commit after the loop.
                    ts.Commit();
                }
            }
        }

        ///<summary>TeachPlacementAngle relative to the parent coordinate system, which is relevant for the feature teaching of placement positions. </summary>
        [RangeValue(-9999.999, 9999.999)]
        [DefaultValue(0)]
        [Documentation("TeachPlacementAngle relative to the parent coordinate system, which is relevant for the feature teaching of placement positions. ")]
        [Model(false)]
        public double TeachPlacementAngleDegrees
        {
            // Unlike AngleDegrees, this degree value is fetched from its own service call rather
            // than converted locally from TeachPlacementAngle.
            get
            {
                // Stays 0.0 without a successful call.
                double result = 0.0;
                // Bounded retry loop.
                for (int nRetryCnt = 0; nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts; nRetryCnt++)
                {
                    try
                    {
                        // Probe while the service is marked down.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                        }
                        else
                        {
                            // Cast to double from the service result.
                            result = (double)GetChannel().get_TeachPlacementAngleDegrees(OID, ParentId, ServerObjectId);
                            // Records success.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        // Communication faults are retried.
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                    }
                    catch (SocketException sex)
                    {
                        // Socket failures are retried.
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, sex, SessionInstance);
                    }
                    catch (System.Exception exc)
                    {
                        // Logged and rethrown.
                        Logger.DoLog("ComponentPlacement:double TeachPlacementAngleDegrees: Got exception!", Logger.LogLevel.ERROR, exc);
                        throw;
                    }
                }
                // The fetched angle in degrees, or 0.0.
                return result;
            }
            // Written through its own service call; any conversion to the radian value happens on
            // the service, not here.
            set
            {
                // Its own scope.
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    // Separate counter for the write.
                    for (int nRetryCntSet = 0; nRetryCntSet < SessionInstance.MaxNumberOfRetryAttempts; nRetryCntSet++)
                    {
                        try
                        {
                            // Probe while the service is marked down.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCntSet);
                            }
                            else
                            {
                                // Sent unchanged.
                                GetChannel().set_TeachPlacementAngleDegrees(OID, ParentId, ServerObjectId, value);
                                // Records success.
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            // Communication faults are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCntSet, ce, SessionInstance);
                        }
                        catch (SocketException sex)
                        {
                            // Socket failures are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCntSet, sex, SessionInstance);
                        }
                        catch (System.Exception exc)
                        {
                            // Logged and rethrown.
                            Logger.DoLog("ComponentPlacement:double TeachPlacementAngleDegrees: Got exception!", Logger.LogLevel.ERROR, exc);
                            throw;
                        }
                    }
                    // Commit after the loop.
                    ts.Commit();
                }
            }
        }

        #endregion

        #region Namespace transformed methods
        /// <summary>Gets the inspection data of the given inspection type (i.e. vision side). The returned object is a non server object.</summary>
        public PlacementPositionInspection GetInspectionData(Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PlacementPositionInspectionType inspectionType)
        {
            // The outer try logs and rethrows every exception, including those not caught by the
            // retry loop.
            try
            {
                // The enum goes over the wire as its int value.
                int inspectionTypeTranslated = (int)inspectionType;
                // Stays null when the service has no data for this type or no attempt made the
                // call.
                PlacementPositionInspection result = null;
                Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementPositionInspection temp = null;
                // The fetch and the proxy creation share one scope.
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    // Bounded retry loop; unexpected exceptions pass straight to the outer catch.
                    for (int nRetryCnt = 0; nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts; nRetryCnt++)
                    {
                        try
                        {
                            // Probe while the service is marked down.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                            }
                            else
                            {
                                // Fetches the inspection data for the given type only.
                                temp = GetChannel().GetInspectionData_Int(OID, ParentId, ServerObjectId, inspectionTypeTranslated);
                                // Records success.
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            // Communication faults are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                        }
                        catch (SocketException sex)
                        {
                            // Socket failures are retried.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, sex, SessionInstance);
                        }
                    }

                    // A proxy is built only for returned data.
                    if (temp != null)
                    {
                        // Parented to this placement and created through the non-server instance
                        // helper with true as its last argument. The result is not added to the
                        // InspectionTypes dictionary.
                        result = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementPositionInspection, PlacementPositionInspection>(SessionInstance, temp, this, true);
                    }
                    // Committed after the proxy is built.
                    ts.Commit();
                }
                // Null when the service has no data for this type.
                return result;
            }
            catch (System.Exception e)
            {
                // The message names GetInspectionData_Int, the channel method, not this method.
                Logger.DoLog("ComponentPlacement.GetInspectionData_Int(): Got exception!", Logger.LogLevel.ERROR, e);
                // Rethrown after logging.
                throw;
            }
        }

        #endregion

        #region Protected/internal methods

        ///<summary>Called whenever an association needs to be updated on the server.</summary>
        protected override void OnUpdatedAssociation()
        {
            // Logs only when debug logging is enabled.
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting ComponentPlacement.OnUpdatedAssociation()");
            // Bounded retry loop, without a transaction scope.
            for (int nRetryCnt = 0; nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts; nRetryCnt++)
            {
                try
                {
                    // Probe while the service is marked down.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                    }
                    else
                    {
                        // OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);

                        // Records success.
                        SessionInstance.IsServiceAlive = true;
                        // Leaves the loop after a successful notification.
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    // Communication faults are retried.
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                }
                catch (SocketException sex)
                {
                    // Socket failures are retried.
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, sex, SessionInstance);
                }
                catch (System.Exception e)
                {
                    // Logged and rethrown.
                    Logger.DoLog("ComponentPlacement.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.ERROR, e);
                    // The original exception propagates.
                    throw;
                }
            }
        }

        #endregion

        #region Channel
        ///<summary>For internal use only.  Obtains the type-specific service interface.</summary>
        ///<returns>The type-specific service interface.</returns>
        private IComponentPlacement GetChannel()
        {
            // Looked up by interface name and session on each call; the channel is not kept in a
            // field, so each session gets its own channel.
            return SessionManager.GetChannel<IComponentPlacement>("IComponentPlacement", SessionInstance);
        }
        #endregion

        #region IProxy implementation
        ///<summary>For internal use only.  Obtains the type-specific service interface.</summary>
        ///<returns>The type-specific service interface.</returns>
        object IProxy.GetProxy()
        {
            // Exposes the same channel GetChannel returns, through the IProxy interface.
            return GetChannel();
        }
        #endregion

        #region Notification Helpers

        // Process the create notification
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            // The association id in the notification decides which owned child receives the new
            // object.
            switch ((AssociationId)notificationCreate.AID_Int)
            {
                #region 'ComponentPlacement' notifications
                // New alternative components are handed to the list proxy, which inserts them
                // itself.
                case AssociationId.ComponentPlacement_m_spAlternativeComponents:
                    {
                        // Requires the list to exist, which every constructor path and LoadData
                        // guarantee.
                        _fieldAlternativeComponents.ProcessCreateNotification(notificationCreate);
                        break;
                    }

                // New offset from the service.
                case AssociationId.ComponentPlacement_m_spPlacementOffset:
                    {
                        // A new offset is accepted only when there is none yet or the current one
                        // has OID 0; an offset with a real OID is kept.
                        if ((_fieldPlacementOffset == null) || (_fieldPlacementOffset.OID == 0))
                        {
                            // Built from the notification with this placement as parent.
                            _fieldPlacementOffset = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<PlacementOffset>(SessionInstance, notificationCreate, this);
                        }
                        // An offset that already exists is left unchanged.
                        break;
                    }

                // New inspection entries are handed to the dictionary proxy.
                case AssociationId.ComponentPlacement_m_spInspectionTypes:
                    {
                        // Requires the dictionary to exist.
                        _fieldInspectionTypes.ProcessCreateNotification(notificationCreate);
                        break;
                    }

                #endregion

                // Association ids not handled above go to the custom hook.
                default:
                    {
                        // Defined outside the code shown; called here for every unknown
                        // association.
                        OnCustomProcessCreateNotification(notificationCreate);
                        break;
                    }
            }
        }

        // Allows to remove subobject from parent if this object is subobjects child.
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // Check child objects list
            if (_fieldAlternativeComponents.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
                return true;
            // The checks run in order and the first match wins; the offset is checked by OID after
            // the alternative-component list.
            if (_fieldPlacementOffset != null && _fieldPlacementOffset.OID == nDeleteSubObjectOid)
            {
                // Also removed from the named server parent when there is one.
                if (ServerParentNamed != null)
                {
                    // Removes the offset from that parent's sub-objects.
                    ServerParentNamed.RemoveSubObject(_fieldPlacementOffset);
                }
                // The local reference is dropped even without a named server parent.
                _fieldPlacementOffset = null;
                // True tells the caller the deleted OID was found here.
                return true;
            }
            // The inspection dictionary is checked last among the owned children.
            if (_fieldInspectionTypes.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
                return true;
            // The custom hook decides for OIDs not found in any owned child.
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        // Process the update notification
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            // Process all updates
            foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdatePacket update in notificationUpdate.Packets)
            {
                // Each packet carries a version, which the version-checked helper compares before
                // applying the new value.
                int nVersion = update.Version;
                // The property id decides which field the packet updates.
                switch ((PropertyId)update.PropertyId_Int)
                {
                    #region 'ComponentPlacement' notifications
                    // Example: a packet with version 7 and value 12.5 for OffsetY is passed to
                    // SetVersionAndUpdate, which compares the version and may write 12.5 into
                    // _fieldOffsetY.
                    case PropertyId.ComponentPlacement_OffsetY:
                        {
                            // Writes the field directly, with no service call and no rollback
                            // entry.
                            SetVersionAndUpdate(PropertyId.ComponentPlacement_OffsetY, nVersion, ref _fieldOffsetY, (double)update.NewValue);
                            break;
                        }

                    case PropertyId.ComponentPlacement_OffsetX:
                        {
                            // Same version-checked update for X.
                            SetVersionAndUpdate(PropertyId.ComponentPlacement_OffsetX, nVersion, ref _fieldOffsetX, (double)update.NewValue);
                            break;
                        }

                    case PropertyId.ComponentPlacement_ComponentRef:
                        {
                            // Updates both the cached Component and the coupler from the int id in
                            // the packet.
                            SetVersionAndUpdateReference<Component>(PropertyId.ComponentPlacement_ComponentRef, nVersion, ref _fieldComponent, _fieldComponentId, (int)update.NewValue);
                            break;
                        }

                    case PropertyId.ComponentPlacement_Angle:
                        {
                            // Radians, version-checked.
                            SetVersionAndUpdate(PropertyId.ComponentPlacement_Angle, nVersion, ref _fieldAngle, (double)update.NewValue);
                            break;
                        }

                    case PropertyId.ComponentPlacement_Color:
                        {
                            // Color is taken from ColorValue and written without any version
                            // check, so an older packet can still overwrite a newer color.
                            _fieldColor = update.ColorValue;
                            break;
                        }

                    case PropertyId.ComponentPlacement_Level:
                        {
                            // Version-checked int update.
                            SetVersionAndUpdate(PropertyId.ComponentPlacement_Level, nVersion, ref _fieldLevel, (int)update.NewValue);
                            break;
                        }

                    case PropertyId.ComponentPlacement_CADShape:
                        {
                            // Version-checked string update.
                            SetVersionAndUpdate(PropertyId.ComponentPlacement_CADShape, nVersion, ref _fieldCADShape, (string)update.NewValue);
                            break;
                        }

                    case PropertyId.ComponentPlacement_CADDescription:
                        {
                            // Version-checked string update.
                            SetVersionAndUpdate(PropertyId.ComponentPlacement_CADDescription, nVersion, ref _fieldCADDescription, (string)update.NewValue);
                            break;
                        }

                    case PropertyId.ComponentPlacement_ComponentDescription:
                        {
                            // Version-checked string update.
                            SetVersionAndUpdate(PropertyId.ComponentPlacement_ComponentDescription, nVersion, ref _fieldComponentDescription, (string)update.NewValue);
                            break;
                        }

                    case PropertyId.ComponentPlacement_Transparent:
                        {
                            // Version-checked bool update.
                            SetVersionAndUpdate(PropertyId.ComponentPlacement_Transparent, nVersion, ref _fieldTransparent, (bool)update.NewValue);
                            break;
                        }

                    case PropertyId.ComponentPlacement_TransparencyLevel:
                        {
                            // Version-checked int update.
                            SetVersionAndUpdate(PropertyId.ComponentPlacement_TransparencyLevel, nVersion, ref _fieldTransparencyLevel, (int)update.NewValue);
                            break;
                        }

                    case PropertyId.ComponentPlacement_TeachPosition:
                        {
                            // Version-checked bool update.
                            SetVersionAndUpdate(PropertyId.ComponentPlacement_TeachPosition, nVersion, ref _fieldTeachPosition, (bool)update.NewValue);
                            break;
                        }

                    case PropertyId.ComponentPlacement_PlacementOffset:
                        {
                            // NewValue is cast straight to PlacementOffset. The field is replaced
                            // without the parent and cache updates the setter performs.
                            SetVersionAndUpdate(PropertyId.ComponentPlacement_PlacementOffset, nVersion, ref _fieldPlacementOffset, (PlacementOffset)update.NewValue);
                            break;
                        }

                    case PropertyId.ComponentPlacement_Glue:
                        {
                            // Version-checked bool update.
                            SetVersionAndUpdate(PropertyId.ComponentPlacement_Glue, nVersion, ref _fieldGlue, (bool)update.NewValue);
                            break;
                        }

                    case PropertyId.ComponentPlacement_OpticalCenteringOfTopSide:
                        {
                            // Version-checked bool update.
                            SetVersionAndUpdate(PropertyId.ComponentPlacement_OpticalCenteringOfTopSide, nVersion, ref _fieldOpticalCenteringOfTopSide, (bool)update.NewValue);
                            break;
                        }

                    case PropertyId.ComponentPlacement_Omit:
                        {
                            // Version-checked bool update.
                            SetVersionAndUpdate(PropertyId.ComponentPlacement_Omit, nVersion, ref _fieldOmit, (bool)update.NewValue);
                            break;
                        }

                    case PropertyId.ComponentPlacement_Exclusive:
                        {
                            // Version-checked bool update.
                            SetVersionAndUpdate(PropertyId.ComponentPlacement_Exclusive, nVersion, ref _fieldExclusive, (bool)update.NewValue);
                            break;
                        }

                    case PropertyId.ComponentPlacement_RefDesignator:
                        {
                            // Updates the field only; unlike the setter, it does not reload the
                            // PlacementList.
                            SetVersionAndUpdate(PropertyId.ComponentPlacement_RefDesignator, nVersion, ref _fieldRefDesignator, (string)update.NewValue);
                            break;
                        }

                    #endregion
                    default:
                        {
                            // Unknown property ids are handed to the custom hook one packet at a
                            // time.
                            OnCustomProcessUpdateNotification(update);
                            break;
                        }
                }
            }
        }
        #endregion

        #region FindObject, FindObjectDeep, GetChildServerObjects, GetChildSubObjects, FindServerObject, IsReferencedInHierarchy
        ///<summary>Finds an object contained by this object with the specified OID, only compares named objects.</summary> 
        public override IObject FindObject(int nOid)
        {
            // Stays null when nothing matches.
            IObject result = null;
            // Logs only when debug logging is enabled.
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting ComponentPlacement[{1}]:FindObject({0})", nOid, OID);
            try
            {
                // The search itself is done in InternalFindObject, which does not look into the
                // referenced Component.
                result = InternalFindObject(nOid);
            }
            catch (System.Exception exc)
            {
                // Logged and rethrown.
                Logger.DoLog("ComponentPlacement.FindObject(): Got exception!", Logger.LogLevel.ERROR, exc);
                throw;
            }
            finally
            {
                // The finally block logs the outcome even when an exception is propagating; then
                // result is still null and it logs "did not find".
                if (result != null)
                {
                    Logger.DoLog("ComponentPlacement[{2}].FindObject({0}) found object type: {1}", nOid, result.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("ComponentPlacement[{1}].FindObject({0}) did not find Object", nOid, OID);
                }

            }
            // The match, or null.
            return result;
        }

        ///<summary>Finds an object contained by this object or in subobjects with the specified OID.</summary> 
        public override IObject FindObjectDeep(int nOid)
        {
            // Stays null when nothing matches.
            IObject result = null;
            // Logs only when debug logging is enabled.
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting ComponentPlacement[{1}]:FindObjectDeep({0})", nOid, OID);
            try
            {
                // The deep search may resolve the Component from its coupler as a side effect.
                result = InternalFindObjectDeep(nOid);
            }
            catch (System.Exception exc)
            {
                // Logged and rethrown.
                Logger.DoLog("ComponentPlacement.FindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, exc);
                throw;
            }
            finally
            {
                // Logs the outcome in every case.
                if (result != null)
                {
                    Logger.DoLog("ComponentPlacement[{2}].FindObjectDeep({0}) found object type: {1}", nOid, result.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("ComponentPlacement[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }

            }
            // The match, or null.
            return result;
        }

        ///<summary>Add all server child objects of this object to the supplied dictionary, calls itself recursively.  The hierarchy level begins at 1 for immediate children.</summary> 
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // A null dictionary is rejected before any logging or traversal.
            if (dictServerObjects == null)
                throw new ArgumentNullException("dictServerObjects");
            // Logs only when debug logging is enabled.
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting ComponentPlacement[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            try
            {
                // The caller's dictionary is filled in place; nothing is returned.
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (System.Exception exc)
            {
                // Logged and rethrown.
                Logger.DoLog("ComponentPlacement.GetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, exc);
                throw;
            }
            finally
            {
                // Logs the dictionary's total count, including entries that were there before the
                // call.
                Logger.DoLog("ComponentPlacement[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        ///<summary>Add all child objects of this object to the list.</summary> 
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // A null list is rejected up front.
            if (childObjects == null)
                throw new ArgumentNullException("childObjects");
            try
            {
                // Appends to the caller's list; this placement itself is the first entry added.
                InternalGetChildSubObjects(childObjects);
            }
            catch (System.Exception exc)
            {
                // Logged and rethrown.
                Logger.DoLog("ComponentPlacement.GetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, exc);
                throw;
            }
        }

        ///<summary>Find the live server object with the specified server OID (non-negative).</summary> 
        public override IObject FindServerObject(int nServerObjectId)
        {
            // Stays null when nothing matches.
            IObject result = null;
            // Logs only when debug logging is enabled.
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting ComponentPlacement[{1}]:FindServerObject({0})", nServerObjectId, OID);
            try
            {
                // Matches server ids only: the Component's coupler id, then the children.
                result = InternalFindServerObject(nServerObjectId);
            }
            catch (System.Exception exc)
            {
                // Logged and rethrown.
                Logger.DoLog("ComponentPlacement.FindServerObject(): Got exception!", Logger.LogLevel.ERROR, exc);
                throw;
            }
            finally
            {
                // Logs the outcome in every case.
                if (result != null)
                {
                    Logger.DoLog("ComponentPlacement[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, result.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("ComponentPlacement[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }

            }
            // The match, or null.
            return result;
        }

        ///<summary>Check if this OID is referenced by this object or a child object in Associations that use coupling.</summary> 
        public override bool IsReferencedInHierarchy(int nOid)
        {
            // False unless a match is found.
            bool result = false;
            // Logs only when debug logging is enabled.
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting ComponentPlacement[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            try
            {
                // Checks this object, the cached Component and the owned children.
                result = InternalIsReferencedInHierarchy(nOid);
            }
            catch (System.Exception exc)
            {
                // Logged and rethrown.
                Logger.DoLog("ComponentPlacement.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, exc);
                throw;
            }
            finally
            {
                // Logs the boolean outcome in every case.
                Logger.DoLog("ComponentPlacement[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, result, OID);
            }
            // The boolean result.
            return result;
        }
        #endregion

        #region Rollback
        /// <summary>
        /// Reverts one property by swapping. The value stored in the undo entry goes into the
        /// field, and the field's current value goes back into the entry, so running the same entry
        /// again re-applies the change.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first UndoProperty of the operation is used.
            UndoProperty undo = operation[0];
            // The property id picks the field to swap.
            PropertyId pid = undo.Id;
            // The recorded value is the one the setter saved before its change.
            object origValue = undo.Value;

            // Undo writes local fields only; no service call is made here.
            switch (pid)
            {
                // Example: OffsetY was 10 and the setter changed it to 25, recording 10. Undo sets
                // the field to 10 and puts 25 into the entry, so a second Undo returns it to 25.
                case PropertyId.ComponentPlacement_OffsetY:
                    {
                        // Save value in undo operation
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldOffsetY + "] Orig Value = [" + origValue + "].", "Undo");
                        // Keeps the current value to store back into the entry.
                        object tempValue = _fieldOffsetY;
                        // Unboxed as double; the recorded type must match.
                        _fieldOffsetY = (double)origValue;
                        // The swapped value is stored back into the operation after the switch.
                        origValue = tempValue;
                        break;
                    }

                case PropertyId.ComponentPlacement_OffsetX:
                    {
                        // Save value in undo operation
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldOffsetX + "] Orig Value = [" + origValue + "].", "Undo");
                        // Same swap for X.
                        object tempValue = _fieldOffsetX;
                        // Restores the recorded X offset.
                        _fieldOffsetX = (double)origValue;
                        // The current X goes back into the entry.
                        origValue = tempValue;
                        break;
                    }

                // The component swap must keep the coupler id consistent with the restored object.
                case PropertyId.ComponentPlacement_ComponentRef:
                    {
                        // Save value in undo operation
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldComponent + "] Orig Value = [" + origValue + "].", "Undo");
                        // The entry holds a Component object, as the setter recorded it.
                        object tempValue = _fieldComponent;
                        // Restores the recorded Component, which may be null.
                        _fieldComponent = (Component)origValue;
                        // The coupler follows the restored object, so later resolution and
                        // server-id searches agree with it.
                        if (_fieldComponent != null)
                        {
                            // The coupler takes the restored component's OID.
                            _fieldComponentId.SetOID(_fieldComponent.OID, SessionInstance);
                        }
                        else
                        {
                            // A null Component resets the coupler to id 0.
                            _fieldComponentId.SetOID(0, SessionInstance);
                        }
                        // The replaced Component is stored back into the entry.
                        origValue = tempValue;
                        break;
                    }

                case PropertyId.ComponentPlacement_Angle:
                    {
                        // Save value in undo operation
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldAngle + "] Orig Value = [" + origValue + "].", "Undo");
                        // Swap of the radians value.
                        object tempValue = _fieldAngle;
                        // Restores the recorded angle.
                        _fieldAngle = (double)origValue;
                        // Stores the current angle back into the entry.
                        origValue = tempValue;
                        break;
                    }

                case PropertyId.ComponentPlacement_Color:
                    {
                        // Save value in undo operation
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldColor + "] Orig Value = [" + origValue + "].", "Undo");
                        // Swap of the color.
                        object tempValue = _fieldColor;
                        // Unboxed as a Color struct.
                        _fieldColor = (System.Drawing.Color)origValue;
                        // Stores the current color back.
                        origValue = tempValue;
                        break;
                    }

                case PropertyId.ComponentPlacement_Level:
                    {
                        // Save value in undo operation
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldLevel + "] Orig Value = [" + origValue + "].", "Undo");
                        // Swap of the level.
                        object tempValue = _fieldLevel;
                        // Unboxed as int.
                        _fieldLevel = (int)origValue;
                        // Stores the current level back.
                        origValue = tempValue;
                        break;
                    }

                case PropertyId.ComponentPlacement_CADShape:
                    {
                        // Save value in undo operation
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldCADShape + "] Orig Value = [" + origValue + "].", "Undo");
                        // Swap of the CAD shape string.
                        object tempValue = _fieldCADShape;
                        // Restores the recorded string, which may be null.
                        _fieldCADShape = (string)origValue;
                        // Stores the current string back.
                        origValue = tempValue;
                        break;
                    }

                case PropertyId.ComponentPlacement_CADDescription:
                    {
                        // Save value in undo operation
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldCADDescription + "] Orig Value = [" + origValue + "].", "Undo");
                        // Swap of the CAD description.
                        object tempValue = _fieldCADDescription;
                        // Restores the recorded description.
                        _fieldCADDescription = (string)origValue;
                        // Stores the current description back.
                        origValue = tempValue;
                        break;
                    }

                case PropertyId.ComponentPlacement_ComponentDescription:
                    {
                        // Save value in undo operation
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldComponentDescription + "] Orig Value = [" + origValue + "].", "Undo");
                        // Swap of the component description.
                        object tempValue = _fieldComponentDescription;
                        // Restores the recorded description.
                        _fieldComponentDescription = (string)origValue;
                        // Stores the current description back.
                        origValue = tempValue;
                        break;
                    }

                case PropertyId.ComponentPlacement_Transparent:
                    {
                        // Save value in undo operation
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldTransparent + "] Orig Value = [" + origValue + "].", "Undo");
                        // Swap of the transparent flag.
                        object tempValue = _fieldTransparent;
                        // Unboxed as bool.
                        _fieldTransparent = (bool)origValue;
                        // Stores the current flag back.
                        origValue = tempValue;
                        break;
                    }

                case PropertyId.ComponentPlacement_TransparencyLevel:
                    {
                        // Save value in undo operation
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldTransparencyLevel + "] Orig Value = [" + origValue + "].", "Undo");
                        // Swap of the transparency level.
                        object tempValue = _fieldTransparencyLevel;
                        // Unboxed as int.
                        _fieldTransparencyLevel = (int)origValue;
                        // Stores the current level back.
                        origValue = tempValue;
                        break;
                    }

                case PropertyId.ComponentPlacement_TeachPosition:
                    {
                        // Save value in undo operation
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldTeachPosition + "] Orig Value = [" + origValue + "].", "Undo");
                        // Swap of the teach flag.
                        object tempValue = _fieldTeachPosition;
                        // Unboxed as bool.
                        _fieldTeachPosition = (bool)origValue;
                        // Stores the current flag back.
                        origValue = tempValue;
                        break;
                    }

                case PropertyId.ComponentPlacement_PlacementOffset:
                    {
                        // Save value in undo operation
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldPlacementOffset + "] Orig Value = [" + origValue + "].", "Undo");
                        #region Clean Up Old Value if needed
                        // A current offset that differs from the one being restored is detached
                        // from the cache and its parent cleared, as the setter does.
                        if ((_fieldPlacementOffset != null) && (_fieldPlacementOffset != (PlacementOffset)origValue))
                        {
                            // The current offset no longer appears under this placement.
                            _fieldPlacementOffset.RemoveFromSubObjectCacheAndSetParentNull();
                        }
                        #endregion

                        // Keeps the current offset, possibly null, for the entry.
                        object tempValue = _fieldPlacementOffset;
                        // Restores the recorded offset.
                        _fieldPlacementOffset = (PlacementOffset)origValue;
                        // A restored offset is re-attached in the same way the setter attaches a
                        // new one.
                        if (_fieldPlacementOffset != null)
                        {
                            // Re-parented to this placement.
                            _fieldPlacementOffset.SetParent(this, false);
                            // Registered again as a sub-object, so the find methods reach it.
                            _fieldPlacementOffset.AddToServerObjectSubObjectCache((IObject)this);
                        }
                        // The replaced offset is stored back, so a second Undo can restore it.
                        origValue = tempValue;
                        break;
                    }

                case PropertyId.ComponentPlacement_Glue:
                    {
                        // Save value in undo operation
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldGlue + "] Orig Value = [" + origValue + "].", "Undo");
                        // Swap of the glue flag.
                        object tempValue = _fieldGlue;
                        // Unboxed as bool.
                        _fieldGlue = (bool)origValue;
                        // Stores the current flag back.
                        origValue = tempValue;
                        break;
                    }

                case PropertyId.ComponentPlacement_OpticalCenteringOfTopSide:
                    {
                        // Save value in undo operation
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldOpticalCenteringOfTopSide + "] Orig Value = [" + origValue + "].", "Undo");
                        // Swap of the optical-centering flag.
                        object tempValue = _fieldOpticalCenteringOfTopSide;
                        // Unboxed as bool.
                        _fieldOpticalCenteringOfTopSide = (bool)origValue;
                        // Stores the current flag back.
                        origValue = tempValue;
                        break;
                    }

                case PropertyId.ComponentPlacement_Omit:
                    {
                        // Save value in undo operation
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldOmit + "] Orig Value = [" + origValue + "].", "Undo");
                        // Swap of the omit flag only; Exclusive is not touched.
                        object tempValue = _fieldOmit;
                        // Unboxed as bool.
                        _fieldOmit = (bool)origValue;
                        // Stores the current flag back.
                        origValue = tempValue;
                        break;
                    }

                case PropertyId.ComponentPlacement_Exclusive:
                    {
                        // Save value in undo operation
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldExclusive + "] Orig Value = [" + origValue + "].", "Undo");
                        // Swap of the exclusive flag only.
                        object tempValue = _fieldExclusive;
                        // Unboxed as bool.
                        _fieldExclusive = (bool)origValue;
                        // Stores the current flag back.
                        origValue = tempValue;
                        break;
                    }

                case PropertyId.ComponentPlacement_RefDesignator:
                    {
                        // Save value in undo operation
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldRefDesignator + "] Orig Value = [" + origValue + "].", "Undo");
                        // Swap of the designator; unlike the setter, no PlacementList reload
                        // follows.
                        object tempValue = _fieldRefDesignator;
                        // Restores the recorded designator, which may be null.
                        _fieldRefDesignator = (string)origValue;
                        // Stores the current designator back.
                        origValue = tempValue;
                        break;
                    }

                default:
                    {
                        // Other property ids are left to the custom hook, whose return value
                        // becomes the entry's new value.
                        origValue = OnCustomUndo(pid, origValue);
                        break;
                    }
            }
            // Writes the displaced value into the entry, which makes the swap repeatable.
            undo.Value = origValue;
        }
        #endregion

        /// <summary>Finds an object contained by this object with the specified OID.</summary> 
        public override IObject InternalFindObject(int nOid)
        {
            // Logs and rethrows any failure in the search.
            try
            {
                // The object itself matches its own OID first.
                if (OID == nOid)
                {
                    // Returned before any child is searched.
                    return this;
                }

                IObject result = null;
                // The search order is: alternative components, then offset, then inspection types,
                // then the hook. The referenced Component is not searched here.
                if (_fieldAlternativeComponents != null)
                {
                    // Searches inside the list first, then checks the list's own OID.
                    result = ((InternalIObject)_fieldAlternativeComponents).InternalFindObject(nOid);
                    if (result != null)
                    {
                        return result;
                    }
                    else if (_fieldAlternativeComponents.OID == nOid)
                    {
                        // The collection proxy itself can be the match.
                        return _fieldAlternativeComponents;
                    }
                }
                if (_fieldPlacementOffset != null)
                {
                    // Searches inside the offset, then checks its own OID.
                    result = ((InternalIObject)_fieldPlacementOffset).InternalFindObject(nOid);
                    if (result != null)
                    {
                        return result;
                    }
                    else if (_fieldPlacementOffset.OID == nOid)
                    {
                        // The offset itself matched.
                        return _fieldPlacementOffset;
                    }
                }
                if (_fieldInspectionTypes != null)
                {
                    // Searches inside the dictionary, then checks its own OID.
                    result = ((InternalIObject)_fieldInspectionTypes).InternalFindObject(nOid);
                    if (result != null)
                    {
                        return result;
                    }
                    else if (_fieldInspectionTypes.OID == nOid)
                    {
                        // The dictionary proxy itself matched.
                        return _fieldInspectionTypes;
                    }
                }

                // The hook handles anything the owned children did not match.
                result = OnInternalFindObject(nOid);
                // The hook's result, which may be null.
                return result;
            }
            catch (System.Exception e)
            {
                // Logged and rethrown.
                Logger.DoLog("ComponentPlacement.InternalFindObject(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }

        ///<summary>Finds an object contained by this object or in subobjects with the specified OID.</summary> 
        public override IObject InternalFindObjectDeep(int nOid)
        {
            // Logs and rethrows any failure in the search.
            try
            {
                IObject result = null;
                // The object itself matches first.
                if (OID == nOid)
                {
                    // Returned immediately.
                    return this;
                }
                // Unlike the shallow search, an unresolved Component is resolved from its coupler
                // here, so that it can be searched.
                if (_fieldComponent == null && _fieldComponentId.IsLoaded)
                {
                    // Resolves and caches the referenced Component.
                    _fieldComponent = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Component>(SessionInstance, _fieldComponentId);
                }
                // The referenced Component and its contents are searched before the owned
                // children.
                if (_fieldComponent != null)
                {
                    // Deep search inside the Component, then a check of its own OID.
                    result = ((InternalIObject)_fieldComponent).InternalFindObjectDeep(nOid);
                    if (result != null)
                    {
                        return result;
                    }
                    else if (_fieldComponent.OID == nOid)
                    {
                        // The referenced Component itself matched.
                        return _fieldComponent;
                    }
                }
                // Then the alternative-component list, deep.
                if (_fieldAlternativeComponents != null)
                {
                    // Deep search inside the list.
                    result = ((InternalIObject)_fieldAlternativeComponents).InternalFindObjectDeep(nOid);
                    if (result != null)
                    {
                        return result;
                    }
                    else if (_fieldAlternativeComponents.OID == nOid)
                    {
                        // The list proxy itself matched.
                        return _fieldAlternativeComponents;
                    }
                }
                // Then the offset, deep.
                if (_fieldPlacementOffset != null)
                {
                    // Deep search inside the offset.
                    result = ((InternalIObject)_fieldPlacementOffset).InternalFindObjectDeep(nOid);
                    if (result != null)
                    {
                        return result;
                    }
                    else if (_fieldPlacementOffset.OID == nOid)
                    {
                        // The offset itself matched.
                        return _fieldPlacementOffset;
                    }
                }
                // Then the inspection dictionary, deep.
                if (_fieldInspectionTypes != null)
                {
                    // Deep search inside the dictionary.
                    result = ((InternalIObject)_fieldInspectionTypes).InternalFindObjectDeep(nOid);
                    if (result != null)
                    {
                        return result;
                    }
                    else if (_fieldInspectionTypes.OID == nOid)
                    {
                        // The dictionary proxy itself matched.
                        return _fieldInspectionTypes;
                    }
                }

                // The hook is the last fallback.
                result = OnInternalFindObjectDeep(nOid);
                // The hook's result, which may be null.
                return result;
            }
            catch (System.Exception e)
            {
                // Logged and rethrown.
                Logger.DoLog("ComponentPlacement.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }

        ///<summary>Finds a server object (contained within this server object or its subobjects) in memory by its server id (non-negative).</summary> 
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            // Logs and rethrows any failure.
            try
            {
                // Null until a child matches.
                IObject result = null;

                // The referenced Component matches by the coupler's id, so it is found even when
                // its object has not been resolved yet.
                if (_fieldComponentId.IsLoaded && _fieldComponentId.OID == nServerObjectId)
                {
                    // Resolves the Component only when it is the match.
                    if (_fieldComponent == null)
                    {
                        // Resolves from the coupler and caches it.
                        _fieldComponent = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Component>(SessionInstance, _fieldComponentId);
                    }
                    // Logs the type of the object found.
                    Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldComponent.ObjectType);
                    // Returns the referenced Component.
                    return _fieldComponent;
                }

                // Owned children are searched by server id in turn.
                if (_fieldAlternativeComponents != null)
                {
                    // Searches the alternative-component list.
                    result = ((InternalIObject)_fieldAlternativeComponents).InternalFindServerObject(nServerObjectId);
                    if (result != null)
                    {
                        // The list reported a match.
                        return result;
                    }
                }
                if (_fieldPlacementOffset != null)
                {
                    // Searches the offset.
                    result = ((InternalIObject)_fieldPlacementOffset).InternalFindServerObject(nServerObjectId);
                    if (result != null)
                    {
                        // The offset reported a match.
                        return result;
                    }
                }
                if (_fieldInspectionTypes != null)
                {
                    // Searches the inspection dictionary.
                    result = ((InternalIObject)_fieldInspectionTypes).InternalFindServerObject(nServerObjectId);
                    if (result != null)
                    {
                        // The dictionary reported a match.
                        return result;
                    }
                }

                // Falls back to the custom hook.
                result = OnInternalFindServerObject(nServerObjectId);
                // The hook's result, which may be null.
                return result;
            }
            catch (System.Exception e)
            {
                // Logged and rethrown.
                Logger.DoLog("ComponentPlacement.InternalFindServerObject(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }
        ///<summary>Add all server child objects of this object to the supplied list, calls itself recursively.  The hierarchy level begins at 1 for immediate children.</summary> 
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // Logs and rethrows any failure.
            try
            {
                // Incremented first, so this object's direct server children get level + 1.
                // Example: a call with level 0 records the referenced Component at level 1.
                nHierarchyLevel++;
                // With bOnlyIncludeLoaded false, an unresolved Component is resolved so that it
                // can be listed; otherwise only an already cached Component is considered.
                if (!bOnlyIncludeLoaded)
                {
                    if (_fieldComponent == null && _fieldComponentId.IsLoaded)
                    {
                        // Resolves and caches the Component.
                        _fieldComponent = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Component>(SessionInstance, _fieldComponentId);
                    }
                }
                // Only a Component that is a server object is recorded.
                if ((_fieldComponent != null) && (_fieldComponent.IsServerObject))
                {
                    // The first level recorded for a server object is kept; a later visit at
                    // another level does not change it.
                    if (!dictServerObjects.ContainsKey(_fieldComponent))
                    {
                        // Records the Component at the incremented level.
                        dictServerObjects.Add(_fieldComponent, nHierarchyLevel);
                    }
                    ((InternalIObject)_fieldComponent).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                // Owned children that are resource objects are skipped; the others are searched at
                // the same level.
                if ((_fieldAlternativeComponents != null) && !_fieldAlternativeComponents.IsResourceObject)
                {
                    ((InternalIObject)_fieldAlternativeComponents).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                // A resource-object offset is skipped.
                if ((_fieldPlacementOffset != null) && !_fieldPlacementOffset.IsResourceObject)
                {
                    ((InternalIObject)_fieldPlacementOffset).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                // A resource-object dictionary is skipped.
                if ((_fieldInspectionTypes != null) && !_fieldInspectionTypes.IsResourceObject)
                {
                    ((InternalIObject)_fieldInspectionTypes).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }

                // The hook can add further server objects at the same level.
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (System.Exception e)
            {
                // Logged and rethrown.
                Logger.DoLog("ComponentPlacement.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }

        ///<summary>Add all child objects of this object to the list.</summary> 
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            // Logs and rethrows any failure.
            try
            {
                // This placement is always added first.
                childObjects.Add(this);
                // Children that are resource objects or named objects are not collected here; only
                // plain owned children are.
                if ((_fieldAlternativeComponents != null) && !_fieldAlternativeComponents.IsResourceObject && !_fieldAlternativeComponents.IsNamedObject)
                {
                    ((InternalIObject)_fieldAlternativeComponents).InternalGetChildSubObjects(childObjects);
                }
                // A named or resource offset is excluded.
                if ((_fieldPlacementOffset != null) && !_fieldPlacementOffset.IsResourceObject && !_fieldPlacementOffset.IsNamedObject)
                {
                    ((InternalIObject)_fieldPlacementOffset).InternalGetChildSubObjects(childObjects);
                }
                // A named or resource dictionary is excluded.
                if ((_fieldInspectionTypes != null) && !_fieldInspectionTypes.IsResourceObject && !_fieldInspectionTypes.IsNamedObject)
                {
                    ((InternalIObject)_fieldInspectionTypes).InternalGetChildSubObjects(childObjects);
                }

                // The hook may add more objects.
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (System.Exception e)
            {
                // Logged and rethrown.
                Logger.DoLog("ComponentPlacement.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }

        ///<summary>For internal use only.  Determines if the supplied OID is referenced by this object or any children.</summary> 
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            // Logs and rethrows any failure.
            try
            {
                // The object's own OID counts as referenced.
                if (OID == nOid)
                {
                    // True for a match on this object.
                    return true;
                }

                // Only an already resolved Component is checked; an unresolved coupler id is not
                // looked up or compared here.
                if (_fieldComponent != null)
                {
                    // Checks inside the Component first.
                    if (((InternalIObject)_fieldComponent).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    // Then the Component's own OID.
                    if (_fieldComponent.OID == nOid)
                    {
                        return true;
                    }
                }

                // Then the alternative-component list.
                if (_fieldAlternativeComponents != null)
                {
                    // Checks inside the list.
                    if (((InternalIObject)_fieldAlternativeComponents).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    // Then the list's own OID.
                    if (_fieldAlternativeComponents.OID == nOid)
                    {
                        return true;
                    }
                }
                // Then the offset.
                if (_fieldPlacementOffset != null)
                {
                    // Checks inside the offset.
                    if (((InternalIObject)_fieldPlacementOffset).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    // Then the offset's own OID.
                    if (_fieldPlacementOffset.OID == nOid)
                    {
                        return true;
                    }
                }
                // Then the inspection dictionary.
                if (_fieldInspectionTypes != null)
                {
                    // Checks inside the dictionary.
                    if (((InternalIObject)_fieldInspectionTypes).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    // Then the dictionary's own OID.
                    if (_fieldInspectionTypes.OID == nOid)
                    {
                        return true;
                    }
                }

                // The hook decides when none of the above matched.
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (System.Exception e)
            {
                // Logged and rethrown.
                Logger.DoLog("ComponentPlacement.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }
    }
}
