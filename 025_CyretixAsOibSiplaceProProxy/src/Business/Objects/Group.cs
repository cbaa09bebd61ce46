/*
 * Keeps a local copy of a remote group record (lead count, pitch, angle, offsets, pitch
 * tolerances, alignment, lead type and one lead sub-object) and sends every change to a
 * per-session service channel. Each remote call uses the same retry loop. If the session reports
 * the service dead and is not initializing, the loop probes liveness; otherwise it makes the call,
 * marks the service alive and stops. Communication and socket errors go to a shared handler, and
 * any other exception is logged and rethrown. Setters write to the server, then record the old
 * value for rollback, then update the field. LoadData, notifications and undo change the fields
 * without calling the server.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
#region Using Directives

using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.ServiceModel;
using ProxyArchBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using ProxyArchInterfaces = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using ProxyArchAttribs = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using ProxyBizTypes = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Types = Cyretix.As.Oib.SiplacePro.Proxy.Types;

#endregion // Using Directives

  /// <summary>
  /// Proxy for a business Group object.
  /// </summary>
  [Serializable]
  public sealed class Group : ProxyArchBase.NonServerObjectBase, System.Runtime.Serialization.IDeserializationCallback, ProxyArchInterfaces.IProxy, ProxyArchInterfaces.IUndo
  {
    #region Field and Auto Property Declarations

    /// <summary>
    /// Has no initializer, so it holds the enum's zero value until LoadData casts the server's
    /// integer into it. It crosses the channel as an int in both directions.
    /// </summary>
    private ProxyBizTypes.LeadType _fieldLeadType;
    /// <summary>
    /// The group's single lead sub-object. LoadData and ProcessCreateNotification choose its
    /// concrete class from an object-type code. The Lead setter and Undo make this group its parent
    /// and add it to the sub-object cache.
    /// </summary>
    private ProxyArchBase.ObjectBase _fieldLead;
    /// <summary>
    /// These initializers match the DefaultValue attributes on the properties. Every constructor
    /// that calls LoadData replaces them with server values. The notification and association
    /// constructors never call LoadData, so they keep these values unless update packets overwrite
    /// them.
    /// </summary>
    private int _fieldNumberOfLeads = 0;
    private double _fieldPitch = 0.75;
    private double _fieldAngle = 0.0;
    private double _fieldOffsetX = 0.0;
    private double _fieldOffsetY = 0.0;
    /// <summary>
    /// PitchLimitError and PitchLimitErrorY start equal, and SymetricalPitchLimits starts true.
    /// Nothing in this class keeps the two limits in step; each is stored, sent and undone on its
    /// own.
    /// </summary>
    private double _fieldPitchLimitError = 0.15;
    private double _fieldColinearityTolerance = 0.0;
    private bool _fieldSymetricalPitchLimits = true;
    private double _fieldPitchLimitErrorY = 0.15;
    private int _fieldAlignment = 0;
    private double _fieldOffsetZ = 0.0;
    #endregion // Field and Auto Property Declarations

    #region Constructors

    /// <summary>
    /// Creates a new Group proxy instance.
    /// </summary>
    /// <returns>Group proxy instance.</returns>
    ///
    [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Group(ProxyArch.Session session) if you are connecting to more than one adapter.")]
    public Group(
      int? nNumberOfLeads,
      double? dPitch,
      double? dAngle,
      double? dOffsetX,
      double? dOffsetY,
      double? dPitchLimitError,
      double? dColinearityTolerance,
      bool? bSymetricalPitchLimits,
      double? dPitchLimitErrorY,
      int? nAlignment,
      ProxyBizTypes.LeadType? objLeadType,
      ProxyArchBase.ObjectBase objLead,
      double? dOffsetZ)
    {
      // The logged text is a fixed literal. The argument values appear only as expression text,
      // not as their actual values.
      if (Common.Proxy.Logging.Logger.IsDebugEnabled)
      {
        Common.Proxy.Logging.Logger.DoLog("Starting Group(nNumberOfLeads,dPitch,dAngle,dOffsetX,dOffsetY,dPitchLimitError,dColinearityTolerance,bSymetricalPitchLimits,dPitchLimitErrorY,nAlignment,(DataContractBizTypes.LeadType)(int)objLeadType,objLead==null?0:objLead.OID,dOffsetZ)");
      }

      // The create call runs inside a transaction scope that commits only when no exception leaves
      // the retry loop. An exception rethrown from the catch blocks disposes the scope without
      // reaching Commit.
      using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
      {
        // The counter is passed by ref to the liveness probe and the error handler, so either can
        // change how many passes remain. The loop ends on the success break, when the counter
        // reaches MaxNumberOfRetryAttempts, or when an exception is rethrown.
        for (int index = 0; index < SessionInstance.MaxNumberOfRetryAttempts; index++)
        {
          try
          {
            // The server is called only when the service is marked alive, or while the session is
            // still initializing. During initialization the call goes ahead even if the service
            // has not yet been marked alive.
            if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
            {
              // A pass that takes this branch makes no create call. The next pass tests the alive
              // flag again, so a successful probe lets the following iteration create the object.
              ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref index);
            }
            else
            {
              // A fresh data contract is built on each attempt. Only arguments that carry a value
              // are copied into it; an omitted argument leaves the field as the newly constructed
              // contract holds it, so the server decides that value.
              Contracts.Data.Business.Objects.Group data = new Contracts.Data.Business.Objects.Group();

              if (nNumberOfLeads.HasValue)
              {
                data.NumberOfLeads = nNumberOfLeads.Value;
              }

              if (dPitch.HasValue)
              {
                data.Pitch = dPitch.Value;
              }

              if (dAngle.HasValue)
              {
                data.Angle = dAngle.Value;
              }

              if (dOffsetX.HasValue)
              {
                data.OffsetX = dOffsetX.Value;
              }

              if (dOffsetY.HasValue)
              {
                data.OffsetY = dOffsetY.Value;
              }

              if (dPitchLimitError.HasValue)
              {
                data.PitchLimitError = dPitchLimitError.Value;
              }

              if (dColinearityTolerance.HasValue)
              {
                data.ColinearityTolerance = dColinearityTolerance.Value;
              }

              if (bSymetricalPitchLimits.HasValue)
              {
                data.SymetricalPitchLimits = bSymetricalPitchLimits.Value;
              }

              if (dPitchLimitErrorY.HasValue)
              {
                data.PitchLimitErrorY = dPitchLimitErrorY.Value;
              }

              if (nAlignment.HasValue)
              {
                data.Alignment = nAlignment.Value;
              }

              if (objLeadType.HasValue)
              {
                // The lead type travels as the enum's underlying integer. LoadData casts the
                // integer from the server's reply back to the enum.
                data.LeadType_Int = (int)objLeadType.Value;
              }

              // Only the lead's OID is sent, wrapped in a bare ObjectBase. The lead proxy's own
              // property values are not sent with the create request.
              if (objLead != null)
              {
                data.Lead = new Contracts.Data.Architecture.BaseClasses.ObjectBase { OID = objLead.OID };
              }

              if (dOffsetZ.HasValue)
              {
                data.OffsetZ = dOffsetZ.Value;
              }

              // CreateWithInitialData returns the stored record, and LoadData copies it into the
              // fields, the OID and the lead. The proxy therefore reflects what the server saved,
              // not the raw arguments.
              LoadData(GetChannel().CreateWithInitialData(data));
              // Marking the service alive after a success lets later calls on the same session
              // skip the liveness probe.
              SessionInstance.IsServiceAlive = true;
              break;
            }
          }
          catch (CommunicationException te)
          {
            // The handler receives the counter by ref and decides whether the loop keeps going. If
            // it returns normally, the next iteration retries the whole create, including building
            // a new data contract.
            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref index, te, SessionInstance);
          }
          catch (SocketException socketException)
          {
            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref index, socketException, SessionInstance);
          }
          catch (Exception exception)
          {
            // Any exception that is not a communication or socket error is logged with the full
            // signature and rethrown unchanged. It is never retried.
            Common.Proxy.Logging.Logger.DoLog("Group(int? nNumberOfLeads,double? dPitch,double? dAngle,double? dOffsetX,double? dOffsetY,double? dPitchLimitError,double? dColinearityTolerance,bool? bSymetricalPitchLimits,double? dPitchLimitErrorY,int? nAlignment,ProxyBizTypes.LeadType? objLeadType,ProxyArchBase.ObjectBase objLead,double? dOffsetZ): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, exception);
            throw;
          }
        }

        // Commit is reached only when no exception has escaped the loop above.
        scope.Commit();
      }
    }

    /// <summary>
    /// Creates a new Group proxy instance.
    /// </summary>
    /// <returns>Group proxy instance.</returns>
    ///
    public Group(
      int? nNumberOfLeads,
      double? dPitch,
      double? dAngle,
      double? dOffsetX,
      double? dOffsetY,
      double? dPitchLimitError,
      double? dColinearityTolerance,
      bool? bSymetricalPitchLimits,
      double? dPitchLimitErrorY,
      int? nAlignment,
      ProxyBizTypes.LeadType? objLeadType,
      ProxyArchBase.ObjectBase objLead,
      double? dOffsetZ,
      ProxyArch.Session session)
      : base(session)
    {
      // Same create sequence as the obsolete overload. Here base(session) binds the proxy to the
      // given session, so the channel, the transaction scope and the rollback records all belong
      // to that session.
      if (Common.Proxy.Logging.Logger.IsDebugEnabled)
      {
        Common.Proxy.Logging.Logger.DoLog("Starting Group(nNumberOfLeads,dPitch,dAngle,dOffsetX,dOffsetY,dPitchLimitError,dColinearityTolerance,bSymetricalPitchLimits,dPitchLimitErrorY,nAlignment,(DataContractBizTypes.LeadType)(int)objLeadType,objLead==null?0:objLead.OID,dOffsetZ)");
      }

      // The scope belongs to the session passed in, so a failing create rolls back only within
      // that session.
      using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
      {
        for (int index = 0; index < SessionInstance.MaxNumberOfRetryAttempts; index++)
        {
          try
          {
            if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
            {
              ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref index);
            }
            else
            {
              // Arguments left null are not written into the contract, so the server's own
              // creation values apply to them.
              Contracts.Data.Business.Objects.Group data = new Contracts.Data.Business.Objects.Group();

              if (nNumberOfLeads.HasValue)
              {
                data.NumberOfLeads = nNumberOfLeads.Value;
              }

              if (dPitch.HasValue)
              {
                data.Pitch = dPitch.Value;
              }

              if (dAngle.HasValue)
              {
                data.Angle = dAngle.Value;
              }

              if (dOffsetX.HasValue)
              {
                data.OffsetX = dOffsetX.Value;
              }

              if (dOffsetY.HasValue)
              {
                data.OffsetY = dOffsetY.Value;
              }

              if (dPitchLimitError.HasValue)
              {
                data.PitchLimitError = dPitchLimitError.Value;
              }

              if (dColinearityTolerance.HasValue)
              {
                data.ColinearityTolerance = dColinearityTolerance.Value;
              }

              if (bSymetricalPitchLimits.HasValue)
              {
                data.SymetricalPitchLimits = bSymetricalPitchLimits.Value;
              }

              if (dPitchLimitErrorY.HasValue)
              {
                data.PitchLimitErrorY = dPitchLimitErrorY.Value;
              }

              if (nAlignment.HasValue)
              {
                data.Alignment = nAlignment.Value;
              }

              if (objLeadType.HasValue)
              {
                data.LeadType_Int = (int)objLeadType.Value;
              }

              if (objLead != null)
              {
                data.Lead = new Contracts.Data.Architecture.BaseClasses.ObjectBase { OID = objLead.OID };
              }

              if (dOffsetZ.HasValue)
              {
                data.OffsetZ = dOffsetZ.Value;
              }

              // The server's reply, not the argument list, decides the final field values, the OID
              // and the lead instance.
              LoadData(GetChannel().CreateWithInitialData(data));
              SessionInstance.IsServiceAlive = true;
              break;
            }
          }
          catch (CommunicationException te)
          {
            // Communication failures are counted against this session's MaxNumberOfRetryAttempts.
            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref index, te, SessionInstance);
          }
          catch (SocketException socketException)
          {
            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref index, socketException, SessionInstance);
          }
          catch (Exception exception)
          {
            // Non-communication exceptions are logged and rethrown, so the uncommitted scope is
            // disposed on the way out.
            Common.Proxy.Logging.Logger.DoLog("Group(int? nNumberOfLeads,double? dPitch,double? dAngle,double? dOffsetX,double? dOffsetY,double? dPitchLimitError,double? dColinearityTolerance,bool? bSymetricalPitchLimits,double? dPitchLimitErrorY,int? nAlignment,ProxyBizTypes.LeadType? objLeadType,ProxyArchBase.ObjectBase objLead,double? dOffsetZ, ProxyArch.Session session): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, exception);
            throw;
          }
        }

        scope.Commit();
      }
    }

    /// <summary>
    /// Creates a new Group proxy instance.
    /// </summary>
    /// <returns>Group proxy instance.</returns>
    ///
    [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Group(ProxyArch.Session session) if you are connecting to more than one adapter.")]
    public Group(
      int? nNumberOfLeads,
      double? dPitch,
      double? dAngle,
      double? dOffsetX,
      double? dOffsetY,
      double? dPitchLimitError,
      double? dOffsetZ,
      double? dColinearityTolerance,
      ProxyBizTypes.LeadType? objLeadType,
      ProxyArchBase.ObjectBase objLead)
      : this(nNumberOfLeads, dPitch, dAngle, dOffsetX, dOffsetY, dPitchLimitError, dColinearityTolerance, objLeadType, objLead, dOffsetZ)
    {
      // C# runs the chained constructor first, so the object already exists on the server when
      // this "Starting" message is logged. This overload takes dOffsetZ before
      // dColinearityTolerance and reorders both when it forwards; positional callers must follow
      // this parameter order, not the newer one.
      if (Common.Proxy.Logging.Logger.IsDebugEnabled)
      {
        Common.Proxy.Logging.Logger.DoLog("Starting Group(nNumberOfLeads,dPitch,dAngle,dOffsetX,dOffsetY,dPitchLimitError,dOffsetZ,dColinearityTolerance,(DataContractBizTypes.LeadType)(int)objLeadType,objLead==null?0:objLead.OID)");
      }
    }

    /// <summary>
    /// Creates a new Group proxy instance.
    /// </summary>
    /// <returns>Group proxy instance.</returns>
    ///
    [Obsolete("This constructor parameters were refactored. Please use the new constructors available (without the Obsolete attribute).")]
    public Group(
      int? nNumberOfLeads,
      double? dPitch,
      double? dAngle,
      double? dOffsetX,
      double? dOffsetY,
      double? dPitchLimitError,
      double? dOffsetZ,
      double? dColinearityTolerance,
      ProxyBizTypes.LeadType? objLeadType,
      ProxyArchBase.ObjectBase objLead,
      ProxyArch.Session session)
      : this(nNumberOfLeads, dPitch, dAngle, dOffsetX, dOffsetY, dPitchLimitError, dColinearityTolerance, objLeadType, objLead, dOffsetZ, session)
    {
      // The chained session constructor has already created and loaded the object when this
      // message is written. The dOffsetZ and dColinearityTolerance arguments are swapped back into
      // the newer parameter order on the way through.
      if (Common.Proxy.Logging.Logger.IsDebugEnabled)
      {
        Common.Proxy.Logging.Logger.DoLog("Starting Group(nNumberOfLeads,dPitch,dAngle,dOffsetX,dOffsetY,dPitchLimitError,dOffsetZ,dColinearityTolerance,(DataContractBizTypes.LeadType)(int)objLeadType,objLead==null?0:objLead.OID)");
      }
    }

    /// <summary>
    /// Creates a new Group proxy instance.
    /// </summary>
    /// <returns>Group proxy instance.</returns>
    ///
    public Group(
      int? nNumberOfLeads,
      double? dPitch,
      double? dAngle,
      double? dOffsetX,
      double? dOffsetY,
      double? dPitchLimitError,
      double? dColinearityTolerance,
      ProxyBizTypes.LeadType? objLeadType,
      ProxyArchBase.ObjectBase objLead,
      double? dOffsetZ,
      ProxyArch.Session session)
      : this(nNumberOfLeads, dPitch, dAngle, dOffsetX, dOffsetY, dPitchLimitError, dColinearityTolerance, null, null, objLeadType, objLead, dOffsetZ, session)
    {
    }

    /// <summary>
    /// Creates a new Group proxy instance.
    /// </summary>
    /// <returns>Group proxy instance.</returns>
    ///
    public Group(
      int? nNumberOfLeads,
      double? dPitch,
      double? dAngle,
      double? dOffsetX,
      double? dOffsetY,
      double? dPitchLimitError,
      double? dColinearityTolerance,
      bool? bSymetricalPitchLimits,
      double? dPitchLimitErrorY,
      ProxyBizTypes.LeadType? objLeadType,
      ProxyArchBase.ObjectBase objLead,
      double? dOffsetZ,
      ProxyArch.Session session)
      : this(nNumberOfLeads, dPitch, dAngle, dOffsetX, dOffsetY, dPitchLimitError, dColinearityTolerance, bSymetricalPitchLimits, dPitchLimitErrorY, null, objLeadType, objLead, dOffsetZ, session)
    {
    }
    /// <summary>
    /// Creates a new Group proxy instance.
    /// </summary>
    /// <returns>Group proxy instance.</returns>
    ///
    [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Group(ProxyArch.Session session) if you are connecting to more than one adapter.")]
    public Group(
      int? nNumberOfLeads,
      double? dPitch,
      double? dAngle,
      double? dOffsetX,
      double? dOffsetY,
      double? dPitchLimitError,
      double? dColinearityTolerance,
      bool? bSymetricalPitchLimits,
      double? dPitchLimitErrorY,
      ProxyBizTypes.LeadType? objLeadType,
      ProxyArchBase.ObjectBase objLead,
      double? dOffsetZ)
      : this(nNumberOfLeads, dPitch, dAngle, dOffsetX, dOffsetY, dPitchLimitError, dColinearityTolerance, bSymetricalPitchLimits, dPitchLimitErrorY, null, objLeadType, objLead, dOffsetZ)
    {
    }
    /// <summary>
    /// Creates a new Group proxy instance.
    /// </summary>
    /// <returns>Group proxy instance.</returns>
    ///
    [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Group(ProxyArch.Session session) if you are connecting to more than one adapter.")]
    public Group(
      int? nNumberOfLeads,
      double? dPitch,
      double? dAngle,
      double? dOffsetX,
      double? dOffsetY,
      double? dPitchLimitError,
      double? dColinearityTolerance,
      ProxyBizTypes.LeadType? objLeadType,
      ProxyArchBase.ObjectBase objLead,
      double? dOffsetZ)
      : this(nNumberOfLeads, dPitch, dAngle, dOffsetX, dOffsetY, dPitchLimitError, dColinearityTolerance,  null, null, objLeadType, objLead, dOffsetZ)
    {
    }
    #endregion // Constructors

    #region Properties

#region User Defined AngleDegrees 

    /// <summary>
    /// Assign the angle of rotation (degrees)
    /// </summary>
    [ProxyArchAttribs.Documentation("Assign the angle of rotation (degrees)")]
    [System.ComponentModel.DefaultValue(0.0)]
    public double AngleDegrees
    {
      // No degree value is stored. The getter multiplies the radian Angle by Globals.RADTODEG on
      // every read.
      get
      {
          return Globals.RADTODEG * this.Angle;
      }
      // The setter converts to radians and assigns through the Angle property. A degree write
      // therefore gets the same equality skip, server call, rollback record and transaction scope
      // as a direct radian write.
      set
      {
          this.Angle = value * Globals.DEGTORAD;
      }
    }
#endregion // User Defined AngleDegrees 

    #endregion // Properties

    #region Business Rule Callback Methods

    /// <summary>
    /// Runs after a Name change has been committed. It reloads the group's grandparent, and only
    /// when that grandparent is a DIPF; with no parent, no grandparent or another grandparent type,
    /// it does nothing.
    /// </summary>
    private void OnBusinessRuleCheckSetName()
    {
        if (Parent != null)
        {
            if (Parent.Parent != null)
            {
                DIPF panel = Parent.Parent as DIPF;
                if (panel != null)
                {
                    // The panel is reloaded right away to pick up server-side effects of the
                    // rename. It is then registered so that a later rollback reloads it again
                    // instead of keeping the renamed state.
                    panel.Reload();
                    SessionInstance.RequiresReloadOnRollback(panel);
                }
            }
        }
    }
    /// <summary>
    /// After a lead change the whole group is reloaded from the server, replacing every cached
    /// field. The group is then registered so a rollback reloads it once more.
    /// </summary>
    private void OnBusinessRuleCheckSetLead()
    {
        Reload();
        SessionInstance.RequiresReloadOnRollback(this);
    }
    /// <summary>
    /// A lead-type change is followed by a full reload of the group and a rollback registration, in
    /// the same way as a lead change.
    /// </summary>
    private void OnBusinessRuleCheckSetLeadType()
    {
        Reload();
        SessionInstance.RequiresReloadOnRollback(this);
    }
    #endregion // Business Rule Callback Methods


  #region Ctor and Cached Object Support

    /// <summary>
    /// The formatter calls this after the object graph has been deserialized. The instance is
    /// attached to Session.InitializingSessionForDeserialization; a resource object is put into
    /// that session's static cache under its OID; and parent links are restored last.
    /// </summary>
    void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(Object sender)
    {
      this.SetSessionInstance(ProxyArch.Session.InitializingSessionForDeserialization);
      // The cache entry is added only when a session was set and the object is a resource object;
      // other deserialized groups are not cached here.
      if ((_session != null) && (IsResourceObject))
      {
        _session.ObjectCache.AddStaticNonServer(OID, this);
      }

      SetParentsAfterDeserialization();
    }
    /// <summary>
    /// Creates a new Group server object.
    /// </summary>
    /// <returns>Group proxy instance.</returns>
    ///
    [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Group(ProxyArch.Session session) if you are connecting to more than one adapter.")]
    public Group()
    {
      // This overload creates the server object without a transaction scope, unlike the overloads
      // that pass initial data.
      if (Common.Proxy.Logging.Logger.IsDebugEnabled)
      {
        Common.Proxy.Logging.Logger.DoLog("Starting Group()");
      }

      // Uses the same retry protocol as the other remote calls: probe when the service is dead,
      // otherwise call, mark alive and stop.
      for (int retries = 0; retries < this.SessionInstance.MaxNumberOfRetryAttempts; retries++)
      {
        try
        {
          if ((!this.SessionInstance.IsServiceAlive) && (!this.SessionInstance.IsInitializing))
          {
            ProxyArch.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retries);
          }
          else
          {
            // Create takes no initial values, so the group's contents are whatever the server
            // assigns. LoadData then copies them and the new OID into the proxy.
            LoadData(GetChannel().Create());
            SessionInstance.IsServiceAlive = true;
            break;
          }
        }
        catch (CommunicationException ce)
        {
          ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, ce, this.SessionInstance);
        }
        catch (SocketException se)
        {
          ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, se, this.SessionInstance);
        }
        catch (Exception exception)
        {
          Common.Proxy.Logging.Logger.DoLog("Group(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, exception);
          throw;
        }
      }
    }

    /// <summary>
    /// Creates a new Group proxy instance.
    /// </summary>
    /// <returns>Group proxy instance.</returns>
    ///
    public Group(ProxyArch.Session session)
      : base(session)
    {
      // This constructor is bound to the supplied session through the base constructor. The server
      // object is created in that session with server-chosen values.
      if (Common.Proxy.Logging.Logger.IsDebugEnabled)
      {
        Common.Proxy.Logging.Logger.DoLog("Starting Group()");
      }

      for (int retries = 0; retries < this.SessionInstance.MaxNumberOfRetryAttempts; retries++)
      {
        try
        {
          if ((!this.SessionInstance.IsServiceAlive) && (!this.SessionInstance.IsInitializing))
          {
            ProxyArch.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retries);
          }
          else
          {
            // The record returned by the server replaces the field initializers, the OID and any
            // lead.
            LoadData(GetChannel().Create());
            SessionInstance.IsServiceAlive = true;
            break;
          }
        }
        catch (CommunicationException ce)
        {
          ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, ce, this.SessionInstance);
        }
        catch (SocketException se)
        {
          ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, se, this.SessionInstance);
        }
        catch (Exception exception)
        {
          Common.Proxy.Logging.Logger.DoLog("Group(ProxyArch.Session session): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, exception);
          throw;
        }
      }
    }

    /// <summary>
    /// Creates a new Group proxy instance.
    /// </summary>
    /// <returns>Group proxy instance.</returns>
    ///
    internal Group(Contracts.Data.Business.Objects.Group data, ProxyArchInterfaces.IObject parent, ProxyArch.Session session)
      : base(session)
    {
      // Wraps a record that already exists for a known parent. The parent is set before LoadData
      // so that the lead created during loading and the final cache registration can reach it.
      // This overload passes true as SetParent's second argument, and the association overload
      // passes false.
      this.SetParent(parent, true);
      LoadData(data);
      AddToServerObjectSubObjectCache(parent);
    }

    /// <summary>
    /// Creates a new Group proxy instance.
    /// </summary>
    /// <returns>Group proxy instance.</returns>
    ///
    internal Group(Contracts.Data.Business.Objects.Group data, ProxyArchInterfaces.IObject parent, Types.AssociationId aid, ProxyArch.Session session)
      : base(session)
    {
      // Same as the previous constructor, except that it keeps the association id.
      // OnUpdatedAssociation later sends this id to the server.
      this.SetParent(parent, false);
      LoadData(data);
      _aid = aid;
      AddToServerObjectSubObjectCache(parent);
    }

    /// <summary>
    /// Creates a new Group proxy instance.
    /// </summary>
    /// <returns>Group proxy instance.</returns>
    ///
    internal Group(ProxyArchInterfaces.IObject parent, Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, ProxyArch.Session session)
      : base(session, notificationCreate)
    {
      // Builds the proxy from a server create notification without fetching data. The object type
      // is fixed to Group, and only the nested update packets, if any, change the fields. Fields
      // those packets do not mention keep their initializers.
      SetParent(parent, false);
      UpdateObjectType(Types.ObjectType.Group);
      if (notificationCreate.NotificationUpdate != null)
      {
        ProcessUpdateNotification(notificationCreate.NotificationUpdate);
      }
      // IsLoaded is set by hand because LoadData, which normally sets it, is never called on this
      // path.
      IsLoaded = true;

      AddToServerObjectSubObjectCache(parent);
    }

    /// <summary>
    /// Creates a new Group proxy instance.
    /// </summary>
    /// <returns>Group proxy instance.</returns>    
    ///
    internal Group(
      ProxyArchInterfaces.IObject parent,
      Types.AssociationId aid,
      ProxyArch.Session session)
      : base(session)
    {
      // Creates a loaded placeholder for an association without any server data. All fields keep
      // their initializers, and the lead stays null until a load or notification supplies one.
      SetParent(parent, false);
      UpdateObjectType(Types.ObjectType.Group);
      _aid = aid;
      IsLoaded = true;

      AddToServerObjectSubObjectCache(parent);
    }

    #endregion // Ctor and Cached Object Support

    /// <summary>
    /// Entry point for data typed as the base contract. Data that is not a Group contract is
    /// ignored without an error.
    /// </summary>
    internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
    {
      var subObject = data as Contracts.Data.Business.Objects.Group;
      if (subObject != null)
      {
        LoadData(subObject);
      }
    }

    internal void LoadData(Contracts.Data.Business.Objects.Group data)
    {
      // The lock keeps a reload, a create and a notification-driven load from writing the fields
      // of one instance at the same time.
      lock (this.LockObject)
      {
        // A resource object is loaded only once. Later calls, including those made by Reload,
        // return here, and the data passed in is discarded.
        if (IsLoaded && IsResourceObject)
          return;

        Common.Proxy.Logging.Logger.DoLog("Loading Group with OID: {0}", data.OID);

        // IsLoaded stays false while the fields are replaced and becomes true only at the end. If
        // anything throws in between, the flag stays false.
        IsLoaded = false;

        // A negative OID is looked up in the session's OID map and replaced when an entry exists.
        // The mapped value is also written back into the data, so base.LoadData sees it. For
        // example, data.OID of -5 with a map entry of -5 → 1200 ends in SetOid(1200); without an
        // entry, -5 is kept.
        if (data.OID < 0)
        {
          if (this.SessionInstance.MapOids.ContainsKey(data.OID))
          {
            data.OID = this.SessionInstance.MapOids[data.OID];
          }
        }
        SetOid(data.OID);
        _fieldNumberOfLeads = data.NumberOfLeads;
        _fieldPitch = data.Pitch;
        _fieldAngle = data.Angle;
        _fieldOffsetX = data.OffsetX;
        _fieldOffsetY = data.OffsetY;
        _fieldPitchLimitError = data.PitchLimitError;
        _fieldColinearityTolerance = data.ColinearityTolerance;
        _fieldSymetricalPitchLimits = data.SymetricalPitchLimits;
        _fieldPitchLimitErrorY = data.PitchLimitErrorY;
        _fieldAlignment = data.Alignment;
        // The integer is cast to the enum without validation, so an integer the enum does not
        // declare is stored as it is.
        _fieldLeadType = (ProxyBizTypes.LeadType)data.LeadType_Int;
        _fieldOffsetZ = data.OffsetZ;

        // Do this before any additional objects are created
        // potentially further up the hierarchy
        //
        this.SessionInstance.ObjectCache.AddNonServerNewlyCreated(this.OID, this);

        // The base class loads its shared state after this group is cached and before the lead is
        // resolved, because resolving the lead may create objects that look this group up.
        base.LoadData(data);

        // Each recognized type code selects one data-contract class through the cast that follows
        // it. If the current lead has the same OID, that instance is refreshed in place and kept.
        // Otherwise GetOrCreateUnion supplies an instance parented to this group. A code matching
        // none of the branches leaves the existing lead reference unchanged.
        if (data.Lead != null)
        {
          if (data.Lead.ObjectType_Int == 209)
          {
            // Keeping the existing instance on an OID match means references held elsewhere stay
            // valid after a reload.
            if ((_fieldLead != null) && (_fieldLead.OID == data.Lead.OID))
            {
              _fieldLead.LoadDataFromBase((Contracts.Data.Business.Objects.LeadBallCircle)data.Lead);
            }
            else
            {
              _fieldLead = ProxyArch.ObjectInstanceHelper.GetOrCreateUnion<Contracts.Data.Business.Objects.LeadBallCircle, LeadBallCircle>(this.SessionInstance, (Contracts.Data.Business.Objects.LeadBallCircle)data.Lead, this);
            }
          }
          if (data.Lead.ObjectType_Int == 89)
          {
            if ((_fieldLead != null) && (_fieldLead.OID == data.Lead.OID))
            {
              _fieldLead.LoadDataFromBase((Contracts.Data.Business.Objects.LeadGullwing)data.Lead);
            }
            else
            {
              _fieldLead = ProxyArch.ObjectInstanceHelper.GetOrCreateUnion<Contracts.Data.Business.Objects.LeadGullwing, LeadGullwing>(this.SessionInstance, (Contracts.Data.Business.Objects.LeadGullwing)data.Lead, this);
            }
          }
          if (data.Lead.ObjectType_Int == 99)
          {
            if ((_fieldLead != null) && (_fieldLead.OID == data.Lead.OID))
            {
              _fieldLead.LoadDataFromBase((Contracts.Data.Business.Objects.LeadJBend)data.Lead);
            }
            else
            {
              _fieldLead = ProxyArch.ObjectInstanceHelper.GetOrCreateUnion<Contracts.Data.Business.Objects.LeadJBend, LeadJBend>(this.SessionInstance, (Contracts.Data.Business.Objects.LeadJBend)data.Lead, this);
            }
          }
          if (data.Lead.ObjectType_Int == 158)
          {
            if ((_fieldLead != null) && (_fieldLead.OID == data.Lead.OID))
            {
              _fieldLead.LoadDataFromBase((Contracts.Data.Business.Objects.LeadWraparound)data.Lead);
            }
            else
            {
              _fieldLead = ProxyArch.ObjectInstanceHelper.GetOrCreateUnion<Contracts.Data.Business.Objects.LeadWraparound, LeadWraparound>(this.SessionInstance, (Contracts.Data.Business.Objects.LeadWraparound)data.Lead, this);
            }
          }
          if (data.Lead.ObjectType_Int == 252)
          {
            if ((_fieldLead != null) && (_fieldLead.OID == data.Lead.OID))
            {
              _fieldLead.LoadDataFromBase((Contracts.Data.Business.Objects.LeadBlob)data.Lead);
            }
            else
            {
              _fieldLead = ProxyArch.ObjectInstanceHelper.GetOrCreateUnion<Contracts.Data.Business.Objects.LeadBlob, LeadBlob>(this.SessionInstance, (Contracts.Data.Business.Objects.LeadBlob)data.Lead, this);
            }
          }
          if (data.Lead.ObjectType_Int == 250)
          {
            if ((_fieldLead != null) && (_fieldLead.OID == data.Lead.OID))
            {
              _fieldLead.LoadDataFromBase((Contracts.Data.Business.Objects.LeadColumn)data.Lead);
            }
            else
            {
              _fieldLead = ProxyArch.ObjectInstanceHelper.GetOrCreateUnion<Contracts.Data.Business.Objects.LeadColumn, LeadColumn>(this.SessionInstance, (Contracts.Data.Business.Objects.LeadColumn)data.Lead, this);
            }
          }
          if (data.Lead.ObjectType_Int == 257)
          {
            if ((_fieldLead != null) && (_fieldLead.OID == data.Lead.OID))
            {
              _fieldLead.LoadDataFromBase((Contracts.Data.Business.Objects.LeadCorner)data.Lead);
            }
            else
            {
              _fieldLead = ProxyArch.ObjectInstanceHelper.GetOrCreateUnion<Contracts.Data.Business.Objects.LeadCorner, LeadCorner>(this.SessionInstance, (Contracts.Data.Business.Objects.LeadCorner)data.Lead, this);
            }
          }
          if (data.Lead.ObjectType_Int == 251)
          {
            if ((_fieldLead != null) && (_fieldLead.OID == data.Lead.OID))
            {
              _fieldLead.LoadDataFromBase((Contracts.Data.Business.Objects.LeadPolygonCircle)data.Lead);
            }
            else
            {
              _fieldLead = ProxyArch.ObjectInstanceHelper.GetOrCreateUnion<Contracts.Data.Business.Objects.LeadPolygonCircle, LeadPolygonCircle>(this.SessionInstance, (Contracts.Data.Business.Objects.LeadPolygonCircle)data.Lead, this);
            }
          }
          if (data.Lead.ObjectType_Int == 276)
          {
            if ((_fieldLead != null) && (_fieldLead.OID == data.Lead.OID))
            {
              _fieldLead.LoadDataFromBase((Contracts.Data.Business.Objects.LeadCenteringPin)data.Lead);
            }
            else
            {
              _fieldLead = ProxyArch.ObjectInstanceHelper.GetOrCreateUnion<Contracts.Data.Business.Objects.LeadCenteringPin, LeadCenteringPin>(this.SessionInstance, (Contracts.Data.Business.Objects.LeadCenteringPin)data.Lead, this);
            }
          }
          if (data.Lead.ObjectType_Int == 318)
          {
            if ((_fieldLead != null) && (_fieldLead.OID == data.Lead.OID))
            {
              _fieldLead.LoadDataFromBase((Contracts.Data.Business.Objects.LeadRectangle)data.Lead);
            }
            else
            {
              _fieldLead = ProxyArch.ObjectInstanceHelper.GetOrCreateUnion<Contracts.Data.Business.Objects.LeadRectangle, LeadRectangle>(this.SessionInstance, (Contracts.Data.Business.Objects.LeadRectangle)data.Lead, this);
            }
          }
          // PatternFeature is accepted as a lead in the same way as the lead classes, matching the
          // UnionType list on the Lead property.
          if (data.Lead.ObjectType_Int == 477)
          {
            if ((_fieldLead != null) && (_fieldLead.OID == data.Lead.OID))
            {
              _fieldLead.LoadDataFromBase((Contracts.Data.Business.Objects.PatternFeature)data.Lead);
            }
            else
            {
              _fieldLead = ProxyArch.ObjectInstanceHelper.GetOrCreateUnion<Contracts.Data.Business.Objects.PatternFeature, PatternFeature>(this.SessionInstance, (Contracts.Data.Business.Objects.PatternFeature)data.Lead, this);
            }
          }
        }
        else
        {
          // Only the reference is dropped here. Unlike the Lead setter, no
          // RemoveFromSubObjectCacheAndSetParentNull call is made on the previous lead.
          _fieldLead =  null;
        }
        // Resource objects are also entered into the session's static cache. Combined with the
        // early return above, this keeps one loaded instance per resource OID.
        if (IsResourceObject)
        {
          SessionInstance.ObjectCache.AddStaticNonServer(this.OID, this);
        }

        // The object type is set after every field and the lead are in place. OnLoadDataComplete
        // then sees the fully loaded state before IsLoaded turns true.
        UpdateObjectType(Types.ObjectType.Group);
        OnLoadDataComplete(data);
        IsLoaded = true;
      }   
    }

    /// <summary>
    /// Fetches the record by its OID, parent id and server object id, and passes it through
    /// LoadData. Because of the early return there, a resource object that is already loaded is not
    /// refreshed. No transaction scope is opened, since nothing is written.
    /// </summary>
    public override void Reload()
    {
      if (Common.Proxy.Logging.Logger.IsDebugEnabled)
      {
        Common.Proxy.Logging.Logger.DoLog("Starting Group.Reload()");
      }
      for (int retries = 0; retries < this.SessionInstance.MaxNumberOfRetryAttempts; retries++)
      {
        try
        {
          if ((!this.SessionInstance.IsServiceAlive) && (!this.SessionInstance.IsInitializing))
          {
            ProxyArch.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retries);
          }
          else
          {
            // The reply replaces all cached fields and possibly the lead instance. Local values
            // that were never sent to the server are lost.
            Contracts.Data.Business.Objects.Group data = GetChannel().Reload(OID, ParentId, ServerObjectId);
            LoadData(data);
            SessionInstance.IsServiceAlive = true;
            break;
          }
        }
        catch (CommunicationException ce)
        {
          ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, ce, this.SessionInstance);
        }
        catch (SocketException se)
        {
          ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, se, this.SessionInstance);
        }
        catch (Exception exception)
        {
          Common.Proxy.Logging.Logger.DoLog("Group.Reload(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, exception);
          throw;
        }
      }
    }

    #region Attributes and Operations Database Access

#region User Defined NumberOfLeads 
    /// <summary>
    /// Number of leads in the group
    /// </summary>
    [System.ComponentModel.DefaultValue(0)]
    [ProxyArchAttribs.Documentation("Number of leads in the group")]
    [ProxyArchAttribs.Model(true)]
    [ProxyArchAttribs.PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
    public int NumberOfLeads
    {
        // Reads return the cached field and never contact the server. The value is as fresh as the
        // last load, setter, update notification or undo.
        get
        {
            return _fieldNumberOfLeads;
        }
        set
        {
            // An equal value returns at once: no transaction scope, no server call and no rollback
            // record.
            if (_fieldNumberOfLeads.Equals(value))
            {
                return;
            }

            // The scope commits only if the loop finishes without an exception.
            using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(this.SessionInstance))
            {
                for (int retries = 0; retries < this.SessionInstance.MaxNumberOfRetryAttempts; retries++)
                {
                    try
                    {
                        if ((!this.SessionInstance.IsServiceAlive) && (!this.SessionInstance.IsInitializing))
                        {
                            ProxyArch.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retries);
                        }
                        else
                        {
                            // The server is written first. If this call throws, neither the
                            // rollback manager nor the field has been touched.
                            GetChannel().set_NumberOfLeads(OID, ParentId, ServerObjectId, value);
                            // The old value is recorded with the property id before the field is
                            // overwritten. Undo later swaps that recorded value back in.
                            RollbackManager.Set(_fieldNumberOfLeads, Types.PropertyId.Group_NumberOfLeads, this );
                            _fieldNumberOfLeads = value;
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, ce, this.SessionInstance);
                    }
                    catch (SocketException se)
                    {
                        ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, se, this.SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Common.Proxy.Logging.Logger.DoLog("Group:int NumberOfLeads: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, exception);
                        throw;
                    }
                }

                // Commit is skipped when a non-communication exception is rethrown from the loop.
                scope.Commit();
            }
        }
    }
#endregion // User Defined NumberOfLeads 

#region User Defined Pitch 
    /// <summary>
    /// Spacing of the leads (mm), based on the center of the lead.
    /// </summary>
    [ProxyArchAttribs.RangeValue(0, 300)]
    [System.ComponentModel.DefaultValue(0.75)]
    [ProxyArchAttribs.Documentation("Spacing of the leads (mm), based on the center of the lead.")]
    [ProxyArchAttribs.Model(true)]
    [ProxyArchAttribs.PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
    public double Pitch
    {
        get
        {
            return _fieldPitch;
        }
        set
        {
            // Uses double.Equals, which treats NaN as equal to NaN and 0.0 as equal to -0.0.
            // Assigning -0.0 over 0.0 therefore sends nothing.
            if (_fieldPitch.Equals(value))
            {
                return;
            }

            using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(this.SessionInstance))
            {
                for (int retries = 0; retries < this.SessionInstance.MaxNumberOfRetryAttempts; retries++)
                {
                    try
                    {
                        if ((!this.SessionInstance.IsServiceAlive) && (!this.SessionInstance.IsInitializing))
                        {
                            ProxyArch.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retries);
                        }
                        else
                        {
                            // The setter does not check the 0 to 300 RangeValue bounds; the value
                            // goes to the server unchanged.
                            GetChannel().set_Pitch(OID, ParentId, ServerObjectId, value);
                            // Records the previous pitch, for example 0.75, so that Undo can put
                            // it back.
                            RollbackManager.Set(_fieldPitch, Types.PropertyId.Group_Pitch, this );
                            _fieldPitch = value;
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, ce, this.SessionInstance);
                    }
                    catch (SocketException se)
                    {
                        ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, se, this.SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Common.Proxy.Logging.Logger.DoLog("Group:double Pitch: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, exception);
                        throw;
                    }
                }
                scope.Commit();
            }
        }
    }
#endregion // User Defined Pitch 

#region User Defined Angle 
    /// <summary>
    /// Angle as expressed in radians for offset purposes. Default: 0.0
    /// </summary>
    [ProxyArchAttribs.RangeValue( -3.14159265358979 , 3.14159265358979 )]
    [System.ComponentModel.DefaultValue(0)]
    [ProxyArchAttribs.Documentation("Angle as expressed in radians for offset purposes. Default: 0.0")]
    [ProxyArchAttribs.Model(true)]
    [ProxyArchAttribs.PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
    public double Angle
    {
        get
        {
            return _fieldAngle;
        }
        set
        {
            // Unchanged radians skip the call. The ±π RangeValue is not enforced here, so a value
            // such as 4.0 is sent to the server as it is.
            if (_fieldAngle.Equals(value))
            {
                return;
            }

            using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(this.SessionInstance))
            {
                for (int retries = 0; retries < this.SessionInstance.MaxNumberOfRetryAttempts; retries++)
                {
                    try
                    {
                        if ((!this.SessionInstance.IsServiceAlive) && (!this.SessionInstance.IsInitializing))
                        {
                            ProxyArch.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retries);
                        }
                        else
                        {
                            // AngleDegrees writes also reach this point, carrying the converted
                            // radian value.
                            GetChannel().set_Angle(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldAngle, Types.PropertyId.Group_Angle, this );
                            _fieldAngle = value;
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, ce, this.SessionInstance);
                    }
                    catch (SocketException se)
                    {
                        ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, se, this.SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Common.Proxy.Logging.Logger.DoLog("Group:double Angle: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, exception);
                        throw;
                    }
                }
                scope.Commit();
            }
        }
    }
#endregion // User Defined Angle 

#region User Defined OffsetX 
    /// <summary>
    /// Group Offset X (mm). Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.
    /// </summary>
    [ProxyArchAttribs.RangeValue(-300, 300)]
    [System.ComponentModel.DefaultValue(0)]
    [ProxyArchAttribs.Documentation("Group Offset X (mm). Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.")]
    [ProxyArchAttribs.Model(true)]
    [ProxyArchAttribs.PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
    public double OffsetX
    {
        get
        {
            return _fieldOffsetX;
        }
        set
        {
            // An equal value skips the server call, the scope and the rollback record.
            if (_fieldOffsetX.Equals(value))
            {
                return;
            }

            using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(this.SessionInstance))
            {
                for (int retries = 0; retries < this.SessionInstance.MaxNumberOfRetryAttempts; retries++)
                {
                    try
                    {
                        if ((!this.SessionInstance.IsServiceAlive) && (!this.SessionInstance.IsInitializing))
                        {
                            ProxyArch.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retries);
                        }
                        else
                        {
                            // The offset is sent without the -300 to 300 bounds being checked. The
                            // field changes only after the server call returns.
                            GetChannel().set_OffsetX(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldOffsetX, Types.PropertyId.Group_OffsetX, this );
                            _fieldOffsetX = value;
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, ce, this.SessionInstance);
                    }
                    catch (SocketException se)
                    {
                        ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, se, this.SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Common.Proxy.Logging.Logger.DoLog("Group:double OffsetX: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, exception);
                        throw;
                    }
                }
                scope.Commit();
            }
        }
    }
#endregion // User Defined OffsetX 

#region User Defined OffsetY 
    /// <summary>
    /// Group Offset Y (mm), Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.
    /// </summary>
    [ProxyArchAttribs.RangeValue(-300, 300)]
    [System.ComponentModel.DefaultValue(0)]
    [ProxyArchAttribs.Documentation("Group Offset Y (mm), Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.")]
    [ProxyArchAttribs.Model(true)]
    [ProxyArchAttribs.PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
    public double OffsetY
    {
        get
        {
            return _fieldOffsetY;
        }
        set
        {
            // An equal value skips the server call, the scope and the rollback record.
            if (_fieldOffsetY.Equals(value))
            {
                return;
            }

            using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(this.SessionInstance))
            {
                for (int retries = 0; retries < this.SessionInstance.MaxNumberOfRetryAttempts; retries++)
                {
                    try
                    {
                        if ((!this.SessionInstance.IsServiceAlive) && (!this.SessionInstance.IsInitializing))
                        {
                            ProxyArch.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retries);
                        }
                        else
                        {
                            // The Y offset is written to the server before the rollback record and
                            // the field are updated.
                            GetChannel().set_OffsetY(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldOffsetY, Types.PropertyId.Group_OffsetY, this );
                            _fieldOffsetY = value;
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, ce, this.SessionInstance);
                    }
                    catch (SocketException se)
                    {
                        ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, se, this.SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Common.Proxy.Logging.Logger.DoLog("Group:double OffsetY: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, exception);
                        throw;
                    }
                }
                scope.Commit();
            }
        }
    }

#endregion // User Defined OffsetY 

#region User Defined PitchLimitError 
    /// <summary>
    /// The amount that the pitch can vary by before a error is reported.  For example if a lead is bent slightly it will be fine if the distance it is off is less than the pitch limit error.
    /// </summary>
    [ProxyArchAttribs.RangeValue(0.0, 100.0)]
    [System.ComponentModel.DefaultValue(0.15)]
    [ProxyArchAttribs.Documentation("The amount that the pitch can vary by before a error is reported.  For example if a lead is bent slightly it will be fine if the distance it is off is less than the pitch limit error.")]
    [ProxyArchAttribs.Model(true)]
    [ProxyArchAttribs.PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
    public double PitchLimitError
    {
        get
        {
            return _fieldPitchLimitError;
        }
        set
        {
            // Only an exact double match is skipped. A value such as 0.1500000001 still triggers a
            // server call and a rollback record.
            if (_fieldPitchLimitError.Equals(value))
            {
                return;
            }

            using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(this.SessionInstance))
            {
                for (int retries = 0; retries < this.SessionInstance.MaxNumberOfRetryAttempts; retries++)
                {
                    try
                    {
                        if ((!this.SessionInstance.IsServiceAlive) && (!this.SessionInstance.IsInitializing))
                        {
                            ProxyArch.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retries);
                        }
                        else
                        {
                            // Only this X or common limit is sent. PitchLimitErrorY is left alone
                            // locally whatever SymetricalPitchLimits says.
                            GetChannel().set_PitchLimitError(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldPitchLimitError, Types.PropertyId.Group_PitchLimitError, this );
                            _fieldPitchLimitError = value;
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, ce, this.SessionInstance);
                    }
                    catch (SocketException se)
                    {
                        ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, se, this.SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Common.Proxy.Logging.Logger.DoLog("Group:double PitchLimitError: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, exception);
                        throw;
                    }
                }
                scope.Commit();
            }
        }
    }
#endregion // User Defined PitchLimitError 

#region User Defined ColinearityTolerance 
    /// <summary>
    /// The tolerance value for the colinearity check.
    /// </summary>
    [ProxyArchAttribs.RangeValue(0.0, 100.0)]
    [System.ComponentModel.DefaultValue(0)]
    [ProxyArchAttribs.Documentation("The tolerance value for the colinearity check.")]
    [ProxyArchAttribs.Model(true)]
    [ProxyArchAttribs.PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
    public double ColinearityTolerance
    {
        get
        {
            return _fieldColinearityTolerance;
        }
        set
        {
            // An equal tolerance skips the server call, the scope and the rollback record.
            if (_fieldColinearityTolerance.Equals(value))
            {
                return;
            }

            using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(this.SessionInstance))
            {
                for (int retries = 0; retries < this.SessionInstance.MaxNumberOfRetryAttempts; retries++)
                {
                    try
                    {
                        if ((!this.SessionInstance.IsServiceAlive) && (!this.SessionInstance.IsInitializing))
                        {
                            ProxyArch.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retries);
                        }
                        else
                        {
                            // The tolerance is sent without the 0 to 100 bounds being checked.
                            GetChannel().set_ColinearityTolerance(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldColinearityTolerance, Types.PropertyId.Group_ColinearityTolerance, this );
                            _fieldColinearityTolerance = value;
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, ce, this.SessionInstance);
                    }
                    catch (SocketException se)
                    {
                        ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, se, this.SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Common.Proxy.Logging.Logger.DoLog("Group:double ColinearityTolerance: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, exception);
                        throw;
                    }
                }
                scope.Commit();
            }
        }
    }
#endregion // User Defined ColinearityTolerance 

#region User Defined SymetricalPitchLimits 
    /// <summary>
    /// Determines if the pitch limit can be different in X and Y direction. Can be used in conjuntion with THT pins in case the PCB has slot holes. If true the PitchLimitError and the PitchLimitErrorY will be the same. If false the PitchLimitError contains the X limit and the PitchLimitErrorY contains the Y limt.
    /// </summary>
    [System.ComponentModel.DefaultValue(true)]
    [ProxyArchAttribs.Documentation("Determines if the pitch limit can be different in X and Y direction. Can be used in conjuntion with THT pins in case the PCB has slot holes. If true the PitchLimitError and the PitchLimitErrorY will be the same. If false the PitchLimitError contains the X limit and the PitchLimitErrorY contains the Y limt.")]
    [ProxyArchAttribs.Model(true)]
    [ProxyArchAttribs.PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
    public bool SymetricalPitchLimits
    {
        get
        {
            return _fieldSymetricalPitchLimits;
        }
        set
        {
            // Changing this flag does not change either pitch-limit field locally. Any server-side
            // adjustment reaches the proxy only through update notifications or a reload.
            if (_fieldSymetricalPitchLimits.Equals(value))
            {
                return;
            }

            using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(this.SessionInstance))
            {
                for (int retries = 0; retries < this.SessionInstance.MaxNumberOfRetryAttempts; retries++)
                {
                    try
                    {
                        if ((!this.SessionInstance.IsServiceAlive) && (!this.SessionInstance.IsInitializing))
                        {
                            ProxyArch.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retries);
                        }
                        else
                        {
                            // Only the flag is sent. PitchLimitError and PitchLimitErrorY keep
                            // their cached values.
                            GetChannel().set_SymetricalPitchLimits(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldSymetricalPitchLimits, Types.PropertyId.Group_SymetricalPitchLimits, this );
                            _fieldSymetricalPitchLimits = value;
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, ce, this.SessionInstance);
                    }
                    catch (SocketException se)
                    {
                        ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, se, this.SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Common.Proxy.Logging.Logger.DoLog("Group:bool SymetricalPitchLimits: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, exception);
                        throw;
                    }
                }
                scope.Commit();
            }
        }
    }
#endregion // User Defined SymetricalPitchLimits 

#region User Defined PitchLimitErrorY 
    /// <summary>
    /// The amount that the pitch in Y direction can vary by before a error is reported.  For example if a lead is bent slightly it will be fine if the distance it is off is less than the pitch limit error.
    /// </summary>
    [ProxyArchAttribs.RangeValue(0.0, 100.0)]
    [System.ComponentModel.DefaultValue(0.15)]
    [ProxyArchAttribs.Documentation("The amount that the pitch in Y direction can vary by before a error is reported.  For example if a lead is bent slightly it will be fine if the distance it is off is less than the pitch limit error.")]
    [ProxyArchAttribs.Model(true)]
    [ProxyArchAttribs.PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
    public double PitchLimitErrorY
    {
        get
        {
            return _fieldPitchLimitErrorY;
        }
        set
        {
            // An equal Y limit skips the server call, the scope and the rollback record.
            if (_fieldPitchLimitErrorY.Equals(value))
            {
                return;
            }

            using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(this.SessionInstance))
            {
                for (int retries = 0; retries < this.SessionInstance.MaxNumberOfRetryAttempts; retries++)
                {
                    try
                    {
                        if ((!this.SessionInstance.IsServiceAlive) && (!this.SessionInstance.IsInitializing))
                        {
                            ProxyArch.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retries);
                        }
                        else
                        {
                            // The Y limit is stored separately from PitchLimitError and is undone
                            // separately.
                            GetChannel().set_PitchLimitErrorY(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldPitchLimitErrorY, Types.PropertyId.Group_PitchLimitErrorY, this );
                            _fieldPitchLimitErrorY = value;
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, ce, this.SessionInstance);
                    }
                    catch (SocketException se)
                    {
                        ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, se, this.SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Common.Proxy.Logging.Logger.DoLog("Group:double PitchLimitErrorY: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, exception);
                        throw;
                    }
                }
                scope.Commit();
            }
        }
    }
#endregion // User Defined PitchLimitErrorY 

#region User Defined Alignment 
    /// <summary>
    /// Additional information used for Special Position Evaluation
    /// </summary>
    [ProxyArchAttribs.RangeValue(0, 9999)]
    [System.ComponentModel.DefaultValue(0)]
    [ProxyArchAttribs.Documentation("Additional information used for Special Position Evaluation")]
    [ProxyArchAttribs.Model(true)]
    [ProxyArchAttribs.PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
    public int Alignment
    {
        get
        {
            return _fieldAlignment;
        }
        set
        {
            // An equal alignment skips the server call, the scope and the rollback record.
            if (_fieldAlignment.Equals(value))
            {
                return;
            }

            using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(this.SessionInstance))
            {
                for (int retries = 0; retries < this.SessionInstance.MaxNumberOfRetryAttempts; retries++)
                {
                    try
                    {
                        if ((!this.SessionInstance.IsServiceAlive) && (!this.SessionInstance.IsInitializing))
                        {
                            ProxyArch.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retries);
                        }
                        else
                        {
                            // The integer is sent without the 0 to 9999 bounds being checked.
                            GetChannel().set_Alignment(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldAlignment, Types.PropertyId.Group_Alignment, this );
                            _fieldAlignment = value;
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, ce, this.SessionInstance);
                    }
                    catch (SocketException se)
                    {
                        ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, se, this.SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Common.Proxy.Logging.Logger.DoLog("Group:int Alignment: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, exception);
                        throw;
                    }
                }
                scope.Commit();
            }
        }
    }
#endregion // User Defined Alignment 

#region User Defined LeadType 
    /// <summary>
    /// Obtain the lead type
    /// </summary>
    [ProxyArchAttribs.Documentation("Obtain the lead type")]
    [ProxyArchAttribs.Model(true)]
    public ProxyBizTypes.LeadType LeadType
    {
        get
        {
            return _fieldLeadType;
        }
        set
        {
            // An unchanged enum value returns before the scope is opened, so the business-rule
            // reload below does not run either.
            if (_fieldLeadType.Equals(value))
            {
                return;
            }

            using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(this.SessionInstance))
            {
                for (int retries = 0; retries < this.SessionInstance.MaxNumberOfRetryAttempts; retries++)
                {
                    try
                    {
                        if ((!this.SessionInstance.IsServiceAlive) && (!this.SessionInstance.IsInitializing))
                        {
                            ProxyArch.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retries);
                        }
                        else
                        {
                            // The enum crosses the channel as its underlying integer, matching how
                            // LoadData reads it back.
                            GetChannel().set_LeadType_Int(OID, ParentId, ServerObjectId, (int)value);
                            // The rollback record stores the enum value itself, and Undo casts it
                            // back to LeadType.
                            RollbackManager.Set(_fieldLeadType, Types.PropertyId.Group_LeadType, this );
                            _fieldLeadType = value;
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, ce, this.SessionInstance);
                    }
                    catch (SocketException se)
                    {
                        ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, se, this.SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Common.Proxy.Logging.Logger.DoLog("Group:ProxyBizTypes.LeadType LeadType: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, exception);
                        throw;
                    }
                }

                scope.Commit();
            }

            // Runs after the scope has committed and been disposed, and only if no exception
            // escaped. The reload overwrites every cached field with the server's values.
            OnBusinessRuleCheckSetLeadType();
        }
    }
#endregion // User Defined LeadType 

#region User Defined Lead 
    /// <summary>
    /// Assign the interface
    /// </summary>
    [ProxyArchAttribs.Documentation("Assign the interface")]
    [ProxyArchAttribs.UnionType(new Type[] { typeof(LeadBallCircle), typeof(LeadGullwing), typeof(LeadJBend), typeof(LeadWraparound), typeof(LeadBlob), typeof(LeadColumn), typeof(LeadCorner), typeof(LeadPolygonCircle), typeof(LeadCenteringPin), typeof(LeadRectangle), typeof(PatternFeature)})]
    [ProxyArchAttribs.Model(true)]
    public ProxyArchBase.ObjectBase Lead
    {
        get
        {
            return _fieldLead;
        }
        set
        {
            // The skip applies only when a lead is already set and Equals the new value. Assigning
            // null while the lead is already null still makes a server call, a rollback record and
            // a reload.
            if ((_fieldLead != null) && (_fieldLead.Equals(value)))
            {
                return;
            }

            // Session validation runs before the scope is opened and before any server call.
            ValidateObjectSessionInstances(value);
            using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(this.SessionInstance))
            {
                for (int retries = 0; retries < this.SessionInstance.MaxNumberOfRetryAttempts; retries++)
                {
                    try
                    {
                        if ((!this.SessionInstance.IsServiceAlive) && (!this.SessionInstance.IsInitializing))
                        {
                            ProxyArch.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retries);
                        }
                        else
                        {
                            // The previous lead is detached only when a different instance
                            // replaces it, so reassigning the same instance keeps its parent and
                            // cache entry.
                            if ((_fieldLead != null) && (!ReferenceEquals(_fieldLead, value)))
                            {
                                _fieldLead.RemoveFromSubObjectCacheAndSetParentNull();
                            }

                            if (value != null)
                            {
                                // Only the new lead's OID is sent to the server.
                                GetChannel().set_Lead(OID, ParentId, ServerObjectId, value.OID);
                                // Records the previous lead reference, possibly null, so Undo can
                                // reattach it.
                                RollbackManager.Set(_fieldLead, Types.PropertyId.Group_Lead, this );
                                _fieldLead = value;
                                // The new lead gets this group as parent and joins its sub-object
                                // cache. Find and child-collection walks then reach it through
                                // this group.
                                _fieldLead.SetParent(this, false);
                                _fieldLead.AddToServerObjectSubObjectCache(this);
                            }
                            else
                            {
                                // A null OID clears the lead on the server. The previous lead was
                                // already detached above.
                                GetChannel().set_Lead(OID, ParentId, ServerObjectId, (int?)null);
                                RollbackManager.Set(_fieldLead, Types.PropertyId.Group_Lead, this );
                                _fieldLead = null;
                            }

                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, ce, this.SessionInstance);
                    }
                    catch (SocketException se)
                    {
                        ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, se, this.SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Common.Proxy.Logging.Logger.DoLog("Group:ProxyArchBase.ObjectBase Lead: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, exception);
                        throw;
                    }
                }
                scope.Commit();
            }

            // After commit, the group is reloaded from the server and registered for reload on
            // rollback, the same as for a lead-type change.
            OnBusinessRuleCheckSetLead();
        }
    }
#endregion // User Defined Lead 

#region User Defined Name 
    /// <summary>
    /// Name
    /// </summary>
    [ProxyArchAttribs.Model(false)]
    public string Name
    {
        // Name has no backing field. Every read is a server round trip, and the result is null if
        // the loop ends without a successful call.
        get
        {
            string value = null;

            for (int retries = 0; retries < this.SessionInstance.MaxNumberOfRetryAttempts; retries++)
            {
                try
                {
                    if ((!this.SessionInstance.IsServiceAlive) && (!this.SessionInstance.IsInitializing))
                    {
                        ProxyArch.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retries);
                    }
                    else
                    {
                        value = GetChannel().get_Name(OID, ParentId, ServerObjectId);
                        this.SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, ce, this.SessionInstance);
                }
                catch (SocketException se)
                {
                    ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, se, this.SessionInstance);
                }
                catch (Exception exception)
                {
                    Common.Proxy.Logging.Logger.DoLog("Group:string Name: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, exception);
                    throw;
                }
            }

            return value;
        }
        set
        {
            // The setter does not compare against the current name and makes no rollback record.
            // Undo has no Name case, so a rename can only be reversed through the rollback reload
            // of the parent panel.
            using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(this.SessionInstance))
            {
                for (int retries = 0; retries < this.SessionInstance.MaxNumberOfRetryAttempts; retries++)
                {
                    try
                    {
                        if ((!this.SessionInstance.IsServiceAlive) && (!this.SessionInstance.IsInitializing))
                        {
                            ProxyArch.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retries);
                        }
                        else
                        {
                            GetChannel().set_Name(OID, ParentId, ServerObjectId, value);
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, ce, this.SessionInstance);
                    }
                    catch (SocketException se)
                    {
                        ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, se, this.SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Common.Proxy.Logging.Logger.DoLog("Group:string Name: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, exception);
                        throw;
                    }
                }
                scope.Commit();
            }

            // Runs only when no exception escaped the scope, and may reload the grandparent panel.
            OnBusinessRuleCheckSetName();
        }
    }
#endregion // User Defined Name 

#region User Defined OffsetZ 
    /// <summary>
    /// Vector from the lower edge of the component shape to the level where the leads of the group are located.
    /// </summary>
    [ProxyArchAttribs.RangeValue(-300, 300)]
    [System.ComponentModel.DefaultValue(0)]
    [ProxyArchAttribs.Documentation("Vector from the lower edge of the component shape to the level where the leads of the group are located.")]
    [ProxyArchAttribs.Model(true)]
    [ProxyArchAttribs.PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
    public double OffsetZ
    {
        get
        {
            return _fieldOffsetZ;
        }
        set
        {
            // An equal Z offset skips the server call, the scope and the rollback record.
            if (_fieldOffsetZ.Equals(value))
            {
                return;
            }

            using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(this.SessionInstance))
            {
                for (int retries = 0; retries < this.SessionInstance.MaxNumberOfRetryAttempts; retries++)
                {
                    try
                    {
                        if ((!this.SessionInstance.IsServiceAlive) && (!this.SessionInstance.IsInitializing))
                        {
                            ProxyArch.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retries);
                        }
                        else
                        {
                            // The Z offset is sent without the -300 to 300 bounds being checked,
                            // before the rollback record and the field are updated.
                            GetChannel().set_OffsetZ(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldOffsetZ, Types.PropertyId.Group_OffsetZ, this );
                            _fieldOffsetZ = value;
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, ce, this.SessionInstance);
                    }
                    catch (SocketException se)
                    {
                        ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, se, this.SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Common.Proxy.Logging.Logger.DoLog("Group:double OffsetZ: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, exception);
                        throw;
                    }
                }
                scope.Commit();
            }
        }
    }
#endregion // User Defined OffsetZ 

#endregion // Attributes and Operations Database Access

  
    /// <summary>
    /// Tells the server which association this group now sits in by sending the stored association
    /// id as an integer. It makes no local field change and no rollback record.
    /// </summary>
    protected override void OnUpdatedAssociation()
    {
      if (Common.Proxy.Logging.Logger.IsDebugEnabled)
      {
        Common.Proxy.Logging.Logger.DoLog("Starting Group.OnUpdatedAssociation()");
      }

      for (int retries = 0; retries < this.SessionInstance.MaxNumberOfRetryAttempts; retries++)
      {
        try
        {
          if ((!this.SessionInstance.IsServiceAlive) && (!this.SessionInstance.IsInitializing))
          {
            ProxyArch.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retries);
          }
          else
          {
            // _aid is set only by the association constructors; other instances send whatever
            // value it holds.
            GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
            SessionInstance.IsServiceAlive = true;
            break;
          }
        }
        catch (CommunicationException ce)
        {
          ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, ce, this.SessionInstance);
        }
        catch (SocketException se)
        {
          ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, se, this.SessionInstance);
        }
        catch (Exception exception)
        {
          Common.Proxy.Logging.Logger.DoLog("Group.OnUpdatedAssociation(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, exception);
          throw;
        }
      }
    }

    #region Serialization Support Methods

    /// <summary>
    /// The channel is looked up for each call by the "IGroup" key and this proxy's session, so a
    /// group always talks through its own session's channel.
    /// </summary>
    private Contracts.Service.Business.Objects.IGroup GetChannel()
    {
      return ProxyArch.SessionManager.GetChannel<Contracts.Service.Business.Objects.IGroup>("IGroup", this.SessionInstance);
    }

    /// <summary>
    /// The proxy interface exposes the same channel that the property and lifecycle calls use.
    /// </summary>
    object ProxyArchInterfaces.IProxy.GetProxy()
    {
      return GetChannel();
    }

    #endregion // Serialization Support Methods

    #region Notification Processing Methods

    /// <summary>
    /// Handles a server notice that a sub-object was created under this group, dispatching on the
    /// association id in the notice.
    /// </summary>
    internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
    {
      var aid = (Types.AssociationId)notificationCreate.AID_Int;

      switch (aid)
      {
      // A lead proxy is created only when there is no lead or the current lead still has OID 0. An
      // existing lead with a real OID is kept. A type code that matches no branch leaves the lead
      // unchanged.
      case Types.AssociationId.Group_m_spLead:
          {
              if (notificationCreate.ObjectType_Int == 209)
              {
                  if ((_fieldLead == null) || (_fieldLead.OID == 0))
                  {
                      _fieldLead = ProxyArch.ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<LeadBallCircle>(this.SessionInstance, notificationCreate, this);
                  }
              }
              if (notificationCreate.ObjectType_Int == 89)
              {
                  if ((_fieldLead == null) || (_fieldLead.OID == 0))
                  {
                      _fieldLead = ProxyArch.ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<LeadGullwing>(this.SessionInstance, notificationCreate, this);
                  }
              }
              if (notificationCreate.ObjectType_Int == 99)
              {
                  if ((_fieldLead == null) || (_fieldLead.OID == 0))
                  {
                      _fieldLead = ProxyArch.ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<LeadJBend>(this.SessionInstance, notificationCreate, this);
                  }
              }
              if (notificationCreate.ObjectType_Int == 158)
              {
                  if ((_fieldLead == null) || (_fieldLead.OID == 0))
                  {
                      _fieldLead = ProxyArch.ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<LeadWraparound>(this.SessionInstance, notificationCreate, this);
                  }
              }
              if (notificationCreate.ObjectType_Int == 252)
              {
                  if ((_fieldLead == null) || (_fieldLead.OID == 0))
                  {
                      _fieldLead = ProxyArch.ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<LeadBlob>(this.SessionInstance, notificationCreate, this);
                  }
              }
              if (notificationCreate.ObjectType_Int == 250)
              {
                  if ((_fieldLead == null) || (_fieldLead.OID == 0))
                  {
                      _fieldLead = ProxyArch.ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<LeadColumn>(this.SessionInstance, notificationCreate, this);
                  }
              }
              if (notificationCreate.ObjectType_Int == 257)
              {
                  if ((_fieldLead == null) || (_fieldLead.OID == 0))
                  {
                      _fieldLead = ProxyArch.ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<LeadCorner>(this.SessionInstance, notificationCreate, this);
                  }
              }
              if (notificationCreate.ObjectType_Int == 251)
              {
                  if ((_fieldLead == null) || (_fieldLead.OID == 0))
                  {
                      _fieldLead = ProxyArch.ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<LeadPolygonCircle>(this.SessionInstance, notificationCreate, this);
                  }
              }
              if (notificationCreate.ObjectType_Int == 276)
              {
                  if ((_fieldLead == null) || (_fieldLead.OID == 0))
                  {
                      _fieldLead = ProxyArch.ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<LeadCenteringPin>(this.SessionInstance, notificationCreate, this);
                  }
              }
              if (notificationCreate.ObjectType_Int == 318)
              {
                  if ((_fieldLead == null) || (_fieldLead.OID == 0))
                  {
                      _fieldLead = ProxyArch.ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<LeadRectangle>(this.SessionInstance, notificationCreate, this);
                  }
              }
              if (notificationCreate.ObjectType_Int == 477)
              {
                  if ((_fieldLead == null) || (_fieldLead.OID == 0))
                  {
                      _fieldLead = ProxyArch.ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<PatternFeature>(this.SessionInstance, notificationCreate, this);
                  }
              }
            break;
          }
      // Associations other than the lead are passed to the custom creation hook.
      default:
        {
          OnCustomProcessCreateNotification(notificationCreate);
          break;
        }     
      }
    }

    /// <summary>
    /// Returns true when the deleted OID is this group's lead. The lead is then removed from the
    /// named server parent, if there is one, and the reference is cleared. Any other OID goes to
    /// the custom hook, whose result is returned.
    /// </summary>
    internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
    {
      if (_fieldLead != null)
      {
        if (_fieldLead.OID == nDeleteSubObjectOid)
        {
          if (ServerParentNamed != null)
          {
            ServerParentNamed.RemoveSubObject(_fieldLead);
          }
          // The reference is cleared without a RemoveFromSubObjectCacheAndSetParentNull call on
          // the deleted lead.
          _fieldLead = null;
          return true;
        }
      }


      return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
    }

    /// <summary>
    /// Applies each packet in order through SetVersionAndUpdate, which receives the packet's
    /// version along with the new value. Lead and Name have no case here, so their packets go to
    /// the custom hook.
    /// </summary>
    internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
    {
      foreach (Contracts.Data.Architecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
      {
        int nVersion = packet.Version;
        switch ((Types.PropertyId)packet.PropertyId_Int)
        {
          case Types.PropertyId.Group_NumberOfLeads:
            {
              // NewValue is unboxed with an exact cast, so the packet must carry a boxed int here
              // and a boxed double for the double properties, or the cast throws.
              SetVersionAndUpdate(Types.PropertyId.Group_NumberOfLeads, nVersion, ref _fieldNumberOfLeads, (int)packet.NewValue);
              break;
            }
          case Types.PropertyId.Group_Pitch:
            {
              SetVersionAndUpdate(Types.PropertyId.Group_Pitch, nVersion, ref _fieldPitch, (double)packet.NewValue);
              break;
            }
          case Types.PropertyId.Group_Angle:
            {
              SetVersionAndUpdate(Types.PropertyId.Group_Angle, nVersion, ref _fieldAngle, (double)packet.NewValue);
              break;
            }
          case Types.PropertyId.Group_OffsetX:
            {
              SetVersionAndUpdate(Types.PropertyId.Group_OffsetX, nVersion, ref _fieldOffsetX, (double)packet.NewValue);
              break;
            }
          case Types.PropertyId.Group_OffsetY:
            {
              SetVersionAndUpdate(Types.PropertyId.Group_OffsetY, nVersion, ref _fieldOffsetY, (double)packet.NewValue);
              break;
            }
          case Types.PropertyId.Group_PitchLimitError:
            {
              SetVersionAndUpdate(Types.PropertyId.Group_PitchLimitError, nVersion, ref _fieldPitchLimitError, (double)packet.NewValue);
              break;
            }
          case Types.PropertyId.Group_ColinearityTolerance:
            {
              SetVersionAndUpdate(Types.PropertyId.Group_ColinearityTolerance, nVersion, ref _fieldColinearityTolerance, (double)packet.NewValue);
              break;
            }
          case Types.PropertyId.Group_SymetricalPitchLimits:
            {
              SetVersionAndUpdate(Types.PropertyId.Group_SymetricalPitchLimits, nVersion, ref _fieldSymetricalPitchLimits, (bool)packet.NewValue);
              break;
            }
          case Types.PropertyId.Group_PitchLimitErrorY:
            {
              SetVersionAndUpdate(Types.PropertyId.Group_PitchLimitErrorY, nVersion, ref _fieldPitchLimitErrorY, (double)packet.NewValue);
              break;
            }
          case Types.PropertyId.Group_Alignment:
            {
              SetVersionAndUpdate(Types.PropertyId.Group_Alignment, nVersion, ref _fieldAlignment, (int)packet.NewValue);
              break;
            }
          case Types.PropertyId.Group_LeadType:
            {
              // The lead type arrives as an object and is cast straight to the enum, unlike
              // LoadData, which casts from the contract's integer field.
              SetVersionAndUpdate(Types.PropertyId.Group_LeadType, nVersion, ref _fieldLeadType, (ProxyBizTypes.LeadType)packet.NewValue);
              break;
            }
          case Types.PropertyId.Group_OffsetZ:
            {
              SetVersionAndUpdate(Types.PropertyId.Group_OffsetZ, nVersion, ref _fieldOffsetZ, (double)packet.NewValue);
              break;
            }
          default:
            {
                OnCustomProcessUpdateNotification(packet);
                break;
            }
        }
      }
    }

    #endregion Notification Processing Method


    #region FindObject Interface Methods

    /// <summary>
    /// This method recursively searches the subnodes of this instance for an object with 
    /// the specified OID.  If found the object is returned.  If not found null is returned.
    /// </summary>
    /// <param name="nOid">Object OID.</param>
    /// <returns>IObject.</returns>
    public override ProxyArchInterfaces.IObject FindObject(int nOid)
    {
      // A public wrapper around InternalFindObject that logs the search and its outcome and
      // rethrows any failure after logging it.
      ProxyArchInterfaces.IObject foundObject = null;

      if (Common.Proxy.Logging.Logger.IsDebugEnabled)
      {
        Common.Proxy.Logging.Logger.DoLog("Starting Group[{1}]:FindObject({0})", nOid, OID);
      }

      try
      {
        foundObject = InternalFindObject(nOid);
      }
      catch (Exception exception)
      {
        Common.Proxy.Logging.Logger.DoLog("Group.FindObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, exception);
        throw;
      }
      finally
      {
        // The finally block runs even when an exception is rethrown. In that case foundObject is
        // still null, so "did not find" is logged next to the error.
        if (foundObject != null)
        {
          Common.Proxy.Logging.Logger.DoLog("Group[{2}].FindObject({0}) found object type: {1}", nOid, foundObject.GetType().Name, OID);
        }
        else
        {
          Common.Proxy.Logging.Logger.DoLog("Group[{1}].FindObject({0}) did not find Object", nOid, OID);
        }
      }

      return foundObject;
    }

    /// <summary>
    /// This method recursively searches the subnodes of this instance for an object with 
    /// the specified OID.  If found the object is returned.  If not found null is returned.
    /// </summary>
    /// <param name="nOid">Object OID.</param>
    /// <returns>IObject.</returns>
    public override ProxyArchInterfaces.IObject FindObjectDeep(int nOid)
    {
      // A public wrapper for the deep search, with the same logging and rethrow behaviour as
      // FindObject.
      ProxyArchInterfaces.IObject foundObject = null;

      if (Common.Proxy.Logging.Logger.IsDebugEnabled)
      {
        Common.Proxy.Logging.Logger.DoLog("Starting Group[{1}]:FindObjectDeep({0})", nOid, OID);
      }

      try
      {
        foundObject = InternalFindObjectDeep(nOid);
      }
      catch (Exception exception)
      {
        Common.Proxy.Logging.Logger.DoLog("Group.FindObjectDeep(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, exception);
        throw;
      }
      finally
      {
        if (foundObject != null)
        {
          Common.Proxy.Logging.Logger.DoLog("Group[{2}].FindObjectDeep({0}) found object type: {1}", nOid, foundObject.GetType().Name, OID);
        }
        else
        {
          Common.Proxy.Logging.Logger.DoLog("Group[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
        }
      }

      return foundObject;
    }

    /// <summary>
    /// This method recursively retrieves all the ServerObjects in the hierarchy belonging to this instance.
    /// </summary>
    /// <param name="bOnlyIncludeLoaded">Only include loaded objects.</param>
    /// <param name="nHierarchyLevel">Hierarchy level.</param>
    /// <param name="dictServerObjects">Dictionary of oids and hierarchy levels to add to.</param>
    public override void GetChildServerObjects(
      bool bOnlyIncludeLoaded,
      int nHierarchyLevel,
      Dictionary<ProxyArchBase.ServerObjectBase, int> dictServerObjects)
    {
      // A null dictionary is rejected before any logging or traversal.
      if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
      if (Common.Proxy.Logging.Logger.IsDebugEnabled)
      {
          Common.Proxy.Logging.Logger.DoLog("Starting Group[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
      }

      try
      {
        InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
      }
      catch (Exception exception)
      {
        Common.Proxy.Logging.Logger.DoLog("Group.GetChildServerObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, exception);
        throw;
      }
      finally
      {
        // The finally block logs the dictionary's count even after a failure, so it shows how many
        // objects had been added up to that point.
        Common.Proxy.Logging.Logger.DoLog("Group[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
      }
    }

    /// <summary>
    /// This method recursively retrieves all the objects in the hierarchy belonging to this instance.
    /// </summary>
    /// <param name="childObjects">List of child objects to add to.</param>
    public override void GetChildSubObjects(List<ProxyArchInterfaces.IObject> childObjects)
    {
      // A null list is rejected before InternalGetChildSubObjects adds this group.
      if (childObjects == null) throw new ArgumentNullException("childObjects");
      try
      {
        InternalGetChildSubObjects(childObjects);
      }
      catch (Exception exception)
      {
        Common.Proxy.Logging.Logger.DoLog("Group.GetChildSubObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, exception);
        throw;
      }
    }

    /// <summary>
    /// Find ServerObject.
    /// </summary>
    /// <param name="nServerObjectId">ServerObject OID.</param>
    /// <returns>Object.</returns>
    public override ProxyArchInterfaces.IObject FindServerObject(int nServerObjectId)
    {
      // Delegates to InternalFindServerObject, which searches only the lead's subtree and the
      // custom hook, never this group itself.
      ProxyArchInterfaces.IObject foundObject = null;

      if (Common.Proxy.Logging.Logger.IsDebugEnabled)
      {
        Common.Proxy.Logging.Logger.DoLog("Starting Group[{1}]:FindServerObject({0})", nServerObjectId, OID);
      }

      try
      {
        foundObject = InternalFindServerObject(nServerObjectId);
      }
      catch (Exception exception)
      {
        Common.Proxy.Logging.Logger.DoLog("Group.FindServerObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, exception);
        throw;
      }
      finally
      {
        if (foundObject != null)
        {
          Common.Proxy.Logging.Logger.DoLog("Group[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, foundObject.GetType().Name, OID);
        }
        else
        {
          Common.Proxy.Logging.Logger.DoLog("Group[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
        }
      }

      return foundObject;
    }

    /// <summary>
    /// This method recursively searches the subnodes of this instance for an object with 
    /// the specified OID. It returns true if the object exists in the hierarchy,
    /// false otherwise.
    /// </summary>
    /// <param name="nOid">Object OID.</param>
    /// <returns>bool.</returns>
    public override bool IsReferencedInHierarchy(int nOid)
    {
      // Delegates to InternalIsReferencedInHierarchy and logs the boolean result in the finally
      // block.
      bool found = false;

      if (Common.Proxy.Logging.Logger.IsDebugEnabled)
      {
        Common.Proxy.Logging.Logger.DoLog("Starting Group[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
      }

      try
      {
        found = InternalIsReferencedInHierarchy(nOid);
      }
      catch (Exception exception)
      {
        Common.Proxy.Logging.Logger.DoLog("Group.IsReferencedInHierarchy(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, exception);
        throw;
      }
      finally
      {
        Common.Proxy.Logging.Logger.DoLog("Group[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, found, OID);
      }
      return found;
    }

    #endregion FindObject Interface Methods

    #region Undo Support

    /// <summary>
    /// Reverses or reapplies one recorded change by swapping values. Only the first entry of the
    /// operation is used. For example, if Pitch was set from 0.75 to 1.0, the record holds 0.75.
    /// Undo sets the field to 0.75 and stores 1.0 in the record, so applying it again restores 1.0.
    /// No server call is made.
    /// </summary>
    void ProxyArchInterfaces.IUndo.Undo(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoOperation operation)
    {
      // Only index 0 is read, so any further entries in the operation are ignored by this method.
      var undoProperty = operation[0];
      Types.PropertyId propertyId = undoProperty.Id;
      object value = undoProperty.Value;

      switch (propertyId)
      {
      case Types.PropertyId.Group_NumberOfLeads:
        {
            Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldNumberOfLeads + "] Orig Value = [" + value + "].", "Undo");
            // The current value is boxed before it is overwritten, so it can be written back into
            // the record below.
            object temp = _fieldNumberOfLeads;	
            _fieldNumberOfLeads = (int)value;
            value = temp;
            break;
        }
      case Types.PropertyId.Group_Pitch:
        {
            Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldPitch + "] Orig Value = [" + value + "].", "Undo");
            object temp = _fieldPitch;	
            _fieldPitch = (double)value;
            value = temp;
            break;
        }
      case Types.PropertyId.Group_Angle:
        {
            Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldAngle + "] Orig Value = [" + value + "].", "Undo");
            object temp = _fieldAngle;	
            _fieldAngle = (double)value;
            value = temp;
            break;
        }
      case Types.PropertyId.Group_OffsetX:
        {
            Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOffsetX + "] Orig Value = [" + value + "].", "Undo");
            object temp = _fieldOffsetX;	
            _fieldOffsetX = (double)value;
            value = temp;
            break;
        }
      case Types.PropertyId.Group_OffsetY:
        {
            Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOffsetY + "] Orig Value = [" + value + "].", "Undo");
            object temp = _fieldOffsetY;	
            _fieldOffsetY = (double)value;
            value = temp;
            break;
        }
      case Types.PropertyId.Group_PitchLimitError:
        {
            Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldPitchLimitError + "] Orig Value = [" + value + "].", "Undo");
            object temp = _fieldPitchLimitError;	
            _fieldPitchLimitError = (double)value;
            value = temp;
            break;
        }
      case Types.PropertyId.Group_ColinearityTolerance:
        {
            Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldColinearityTolerance + "] Orig Value = [" + value + "].", "Undo");
            object temp = _fieldColinearityTolerance;	
            _fieldColinearityTolerance = (double)value;
            value = temp;
            break;
        }
      case Types.PropertyId.Group_SymetricalPitchLimits:
        {
            Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldSymetricalPitchLimits.ToString() + "] Orig Value = [" + value + "].", "Undo");
            object temp = _fieldSymetricalPitchLimits;	
            _fieldSymetricalPitchLimits = (bool)value;
            value = temp;
            break;
        }
      case Types.PropertyId.Group_PitchLimitErrorY:
        {
            Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldPitchLimitErrorY + "] Orig Value = [" + value + "].", "Undo");
            object temp = _fieldPitchLimitErrorY;	
            _fieldPitchLimitErrorY = (double)value;
            value = temp;
            break;
        }
      case Types.PropertyId.Group_Alignment:
        {
            Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldAlignment + "] Orig Value = [" + value + "].", "Undo");
            object temp = _fieldAlignment;	
            _fieldAlignment = (int)value;
            value = temp;
            break;
        }
      case Types.PropertyId.Group_LeadType:
        {
            Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldLeadType + "] Orig Value = [" + value + "].", "Undo");
            object temp = _fieldLeadType;	
            _fieldLeadType = (ProxyBizTypes.LeadType)value;
            value = temp;
            break;
        }
      case Types.PropertyId.Group_Lead:
        {
            Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldLead + "] Orig Value = [" + value + "].", "Undo");
            // The current lead is detached unless it is the very instance being restored. The
            // restored lead, if not null, is parented to this group and re-added to the cache, as
            // in the setter.
            if ((_fieldLead != null) && (!ReferenceEquals(_fieldLead, (ProxyArchBase.ObjectBase)value)))
            {
                _fieldLead.RemoveFromSubObjectCacheAndSetParentNull();
            }

            object temp = _fieldLead;
            _fieldLead = (ProxyArchBase.ObjectBase)value;	

            if (_fieldLead != null)
            {
                _fieldLead.SetParent(this, false);
                _fieldLead.AddToServerObjectSubObjectCache(this);
            }
            value = temp;
            break;
        }
      case Types.PropertyId.Group_OffsetZ:
        {
            Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOffsetZ + "] Orig Value = [" + value + "].", "Undo");
            object temp = _fieldOffsetZ;	
            _fieldOffsetZ = (double)value;
            value = temp;
            break;
        }
      // Property ids this class does not handle go to OnCustomUndo, and whatever it returns is
      // stored back into the record.
      default:
        {
          value = OnCustomUndo( propertyId, value );
          break;
        }
      }
      // Writing the previous current value into the record makes each Undo its own inverse.
      undoProperty.Value = value;

    }

    #endregion

    #region Internal FindObject Methods

    /// <summary>
    /// Searches in this order: this group, the lead's subtree, the lead itself, then the custom
    /// hook. The first match wins, and null comes back only when every step fails.
    /// </summary>
    public override ProxyArchInterfaces.IObject InternalFindObject(int nOid)
    {
      try
      {
        if (OID == nOid)
        {
          return this;
        }

        ProxyArchInterfaces.IObject foundObject = null;
        if (_fieldLead != null)
        {
          foundObject = _fieldLead.InternalFindObject(nOid);
          if (foundObject != null)
          {
            return foundObject;
          }
          // The lead's own OID is checked after its subtree search returns null.
          if (_fieldLead.OID == nOid)
          {
            return _fieldLead;
          }
        }

        foundObject = OnInternalFindObject(nOid);
        return foundObject;
      }
      catch (Exception exception)
      {
        Common.Proxy.Logging.Logger.DoLog("Group.InternalFindObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, exception);
        throw;
      }
    }


    /// <summary>
    /// Same order as InternalFindObject, but the deep variant is called on the lead.
    /// </summary>
    public override ProxyArchInterfaces.IObject InternalFindObjectDeep(int nOid)
    {
      try
      {
        ProxyArchInterfaces.IObject foundObject = null;

        if (OID == nOid)
        {
          return this;
        }

        if (_fieldLead != null)
        {
          foundObject = _fieldLead.InternalFindObjectDeep(nOid);
          if (foundObject != null)
          {
            return foundObject;
          }
          if (_fieldLead.OID == nOid)
          {
            return _fieldLead;
          }
        }


        foundObject = OnInternalFindObjectDeep(nOid);
        return foundObject;
      }
      catch (Exception exception)
      {
        Common.Proxy.Logging.Logger.DoLog("Group.InternalFindObjectDeep(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, exception);
        throw;
      }
    }

    /// <summary>
    /// This group's own id is not compared. Only the lead's subtree and the custom hook can produce
    /// a match.
    /// </summary>
    public override ProxyArchInterfaces.IObject InternalFindServerObject(int nServerObjectId)
    {
      try
      {
        ProxyArchInterfaces.IObject foundObject = null;

        if (_fieldLead != null)
        {
          foundObject = _fieldLead.InternalFindServerObject(nServerObjectId);
          if (foundObject != null)
          {
            return foundObject;
          }
        }


        foundObject = OnInternalFindServerObject(nServerObjectId);
        return foundObject;
      }
      catch (Exception exception)
      {
        Common.Proxy.Logging.Logger.DoLog("Group.InternalFindServerObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, exception);
        throw;
      }
    }

    /// <summary>
    /// Collects server objects below this group, each tagged with its depth.
    /// </summary>
    public override void InternalGetChildServerObjects(
        bool bOnlyIncludeLoaded,
        int nHierarchyLevel,
        Dictionary<ProxyArchBase.ServerObjectBase, int> dictServerObjects)
    {
      try
      {
        // The depth grows by one before the lead is visited. For example, a call at level 2 passes
        // level 3 to the lead and to the hook.
        nHierarchyLevel++;
        if (_fieldLead != null)
        {
          // Resource-object leads are not traversed, so server objects under them are not
          // collected.
          if (!_fieldLead.IsResourceObject)
          {
            _fieldLead.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
          }
        }

        OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
      }
      catch (Exception exception)
      {
        Common.Proxy.Logging.Logger.DoLog("Group.InternalGetChildServerObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, exception);
        throw;
      }
    }

    /// <summary>
    /// Adds this group first, then the lead's subtree, then whatever the custom hook adds. A lead
    /// that is a resource object or a named object is left out with everything under it.
    /// </summary>
    public override void InternalGetChildSubObjects( List<ProxyArchInterfaces.IObject> childObjects )
    {
      try
      {
        childObjects.Add(this);
        if (_fieldLead != null)
        {
          if ((!_fieldLead.IsResourceObject) && (!_fieldLead.IsNamedObject))
          {
            _fieldLead.InternalGetChildSubObjects(childObjects);
          }
        }


        OnInternalGetChildSubObjects(childObjects);
      }
      catch (Exception exception)
      {
        Common.Proxy.Logging.Logger.DoLog("Group.InternalGetChildSubObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, exception);
        throw;
      }
    }

    /// <summary>
    /// Returns true when the OID is this group, anything in the lead's subtree or the lead itself.
    /// Otherwise the custom hook decides.
    /// </summary>
    public override bool InternalIsReferencedInHierarchy(int nOid)
    {
      try
      {
        if (OID == nOid)
        {
            return true;
        }

        if (_fieldLead != null)
        {
          if (_fieldLead.InternalIsReferencedInHierarchy(nOid))
          {
            return true;
          }
          if (_fieldLead.OID == nOid)
          {
            return true;
          }
        }

        return OnInternalIsReferencedInHierarchy(nOid);
      }
      catch (Exception exception)
      {
        Common.Proxy.Logging.Logger.DoLog("Group.InternalIsReferencedInHierarchy(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, exception);
        throw;
      }
    }

    #endregion Internal FindObject Methods

  }  // End of class Group

}  // End of namespace
