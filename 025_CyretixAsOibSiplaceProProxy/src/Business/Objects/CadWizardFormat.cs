/*
 * Implements a client-side proxy for a server-held CAD wizard format object. It keeps a local copy
 * of the object's settings in private fields with fixed defaults. Each public constructor asks the
 * server over a channel to create a new object, either in a given folder or in the session's temp
 * folder for this object type, optionally with a name and user text. The internal constructors
 * load an existing object by OID or path, or wrap a data object already received. Every server
 * call runs in the same retry loop, which checks that the service is alive, retries on
 * communication or socket errors and logs then rethrows anything else. After binary
 * deserialization the object re-attaches to a session, registers resource objects in the session
 * cache and restores parent links.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using CadWizardFormatData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CadWizardFormat;
using NamedObjectBaseData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NamedObjectBase;
using ObjectBaseData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
   [Serializable]
   [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
   public sealed partial class CadWizardFormat : ServerObjectBase, IDeserializationCallback, IProxy, IUndo
   {
      #region Deserialization
      /// <summary>
      /// Runs after the whole object graph has been deserialized. The steps are ordered: the
      /// session must be attached first, because both the cache registration and the parent restore
      /// below read from it.
      /// </summary>
      void IDeserializationCallback.OnDeserialization(object sender)
      {
         // Attaches the special deserialization session, since a deserialized instance comes back
         // with no live session of its own.
         this.SetSessionInstance(Session.InitializingSessionForDeserialization);

         {
            // Wenn das Objekt eine RO ist, fuege es der Anwendung nach der Deserialisierung hinzu.
            if (this._session != null && this.IsResourceObject)
            {
               // Only resource objects are registered, keyed by OID, so later lookups of that OID
               // in the same session find this instance. If _session is still null after the call
               // above, registration is skipped and the instance stays uncached.
               this._session.ObjectCache.AddStaticObject(this.OID, this);
            }
         }

         // Parent links are restored last, once the session and cache entry are in place.
         this.SetParentsAfterDeserialization();
      }
      #endregion

      #region Classes
      #region Fields
      /// <summary>
      /// Local copies of the object's settings with their defaults; these hold until LoadData fills
      /// them from a server data object. Numeric offsets start at 0 and string fields start empty
      /// rather than null.
      /// </summary>
      double _fieldBottomOffsetX = 0;
      double _fieldBottomOffsetY = 0;
      Int32 _fieldUnitType = 0;
      /// <summary>
      /// The multiplier defaults to 1 rather than 0, so a value scaled by it is left unchanged
      /// until the real setting is loaded.
      /// </summary>
      double _fieldUnitMultiplier = 1;
      bool _fieldCreateComponent = false;
      bool _fieldCreatePackageForm = false;
      string _fieldLegalChars = "";
      string _fieldCommentLine = "";
      /// <summary>
      /// Default radix value, kept as it stands until data is loaded.
      /// </summary>
      Int32 _fieldRadix = 46;
      Int32 _fieldRefDesPos = 0;
      Int32 _fieldComponentPos = 0;
      Int32 _fieldPackageFormPos = 0;
      Int32 _fieldXPosition = 0;
      Int32 _fieldYPosition = 0;
      Int32 _fieldAnglePosition = 0;
      Int32 _fieldSidePos = 0;
      Int32 _fieldCommentPos = 0;
      string _fieldTopName = "";
      string _fieldBottomName = "";
      /// <summary>
      /// Top and bottom sides default to opposite rotation directions: counterclockwise for top,
      /// clockwise for bottom.
      /// </summary>
      RotationDirection _fieldTopRotateDirection = RotationDirection.Counterclockwise;
      RotationDirection _fieldBottomRotateDirection = RotationDirection.Clockwise;
      double _fieldTopAngleOffset = 0;
      double _fieldBottomAngleOffset = 0;
      Int32 _fieldTopSideOrient = 0;
      Int32 _fieldBottomSideOrient = 0;
      bool _fieldTCDAO = false;

      /// <summary>
      /// The field delimiter defaults to a tab character.
      /// </summary>
      string _fieldFieldDelimiter = "\t";
      string _fieldComponentFolder = "";
      string _fieldPackageFormFolder = "";
      string _fieldComponentReadFolder = "";
      string _fieldComponentShapeReadFolder = "";
      string _fieldCADShape = "";
      string _fieldCADDescription = "";
      string _fieldComponentDescription = "";
      Int32 _fieldCADShapePos = 0;
      Int32 _fieldCADDescriptionPos = 0;
      Int32 _fieldComponentDescriptionPos = 0;
      Int32 _fieldLevelPos = 0;
      Int32 _fieldOmitPos = 0;
      Int32 _fieldExlusivePos = 0;
      Int32 _fieldBarcode1Pos = 0;
      Int32 _fieldBarcode2Pos = 0;
      Int32 _fieldBarcode3Pos = 0;
      Int32 _fieldBarcode4Pos = 0;
      Int32 _fieldBarcode5Pos = 0;
      Int32 _fieldBarcode6Pos = 0;
      Int32 _fieldTransparentPos = 0;
      Int32 _fieldMappingDataPos = 0;
      /// <summary>
      /// Created once with the instance and marked readonly, so the reference cannot be replaced,
      /// although its contents may change.
      /// </summary>
      readonly Coupler _fieldMappingRulesId = new Coupler();
      CadImportMappingRule _fieldMappingRules;
      /// <summary>
      /// Both dictionaries start as null and are only set when data is loaded, so a reader must
      /// handle null before LoadData has run.
      /// </summary>
      DictionaryProxy<string, string> _fieldIllegalChars;
      private DictionaryProxy<string, string> _fieldSystemIllegalChars;
      double _fieldTopOffsetX = 0;
      double _fieldTopOffsetY = 0;
      bool _fieldMatchComponentsRecursively = false;
      bool _fieldMatchComponentShapesRecursively = false;
      #endregion

      // Der obsolete Kontruktor ermoeglicht nur, wenn nur eine SPI-Verwaltungsserver anzuschliessen ist.        
      #region Constructors
      [Obsolete("This constructor only works when connecting to one SPI adapter. Please use CadWizardFormat(ProxyArch.Session session) if you are connecting to more than one adapter.")]
      public CadWizardFormat()
      {
         // The creation call runs inside a transaction scope on the session. Commit is reached
         // only when the loop ends normally; if an exception escapes the loop, the using block
         // disposes the scope without committing.
         using (TransactionScope ts = new TransactionScope(this.SessionInstance))
         {
            // Retry counter. The loop body never increments it; only the helpers that receive it
            // by reference can move it toward the limit.
            int nLoop = 0;
            // For example, with a limit of 3, the loop keeps retrying while the helpers leave the
            // counter at 0, 1 or 2, and ends once it reaches 3.
            while (nLoop < this.SessionInstance.MaxNumberOfRetryAttempts)
            {
               try
               {
                  // The liveness check is skipped while the session is still initializing, so
                  // setup calls go straight to the server even before the service has been marked
                  // alive.
                  if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                  {
                     // Re-checks the service and may move the counter; continue then starts the
                     // next attempt without making the server call.
                     ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nLoop);
                     continue;
                  }

                  // With no folder given, the new object is created in the session's temp folder
                  // for this object type. That folder's OID is fetched again on each attempt.
                  var nFolderOid = this.SessionInstance.GetTempFolder(ObjectServerType.CadWizardFormat).OID;
                  // The server creates the object and returns its data, which LoadData copies into
                  // this instance.
                  this.LoadData(this.GetChannel().CreateFromFolder(nFolderOid));

                  // Reaching this line means the round trip worked, so the session is marked
                  // alive. Later calls then skip the liveness branch until something sets the flag
                  // back to false.
                  this.SessionInstance.IsServiceAlive = true;
                  // Leaving on success is the only path that stops the loop without the counter
                  // reaching the limit.
                  break;
               }
               catch (CommunicationException ce)
               {
                  // This exception is thrown again if the number of retries is reached.
                  ReliableChannelHelper.HandleCommunicationError(ref nLoop, ce, this.SessionInstance);
                  continue;
               }
               catch (System.Net.Sockets.SocketException se)
               {
                  // This exception is thrown again if the number of retries is reached.
                  ReliableChannelHelper.HandleCommunicationError(ref nLoop, se, this.SessionInstance);
                  continue;
               }
               catch (Exception exGeneral)
               {
                  // Errors other than communication and socket failures are not retried. They are
                  // logged with the constructor's signature text, and throw; rethrows them with
                  // the original stack trace. The specific catch clauses must stay above this
                  // general one, because C# rejects a catch for a derived type placed after one
                  // for its base type.
                  Logger.DoLog("CadWizardFormat()" + ": Got exception!", Logger.LogLevel.Error, exGeneral);
                  throw;
               }
            }
            // Commits the creation once the loop has ended.
            ts.Commit();
         }
      }


      // Der obsolete Kontruktor ermoeglicht nur, wenn nur eine SPI-Verwaltungsserver anzuschliessen ist.        
      [Obsolete("This constructor only works when connecting to one SPI adapter. Please use CadWizardFormatProxyBiz.Folder folder, ProxyArch.Session session) if you are connecting to more than one adapter.")]
      public CadWizardFormat(Folder folder)
      {
         // This overload calls no base constructor with a session, so SessionInstance is whatever
         // the parameterless base constructor provides.
         using (TransactionScope ts = new TransactionScope(this.SessionInstance))
         {
            int nLoop = 0;
            while (nLoop < this.SessionInstance.MaxNumberOfRetryAttempts)
            {
               try
               {
                  if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                  {
                     ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nLoop);
                     continue;
                  }

                  // Creates the object directly in the caller's folder. The folder is not checked
                  // for null before its OID is read.
                  this.LoadData(this.GetChannel().CreateFromFolder(folder.OID));

                  this.SessionInstance.IsServiceAlive = true;
                  break;
               }
               catch (CommunicationException ce)
               {
                  // This exception is thrown again if the number of retries is reached.
                  ReliableChannelHelper.HandleCommunicationError(ref nLoop, ce, this.SessionInstance);
                  continue;
               }
               catch (System.Net.Sockets.SocketException se)
               {
                  // This exception is thrown again if the number of retries is reached.
                  ReliableChannelHelper.HandleCommunicationError(ref nLoop, se, this.SessionInstance);
                  continue;
               }
               catch (Exception exGeneral)
               {
                  Logger.DoLog("CadWizardFormat(ProxyBiz.Folder folder)" + ": Got exception!", Logger.LogLevel.Error, exGeneral);
                  throw;
               }
            }
            ts.Commit();
         }
      }


      // Der obsolete Kontruktor ermoeglicht nur, wenn nur eine SPI-Verwaltungsserver anzuschliessen ist.        
      [Obsolete("This constructor only works when connecting to one SPI adapter. Please use CadWizardFormat(string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
      public CadWizardFormat(string strName, string strUserText)
      {
         // Same retry and transaction flow as the parameterless constructor, with the name and
         // user text passed along at creation.
         using (TransactionScope ts = new TransactionScope(this.SessionInstance))
         {
            int nLoop = 0;
            while (nLoop < this.SessionInstance.MaxNumberOfRetryAttempts)
            {
               try
               {
                  if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                  {
                     ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nLoop);
                     continue;
                  }

                  var nFolderOid = this.SessionInstance.GetTempFolder(ObjectServerType.CadWizardFormat).OID;
                  // Name and user text are sent with the create request, so the server object has
                  // them from the start rather than being renamed afterward.
                  this.LoadData(this.GetChannel().CreateFromFolderWithNameUserText(nFolderOid, strName, strUserText));

                  this.SessionInstance.IsServiceAlive = true;
                  break;
               }
               catch (CommunicationException ce)
               {
                  // This exception is thrown again if the number of retries is reached.
                  ReliableChannelHelper.HandleCommunicationError(ref nLoop, ce, this.SessionInstance);
                  continue;
               }
               catch (System.Net.Sockets.SocketException se)
               {
                  // This exception is thrown again if the number of retries is reached.
                  ReliableChannelHelper.HandleCommunicationError(ref nLoop, se, this.SessionInstance);
                  continue;
               }
               catch (Exception exGeneral)
               {
                  Logger.DoLog("CadWizardFormat(string strName,string strUserText)" + ": Got exception!", Logger.LogLevel.Error, exGeneral);
                  throw;
               }
            }
            ts.Commit();
         }
      }


      // Der obsolete Kontruktor ermoeglicht nur, wenn nur eine SPI-Verwaltungsserver anzuschliessen ist.        
      [Obsolete("This constructor only works when connecting to one SPI adapter. Please use CadWizardFormat(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
      public CadWizardFormat(Folder folder, string strName, string strUserText)
      {
         using (TransactionScope ts = new TransactionScope(this.SessionInstance))
         {
            int nLoop = 0;
            while (nLoop < this.SessionInstance.MaxNumberOfRetryAttempts)
            {
               try
               {
                  if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                  {
                     ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nLoop);
                     continue;
                  }

                  // Combines an explicit target folder with a name and user text in one create
                  // call.
                  this.LoadData(this.GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));

                  this.SessionInstance.IsServiceAlive = true;
                  break;
               }
               catch (CommunicationException ce)
               {
                  // This exception is thrown again if the number of retries is reached.
                  ReliableChannelHelper.HandleCommunicationError(ref nLoop, ce, this.SessionInstance);
                  continue;
               }
               catch (System.Net.Sockets.SocketException se)
               {
                  // This exception is thrown again if the number of retries is reached.
                  ReliableChannelHelper.HandleCommunicationError(ref nLoop, se, this.SessionInstance);
                  continue;
               }
               catch (Exception exGeneral)
               {
                  Logger.DoLog("CadWizardFormat(ProxyBiz.Folder folder,string strName,string strUserText)" + ": Got exception!", Logger.LogLevel.Error, exGeneral);
                  throw;
               }
            }
            ts.Commit();
         }
      }


      // Der obsolete Kontruktor ermoeglicht nur, wenn nur eine SPI-Verwaltungsserver anzuschliessen ist.        
      [Obsolete("This constructor only works when connecting to one SPI adapter. Please use CadWizardFormat(ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if you are connecting to more than one adapter.")]
      public CadWizardFormat(Folder folder, string strName)
      {
         using (TransactionScope ts = new TransactionScope(this.SessionInstance))
         {
            int nLoop = 0;
            while (nLoop < this.SessionInstance.MaxNumberOfRetryAttempts)
            {
               try
               {
                  if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                  {
                     ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nLoop);
                     continue;
                  }

                  // The name-only variant uses a separate channel method, so no user text is sent.
                  this.LoadData(this.GetChannel().CreateFromFolderWithName(folder.OID, strName));

                  this.SessionInstance.IsServiceAlive = true;
                  break;
               }
               catch (CommunicationException ce)
               {
                  // This exception is thrown again if the number of retries is reached.
                  ReliableChannelHelper.HandleCommunicationError(ref nLoop, ce, this.SessionInstance);
                  continue;
               }
               catch (System.Net.Sockets.SocketException se)
               {
                  // This exception is thrown again if the number of retries is reached.
                  ReliableChannelHelper.HandleCommunicationError(ref nLoop, se, this.SessionInstance);
                  continue;
               }
               catch (Exception exGeneral)
               {
                  Logger.DoLog("CadWizardFormat(ProxyBiz.Folder folder,string strName)" + ": Got exception!", Logger.LogLevel.Error, exGeneral);
                  throw;
               }
            }
            ts.Commit();
         }
      }


      /// <summary>
      /// Passes the given session to the base, so every server call below runs on that session
      /// rather than a default one. In this and the following session-taking overloads, the session
      /// must be set before the body runs, because the transaction scope and the retry limit are
      /// both read from SessionInstance.
      /// </summary>
      public CadWizardFormat(Session session)
         : base(session)
      {
         using (TransactionScope ts = new TransactionScope(this.SessionInstance))
         {
            int nLoop = 0;
            while (nLoop < this.SessionInstance.MaxNumberOfRetryAttempts)
            {
               try
               {
                  if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                  {
                     ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nLoop);
                     continue;
                  }

                  // Looks up the temp folder on the session given to this overload, so objects
                  // created for different sessions land in their own temp folders.
                  var nFolderOid = this.SessionInstance.GetTempFolder(ObjectServerType.CadWizardFormat).OID;
                  this.LoadData(this.GetChannel().CreateFromFolder(nFolderOid));

                  this.SessionInstance.IsServiceAlive = true;
                  break;
               }
               catch (CommunicationException ce)
               {
                  // This exception is thrown again if the number of retries is reached.
                  ReliableChannelHelper.HandleCommunicationError(ref nLoop, ce, this.SessionInstance);
                  continue;
               }
               catch (System.Net.Sockets.SocketException se)
               {
                  // This exception is thrown again if the number of retries is reached.
                  ReliableChannelHelper.HandleCommunicationError(ref nLoop, se, this.SessionInstance);
                  continue;
               }
               catch (Exception exGeneral)
               {
                  Logger.DoLog("CadWizardFormat(ProxyArch.Session session)" + ": Got exception!", Logger.LogLevel.Error, exGeneral);
                  throw;
               }
            }
            ts.Commit();
         }
      }


      /// <summary>
      /// Explicit folder plus explicit session; otherwise the same create-and-load cycle as the
      /// folder-only overload.
      /// </summary>
      public CadWizardFormat(Folder folder, Session session)
         : base(session)
      {
         using (TransactionScope ts = new TransactionScope(this.SessionInstance))
         {
            int nLoop = 0;
            while (nLoop < this.SessionInstance.MaxNumberOfRetryAttempts)
            {
               try
               {
                  if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                  {
                     ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nLoop);
                     continue;
                  }

                  this.LoadData(this.GetChannel().CreateFromFolder(folder.OID));

                  this.SessionInstance.IsServiceAlive = true;
                  break;
               }
               catch (CommunicationException ce)
               {
                  // This exception is thrown again if the number of retries is reached.
                  ReliableChannelHelper.HandleCommunicationError(ref nLoop, ce, this.SessionInstance);
                  continue;
               }
               catch (System.Net.Sockets.SocketException se)
               {
                  // This exception is thrown again if the number of retries is reached.
                  ReliableChannelHelper.HandleCommunicationError(ref nLoop, se, this.SessionInstance);
                  continue;
               }
               catch (Exception exGeneral)
               {
                  Logger.DoLog("CadWizardFormat(ProxyBiz.Folder folder, ProxyArch.Session session)" + ": Got exception!", Logger.LogLevel.Error, exGeneral);
                  throw;
               }
            }
            ts.Commit();
         }
      }


      /// <summary>
      /// Temp-folder creation with a name and user text on the given session.
      /// </summary>
      public CadWizardFormat(string strName, string strUserText, Session session)
         : base(session)
      {
         using (TransactionScope ts = new TransactionScope(this.SessionInstance))
         {
            int nLoop = 0;
            while (nLoop < this.SessionInstance.MaxNumberOfRetryAttempts)
            {
               try
               {
                  if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                  {
                     ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nLoop);
                     continue;
                  }

                  var nFolderOid = this.SessionInstance.GetTempFolder(ObjectServerType.CadWizardFormat).OID;
                  this.LoadData(this.GetChannel().CreateFromFolderWithNameUserText(nFolderOid, strName, strUserText));

                  this.SessionInstance.IsServiceAlive = true;
                  break;
               }
               catch (CommunicationException ce)
               {
                  // This exception is thrown again if the number of retries is reached.
                  ReliableChannelHelper.HandleCommunicationError(ref nLoop, ce, this.SessionInstance);
                  continue;
               }
               catch (System.Net.Sockets.SocketException se)
               {
                  // This exception is thrown again if the number of retries is reached.
                  ReliableChannelHelper.HandleCommunicationError(ref nLoop, se, this.SessionInstance);
                  continue;
               }
               catch (Exception exGeneral)
               {
                  Logger.DoLog("CadWizardFormat(string strName,string strUserText, ProxyArch.Session session)" + ": Got exception!", Logger.LogLevel.Error, exGeneral);
                  throw;
               }
            }
            ts.Commit();
         }
      }


      /// <summary>
      /// The fullest public form: target folder, name, user text and session are all supplied by
      /// the caller.
      /// </summary>
      public CadWizardFormat(Folder folder, string strName, string strUserText, Session session)
         : base(session)
      {
         using (TransactionScope ts = new TransactionScope(this.SessionInstance))
         {
            int nLoop = 0;
            while (nLoop < this.SessionInstance.MaxNumberOfRetryAttempts)
            {
               try
               {
                  if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                  {
                     ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nLoop);
                     continue;
                  }

                  this.LoadData(this.GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));

                  this.SessionInstance.IsServiceAlive = true;
                  break;
               }
               catch (CommunicationException ce)
               {
                  // This exception is thrown again if the number of retries is reached.
                  ReliableChannelHelper.HandleCommunicationError(ref nLoop, ce, this.SessionInstance);
                  continue;
               }
               catch (System.Net.Sockets.SocketException se)
               {
                  // This exception is thrown again if the number of retries is reached.
                  ReliableChannelHelper.HandleCommunicationError(ref nLoop, se, this.SessionInstance);
                  continue;
               }
               catch (Exception exGeneral)
               {
                  Logger.DoLog("CadWizardFormat(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session)" + ": Got exception!", Logger.LogLevel.Error, exGeneral);
                  throw;
               }
            }
            ts.Commit();
         }
      }


      /// <summary>
      /// Folder, name and session, without user text; it uses the name-only create call.
      /// </summary>
      public CadWizardFormat(Folder folder, string strName, Session session)
         : base(session)
      {
         using (TransactionScope ts = new TransactionScope(this.SessionInstance))
         {
            int nLoop = 0;
            while (nLoop < this.SessionInstance.MaxNumberOfRetryAttempts)
            {
               try
               {
                  if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                  {
                     ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nLoop);
                     continue;
                  }

                  this.LoadData(this.GetChannel().CreateFromFolderWithName(folder.OID, strName));

                  this.SessionInstance.IsServiceAlive = true;
                  break;
               }
               catch (CommunicationException ce)
               {
                  // This exception is thrown again if the number of retries is reached.
                  ReliableChannelHelper.HandleCommunicationError(ref nLoop, ce, this.SessionInstance);
                  continue;
               }
               catch (System.Net.Sockets.SocketException se)
               {
                  // This exception is thrown again if the number of retries is reached.
                  ReliableChannelHelper.HandleCommunicationError(ref nLoop, se, this.SessionInstance);
                  continue;
               }
               catch (Exception exGeneral)
               {
                  Logger.DoLog("CadWizardFormat(ProxyBiz.Folder folder,string strName, ProxyArch.Session session)" + ": Got exception!", Logger.LogLevel.Error, exGeneral);
                  throw;
               }
            }
            ts.Commit();
         }
      }


      /// <summary>
      /// Internal constructor for an object that already exists on the server, fetched by its OID.
      /// No transaction scope is opened here, unlike the public constructors, which create new
      /// objects.
      /// </summary>
      internal CadWizardFormat(Int32 nOid, Session session)
         : base(session)
      {
         // Load runs its own retry loop, so a communication failure here is retried just as in the
         // public constructors.
         this.Load(nOid);
      }


      /// <summary>
      /// Same as the OID form, but the existing object is found by its path string.
      /// </summary>
      internal CadWizardFormat(string strPath, Session session)
         : base(session)
      {
         this.Load(strPath);
      }


      /// <summary>
      /// Wraps data that was already received, so no server round trip and no retry loop take
      /// place.
      /// </summary>
      internal CadWizardFormat(CadWizardFormatData data, Session session)
         : base(session)
      {
         this.LoadData(data);
      }


      /// <summary>
      /// Accepts the more general named-object data type for callers that hold only that type.
      /// </summary>
      internal CadWizardFormat(NamedObjectBaseData data, Session session)
         : base(session)
      {
         // This is a direct cast, so data of any other named-object type throws an
         // InvalidCastException. A null reference passes through the cast and is handed to
         // LoadData as null.
         this.LoadData((CadWizardFormatData)data);
      }


      #endregion

      #region Methods

      #region Load methods

      /// <summary>
      /// Fetches an existing object by OID. It uses the same liveness check and retry handling as
      /// the constructors, but without a transaction, because nothing is created.
      /// </summary>
      private void Load(int nOid)
      {
         // The counter is local to each call, so every Load starts with the full retry budget.
         int nLoop = 0;
         while (nLoop < this.SessionInstance.MaxNumberOfRetryAttempts)
         {
            try
            {
               if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
               {
                  ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nLoop);
                  continue;
               }

               // LoadNi is called with the OID, and the returned data replaces this instance's
               // field values through LoadData.
               this.LoadData(this.GetChannel().LoadNi(nOid));

               // A successful fetch also marks the session alive, which lets the next call skip
               // the liveness check.
               this.SessionInstance.IsServiceAlive = true;
               break;
            }
            catch (CommunicationException ce)
            {
               // This exception is thrown again if the number of retries is reached.
               ReliableChannelHelper.HandleCommunicationError(ref nLoop, ce, this.SessionInstance);
               continue;
            }
            catch (System.Net.Sockets.SocketException se)
            {
               // This exception is thrown again if the number of retries is reached.
               ReliableChannelHelper.HandleCommunicationError(ref nLoop, se, this.SessionInstance);
               continue;
            }
            catch (Exception exGeneral)
            {
               // Non-communication errors are logged with this method's signature and rethrown
               // unchanged, without retrying.
               Logger.DoLog("CadWizardFormat.Load(int nOid)" + ": Got exception!", Logger.LogLevel.Error, exGeneral);
               throw;
            }
         }
      }

      /// <summary>
      /// Path-based counterpart of the OID loader, with the same retry rules.
      /// </summary>
      private void Load(string strPath)
      {
         int nLoop = 0;
         while (nLoop < this.SessionInstance.MaxNumberOfRetryAttempts)
         {
            try
            {
               if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
               {
                  ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nLoop);
                  continue;
               }

               // The LoadNi overload that takes a string resolves the object by path instead of by
               // OID.
               this.LoadData(this.GetChannel().LoadNi(strPath));

               this.SessionInstance.IsServiceAlive = true;
               break;
            }
            catch (CommunicationException ce)
            {
               // This exception is thrown again if the number of retries is reached.
               ReliableChannelHelper.HandleCommunicationError(ref nLoop, ce, this.SessionInstance);
               continue;
            }
            catch (System.Net.Sockets.SocketException se)
            {
               // This exception is thrown again if the number of retries is reached.
               ReliableChannelHelper.HandleCommunicationError(ref nLoop, se, this.SessionInstance);
               continue;
            }
            catch (Exception exGeneral)
            {
               Logger.DoLog("CadWizardFormat.Load(string strPath)" + ": Got exception!", Logger.LogLevel.Error, exGeneral);
               throw;
            }
         }
      }

      /// <summary>
      /// Entry point for base-class code that holds only the general data type. Unlike the cast in
      /// the constructor that takes named-object data, this override never throws on a mismatched
      /// type.
      /// </summary>
      internal override void LoadDataFromBase(ObjectBaseData data)
      {
         // The as operator yields null both for a null argument and for data of another type, and
         // both cases fall through the check below.
         CadWizardFormatData dataCadWizardFormat = data as CadWizardFormatData;
         if (dataCadWizardFormat != null)
         {
            // Only data of the matching type is loaded. Any other input leaves every field as it
            // was, with no error raised.
            this.LoadData(dataCadWizardFormat);
         }
      }
      #endregion

      #endregion

      #endregion
   }
}
