/*
 * Keeps a local copy of CAD import settings for one server object and sends each change to the
 * server before updating that copy. Every setter follows the same path. A value equal to the
 * cached one returns at once. Otherwise a TransactionScope is opened on the session and the server
 * call is retried while the session's retry limit allows. A successful call records the old value
 * with RollbackManager, stores the new value and marks the service alive. Communication and socket
 * failures go to ReliableChannelHelper, which gets the try counter by reference. Any other
 * exception is logged and rethrown.
 */
using Cyretix.As.Oib.SiplacePro.Types;
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.ComponentModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
  public sealed partial class CadWizardFormat : ServerObjectBase, IDeserializationCallback, IProxy, IUndo
  {
    #region Properties
    
    /// <summary>
    /// Has only a getter, so callers cannot swap the dictionary object itself; its entries are read
    /// and changed through the returned DictionaryProxy. Keys and values are both strings, as the
    /// two CollectionType attributes state.
    /// </summary>
    [Documentation(Content = "Replaces system illegal characters in imported CAD file data with legal characters.")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [Model(AppearsInComratec = true)]
    [CollectionType("string", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.String)]
    [CollectionType("string", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.String)]
    [PropertyStereoType(PropertyType.Collection)]
    public DictionaryProxy<string, string> SystemIllegalChars
    {
      // Returns the stored proxy with no server round trip and no transaction, unlike the setters
      // below.
      get { return _fieldSystemIllegalChars; }
    }
    
    /// <summary>
    /// Sets the folder on the server first and then in the local cache, inside a transaction,
    /// retrying communication failures until the session's retry limit is reached.
    /// </summary>
    [RangeValue(50)]
    [DefaultValue("")]
    [Documentation(Content = "Define a seperate folder for reading components during CAD imports.")]
    [Model(AppearsInComratec = true)]
    [PropertyStereoType(PropertyType.Primitive)]
    public string ComponentReadFolder
    {
      get 
      {
        return _fieldComponentReadFolder;
      }
      set 
      {
        // The static String.Equals treats two nulls as equal and compares case-sensitively, so
        // null to null returns early, while "Parts" to "parts" still goes to the server.
        if (String.Equals(_fieldComponentReadFolder, value))
        {
          return;
        }
        // The scope is bound to this object's session. The using block disposes it on every exit,
        // including a rethrow from the generic catch below.
        using (TransactionScope txScope = new TransactionScope(base.SessionInstance))
        {
          // Counts attempts for this single assignment and starts again from zero on every call.
          // If MaxNumberOfRetryAttempts is zero or less, the loop body never runs and Commit is
          // reached with nothing changed.
          int reliableChannelNumberOfTries = 0;
          // The loop ends only through the break after a successful call, a rethrown exception, or
          // the counter reaching the session limit. Both helpers receive the counter by reference,
          // so they decide how far each failed round moves it toward that limit.
          while (reliableChannelNumberOfTries < SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {
              // The server is called only when the service is known to be alive or the session is
              // still initializing. In any other state the round is spent on a liveness check
              // instead of the real call.
              if (!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
              {
                // Does not send the value. After the check the loop runs again, and the next round
                // sends the value if the session now reports itself alive.
                ReliableChannelHelper.ForceCheckAlive(base.SessionInstance, ref reliableChannelNumberOfTries);
              }
              else
              {
                // The server call comes before any local change. If it throws, the rollback record
                // and the cached field keep their old state, so the cache does not get ahead of
                // the server.
                GetChannel().set_ComponentReadFolder(base.OID, value);
                // Receives the field before it is overwritten. The value held before this change
                // is what an undo can bring back.
                RollbackManager.Set(_fieldComponentReadFolder, PropertyId.CadWizardFormat_ComponentReadFolder, this);
                _fieldComponentReadFolder = value;
                // A successful call is taken as proof the channel works, so later setters skip the
                // liveness check.
                SessionInstance.IsServiceAlive = true;
                // Leaves the retry loop at once, so a value that has been accepted is never sent a
                // second time.
                break;
              }
            }
            catch (System.ServiceModel.CommunicationException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref reliableChannelNumberOfTries, e, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref reliableChannelNumberOfTries, e, SessionInstance);
            }
            catch (Exception e)
            {
              // Anything that is not a communication or socket failure is logged with the property
              // name and then rethrown with its stack trace intact. No retry is made and Commit is
              // skipped.
              Logger.DoLog("CadWizardFormat:string ComponentReadFolder: Got exception!", Logger.LogLevel.@ERROR, e, new object[0]);
              throw;
            }
          }
          // Reached after either a break or running out of tries. In the second case the server
          // call never succeeded and the field still holds its previous value.
          txScope.Commit();
        }
      }
    }
    
    /// <summary>
    /// Uses the same send, record, store and mark-alive sequence as ComponentReadFolder, this time
    /// for the folder that component shapes are read from.
    /// </summary>
    [RangeValue(50)]
    [DefaultValue("")]
    [Documentation(Content = "Define a seperate folder for reading component shapes during CAD imports.")]
    [Model(AppearsInComratec = true)]
    [PropertyStereoType(PropertyType.Primitive)]
    public string ComponentShapeReadFolder
    {
      get 
      {
        return _fieldComponentShapeReadFolder;
      }
      set 
      {
        // The ordinal, null-aware comparison avoids a server round trip and a rollback entry when
        // the same path is assigned again.
        if (String.Equals(_fieldComponentShapeReadFolder, value))
        {
          return;
        }
        using (TransactionScope txScope = new TransactionScope(base.SessionInstance))
        {
          int reliableChannelNumberOfTries = 0;
          while (reliableChannelNumberOfTries < SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {
              if (!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
              {
                ReliableChannelHelper.ForceCheckAlive(base.SessionInstance, ref reliableChannelNumberOfTries);
              }
              else
              {
                // If this throws, the cached shape folder stays unchanged, because the assignment
                // comes only after the call returns.
                GetChannel().set_ComponentShapeReadFolder(base.OID, value);
                // Tagged with its own PropertyId, so an undo restores this property and not the
                // component folder beside it.
                RollbackManager.Set(_fieldComponentShapeReadFolder, PropertyId.CadWizardFormat_ComponentShapeReadFolder, this);
                _fieldComponentShapeReadFolder = value;
                SessionInstance.IsServiceAlive = true;
                break;
              }
            }
            catch (System.ServiceModel.CommunicationException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref reliableChannelNumberOfTries, e, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref reliableChannelNumberOfTries, e, SessionInstance);
            }
            catch (Exception e)
            {
              Logger.DoLog("CadWizardFormat:string ComponentShapeReadFolder: Got exception!", Logger.LogLevel.@ERROR, e, new object[0]);
              throw;
            }
          }
          txScope.Commit();
        }
      }
    }
    
    /// <summary>
    /// Follows the same retrying, transactional pattern as the other string settings. Only the
    /// server method, the PropertyId and the log text differ.
    /// </summary>
    [RangeValue(50)]
    [DefaultValue("")]
    [Documentation(Content = "Contains the name of the component shape in the BOM (bill of materials) file at the time of import. During importing the CAD shape, CAD description, and Component Description should be saved in the placement data to assist with cleaning up data from CAD imports. The BOM merge will remove any assigned components and component shapes that are not placement items. The descriptive text will help to recognize fiducial data and assist with removing unneeded items.")]
    [Model(AppearsInComratec = true)]
    [PropertyStereoType(PropertyType.Primitive)]
    public string CADShape
    {
      get 
      {
        return _fieldCADShape;
      }
      set 
      {
        // Assigning null when the cache already holds null returns here. Assigning an empty string
        // over null does not, because String.Equals treats the two as different.
        if (String.Equals(_fieldCADShape, value))
        {
          return;
        }
        using (TransactionScope txScope = new TransactionScope(base.SessionInstance))
        {
          int reliableChannelNumberOfTries = 0;
          while (reliableChannelNumberOfTries < SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {
              if (!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
              {
                ReliableChannelHelper.ForceCheckAlive(base.SessionInstance, ref reliableChannelNumberOfTries);
              }
              else
              {
                // The channel call and the rollback record both identify the object by base.OID,
                // so the server and the undo log refer to the same object.
                GetChannel().set_CADShape(base.OID, value);
                RollbackManager.Set(_fieldCADShape, PropertyId.CadWizardFormat_CADShape, this);
                _fieldCADShape = value;
                SessionInstance.IsServiceAlive = true;
                break;
              }
            }
            catch (System.ServiceModel.CommunicationException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref reliableChannelNumberOfTries, e, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref reliableChannelNumberOfTries, e, SessionInstance);
            }
            catch (Exception e)
            {
              // The log message names CADShape, so an unexpected failure can be traced to this
              // property even though the code is the same as in the other setters.
              Logger.DoLog("CadWizardFormat:string CADShape: Got exception!", Logger.LogLevel.@ERROR, e, new object[0]);
              throw;
            }
          }
          txScope.Commit();
        }
      }
    }
    
    /// <summary>
    /// Another string setting with the same guard, retry and rollback sequence. The server is
    /// updated first, and the local field only after that succeeds.
    /// </summary>
    [RangeValue(50)]
    [DefaultValue("")]
    [Documentation(Content = "Contains comments about an imported component shape (which help to recognize fiducial data and to clean up unneeded data in an imported CAD file) from a BOM (bill of materials) file.")]
    [Model(AppearsInComratec = true)]
    [PropertyStereoType(PropertyType.Primitive)]
    public string CADDescription
    {
      get 
      {
        return _fieldCADDescription;
      }
      set 
      {
        if (String.Equals(_fieldCADDescription, value))
        {
          return;
        }
        using (TransactionScope txScope = new TransactionScope(base.SessionInstance))
        {
          int reliableChannelNumberOfTries = 0;
          while (reliableChannelNumberOfTries < SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {
              // Checked again on every round, so a failure in one round that changes session state
              // affects how the next round proceeds.
              if (!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
              {
                ReliableChannelHelper.ForceCheckAlive(base.SessionInstance, ref reliableChannelNumberOfTries);
              }
              else
              {
                GetChannel().set_CADDescription(base.OID, value);
                RollbackManager.Set(_fieldCADDescription, PropertyId.CadWizardFormat_CADDescription, this);
                // Written only after both the server call and the rollback record have succeeded,
                // which keeps the three in step.
                _fieldCADDescription = value;
                SessionInstance.IsServiceAlive = true;
                break;
              }
            }
            catch (System.ServiceModel.CommunicationException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref reliableChannelNumberOfTries, e, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref reliableChannelNumberOfTries, e, SessionInstance);
            }
            catch (Exception e)
            {
              Logger.DoLog("CadWizardFormat:string CADDescription: Got exception!", Logger.LogLevel.@ERROR, e, new object[0]);
              throw;
            }
          }
          txScope.Commit();
        }
      }
    }
    
    /// <summary>
    /// Same pattern as CADDescription, on its own server method and PropertyId. Apart from the
    /// early return on an equal value, no check is applied to the string before it is sent.
    /// </summary>
    [RangeValue(50)]
    [DefaultValue("")]
    [Documentation(Content = "Contains comments about an imported component from a CAD file.")]
    [Model(AppearsInComratec = true)]
    [PropertyStereoType(PropertyType.Primitive)]
    public string ComponentDescription
    {
      get 
      {
        return _fieldComponentDescription;
      }
      set 
      {
        if (String.Equals(_fieldComponentDescription, value))
        {
          return;
        }
        using (TransactionScope txScope = new TransactionScope(base.SessionInstance))
        {
          int reliableChannelNumberOfTries = 0;
          while (reliableChannelNumberOfTries < SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {
              if (!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
              {
                ReliableChannelHelper.ForceCheckAlive(base.SessionInstance, ref reliableChannelNumberOfTries);
              }
              else
              {
                // Sends the value just as it was received. Any limits are applied by the server,
                // if at all.
                GetChannel().set_ComponentDescription(base.OID, value);
                RollbackManager.Set(_fieldComponentDescription, PropertyId.CadWizardFormat_ComponentDescription, this);
                _fieldComponentDescription = value;
                SessionInstance.IsServiceAlive = true;
                break;
              }
            }
            catch (System.ServiceModel.CommunicationException e)
            {
              // A CommunicationException here is retried, and the value is sent again on the next
              // round once the session is considered alive.
              ReliableChannelHelper.HandleCommunicationError(ref reliableChannelNumberOfTries, e, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref reliableChannelNumberOfTries, e, SessionInstance);
            }
            catch (Exception e)
            {
              Logger.DoLog("CadWizardFormat:string ComponentDescription: Got exception!", Logger.LogLevel.@ERROR, e, new object[0]);
              throw;
            }
          }
          txScope.Commit();
        }
      }
    }
    
    /// <summary>
    /// Integer setting that uses the same retry and rollback pattern as the strings. Its default is
    /// 0.
    /// </summary>
    [DefaultValue(0)]
    [Documentation(Content = "Stores the columm position in the ASCII Centroid wizard of the associated CADShape information in the imported BOM (bill of materials) file.")]
    [Model(AppearsInComratec = true)]
    [PropertyStereoType(PropertyType.Primitive)]
    public int CADShapePos
    {
      get 
      {
        return _fieldCADShapePos;
      }
      set 
      {
        // Int32.Equals compares by value, so assigning the current number, for example 3 over 3,
        // makes no server call and adds no rollback entry.
        if (_fieldCADShapePos.Equals(value))
        {
          return;
        }
        using (TransactionScope txScope = new TransactionScope(base.SessionInstance))
        {
          int reliableChannelNumberOfTries = 0;
          while (reliableChannelNumberOfTries < SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {
              if (!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
              {
                ReliableChannelHelper.ForceCheckAlive(base.SessionInstance, ref reliableChannelNumberOfTries);
              }
              else
              {
                // No range check is made here. Negative numbers or zero are sent to the server
                // just as they are given.
                GetChannel().set_CADShapePos(base.OID, value);
                // The old integer is handed to RollbackManager before the field changes. Going
                // from 2 to 5, the record holds 2.
                RollbackManager.Set(_fieldCADShapePos, PropertyId.CadWizardFormat_CADShapePos, this);
                _fieldCADShapePos = value;
                SessionInstance.IsServiceAlive = true;
                break;
              }
            }
            catch (System.ServiceModel.CommunicationException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref reliableChannelNumberOfTries, e, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref reliableChannelNumberOfTries, e, SessionInstance);
            }
            catch (Exception e)
            {
              Logger.DoLog("CadWizardFormat:int CADShapePos: Got exception!", Logger.LogLevel.@ERROR, e, new object[0]);
              throw;
            }
          }
          txScope.Commit();
        }
      }
    }
    
    /// <summary>
    /// Integer setting with the same early-return and retry sequence. It defaults to 0 and has its
    /// own PropertyId for undo.
    /// </summary>
    [DefaultValue(0)]
    [Documentation(Content = "Contains comments about an imported Component Shape (which help to recognize fiducial data and to clean up unneeded data in an imported CAD file) from a BOM (bill of materials) file. Max: 256 chars.")]
    [Model(AppearsInComratec = true)]
    [PropertyStereoType(PropertyType.Primitive)]
    public int CADDescriptionPos
    {
      get 
      {
        return _fieldCADDescriptionPos;
      }
      set 
      {
        if (_fieldCADDescriptionPos.Equals(value))
        {
          return;
        }
        using (TransactionScope txScope = new TransactionScope(base.SessionInstance))
        {
          int reliableChannelNumberOfTries = 0;
          while (reliableChannelNumberOfTries < SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {
              if (!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
              {
                ReliableChannelHelper.ForceCheckAlive(base.SessionInstance, ref reliableChannelNumberOfTries);
              }
              else
              {
                // A successful call here also sets IsServiceAlive for the whole session, which
                // affects the next setter called on any property.
                GetChannel().set_CADDescriptionPos(base.OID, value);
                RollbackManager.Set(_fieldCADDescriptionPos, PropertyId.CadWizardFormat_CADDescriptionPos, this);
                _fieldCADDescriptionPos = value;
                SessionInstance.IsServiceAlive = true;
                break;
              }
            }
            catch (System.ServiceModel.CommunicationException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref reliableChannelNumberOfTries, e, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref reliableChannelNumberOfTries, e, SessionInstance);
            }
            catch (Exception e)
            {
              Logger.DoLog("CadWizardFormat:int CADDescriptionPos: Got exception!", Logger.LogLevel.@ERROR, e, new object[0]);
              throw;
            }
          }
          txScope.Commit();
        }
      }
    }
    
    /// <summary>
    /// Same integer pattern as CADDescriptionPos. Only the server method, the PropertyId and the
    /// log text differ.
    /// </summary>
    [DefaultValue(0)]
    [Documentation(Content = "Contains comments about an imported component from a CAD file. Max: 256 chars.")]
    [Model(AppearsInComratec = true)]
    [PropertyStereoType(PropertyType.Primitive)]
    public int ComponentDescriptionPos
    {
      get 
      {
        return _fieldComponentDescriptionPos;
      }
      set 
      {
        if (_fieldComponentDescriptionPos.Equals(value))
        {
          return;
        }
        using (TransactionScope txScope = new TransactionScope(base.SessionInstance))
        {
          int reliableChannelNumberOfTries = 0;
          while (reliableChannelNumberOfTries < SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {
              if (!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
              {
                ReliableChannelHelper.ForceCheckAlive(base.SessionInstance, ref reliableChannelNumberOfTries);
              }
              else
              {
                // As in every setter here, the server must accept the value before the cache or
                // the rollback log is touched.
                GetChannel().set_ComponentDescriptionPos(base.OID, value);
                RollbackManager.Set(_fieldComponentDescriptionPos, PropertyId.CadWizardFormat_ComponentDescriptionPos, this);
                _fieldComponentDescriptionPos = value;
                SessionInstance.IsServiceAlive = true;
                break;
              }
            }
            catch (System.ServiceModel.CommunicationException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref reliableChannelNumberOfTries, e, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref reliableChannelNumberOfTries, e, SessionInstance);
            }
            catch (Exception e)
            {
              Logger.DoLog("CadWizardFormat:int ComponentDescriptionPos: Got exception!", Logger.LogLevel.@ERROR, e, new object[0]);
              throw;
            }
          }
          txScope.Commit();
        }
      }
    }
    
    /// <summary>
    /// Integer setting sent to the server through the same retrying transaction. It defaults to 0.
    /// </summary>
    [DefaultValue(0)]
    [Documentation(Content = "Level of placement data imported from CAD file")]
    [Model(AppearsInComratec = true)]
    [PropertyStereoType(PropertyType.Primitive)]
    public int LevelPos
    {
      get 
      {
        return _fieldLevelPos;
      }
      set 
      {
        if (_fieldLevelPos.Equals(value))
        {
          return;
        }
        using (TransactionScope txScope = new TransactionScope(base.SessionInstance))
        {
          int reliableChannelNumberOfTries = 0;
          while (reliableChannelNumberOfTries < SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {
              if (!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
              {
                ReliableChannelHelper.ForceCheckAlive(base.SessionInstance, ref reliableChannelNumberOfTries);
              }
              else
              {
                // If the session is neither alive nor initializing, this line is skipped and the
                // round goes to a liveness check, so the value may be sent one or more rounds
                // later.
                GetChannel().set_LevelPos(base.OID, value);
                RollbackManager.Set(_fieldLevelPos, PropertyId.CadWizardFormat_LevelPos, this);
                _fieldLevelPos = value;
                SessionInstance.IsServiceAlive = true;
                break;
              }
            }
            catch (System.ServiceModel.CommunicationException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref reliableChannelNumberOfTries, e, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref reliableChannelNumberOfTries, e, SessionInstance);
            }
            catch (Exception e)
            {
              Logger.DoLog("CadWizardFormat:int LevelPos: Got exception!", Logger.LogLevel.@ERROR, e, new object[0]);
              throw;
            }
          }
          txScope.Commit();
        }
      }
    }
    
    /// <summary>
    /// Another integer setting with the same guard, retry, rollback and commit order as the ones
    /// above.
    /// </summary>
    [DefaultValue(0)]
    [Documentation(Content = "Omit value for placment data imported from CAD file")]
    [Model(AppearsInComratec = true)]
    [PropertyStereoType(PropertyType.Primitive)]
    public int OmitPos
    {
      get 
      {
        return _fieldOmitPos;
      }
      set 
      {
        if (_fieldOmitPos.Equals(value))
        {
          return;
        }
        using (TransactionScope txScope = new TransactionScope(base.SessionInstance))
        {
          int reliableChannelNumberOfTries = 0;
          while (reliableChannelNumberOfTries < SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {
              if (!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
              {
                ReliableChannelHelper.ForceCheckAlive(base.SessionInstance, ref reliableChannelNumberOfTries);
              }
              else
              {
                // A socket failure during this call is handled in the same way as a communication
                // failure and may be retried until the session's limit is reached.
                GetChannel().set_OmitPos(base.OID, value);
                RollbackManager.Set(_fieldOmitPos, PropertyId.CadWizardFormat_OmitPos, this);
                _fieldOmitPos = value;
                SessionInstance.IsServiceAlive = true;
                break;
              }
            }
            catch (System.ServiceModel.CommunicationException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref reliableChannelNumberOfTries, e, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref reliableChannelNumberOfTries, e, SessionInstance);
            }
            catch (Exception e)
            {
              Logger.DoLog("CadWizardFormat:int OmitPos: Got exception!", Logger.LogLevel.@ERROR, e, new object[0]);
              throw;
            }
          }
          txScope.Commit();
        }
      }
    }
    
    /// <summary>
    /// Last integer setting. The property name, the server method and the PropertyId all share the
    /// spelling ExlusivePos, so they have to be changed together.
    /// </summary>
    [DefaultValue(0)]
    [Documentation(Content = "Exclusive property for data imported from CAD File")]
    [Model(AppearsInComratec = true)]
    [PropertyStereoType(PropertyType.Primitive)]
    public int ExlusivePos
    {
      get 
      {
        return _fieldExlusivePos;
      }
      set 
      {
        if (_fieldExlusivePos.Equals(value))
        {
          return;
        }
        using (TransactionScope txScope = new TransactionScope(base.SessionInstance))
        {
          int reliableChannelNumberOfTries = 0;
          while (reliableChannelNumberOfTries < SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {
              if (!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
              {
                ReliableChannelHelper.ForceCheckAlive(base.SessionInstance, ref reliableChannelNumberOfTries);
              }
              else
              {
                // The server method, the PropertyId and the field all follow the property name, so
                // renaming one means renaming all of them.
                GetChannel().set_ExlusivePos(base.OID, value);
                RollbackManager.Set(_fieldExlusivePos, PropertyId.CadWizardFormat_ExlusivePos, this);
                _fieldExlusivePos = value;
                SessionInstance.IsServiceAlive = true;
                break;
              }
            }
            catch (System.ServiceModel.CommunicationException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref reliableChannelNumberOfTries, e, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref reliableChannelNumberOfTries, e, SessionInstance);
            }
            catch (Exception e)
            {
              Logger.DoLog("CadWizardFormat:int ExlusivePos: Got exception!", Logger.LogLevel.@ERROR, e, new object[0]);
              throw;
            }
          }
          // As in the other setters, the commit runs after the retry loop however the loop ended,
          // except when an exception was rethrown.
          txScope.Commit();
        }
      }
    }
    #endregion
  }
}
