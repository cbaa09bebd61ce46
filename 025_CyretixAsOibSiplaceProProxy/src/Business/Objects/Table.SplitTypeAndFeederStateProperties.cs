/*
 * Exposes a set of Table properties: offsets, a frozen flag, split level, split mode, table type
 * and several feeder queries. Each one is read from or written to a remote server object through
 * the session's channel, keyed by the table's OID. Every remote call sits inside the same bounded
 * retry loop, which shares the session's alive flag and retry limit with the ReliableChannelHelper
 * calls. Setters wrap the loop in a TransactionScope and commit after it. Setters that keep a
 * local field record the old value with the RollbackManager before replacing it, so the change can
 * be undone.
 */
using Cyretix.As.Oib.SiplacePro.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
  using System;
  
  using System.ComponentModel;
  using System.Net.Sockets;
  using System.Runtime.Serialization;
  using System.ServiceModel;
  using Cyretix.As.Oib.Common.Proxy;
  using Cyretix.As.Oib.Common.Proxy.Logging;
  using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
  using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
  using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
  using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
  using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
  using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
  using Cyretix.As.Oib.SiplacePro.Proxy.Types;

  public sealed partial class Table : ServerObjectBase, IDeserializationCallback, IProxy, IUndo
  {
    /// <summary>
    /// Gets or sets the OffsetY.
    /// </summary>
    [DefaultValue(0)]
    [Documentation("Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.")]
    [Model(true)]
    [PropertyStereoType(PropertyType.Primitive)]
    public Double OffsetY
    {
      // Returns the locally cached value and makes no server call; the field only changes after
      // the setter's remote write returns without throwing.
      get
      {
        return this._fieldOffsetY;
      }
      set
      {
        // Double.Equals treats two NaN values as equal, so assigning NaN again is skipped without
        // opening a transaction or calling the server.
        if (this._fieldOffsetY.Equals(value))
        {
          return;
        }

        // The scope ties this write to the session, so the remote set and the rollback entry fall
        // in one unit that is committed after the retry loop.
        using (var transactionScope = new TransactionScope(this.SessionInstance))
        {
          // num counts attempts and is changed only by the ReliableChannelHelper calls, which get
          // it by ref. The loop therefore ends on a successful write, on a rethrown exception, or
          // once those helpers have moved num up to MaxNumberOfRetryAttempts. With a limit of 0
          // the body never runs, and the setter commits with no remote call and no change to the
          // field.
          var num = 0;
          while (num < this.SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {
              // While the session is marked not alive, and is not in its initializing phase, this
              // pass only triggers a liveness check and then loops again without writing anything.
              if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
              {
                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref num);
              }
              else
              {
                // The remote write runs first, so if it throws, neither the rollback entry nor the
                // local field has been touched yet.
                this.GetChannel().set_OffsetY(this.OID, (Double)value);
                // The old value is recorded under this property's id before the field is
                // overwritten, so an undo restores the value that was in effect before this
                // assignment.
                this.RollbackManager.Set(this._fieldOffsetY, PropertyId.Table_OffsetY, this);
                this._fieldOffsetY = value;
                // A successful round trip marks the session alive again, so later calls skip the
                // liveness check.
                this.SessionInstance.IsServiceAlive = true;
                break;
              }
            }
            catch (CommunicationException ex)
            {
              // Communication and socket failures are not rethrown here; the helper receives the
              // counter and the session, and the loop runs again while num stays under the limit.
              ReliableChannelHelper.HandleCommunicationError(ref num, ex, this.SessionInstance);
            }
            catch (SocketException ex2)
            {
              ReliableChannelHelper.HandleCommunicationError(ref num, ex2, this.SessionInstance);
            }
            catch (Exception ex)
            {
              // Any other exception is logged with the property name and rethrown unchanged. The
              // using block disposes the transaction scope without reaching Commit.
              Logger.DoLog("Table:double OffsetY: Got exception!", Logger.LogLevel.Error, ex);
              throw;
            }
          }

          // Reached after a successful break, or when the retry loop has run out.
          transactionScope.Commit();
        }
      }
    }

    /// <summary>
    /// Gets or sets the OffsetZ.
    /// </summary>
    [DefaultValue(0)]
    [Documentation("Offset Z vector relative to the parent object.  Default: 0.0 mm")]
    [Model(true)]
    [PropertyStereoType(PropertyType.Primitive)]
    public Double OffsetZ
    {
      // Cached read, with the same rules as OffsetY: no server call is made.
      get
      {
        return this._fieldOffsetZ;
      }
      set
      {
        // An unchanged value returns before any transaction or network traffic.
        if (this._fieldOffsetZ.Equals(value))
        {
          return;
        }

        using (var transactionScope = new TransactionScope(this.SessionInstance))
        {
          var num = 0;
          while (num < this.SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {
              if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
              {
                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref num);
              }
              else
              {
                // Same order as OffsetY: remote write first, then the rollback record, then the
                // local field, so a failed call leaves this object unchanged.
                this.GetChannel().set_OffsetZ(this.OID, (Double)value);
                this.RollbackManager.Set(this._fieldOffsetZ, PropertyId.Table_OffsetZ, this);
                this._fieldOffsetZ = value;
                this.SessionInstance.IsServiceAlive = true;
                break;
              }
            }
            catch (CommunicationException ex)
            {
              ReliableChannelHelper.HandleCommunicationError(ref num, ex, this.SessionInstance);
            }
            catch (SocketException ex2)
            {
              ReliableChannelHelper.HandleCommunicationError(ref num, ex2, this.SessionInstance);
            }
            catch (Exception ex)
            {
              // Exceptions other than communication or socket errors end the retry loop and
              // propagate to the caller.
              Logger.DoLog("Table:double OffsetZ: Got exception!", Logger.LogLevel.Error, ex);
              throw;
            }
          }

          transactionScope.Commit();
        }
      }
    }

    /// <summary>
    /// Gets the Comments.
    /// </summary>
    [Documentation("Comments")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [Model(true)]
    [CollectionType("int", CollectionTypeAttribute.PartType.Key, IsMandatoryPart = true, ObjectStereotype = ObjectStereotype.Int)]
    [CollectionType("string", CollectionTypeAttribute.PartType.Value, IsMandatoryPart = true, ObjectStereotype = ObjectStereotype.String)]
    [PropertyStereoType(PropertyType.Collection)]
    public DictionaryProxy<Int32, String> Comments => this._fieldComments;

    /// <summary>
    /// Gets or sets the Frozen.
    /// </summary>
    [DefaultValue(false)]
    [Documentation("A frozen table won't be touched by the optimzer, in case a setup otpimization will be performed.")]
    [Model(true)]
    [PropertyStereoType(PropertyType.Primitive)]
    public Boolean Frozen
    {
      // Local cached flag; no server call.
      get
      {
        return this._fieldFrozen;
      }
      set
      {
        // Assigning the current value is a no-op and creates no rollback entry.
        if (this._fieldFrozen.Equals(value))
        {
          return;
        }

        using (var transactionScope = new TransactionScope(this.SessionInstance))
        {
          var num = 0;
          while (num < this.SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {
              if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
              {
                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref num);
              }
              else
              {
                // The Boolean goes to the server unchanged. The local field is updated only after
                // this call returns without throwing.
                this.GetChannel().set_Frozen(this.OID, value);
                // The previous flag is stored first so an undo can put it back.
                this.RollbackManager.Set(this._fieldFrozen, PropertyId.Table_Frozen, this);
                this._fieldFrozen = value;
                this.SessionInstance.IsServiceAlive = true;
                break;
              }
            }
            catch (CommunicationException ex)
            {
              ReliableChannelHelper.HandleCommunicationError(ref num, ex, this.SessionInstance);
            }
            catch (SocketException ex2)
            {
              ReliableChannelHelper.HandleCommunicationError(ref num, ex2, this.SessionInstance);
            }
            catch (Exception ex)
            {
              Logger.DoLog("Table:bool Frozen: Got exception!", Logger.LogLevel.Error, ex);
              throw;
            }
          }

          transactionScope.Commit();
        }
      }
    }

    /// <summary>
    /// Gets the TrackInformations.
    /// </summary>
    [Documentation("Contains additional information for tracks on the table. The map key is the track number of the concerned track.")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [Model(true)]
    [CollectionType("int", CollectionTypeAttribute.PartType.Key, IsMandatoryPart = true, ObjectStereotype = ObjectStereotype.Int)]
    [CollectionType("TrackInformation", CollectionTypeAttribute.PartType.Value, IsMandatoryPart = true, ObjectStereotype = ObjectStereotype.Object)]
    [PropertyStereoType(PropertyType.Collection)]
    public DictionaryProxy<Int32, TrackInformation> TrackInformations => this._fieldTrackInformations;

    /// <summary>
    /// Gets the ExternalLinks.
    /// </summary>
    [Documentation("Collection which contains references to external documents.")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [Model(true)]
    [CollectionType("ExternalLink", CollectionTypeAttribute.PartType.Value, IsMandatoryPart = true, ObjectStereotype = ObjectStereotype.Object)]
    [PropertyStereoType(PropertyType.Collection)]
    public ListProxy<ExternalLink> ExternalLinks => this._fieldExternalLinks;

    /// <summary>
    /// Gets or sets the SplitLevel.
    /// </summary>
    [RangeValue(0, 1000)]
    [DefaultValue(0)]
    [Documentation("In Split Table Mode the is attribute determines the track count which is used for the left area. The remaining tracks of the table belong to the rigth area.")]
    [Model(true)]
    public Int32 SplitLevel
    {
      // Cached value only; no server call.
      get
      {
        return this._fieldSplitLevel;
      }
      set
      {
        // Skips the write when the level is unchanged.
        if (this._fieldSplitLevel.Equals(value))
        {
          return;
        }

        using (var transactionScope = new TransactionScope(this.SessionInstance))
        {
          var num = 0;
          while (num < this.SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {
              if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
              {
                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref num);
              }
              else
              {
                // The value is forwarded exactly as given. The 0 to 1000 bound appears here only
                // as RangeValue metadata on the property.
                this.GetChannel().set_SplitLevel(this.OID, value);
                // The rollback entry holds the previous level and is written only after the server
                // accepted the new one.
                this.RollbackManager.Set(this._fieldSplitLevel, PropertyId.Table_SplitLevel, this);
                this._fieldSplitLevel = value;
                this.SessionInstance.IsServiceAlive = true;
                break;
              }
            }
            catch (CommunicationException ex)
            {
              ReliableChannelHelper.HandleCommunicationError(ref num, ex, this.SessionInstance);
            }
            catch (SocketException ex2)
            {
              ReliableChannelHelper.HandleCommunicationError(ref num, ex2, this.SessionInstance);
            }
            catch (Exception ex)
            {
              Logger.DoLog("Table:int SplitLevel: Got exception!", Logger.LogLevel.Error, ex);
              throw;
            }
          }

          transactionScope.Commit();
        }
      }
    }

    /// <summary>
    /// Gets the IsInSplitMode.
    /// </summary>
    [Documentation("Returns true in case a table is selected for the optimizers the split table mode feature.")]
    [Model(false)]
    public Boolean IsInSplitMode
    {
      // No local field backs this property, so every read is a full remote call with its own retry
      // loop.
      get
      {
        // If the loop ends without a successful call, for example when the retry limit is 0 or the
        // helpers exhaust it, the getter returns false instead of throwing.
        var result = false;
        var num = 0;
        while (num < this.SessionInstance.MaxNumberOfRetryAttempts)
        {
          try
          {
            if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref num);
            }
            else
            {
              result = this.GetChannel().get_IsInSplitMode(this.OID);
              this.SessionInstance.IsServiceAlive = true;
              break;
            }
          }
          catch (CommunicationException ex)
          {
            ReliableChannelHelper.HandleCommunicationError(ref num, ex, this.SessionInstance);
          }
          catch (SocketException ex2)
          {
            ReliableChannelHelper.HandleCommunicationError(ref num, ex2, this.SessionInstance);
          }
          catch (Exception ex)
          {
            Logger.DoLog("Table:bool IsInSplitMode: Got exception!", Logger.LogLevel.Error, ex);
            throw;
          }
        }

        return result;
      }
      // Unlike the other setters, this one has no equality check and no RollbackManager entry.
      // Every assignment reaches the server, and an undo through this object does not revert it.
      set
      {
        using (var transactionScope = new TransactionScope(this.SessionInstance))
        {
          var num = 0;
          while (num < this.SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {
              if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
              {
                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref num);
              }
              else
              {
                // Only the server holds this state; nothing is cached locally after the write.
                this.GetChannel().set_IsInSplitMode(this.OID, (Boolean)value);
                this.SessionInstance.IsServiceAlive = true;
                break;
              }
            }
            catch (CommunicationException ex)
            {
              ReliableChannelHelper.HandleCommunicationError(ref num, ex, this.SessionInstance);
            }
            catch (SocketException ex2)
            {
              ReliableChannelHelper.HandleCommunicationError(ref num, ex2, this.SessionInstance);
            }
            catch (Exception ex)
            {
              Logger.DoLog("Table:bool IsInSplitMode: Got exception!", Logger.LogLevel.Error, ex);
              throw;
            }
          }

          // Commits the scope even though no rollback entry was added for this change.
          transactionScope.Commit();
        }
      }
    }

    /// <summary>
    /// Gets the IsConstant.
    /// </summary>
    [Documentation("Returns true in case a table has been optimized by the SiClusterProfessional constant table optimizer.")]
    [Model(false)]
    public Boolean IsConstant
    {
      // Read-only and fetched from the server on each access; nothing is cached.
      get
      {
        // Returned as false when no attempt succeeds within the retry limit.
        var result = false;
        var num = 0;
        while (num < this.SessionInstance.MaxNumberOfRetryAttempts)
        {
          try
          {
            if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref num);
            }
            else
            {
              result = this.GetChannel().get_IsConstant(this.OID);
              this.SessionInstance.IsServiceAlive = true;
              break;
            }
          }
          catch (CommunicationException ex)
          {
            ReliableChannelHelper.HandleCommunicationError(ref num, ex, this.SessionInstance);
          }
          catch (SocketException ex2)
          {
            ReliableChannelHelper.HandleCommunicationError(ref num, ex2, this.SessionInstance);
          }
          catch (Exception ex)
          {
            Logger.DoLog("Table:bool IsConstant: Got exception!", Logger.LogLevel.Error, ex);
            throw;
          }
        }

        return result;
      }
    }

    /// <summary>
    /// Gets the HasTrayFeeders.
    /// </summary>
    [Model(false)]
    public Boolean HasTrayFeeders
    {
      // Queried from the server on each read, with the same retry and fallback behavior as
      // IsConstant.
      get
      {
        var result = false;
        var num = 0;
        while (num < this.SessionInstance.MaxNumberOfRetryAttempts)
        {
          try
          {
            if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref num);
            }
            else
            {
              // The answer is computed on the server for this table's OID. The proxy keeps no
              // feeder list to derive it from.
              result = this.GetChannel().get_HasTrayFeeders(this.OID);
              this.SessionInstance.IsServiceAlive = true;
              break;
            }
          }
          catch (CommunicationException ex)
          {
            ReliableChannelHelper.HandleCommunicationError(ref num, ex, this.SessionInstance);
          }
          catch (SocketException ex2)
          {
            ReliableChannelHelper.HandleCommunicationError(ref num, ex2, this.SessionInstance);
          }
          catch (Exception ex)
          {
            Logger.DoLog("Table:bool HasTrayFeeders: Got exception!", Logger.LogLevel.Error, ex);
            throw;
          }
        }

        return result;
      }
    }

    /// <summary>
    /// Gets or sets the Type.
    /// </summary>
    [Documentation("Specify the table type")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
    [DefaultValue(null)]
    [Model(true)]
    public TableType Type
    {
      // Loads the related TableType lazily. It is fetched only when no instance is cached and the
      // stored id is marked loaded.
      get
      {
        try
        {
          // If the id was never loaded, the getter returns null without any server call, even when
          // the server side may have a type.
          if (this._fieldType == null && this._fieldTypeId.IsLoaded)
          {
            // The helper returns the session's instance for that id or creates one. The result is
            // cached so later reads skip this lookup.
            this._fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<TableType>(this.SessionInstance, this._fieldTypeId);
          }

          return this._fieldType;
        }
        catch (Exception ex)
        {
          Logger.DoLog("Table:ProxyBiz.TableType Type: Got exception!", Logger.LogLevel.Error, ex);
          throw;
        }
      }
      set
      {
        // Two no-op cases: assigning the type already cached, or assigning null while no type id
        // is loaded. For example, a new table with an unloaded id and a null assignment returns
        // here without opening a transaction.
        if (this._fieldType != null && this._fieldType.Equals(value) || !this._fieldTypeId.IsLoaded && value == null)
        {
          return;
        }

        // Checks that the new type belongs to the same session before anything is sent to the
        // server.
        this.ValidateObjectSessionInstances(value);
        // Reading Type can trigger the lazy load above. Any existing type, cached or loaded from
        // its id, makes the assignment fail, so a table's type can be set only once.
        if (this.Type != null)
        {
          throw new ArgumentException("Attempting to re-initialize object type [Table] error. This type of object can only be initialized once.");
        }

        using (var transactionScope = new TransactionScope(this.SessionInstance))
        {
          var num = 0;
          while (num < this.SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {
              if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
              {
                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref num);
              }
              else
              {
                // A non-null type is linked by its OID, and the local id is updated to that OID
                // before the object is cached.
                if (value != null)
                {
                  this.GetChannel().set_TypeRef(this.OID, value.OID);
                  // The id is set immediately so the getter's lazy-load condition stays consistent
                  // with the cached instance.
                  this._fieldTypeId.SetOID(value.OID, this.SessionInstance);
                  // The rollback records the previous cached instance, which may be null, under
                  // the type reference id.
                  this.RollbackManager.Set(this._fieldType, PropertyId.Table_TypeRef, this);
                  this._fieldType = value;
                }
                else
                {
                  // The null branch clears the server reference and resets the local id to 0,
                  // recording the old instance for rollback.
                  this.GetChannel().set_Type(this.OID, null);
                  this._fieldTypeId.SetOID(0, this.SessionInstance);
                  this.RollbackManager.Set(this._fieldType, PropertyId.Table_TypeRef, this);
                  this._fieldType = null;
                }

                // Both branches reach this line only after their remote call returned without
                // throwing.
                this.SessionInstance.IsServiceAlive = true;
                break;
              }
            }
            catch (CommunicationException ex)
            {
              ReliableChannelHelper.HandleCommunicationError(ref num, ex, this.SessionInstance);
            }
            catch (SocketException ex2)
            {
              ReliableChannelHelper.HandleCommunicationError(ref num, ex2, this.SessionInstance);
            }
            catch (Exception ex)
            {
              Logger.DoLog("Table:ProxyBiz.TableType Type: Got exception!", Logger.LogLevel.Error, ex);
              throw;
            }
          }

          transactionScope.Commit();
        }

        // The business-rule hook runs after the transaction has committed, and also when the retry
        // loop ended without a write. It is skipped only when an exception escaped the loop.
        this.OnBusinessRuleCheckSetType();
      }
    }

    /// <summary>
    /// Gets the IsAnyFeederOnBlockedTrack.
    /// </summary>
    [Model(false)]
    public Boolean IsAnyFeederOnBlockedTrack
    {
      // Evaluated by the server per call, using the same retry loop as the other read-only
      // queries.
      get
      {
        // Returned as false if no attempt succeeds before the limit is reached.
        var result = false;
        var num = 0;
        while (num < this.SessionInstance.MaxNumberOfRetryAttempts)
        {
          try
          {
            if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref num);
            }
            else
            {
              result = this.GetChannel().get_IsAnyFeederOnBlockedTrack(this.OID);
              this.SessionInstance.IsServiceAlive = true;
              break;
            }
          }
          catch (CommunicationException ex)
          {
            ReliableChannelHelper.HandleCommunicationError(ref num, ex, this.SessionInstance);
          }
          catch (SocketException ex2)
          {
            ReliableChannelHelper.HandleCommunicationError(ref num, ex2, this.SessionInstance);
          }
          catch (Exception ex)
          {
            Logger.DoLog("Table:bool IsAnyFeederOnBlockedTrack: Got exception!", Logger.LogLevel.Error, ex);
            throw;
          }
        }

        return result;
      }
    }

    /// <summary>
    /// Gets the CountOfFeedersOnTable.
    /// </summary>
    [Model(false)]
    public Int32 CountOfFeedersOnTable
    {
      // The count comes from the server on every read, so repeated reads can differ if the feeders
      // change between calls.
      get
      {
        // Returned as 0 when no attempt succeeds, which cannot be told apart from a table with no
        // feeders.
        var result = 0;
        var num = 0;
        while (num < this.SessionInstance.MaxNumberOfRetryAttempts)
        {
          try
          {
            if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref num);
            }
            else
            {
              // A successful call also marks the session alive, so later properties skip the
              // liveness check.
              result = this.GetChannel().get_CountOfFeedersOnTable(this.OID);
              this.SessionInstance.IsServiceAlive = true;
              break;
            }
          }
          catch (CommunicationException ex)
          {
            ReliableChannelHelper.HandleCommunicationError(ref num, ex, this.SessionInstance);
          }
          catch (SocketException ex2)
          {
            ReliableChannelHelper.HandleCommunicationError(ref num, ex2, this.SessionInstance);
          }
          catch (Exception ex)
          {
            Logger.DoLog("Table:int CountOfFeedersOnTable: Got exception!", Logger.LogLevel.Error, ex);
            throw;
          }
        }

        return result;
      }
    }

    /// <summary>
    /// Gets the IsAnyFeederFixed.
    /// </summary>
    [Model(false)]
    public Boolean IsAnyFeederFixed
    {
      // Server-side query with no local cache; every read costs a round trip.
      get
      {
        // Falls back to false when the retry limit is reached without a successful call.
        var result = false;
        var num = 0;
        while (num < this.SessionInstance.MaxNumberOfRetryAttempts)
        {
          try
          {
            if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref num);
            }
            else
            {
              result = this.GetChannel().get_IsAnyFeederFixed(this.OID);
              this.SessionInstance.IsServiceAlive = true;
              break;
            }
          }
          catch (CommunicationException ex)
          {
            ReliableChannelHelper.HandleCommunicationError(ref num, ex, this.SessionInstance);
          }
          catch (SocketException ex2)
          {
            ReliableChannelHelper.HandleCommunicationError(ref num, ex2, this.SessionInstance);
          }
          catch (Exception ex)
          {
            Logger.DoLog("Table:bool IsAnyFeederFixed: Got exception!", Logger.LogLevel.Error, ex);
            throw;
          }
        }

        return result;
      }
    }

    /// <summary>
    /// Gets the IsAnyFeederUnfixed.
    /// </summary>
    [Model(false)]
    public Boolean IsAnyFeederUnfixed
    {
      // Server-side query paired with IsAnyFeederFixed. The two are fetched in separate calls, so
      // reading both is not atomic.
      get
      {
        var result = false;
        var num = 0;
        while (num < this.SessionInstance.MaxNumberOfRetryAttempts)
        {
          try
          {
            if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref num);
            }
            else
            {
              // Like every getter here, this writes nothing locally except the session's alive
              // flag.
              result = this.GetChannel().get_IsAnyFeederUnfixed(this.OID);
              this.SessionInstance.IsServiceAlive = true;
              break;
            }
          }
          catch (CommunicationException ex)
          {
            ReliableChannelHelper.HandleCommunicationError(ref num, ex, this.SessionInstance);
          }
          catch (SocketException ex2)
          {
            ReliableChannelHelper.HandleCommunicationError(ref num, ex2, this.SessionInstance);
          }
          catch (Exception ex)
          {
            Logger.DoLog("Table:bool IsAnyFeederUnfixed: Got exception!", Logger.LogLevel.Error, ex);
            throw;
          }
        }

        // Returns false, the initial value, when no attempt succeeds.
        return result;
      }
    }
  }
}
