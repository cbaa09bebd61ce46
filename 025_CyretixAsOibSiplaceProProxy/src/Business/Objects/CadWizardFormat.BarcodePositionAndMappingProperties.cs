/*
 * Keeps a local copy of each CAD-format position, offset and mapping-rule setting and pushes every
 * change to the server through the session's channel. Every setter follows one pattern. It skips
 * values equal to the cached one, opens a TransactionScope on the session, and runs a retry loop
 * bounded by MaxNumberOfRetryAttempts. Inside the loop it calls the remote setter, records the old
 * value with RollbackManager, updates the cached field and marks the service alive. Communication
 * and socket failures go to ReliableChannelHelper and the loop retries; any other exception is
 * logged and rethrown. MappingRules also resolves its referenced object lazily from a stored
 * coupler id.
 */
using System;
using System.Net.Sockets;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Runtime;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
  public sealed partial class CadWizardFormat : ServerObjectBase, IDeserializationCallback, IProxy, IUndo
  {
    #region Public Properties

    /// <summary>
    /// Sets the first barcode column position. The setter is the template repeated by every
    /// primitive property in this class, so its steps are explained here.
    /// </summary>
    [DefaultValue(0)]
    [Model(true)]
    [PropertyStereoType(PropertyType.Primitive)]
    [Documentation("Barcode 1 for placement data imported from a CAD file.")]
    public int Barcode1Pos 
    {
      get
      {
        // Reads only the cached field; no channel call is made. The value is as current as the
        // last successful set or load.
        return _fieldBarcode1Pos;
      }
      set
      {
        // Unchanged values cause no server traffic and no transaction. For example, if the field
        // holds 3 and 3 is assigned, the setter returns here. If 5 is assigned, the server
        // receives 5, the rollback entry stores 3, and the field becomes 5.
        if (_fieldBarcode1Pos.Equals(value))
          return;

        // The scope is disposed when the block exits, so an exception rethrown from the loop
        // leaves without reaching Commit.
        using (TransactionScope tx = new TransactionScope(this.SessionInstance))
        {
          // The for header has no increment. retryCounter advances only through the ref calls into
          // ReliableChannelHelper, so those calls are what bound the loop.
          for (int retryCounter = 0; retryCounter < this.SessionInstance.MaxNumberOfRetryAttempts; )
          {
            try
            {
              // A dead service is probed before any call is sent, except while the session is
              // still initializing, when the call is attempted anyway.
              if ((!this.SessionInstance.IsServiceAlive) && (!this.SessionInstance.IsInitializing))
              {
                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retryCounter);
                // Restarts the attempt after the probe; the channel call below is not reached in
                // this pass.
                continue;
              }
              // The server is updated first. If this call throws, neither the rollback log nor the
              // cached field has been touched yet, so a retry starts from the same state.
              this.GetChannel().set_Barcode1Pos(this.OID, value);
              // Records the old value under its property id before the field is overwritten, so an
              // undo can restore the previous value.
              RollbackManager.Set(_fieldBarcode1Pos, PropertyId.CadWizardFormat_Barcode1Pos, this);
              _fieldBarcode1Pos = value;
              // A completed round trip is proof of life. Later setters therefore skip the alive
              // probe until a failure clears the flag again.
              this.SessionInstance.IsServiceAlive = true;
              break;
            }
            catch (CommunicationException ex1)
            {
              // Network-level failures count as retryable. The helper receives the counter by
              // reference and the loop tries again.
              ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex1, this.SessionInstance);
              continue;
            }
            catch (SocketException ex2)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex2, this.SessionInstance);
              continue;
            }
            catch (Exception ex)
            {
              // Any other failure is treated as final. It is logged with the property name and
              // rethrown, so the transaction is left uncommitted.
              Logger.DoLog("CadWizardFormat:int Barcode1Pos: Got exception!", Logger.LogLevel.Error, ex);
              throw;
            }
          }
          // Reached after a successful break or once the retry counter reaches the limit.
          tx.Commit();
        }
      }
    }

    /// <summary>
    /// Second barcode column position, written through the same guarded, retried server call as
    /// Barcode1Pos.
    /// </summary>
    [DefaultValue(0)]
    [Model(true)]
    [PropertyStereoType(PropertyType.Primitive)]
    [Documentation("Barcode 2 for placement data imported from a CAD file.")]
    public int Barcode2Pos 
    {
      get
      {
        return _fieldBarcode2Pos;
      }
      set
      {
        // Comparing with Equals on an int is a plain value comparison, so assigning the current
        // value is a no-op.
        if (_fieldBarcode2Pos.Equals(value))
          return;

        using (TransactionScope tx = new TransactionScope(this.SessionInstance))
        {
          for (int retryCounter = 0; retryCounter < this.SessionInstance.MaxNumberOfRetryAttempts; )
          {
            try
            {
              if ((!this.SessionInstance.IsServiceAlive) && (!this.SessionInstance.IsInitializing))
              {
                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retryCounter);
                continue;
              }
              // The call is keyed by this object's OID. The server changes only this format's
              // setting.
              this.GetChannel().set_Barcode2Pos(this.OID, value);
              // The rollback id is specific to this property, so undo entries for different
              // positions stay distinct.
              RollbackManager.Set(_fieldBarcode2Pos, PropertyId.CadWizardFormat_Barcode2Pos, this);
              _fieldBarcode2Pos = value;
              this.SessionInstance.IsServiceAlive = true;
              break;
            }
            catch (CommunicationException ex1)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex1, this.SessionInstance);
              continue;
            }
            catch (SocketException ex2)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex2, this.SessionInstance);
              // Socket errors share the communication-error handling, so a dropped connection is
              // retried like a WCF fault.
              continue;
            }
            catch (Exception ex)
            {
              Logger.DoLog("CadWizardFormat:int Barcode2Pos: Got exception!", Logger.LogLevel.Error, ex);
              throw;
            }
          }
          tx.Commit();
        }
      }
    }

    /// <summary>
    /// Third barcode column position; it has the same transaction and retry behaviour as the other
    /// barcode positions.
    /// </summary>
    [DefaultValue(0)]
    [Model(true)]
    [PropertyStereoType(PropertyType.Primitive)]
    [Documentation("Barcode 3 for placement data imported from a CAD file.")]
    public int Barcode3Pos 
    {
      get
      {
        return _fieldBarcode3Pos;
      }
      set
      {
        if (_fieldBarcode3Pos.Equals(value))
          return;

        using (TransactionScope tx = new TransactionScope(this.SessionInstance))
        {
          for (int retryCounter = 0; retryCounter < this.SessionInstance.MaxNumberOfRetryAttempts; )
          {
            try
            {
              if ((!this.SessionInstance.IsServiceAlive) && (!this.SessionInstance.IsInitializing))
              {
                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retryCounter);
                continue;
              }
              // Sends the new value before any local state changes, so a thrown exception keeps
              // the cached value in step with the server.
              this.GetChannel().set_Barcode3Pos(this.OID, value);
              RollbackManager.Set(_fieldBarcode3Pos, PropertyId.CadWizardFormat_Barcode3Pos, this);
              _fieldBarcode3Pos = value;
              // Set only after the remote call returned normally.
              this.SessionInstance.IsServiceAlive = true;
              break;
            }
            catch (CommunicationException ex1)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex1, this.SessionInstance);
              continue;
            }
            catch (SocketException ex2)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex2, this.SessionInstance);
              continue;
            }
            catch (Exception ex)
            {
              Logger.DoLog("CadWizardFormat:int Barcode3Pos: Got exception!", Logger.LogLevel.Error, ex);
              // The rethrow keeps the original stack trace, and the log line names the property
              // that failed.
              throw;
            }
          }
          tx.Commit();
        }
      }
    }

    /// <summary>
    /// Fourth barcode column position.
    /// </summary>
    [DefaultValue(0)]
    [Model(true)]
    [PropertyStereoType(PropertyType.Primitive)]
    [Documentation("Barcode 4 for placement data imported from a CAD file.")]
    public int Barcode4Pos 
    {
      get
      {
        return _fieldBarcode4Pos;
      }
      set
      {
        if (_fieldBarcode4Pos.Equals(value))
          return;

        using (TransactionScope tx = new TransactionScope(this.SessionInstance))
        {
          for (int retryCounter = 0; retryCounter < this.SessionInstance.MaxNumberOfRetryAttempts; )
          {
            try
            {
              if ((!this.SessionInstance.IsServiceAlive) && (!this.SessionInstance.IsInitializing))
              {
                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retryCounter);
                continue;
              }
              // Each retry repeats the full sequence: channel call, rollback entry, field update.
              this.GetChannel().set_Barcode4Pos(this.OID, value);
              RollbackManager.Set(_fieldBarcode4Pos, PropertyId.CadWizardFormat_Barcode4Pos, this);
              _fieldBarcode4Pos = value;
              this.SessionInstance.IsServiceAlive = true;
              // break leaves the retry loop, not the using block, so Commit still runs.
              break;
            }
            catch (CommunicationException ex1)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex1, this.SessionInstance);
              continue;
            }
            catch (SocketException ex2)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex2, this.SessionInstance);
              continue;
            }
            catch (Exception ex)
            {
              Logger.DoLog("CadWizardFormat:int Barcode4Pos: Got exception!", Logger.LogLevel.Error, ex);
              throw;
            }
          }
          tx.Commit();
        }
      }
    }

    /// <summary>
    /// Fifth barcode column position.
    /// </summary>
    [DefaultValue(0)]
    [Model(true)]
    [PropertyStereoType(PropertyType.Primitive)]
    [Documentation("Barcode 5 for placement data imported from a CAD file.")]
    public int Barcode5Pos 
    {
      get
      {
        return _fieldBarcode5Pos;
      }
      set
      {
        if (_fieldBarcode5Pos.Equals(value))
          return;

        using (TransactionScope tx = new TransactionScope(this.SessionInstance))
        {
          for (int retryCounter = 0; retryCounter < this.SessionInstance.MaxNumberOfRetryAttempts; )
          {
            try
            {
              // Both conditions must hold. A service marked dead during initialization still gets
              // a direct call attempt.
              if ((!this.SessionInstance.IsServiceAlive) && (!this.SessionInstance.IsInitializing))
              {
                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retryCounter);
                continue;
              }
              this.GetChannel().set_Barcode5Pos(this.OID, value);
              RollbackManager.Set(_fieldBarcode5Pos, PropertyId.CadWizardFormat_Barcode5Pos, this);
              // The cached field changes only after the rollback entry holds the old value.
              _fieldBarcode5Pos = value;
              this.SessionInstance.IsServiceAlive = true;
              break;
            }
            catch (CommunicationException ex1)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex1, this.SessionInstance);
              continue;
            }
            catch (SocketException ex2)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex2, this.SessionInstance);
              continue;
            }
            catch (Exception ex)
            {
              Logger.DoLog("CadWizardFormat:int Barcode5Pos: Got exception!", Logger.LogLevel.Error, ex);
              throw;
            }
          }
          tx.Commit();
        }
      }
    }

    /// <summary>
    /// Sixth barcode column position, the last of the barcode slots.
    /// </summary>
    [DefaultValue(0)]
    [Model(true)]
    [PropertyStereoType(PropertyType.Primitive)]
    [Documentation("Barcode 6 for placement data imported from a CAD file.")]
    public int Barcode6Pos 
    {
      get
      {
        return _fieldBarcode6Pos;
      }
      set
      {
        if (_fieldBarcode6Pos.Equals(value))
          return;

        using (TransactionScope tx = new TransactionScope(this.SessionInstance))
        {
          for (int retryCounter = 0; retryCounter < this.SessionInstance.MaxNumberOfRetryAttempts; )
          {
            try
            {
              if ((!this.SessionInstance.IsServiceAlive) && (!this.SessionInstance.IsInitializing))
              {
                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retryCounter);
                continue;
              }
              // Sixth barcode slot, written with the same server-first ordering.
              this.GetChannel().set_Barcode6Pos(this.OID, value);
              RollbackManager.Set(_fieldBarcode6Pos, PropertyId.CadWizardFormat_Barcode6Pos, this);
              _fieldBarcode6Pos = value;
              this.SessionInstance.IsServiceAlive = true;
              break;
            }
            catch (CommunicationException ex1)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex1, this.SessionInstance);
              continue;
            }
            catch (SocketException ex2)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex2, this.SessionInstance);
              continue;
            }
            catch (Exception ex)
            {
              Logger.DoLog("CadWizardFormat:int Barcode6Pos: Got exception!", Logger.LogLevel.Error, ex);
              throw;
            }
          }
          tx.Commit();
        }
      }
    }

    /// <summary>
    /// Column position of the transparent field in centroid CAD input; it is stored and written
    /// like the barcode positions.
    /// </summary>
    [DefaultValue(0)]
    [Model(true)]
    [PropertyStereoType(PropertyType.Primitive)]
    [Documentation("Used to store the position of the transparent column in an ASCII Centroid CAD file.")]
    public int TransparentPos 
    {
      get
      {
        return _fieldTransparentPos;
      }
      set
      {
        if (_fieldTransparentPos.Equals(value))
          return;

        using (TransactionScope tx = new TransactionScope(this.SessionInstance))
        {
          for (int retryCounter = 0; retryCounter < this.SessionInstance.MaxNumberOfRetryAttempts; )
          {
            try
            {
              if ((!this.SessionInstance.IsServiceAlive) && (!this.SessionInstance.IsInitializing))
              {
                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retryCounter);
                continue;
              }
              // The remote setter name matches the property, and the rollback id below uses the
              // same name.
              this.GetChannel().set_TransparentPos(this.OID, value);
              RollbackManager.Set(_fieldTransparentPos, PropertyId.CadWizardFormat_TransparentPos, this);
              _fieldTransparentPos = value;
              this.SessionInstance.IsServiceAlive = true;
              break;
            }
            catch (CommunicationException ex1)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex1, this.SessionInstance);
              continue;
            }
            catch (SocketException ex2)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex2, this.SessionInstance);
              continue;
            }
            catch (Exception ex)
            {
              Logger.DoLog("CadWizardFormat:int TransparentPos: Got exception!", Logger.LogLevel.Error, ex);
              throw;
            }
          }
          // Every setter commits its own scope, so consecutive property changes are committed
          // separately.
          tx.Commit();
        }
      }
    }

    /// <summary>
    /// Position of the mapping data in the CAD input.
    /// </summary>
    [DefaultValue(0)]
    [Model(true)]
    [PropertyStereoType(PropertyType.Primitive)]
    [Documentation("Position of the mapping data.")]
    public int MappingDataPos 
    {
      get
      {
        return _fieldMappingDataPos;
      }
      set
      {
        if (_fieldMappingDataPos.Equals(value))
          return;

        using (TransactionScope tx = new TransactionScope(this.SessionInstance))
        {
          for (int retryCounter = 0; retryCounter < this.SessionInstance.MaxNumberOfRetryAttempts; )
          {
            try
            {
              if ((!this.SessionInstance.IsServiceAlive) && (!this.SessionInstance.IsInitializing))
              {
                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retryCounter);
                continue;
              }
              // On success the local copy mirrors the value accepted by the server.
              this.GetChannel().set_MappingDataPos(this.OID, value);
              RollbackManager.Set(_fieldMappingDataPos, PropertyId.CadWizardFormat_MappingDataPos, this);
              _fieldMappingDataPos = value;
              this.SessionInstance.IsServiceAlive = true;
              break;
            }
            catch (CommunicationException ex1)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex1, this.SessionInstance);
              continue;
            }
            catch (SocketException ex2)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex2, this.SessionInstance);
              continue;
            }
            catch (Exception ex)
            {
              Logger.DoLog("CadWizardFormat:int MappingDataPos: Got exception!", Logger.LogLevel.Error, ex);
              throw;
            }
          }
          tx.Commit();
        }
      }
    }

    /// <summary>
    /// A coupler property. The server stores a reference id, and the proxy holds both that id and a
    /// lazily created object for it.
    /// </summary>
    [Documentation("Coupler to a CAD import mapping rules object, which describes how the CAD data is mapped to components and component shapes in SIPLACE Pro.")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
    [DefaultValue(null)]
    [Model(true)]
    [PropertyStereoType(PropertyType.Coupler)]
    public CadImportMappingRule MappingRules 
    {
      get
      {
        try
        {
          // The object is created on first read and then reused from the cache.
          if (_fieldMappingRules == null)
          {
            // With no loaded id there is nothing to resolve, and the getter returns null.
            if (_fieldMappingRulesId.IsLoaded)
            {
              // Builds or fetches the session's proxy for the referenced server object from the
              // stored id.
              _fieldMappingRules = ObjectInstanceHelper.GetOrCreateServerFromCoupler<CadImportMappingRule>(this.SessionInstance, _fieldMappingRulesId);
            }
          }
          return _fieldMappingRules;
        }
        catch (Exception ex)
        {
          // Resolution failures are logged and rethrown, so a caller never gets a half-built
          // reference.
          Logger.DoLog("CadWizardFormat:ProxyBiz.CadImportMappingRule MappingRules: Got exception!", Logger.LogLevel.Error, ex);
          throw;
        }
      }
      set
      {
        // Two cases return early. The first is when the cached object equals the new value. The
        // second is when null is assigned and no id is loaded. The first test uses only the cached
        // object, so if the reference has not been resolved yet, assigning the same object still
        // goes to the server.
        if ((_fieldMappingRules != null && _fieldMappingRules.Equals(value)) || (!_fieldMappingRulesId.IsLoaded && value == null))
          return;

        // Runs before the transaction opens, so a value from another session is checked before any
        // server call.
        ValidateObjectSessionInstances(value);

        using (TransactionScope tx = new TransactionScope(this.SessionInstance))
        {
          for (int retryCounter = 0; retryCounter < this.SessionInstance.MaxNumberOfRetryAttempts; )
          {
            try
            {
              if ((!this.SessionInstance.IsServiceAlive) && (!this.SessionInstance.IsInitializing))
              {
                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retryCounter);
                continue;
              }
              // A non-null value sends its OID as the reference. A null value clears the reference
              // through the other branch.
              if (value != null)
              {
                this.GetChannel().set_MappingRulesRef(this.OID, value.OID);
                // The coupler id is updated before the undo entry is written. The undo entry holds
                // the previous object, resolved from the old id first.
                _fieldMappingRules = MappingRules;
                // Stores the new id in the coupler so that later reads of MappingRules resolve the
                // new target.
                _fieldMappingRulesId.SetOID(value.OID, this.SessionInstance);
                RollbackManager.Set(_fieldMappingRules, PropertyId.CadWizardFormat_MappingRulesRef, this);
                // The cache now points at the assigned object, so the getter returns it without
                // resolving the id.
                _fieldMappingRules = value;
              }
              else
              {
                // Clears the server-side reference before the local id and cache are reset.
                this.GetChannel().set_MappingRules(this.OID, null);
                // Resolves the old object while the id is still set, so the rollback entry can
                // hold it.
                _fieldMappingRules = MappingRules;
                // Resets the stored id through SetOID with 0, which is the same id-setting call
                // that the non-null branch uses.
                _fieldMappingRulesId.SetOID(0, this.SessionInstance);
                // Records the previous target under the same property id that the non-null branch
                // uses.
                RollbackManager.Set(_fieldMappingRules, PropertyId.CadWizardFormat_MappingRulesRef, this);
                // Leaves the cache empty. Because the id was reset too, a later null assignment
                // hits the early return.
                _fieldMappingRules = null;
              }
              this.SessionInstance.IsServiceAlive = true;
              break;
            }
            catch (CommunicationException ex1)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex1, this.SessionInstance);
              continue;
            }
            catch (SocketException ex2)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex2, this.SessionInstance);
              continue;
            }
            catch (Exception ex)
            {
              // The message names the coupler property, which separates its failures from the
              // primitive setters.
              Logger.DoLog("CadWizardFormat:ProxyBiz.CadImportMappingRule MappingRules: Got exception!", Logger.LogLevel.Error, ex);
              throw;
            }
          }
          tx.Commit();
        }
      }
    }

    /// <summary>
    /// X offset stored as a double; it has the same write path as the integer positions.
    /// </summary>
    [DefaultValue(0)]
    [Model(true)]
    [PropertyStereoType(PropertyType.Primitive)]
    [Documentation("Top offset X")]
    public double TopOffsetX 
    {
      get
      {
        return _fieldTopOffsetX;
      }
      set
      {
        // double.Equals treats NaN as equal to NaN, unlike ==. Assigning NaN over a stored NaN
        // therefore returns here. Equals also treats 0.0 and -0.0 as equal, so that assignment
        // returns too.
        if (_fieldTopOffsetX.Equals(value))
          return;

        using (TransactionScope tx = new TransactionScope(this.SessionInstance))
        {
          for (int retryCounter = 0; retryCounter < this.SessionInstance.MaxNumberOfRetryAttempts; )
          {
            try
            {
              if ((!this.SessionInstance.IsServiceAlive) && (!this.SessionInstance.IsInitializing))
              {
                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retryCounter);
                continue;
              }
              // The exact double is sent, with no rounding on the client side.
              this.GetChannel().set_TopOffsetX(this.OID, value);
              RollbackManager.Set(_fieldTopOffsetX, PropertyId.CadWizardFormat_TopOffsetX, this);
              _fieldTopOffsetX = value;
              this.SessionInstance.IsServiceAlive = true;
              break;
            }
            catch (CommunicationException ex1)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex1, this.SessionInstance);
              continue;
            }
            catch (SocketException ex2)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex2, this.SessionInstance);
              continue;
            }
            catch (Exception ex)
            {
              Logger.DoLog("CadWizardFormat:double TopOffsetX: Got exception!", Logger.LogLevel.Error, ex);
              throw;
            }
          }
          tx.Commit();
        }
      }
    }

    /// <summary>
    /// Y offset, the counterpart of TopOffsetX, with the same equality and write rules.
    /// </summary>
    [DefaultValue(0)]
    [Model(true)]
    [PropertyStereoType(PropertyType.Primitive)]
    [Documentation("Top offfset Y")]
    public double TopOffsetY 
    {
      get
      {
        return _fieldTopOffsetY;
      }
      set
      {
        // The same Equals rule applies: NaN over NaN and -0.0 over 0.0 are both skipped.
        if (_fieldTopOffsetY.Equals(value))
          return;

        using (TransactionScope tx = new TransactionScope(this.SessionInstance))
        {
          for (int retryCounter = 0; retryCounter < this.SessionInstance.MaxNumberOfRetryAttempts; )
          {
            try
            {
              if ((!this.SessionInstance.IsServiceAlive) && (!this.SessionInstance.IsInitializing))
              {
                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retryCounter);
                continue;
              }
              // Sent before the rollback entry and the field update, keeping the server-first
              // order of every setter here.
              this.GetChannel().set_TopOffsetY(this.OID, value);
              RollbackManager.Set(_fieldTopOffsetY, PropertyId.CadWizardFormat_TopOffsetY, this);
              _fieldTopOffsetY = value;
              this.SessionInstance.IsServiceAlive = true;
              break;
            }
            catch (CommunicationException ex1)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex1, this.SessionInstance);
              continue;
            }
            catch (SocketException ex2)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex2, this.SessionInstance);
              continue;
            }
            catch (Exception ex)
            {
              Logger.DoLog("CadWizardFormat:double TopOffsetY: Got exception!", Logger.LogLevel.Error, ex);
              throw;
            }
          }
          // Commits the Y-offset change in its own scope, separate from TopOffsetX.
          tx.Commit();
        }
      }
    }
    #endregion
  }
}
