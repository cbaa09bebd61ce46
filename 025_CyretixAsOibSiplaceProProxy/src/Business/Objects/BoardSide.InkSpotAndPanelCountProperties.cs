/*
 * Gives the BoardSide proxy a set of properties that read or change the board side's settings
 * through a remote service channel. Every accessor that talks to the channel uses the same loop:
 * it retries while the session's retry counter is below its maximum, calls the channel only when
 * the service is marked alive or the session is initializing, and sends communication and socket
 * errors to a shared helper that gets the counter by reference. Writes run inside a
 * TransactionScope that is committed after the loop. EnforceMeasureOfHeightMeasurementPoints and
 * Name keep a local field that changes only after the server accepts a value, and they record the
 * old value with the RollbackManager. The other properties hold no local copy and ask the server
 * on every read. Fiducial references are turned into proxy objects on read and sent as OIDs on
 * write.
 */
using Cyretix.As.Oib.SiplacePro.Types;
using System;
using System.Collections;
using System.ComponentModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

using ProxyData = Cyretix.As.Oib.SiplacePro.Contracts.Data;
using ProxyBizTypes = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
  /// <summary>
  /// General settings for the board side of a PCB.
  /// </summary>
  public sealed partial class BoardSide : NonServerObjectBase
  {
    #region public properties block

    /// <summary>
    /// If switched on all measurement points of the board side (including these on the subpanels) are measured even if no touchless placement is used.
    /// </summary>
    [Model(true)]
    [Documentation("If switched on all measurement points of the board side (including these on the subpanels) are measured even if no touchless placement is used.")]
    [PropertyStereoType(PropertyType.Primitive)]
    [DefaultValue(false)]
    public bool EnforceMeasureOfHeightMeasurementPoints
    {
      // Returns the cached field without a server round trip. In this file the field changes only
      // after the channel call in the setter succeeds.
      get
      {
        return _fieldEnforceMeasureOfHeightMeasurementPoints;
      }
      set
      {
        // An unchanged value returns before a transaction is opened or the server is contacted.
        if (_fieldEnforceMeasureOfHeightMeasurementPoints.Equals(value))
        {
          return;
        }

        // The scope covers the whole retry loop. If an exception escapes, the using block disposes
        // the scope without reaching Commit.
        using (TransactionScope tc = new TransactionScope(SessionInstance))
        {
          // The loop ends on a break after a successful call or on a rethrown exception. It also
          // ends when the helper calls, which get this counter by reference, raise it to
          // MaxNumberOfRetryAttempts.
          Int32 retryCount = 0;
          while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {
              // The channel is tried only while the service is marked alive or the session is
              // still initializing. Otherwise the helper checks liveness and may change the
              // counter, and the loop runs again.
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
              {
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
              }
              else
              {
                // The server is updated first. If this call throws, the rollback record and the
                // cached field stay as they were.
                GetChannel().set_EnforceMeasureOfHeightMeasurementPoints(OID, ParentId, ServerObjectId, (System.Boolean)value);
                // The argument is read before the next line overwrites the field, so the
                // RollbackManager receives the previous value, not the new one.
                RollbackManager.Set(_fieldEnforceMeasureOfHeightMeasurementPoints, PropertyId.BoardSide_EnforceMeasureOfHeightMeasurementPoints, this);
                // Example: the field holds false and true is assigned. The server gets true, the
                // rollback entry gets false, and only then does the field become true.
                _fieldEnforceMeasureOfHeightMeasurementPoints = value;
                //Set the FlagIsServiceAlive flag
                SessionInstance.IsServiceAlive = true;
                // Leaves the retry loop at once, so a successful write is sent only once.
                break;
              }
            }
            catch (System.ServiceModel.CommunicationException e)
            {
              // Transient WCF failures are handed to the shared helper together with the counter.
              // The loop then tries again unless the helper has raised the counter to the limit.
              ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
            }
            catch (Exception e)
            {
              // Any other exception is logged and rethrown with `throw;`, which keeps the original
              // stack trace. No further retry is made.
              Logger.DoLog("BoardSide:bool EnforceMeasureOfHeightMeasurementPoints: Got exception!", Logger.LogLevel.Error, e);
              throw;
            }
          }

          // Reached only when the loop ends without an exception escaping.
          tc.Commit();
        }
      }
    }
    
    /// <summary>
    /// List of vacuum tools, where one of those has to be used in each production area where the board side is produced.
    /// </summary>
    [Model(true)]
    [Documentation("List of vacuum tools, where one of those has to be used in each production area where the board side is produced.")]
    [PropertyStereoType(PropertyType.Collection)]
    [CollectionType("VacuumToolSettings", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public ListProxy<VacuumToolSettings> VacuumToolList
    {
      // Returns the same list instance on every read. With no setter, callers change the list's
      // contents rather than replace it.
      get
      {
        return _fieldVacuumToolList;
      }
    }
    
    /// <summary>
    /// Specify if the Board is Mirrored or not.
    /// </summary>
    [Model(false)]
    [Documentation("Specify if the Board is Mirrored or not.")]
    [DefaultValue(false)]
    public bool Mirrored
    {
      get
      {
        // No local field backs this property, so every read is a server call. The result is false
        // if the loop ends without a successful call.
        System.Boolean returnValue = false;
        Int32 retryCount = 0;
        while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
        {
          try
          {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
            }
            else
            {
              // The channel result is cast to Boolean. A value of another type throws
              // InvalidCastException, which reaches the general catch and is rethrown.
              returnValue = (System.Boolean)GetChannel().get_Mirrored(OID, ParentId, ServerObjectId);
              //Set the FlagIsServiceAlive flag
              SessionInstance.IsServiceAlive = true;
              break;
            }
          }
          catch (System.ServiceModel.CommunicationException e)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
          }
          catch (System.Net.Sockets.SocketException e)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
          }
          catch (Exception e)
          {
            Logger.DoLog("BoardSide:bool Mirrored: Got exception!", Logger.LogLevel.Error, e);
            throw;
          }
        }
        return returnValue;
      }
      set
      {
        // The setter has no equality check and no rollback record. Every assignment reaches the
        // server, even one that repeats the current value, and nothing is held locally to restore.
        using (TransactionScope tc = new TransactionScope(SessionInstance))
        {
          Int32 retryCount = 0;
          while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
              {
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
              }
              else
              {
                // Only the server keeps this value. A later read of Mirrored fetches it again
                // rather than using anything stored here.
                GetChannel().set_Mirrored(OID, ParentId, ServerObjectId, (System.Boolean)value);
                //Set the FlagIsServiceAlive flag
                SessionInstance.IsServiceAlive = true;
                break;
              }
            }
            catch (System.ServiceModel.CommunicationException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
            }
            catch (Exception e)
            {
              Logger.DoLog("BoardSide:bool Mirrored: Got exception!", Logger.LogLevel.Error, e);
              throw;
            }
          }

          tc.Commit();
        }
      }
    }

    /// <summary>
    /// Returns a static string Array of the available InkSpots for this Panel
    /// </summary>
    [Model(false)]
    [Documentation("Returns a static string Array of the available InkSpots for this Panel")]
    public System.Collections.ArrayList InkSpotNameList
    {
      get
      {
        // Stays null if the loop ends without a successful call, so callers see null rather than
        // an empty list in that case.
        System.Collections.ArrayList returnValue = null;
        Int32 retryCount = 0;
        while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
        {
          try
          {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
            }
            else
            {
              // The server's return value is cast to ArrayList. The list is fetched anew on every
              // read and is not cached on this object.
              returnValue = (System.Collections.ArrayList)GetChannel().get_InkSpotNameList(OID, ParentId, ServerObjectId);
              //Set the FlagIsServiceAlive flag
              SessionInstance.IsServiceAlive = true;
              break;
            }
          }
          catch (System.ServiceModel.CommunicationException e)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
          }
          catch (System.Net.Sockets.SocketException e)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
          }
          catch (Exception e)
          {
            Logger.DoLog("BoardSide:System.Collections.ArrayList InkSpotNameList: Got exception!", Logger.LogLevel.Error, e);
            throw;
          }
        }
        return returnValue;
      }
    }
    
    /// <summary>
    /// Name of the selected Ink Spot (from Ink Spot List)
    /// </summary>
    [Model(false)]
    public System.String InkSpotName
    {
      get
      {
        // Null is returned both when the server returns null and when the loop ends without a
        // successful call.
        System.String returnValue = null;
        Int32 retryCount = 0;
        while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
        {
          try
          {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
            }
            else
            {
              returnValue = (System.String)GetChannel().get_InkSpotName(OID, ParentId, ServerObjectId);
              //Set the FlagIsServiceAlive flag
              SessionInstance.IsServiceAlive = true;
              break;
            }
          }
          catch (System.ServiceModel.CommunicationException e)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
          }
          catch (System.Net.Sockets.SocketException e)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
          }
          catch (Exception e)
          {
            Logger.DoLog("BoardSide:string InkSpotName: Got exception!", Logger.LogLevel.Error, e);
            throw;
          }
        }
        return returnValue;
      }
      set
      {
        // Written straight through to the server with no equality check, so a null value is also
        // passed on unchanged.
        using (TransactionScope tc = new TransactionScope(SessionInstance))
        {
          Int32 retryCount = 0;
          while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
              {
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
              }
              else
              {
                GetChannel().set_InkSpotName(OID, ParentId, ServerObjectId, (System.String)value);
                //Set the FlagIsServiceAlive flag
                SessionInstance.IsServiceAlive = true;
                break;
              }
            }
            catch (System.ServiceModel.CommunicationException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
            }
            catch (Exception e)
            {
              Logger.DoLog("BoardSide:string InkSpotName: Got exception!", Logger.LogLevel.Error, e);
              throw;
            }
          }

          tc.Commit();
        }
      }
    }
    
    /// <summary>
    /// Selected InkSpot. Has to be a Fiducial from the BoardSide
    /// </summary>
    [Model(false)]
    public FiducialPlacement InkSpot
    {
      get
      {
        // Null here means either no ink spot is selected on the server or the loop ended without a
        // successful call.
        FiducialPlacement returnValue = null;
        Int32 retryCount = 0;
        while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
        {
          try
          {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
            }
            else
            {
              // The channel returns a data object, not a proxy. It must be mapped to a
              // FiducialPlacement before it can be returned.
              ProxyData.Business.Objects.FiducialPlacement retVal = GetChannel().get_InkSpotNi(OID, ParentId, ServerObjectId);
              // A null data object is left as a null result. The mapping helper is called only for
              // a real object.
              if (retVal != null)
              {
                // Maps the data object to a FiducialPlacement proxy in this session, with this
                // BoardSide passed as the owner.
                returnValue = ObjectInstanceHelper.GetOrCreateNonserver<ProxyData.Business.Objects.FiducialPlacement, FiducialPlacement>(SessionInstance, retVal, this, true);
              }
              //Set the FlagIsServiceAlive flag
              SessionInstance.IsServiceAlive = true;
              break;
            }
          }
          catch (System.ServiceModel.CommunicationException e)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
          }
          catch (System.Net.Sockets.SocketException e)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
          }
          catch (Exception e)
          {
            Logger.DoLog("BoardSide:ProxyBiz.FiducialPlacement InkSpot: Got exception!", Logger.LogLevel.Error, e);
            throw;
          }
        }
        return returnValue;

      }

      set
      {
        // Reading the current value goes through the getter, so one more server round trip, with
        // its own retries, happens before any write.
        FiducialPlacement oldValue = InkSpot;

        // Returns early when both values are null or the old value equals the new one. Example:
        // old null and new non-null goes on to the write.
        if ((oldValue != null && oldValue.Equals(value)) || (oldValue == null && value == null))
        {
          return;
        }

        // Runs before the transaction opens and before any channel call, so a value that fails
        // this check never reaches the server.
        ValidateObjectSessionInstances(value);

        using (TransactionScope tc = new TransactionScope(SessionInstance))
        {
          Int32 retryCount = 0;
          while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
              {
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
              }
              else
              {
                // A non-null value is sent by its OID through the Ref variant. Null is sent as an
                // empty Int32? through the plain setter to clear the selection.
                if (value != null)
                {
                  GetChannel().set_InkSpotRef(OID, ParentId, ServerObjectId, new Int32?(value.OID));
                }
                else
                {
                  GetChannel().set_InkSpot(OID, ParentId, ServerObjectId, new Int32?());
                }
                //Set the FlagIsServiceAlive flag
                SessionInstance.IsServiceAlive = true;
                break;
              }
            }
            catch (System.ServiceModel.CommunicationException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
            }
            catch (Exception e)
            {
              Logger.DoLog("BoardSide:ProxyBiz.FiducialPlacement InkSpot: Got exception!", Logger.LogLevel.Error, e);
              throw;
            }
          }

          // Unlike the cached-field properties, no local state is updated here. The next read of
          // InkSpot asks the server again.
          tc.Commit();
        }
      }
    }

    /// <summary>
    /// Determines whether the board side is a substrate or a carrier.
    /// </summary>
    [Model(false)]
    public global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide BoardSideType
    {
      get
      {
        // Undefined is returned when the loop ends without a successful call.
        global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide returnValue = global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide.Undefined;
        Int32 retryCount = 0;
        while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
        {
          try
          {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
            }
            else
            {
              // The integer from the server is cast directly to the enum. The cast does not check
              // the value, so a number with no named member passes through unchanged.
              returnValue = (global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide)GetChannel().get_BoardSideType_Int(OID, ParentId, ServerObjectId);
              //Set the FlagIsServiceAlive flag
              SessionInstance.IsServiceAlive = true;
              break;
            }
          }
          catch (System.ServiceModel.CommunicationException e)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
          }
          catch (System.Net.Sockets.SocketException e)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
          }
          catch (Exception e)
          {
            Logger.DoLog("BoardSide:ProxyBizTypes.BoardSide BoardSideType: Got exception!", Logger.LogLevel.Error, e);
            throw;
          }
        }
        return returnValue;
      }
    }
    
    /// <summary>
    /// Returns the number sub panels present on the board.
    /// </summary>
    [Model(false)]
    public Int32 SubPanelCount
    {
      get
      {
        // Zero is returned when the loop ends without success, which looks the same as a board
        // with no sub panels.
        Int32 returnValue = 0;
        Int32 retryCount = 0;
        while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
        {
          try
          {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
            }
            else
            {
              // Counted on the server at each read. Nothing is cached, so two reads can differ if
              // the board changes in between.
              returnValue = (System.Int32)GetChannel().get_SubPanelCount(OID, ParentId, ServerObjectId);
              //Set the FlagIsServiceAlive flag
              SessionInstance.IsServiceAlive = true;
              break;
            }
          }
          catch (System.ServiceModel.CommunicationException e)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
          }
          catch (System.Net.Sockets.SocketException e)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
          }
          catch (Exception e)
          {
            Logger.DoLog("BoardSide:int SubPanelCount: Got exception!", Logger.LogLevel.Error, e);
            throw;
          }
        }
        return returnValue;
      }
    }

    /// <summary>
    /// Name string of the board side. Required for backward-compatibility with the Line Computer.
    /// </summary>
    [Model(true)]
    [Documentation("Name string of the board side. Required for backward-compatibility with the Line Computer.")]
    [RangeValue(50)]
    [DefaultValue("")]
    public System.String Name
    {
      // Returns the cached field. Like EnforceMeasureOfHeightMeasurementPoints, it changes only
      // after a successful server write.
      get
      {
        return _fieldName;
      }
      set
      {
        // The static String.Equals treats two nulls as equal and returns early. Null and an empty
        // string are not equal, so switching between them still goes to the server.
        if (String.Equals(_fieldName, value))
        {
          return;
        }

        using (TransactionScope tc = new TransactionScope(SessionInstance))
        {
          Int32 retryCount = 0;
          while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
              {
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
              }
              else
              {
                // The value is passed to the server as given. No length or content check is made
                // in this setter.
                GetChannel().set_Name(OID, ParentId, ServerObjectId, (System.String)value);
                // Records the name before it is overwritten. This must stay ahead of the
                // assignment below, or the rollback entry would hold the new name.
                RollbackManager.Set(_fieldName, PropertyId.BoardSide_Name, this);
                _fieldName = value;
                //Set the FlagIsServiceAlive flag
                SessionInstance.IsServiceAlive = true;
                break;
              }
            }
            catch (System.ServiceModel.CommunicationException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
            }
            catch (Exception e)
            {
              Logger.DoLog("BoardSide:string Name: Got exception!", Logger.LogLevel.Error, e);
              throw;
            }
          }

          tc.Commit();
        }
      }
    }

    /// <summary>
    /// Determines the FiducialPlacement which is used by Barcode-Reader of the SP
    /// 
    /// </summary>
    [Model(false)]
    public FiducialPlacement BarcodeFiducial
    {
      get
      {
        // Follows the same pattern as InkSpot. Null means no barcode fiducial is set or the loop
        // ended without a successful call.
        FiducialPlacement returnValue = null;
        Int32 retryCount = 0;
        while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
        {
          try
          {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
            }
            else
            {
              // The Ni variant returns the data object. Null stays null, and anything else is
              // mapped to a proxy below.
              ProxyData.Business.Objects.FiducialPlacement retVal = GetChannel().get_BarcodeFiducialNi(OID, ParentId, ServerObjectId);
              if (retVal != null)
              {
                // Maps the data object to a FiducialPlacement proxy with this BoardSide as owner,
                // as the InkSpot getter does.
                returnValue = ObjectInstanceHelper.GetOrCreateNonserver<ProxyData.Business.Objects.FiducialPlacement, FiducialPlacement>(SessionInstance, retVal, this, true);
              }
              //Set the FlagIsServiceAlive flag
              SessionInstance.IsServiceAlive = true;
              break;
            }
          }
          catch (System.ServiceModel.CommunicationException e)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
          }
          catch (System.Net.Sockets.SocketException e)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
          }
          catch (Exception e)
          {
            Logger.DoLog("BoardSide:ProxyBiz.FiducialPlacement BarcodeFiducial: Got exception!", Logger.LogLevel.Error, e);
            throw;
          }
        }
        return returnValue;

      }

      set
      {
        // Needs a full server read, through the getter, before the comparison below.
        FiducialPlacement oldValue = BarcodeFiducial;

        // Both null, or an old value equal to the new one, skips the transaction and validation.
        if ((oldValue != null && oldValue.Equals(value)) || (oldValue == null && value == null))
        {
          return;
        }

        // Checked before the transaction is opened, so a value that fails never reaches the
        // channel.
        ValidateObjectSessionInstances(value);

        using (TransactionScope tc = new TransactionScope(SessionInstance))
        {
          Int32 retryCount = 0;
          while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
              {
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
              }
              else
              {
                // The Ref call carries the chosen fiducial's OID. Null clears the reference with
                // an empty Int32? through the plain setter.
                if (value != null)
                {
                  GetChannel().set_BarcodeFiducialRef(OID, ParentId, ServerObjectId, new Int32?(value.OID));
                }
                else
                {
                  GetChannel().set_BarcodeFiducial(OID, ParentId, ServerObjectId, new Int32?());
                }
                //Set the FlagIsServiceAlive flag
                SessionInstance.IsServiceAlive = true;
                break;
              }
            }
            catch (System.ServiceModel.CommunicationException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
            }
            catch (Exception e)
            {
              Logger.DoLog("BoardSide:ProxyBiz.FiducialPlacement BarcodeFiducial: Got exception!", Logger.LogLevel.Error, e);
              throw;
            }
          }

          tc.Commit();
        }
      }
    }

    /// <summary>
    /// Returns the total count of Panels that should be produced in this workorder
    /// </summary>
    [Model(false)]
    public Int32 TotalPanelCount
    {
      get
      {
        // Zero is returned when the loop ends without a successful call, the same as a real count
        // of zero.
        Int32 returnValue = 0;
        Int32 retryCount = 0;
        while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
        {
          try
          {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
            }
            else
            {
              // The total is fetched from the server on each read and is not stored locally.
              returnValue = (System.Int32)GetChannel().get_TotalPanelCount(OID, ParentId, ServerObjectId);
              //Set the FlagIsServiceAlive flag
              SessionInstance.IsServiceAlive = true;
              break;
            }
          }
          catch (System.ServiceModel.CommunicationException e)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
          }
          catch (System.Net.Sockets.SocketException e)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
          }
          catch (Exception e)
          {
            Logger.DoLog("BoardSide:int TotalPanelCount: Got exception!", Logger.LogLevel.Error, e);
            throw;
          }
        }
        return returnValue;
      }

    }

    /// <summary>
    /// Determines whether the position correction that is based on the auto teach result is applied rigid (true) or single-axis (false). (OBSOLETE. To be removed with the next major release step)
    /// </summary>
    [Model(false)]
    public Boolean IsRigidBodyPositionCorrection
    {
      get
      {
        // Read from the server each time, with false as the result if no attempt succeeds.
        System.Boolean returnValue = false;
        Int32 retryCount = 0;
        while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
        {
          try
          {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
            }
            else
            {
              returnValue = (System.Boolean)GetChannel().get_IsRigidBodyPositionCorrection(OID, ParentId, ServerObjectId);
              //Set the FlagIsServiceAlive flag
              SessionInstance.IsServiceAlive = true;
              break;
            }
          }
          catch (System.ServiceModel.CommunicationException e)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
          }
          catch (System.Net.Sockets.SocketException e)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
          }
          catch (Exception e)
          {
            Logger.DoLog("BoardSide:bool IsRigidBodyPositionCorrection: Got exception!", Logger.LogLevel.Error, e);
            throw;
          }
        }
        return returnValue;
      }
      set
      {
        // As with Mirrored, there is no equality check and no rollback record, so repeated
        // assignments each reach the server.
        using (TransactionScope tc = new TransactionScope(SessionInstance))
        {
          Int32 retryCount = 0;
          while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
              {
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
              }
              else
              {
                // This value is kept only on the server. No local field is updated after the call.
                GetChannel().set_IsRigidBodyPositionCorrection(OID, ParentId, ServerObjectId, (System.Boolean)value);
                //Set the FlagIsServiceAlive flag
                SessionInstance.IsServiceAlive = true;
                break;
              }
            }
            catch (System.ServiceModel.CommunicationException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
            }
            catch (Exception e)
            {
              Logger.DoLog("BoardSide:bool IsRigidBodyPositionCorrection: Got exception!", Logger.LogLevel.Error, e);
              throw;
            }
          }

          // Commits the scope that was opened for this write after the retry loop has ended.
          tc.Commit();
        }
      }
    }
    #endregion
  }
}
