/*
 * Client-side proxy for an alternative component shape description: a non-server object whose only
 * modelled content is an ordered list of selection rules, kept in step with a remote service. An
 * instance is built in one of three ways: by asking the service to create one, from a data
 * contract the server sent, or from a create notification. For non-resource objects, each
 * construction path wires the rule list so that adding, removing, clearing, swapping and moving
 * rules calls the matching channel operation inside a transaction scope. LoadData is where server
 * data is merged in: it maps temporary negative OIDs, registers the object in the session cache,
 * and builds or reconciles the rule list. Notification, search and child-enumeration methods try
 * the rule list first and then fall back to the base class's custom hooks.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
   #region Using Directives


   using System;
   using System.Collections.Generic;
   using System.Runtime.Serialization;
   using System.ComponentModel;
   using System.ServiceModel;
   using System.Runtime.CompilerServices;
  
   using Cyretix.As.Oib.Common.Proxy.Logging;
  
   using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
   using ProxyArchInterfaces = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
   using ProxyArchCollections = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
   using ProxyBusinessObjects = Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
   using Contracts = Cyretix.As.Oib.SiplacePro.Contracts;

   using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
   using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
   #endregion


   /// <summary>
   /// Serializable proxy that also implements IProxy, so callers can reach the raw service channel,
   /// and IUndo, so the rollback machinery can hand property values back to it.
   /// </summary>
   [Serializable]
   public sealed class AlternativeComponentShapeDescription : 
   Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase,
   System.Runtime.Serialization.IDeserializationCallback, 
   Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy, 
   Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo
   {
      #region Serialization functionality

      /// <summary>
      /// Runs after the whole object graph has been deserialized, so the session, the cache entry
      /// and the parent links can be rebuilt once every referenced object exists.
      /// </summary>
      void IDeserializationCallback.OnDeserialization(Object sender)
      {
         // Attaches the object to the session that is set up for deserialization, because the
         // session reference itself is not restored with the serialized data.
         this.SetSessionInstance(Session.InitializingSessionForDeserialization);

         //Update Resource Object Cache:
         if (this._session != null)
            { 
            // Only resource objects go back into the static non-server cache; other objects are
            // registered elsewhere.
            if ((this.IsResourceObject))
               {this._session.ObjectCache.AddStaticNonServer(this.OID, this);}
            }

         // Parent links are restored last, after the session and cache are in place.
         this.SetParentsAfterDeserialization();
      }
      #endregion
      #region Private Member Variables
      /// <summary>
      /// Ordered selection-rule list; its change events forward each edit to the service unless
      /// this is a resource object, and the list may be created here, in LoadData or in the
      /// notification constructors.
      /// </summary>
      private ListProxy<AlternativeComponentShapeSelectionRule> _fieldSelectionRules;
      #endregion


      #region Constructors
      /// <summary>
      /// Asks the service to create a new object and loads the returned data, using whichever
      /// session SessionInstance resolves to when no session is passed in.
      /// </summary>
      [Obsolete("This constructor only works when connecting to one SPI adapter. Please use AlternativeComponentShapeDescription(ProxyArch.Session session) if you are connecting to more than one adapter.")]
      public AlternativeComponentShapeDescription()
      {
         if (Logger.IsDebugEnabled)
         {
            Logger.DoLog("Starting AlternativeComponentShapeDescription()");
         }

         // Retry counter shared with ReliableChannelHelper by reference; only those helper calls
         // change it, and the loop stops once it reaches the session's MaxNumberOfRetryAttempts.
         Int32 counter = 0;
         while (counter < this.SessionInstance.MaxNumberOfRetryAttempts)
         {
            try
            {
               // When the service is marked dead and the session is not initializing, the code
               // runs an alive check instead of a create, and the loop then tries again.
               if ( !this.SessionInstance.IsServiceAlive && ! this.SessionInstance.IsInitializing)
               {ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref counter);}
               else
               {
                  // Create returns the new object's data contract, which goes through the same
                  // LoadData merge used for every server response.
                  this.LoadData(this.GetChannel().Create());

                  // A successful call marks the service alive again, so the next proxy call skips
                  // the alive check.
                  this.SessionInstance.IsServiceAlive = true;

                  // Returning here is the only normal exit after a successful create;
                  // communication and socket errors fall through to the next loop pass.
                  return;
               }
            }
            catch (CommunicationException ex)
            {ReliableChannelHelper.HandleCommunicationError(ref counter, ex, this.SessionInstance);}
            catch (System.Net.Sockets.SocketException ex)
            {ReliableChannelHelper.HandleCommunicationError(ref counter, ex, this.SessionInstance);}
            catch (Exception ex)
            {
               // Any exception other than a communication or socket error is logged and rethrown
               // at once, with no retry.
               Logger.DoLog("AlternativeComponentShapeDescription(): Got exception!", Logger.LogLevel.ERROR, ex);
               throw;
            }
         }
      }

      /// <summary>
      /// Same create-and-retry sequence as the parameterless constructor, but bound to an explicit
      /// session, so several adapters can be used side by side.
      /// </summary>
      public AlternativeComponentShapeDescription(ProxyArch.Session session) : base(session)
      {
         if (Logger.IsDebugEnabled)
         {
            Logger.DoLog("Starting AlternativeComponentShapeDescription(ProxyArch.Session session)");
         }
      
         Int32 counter = 0;
         while (counter < this.SessionInstance.MaxNumberOfRetryAttempts)
         {
            try
            {
               if ( !this.SessionInstance.IsServiceAlive && ! this.SessionInstance.IsInitializing)
               {ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref counter);}
               else
               {
                  this.LoadData(this.GetChannel().Create());

                  this.SessionInstance.IsServiceAlive = true;

                  return;
               }
            }
            catch (CommunicationException ex)
            {ReliableChannelHelper.HandleCommunicationError(ref counter, ex, this.SessionInstance);}
            catch (System.Net.Sockets.SocketException ex)
            {ReliableChannelHelper.HandleCommunicationError(ref counter, ex, this.SessionInstance);}
            catch (Exception ex)
            {
               Logger.DoLog("AlternativeComponentShapeDescription(ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
               throw;
            }
         }
      }

      /// <summary>
      /// Wraps data the server already sent, for example a child of a parent's data contract, so no
      /// service call is made; SetParent must come before LoadData so the parent is known while the
      /// list is filled.
      /// </summary>
      internal AlternativeComponentShapeDescription(
                Contracts.Data.Business.Objects.AlternativeComponentShapeDescription data,ProxyArchInterfaces.IObject parent, 
         ProxyArch.Session session)
        : base(session) 
      {
         this.SetParent(parent, false);
         this.LoadData(data);
         // Registers this object with its parent's server object so that later notifications and
         // lookups can reach it.
         this.AddToServerObjectSubObjectCache(parent);
      }

      internal AlternativeComponentShapeDescription(
                Contracts.Data.Business.Objects.AlternativeComponentShapeDescription data,ProxyArchInterfaces.IObject parent, 
                Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, 
         ProxyArch.Session session)
        : base(session) 
      {
         this.SetParent(parent, false);
         this.LoadData(data);
         // The association id is stored after LoadData, so it is what OnUpdatedAssociation later
         // reports to the server.
         this._aid = aid;
         this.AddToServerObjectSubObjectCache(parent);
      }

      /// <summary>
      /// Builds the object from a server create notification; the base constructor gets the
      /// notification, and any update packets it carries are applied before the list exists.
      /// </summary>
      internal AlternativeComponentShapeDescription(ProxyArchInterfaces.IObject parent, Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, ProxyArch.Session session)
        : base(session, notificationCreate)
      {
         this.SetParent(parent, false);
         this.UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.AlternativeComponentShapeDescription);

         // The update part of a create notification is optional; when it is missing, only the
         // object type and the empty list are set up.
         if (notificationCreate.NotificationUpdate != null)
         {
            this.ProcessUpdateNotification(notificationCreate.NotificationUpdate);
         }

         // The list is created empty here, so a later LoadData takes the reconcile branch instead
         // of the first-load branch.
         this._fieldSelectionRules = new ListProxy<AlternativeComponentShapeSelectionRule>(this.SessionInstance, this, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.AlternativeComponentShapeDescription_m_spSelectionRules);
         this._fieldSelectionRules.ListAdding += new ListChangeEvent(this.OnSelectionRulesAdding);
         this._fieldSelectionRules.ListRemoving += new ListChangeEvent(this.OnSelectionRulesRemoving);
         this._fieldSelectionRules.ListClearing += new ListChangeEvent(this.OnSelectionRulesClearing);
         this._fieldSelectionRules.ListSwapping += new ListChangeEvent(this.OnSelectionRulesSwapping);
         this._fieldSelectionRules.ListMoving += new ListChangeEvent(this.OnSelectionRulesMoving);

         // The object counts as loaded even though no data contract was read, so that a later
         // LoadData is not skipped as a first load.
         this.IsLoaded = true;

         this.AddToServerObjectSubObjectCache(parent);
      }

      /// <summary>
      /// Creates an empty, locally owned object for a given association of its parent, with the
      /// handlers attached, so that rules added later are sent to the service.
      /// </summary>
      internal AlternativeComponentShapeDescription(ProxyArchInterfaces.IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, ProxyArch.Session session)
        : base(session)
      {
         this.SetParent(parent, false);

         this.UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.AlternativeComponentShapeDescription);

         this._fieldSelectionRules = new ListProxy<AlternativeComponentShapeSelectionRule>(this.SessionInstance, this, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.AlternativeComponentShapeDescription_m_spSelectionRules);
         this._fieldSelectionRules.ListAdding += new ListChangeEvent(this.OnSelectionRulesAdding);
         this._fieldSelectionRules.ListRemoving += new ListChangeEvent(this.OnSelectionRulesRemoving);
         this._fieldSelectionRules.ListClearing += new ListChangeEvent(this.OnSelectionRulesClearing);
         this._fieldSelectionRules.ListSwapping += new ListChangeEvent(this.OnSelectionRulesSwapping);
         this._fieldSelectionRules.ListMoving += new ListChangeEvent(this.OnSelectionRulesMoving);

         // The association id is kept so that OnUpdatedAssociation can tell the server which
         // association of the parent this object sits in.
         this._aid = aid;
         this.IsLoaded = true;

         this.AddToServerObjectSubObjectCache(parent);
      }
      #endregion

      #region internal Methods
      /// <summary>
      /// Entry point used by generic code holding only the base contract type; data of any other
      /// contract type is ignored silently.
      /// </summary>
      internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
      {
         Contracts.Data.Business.Objects.AlternativeComponentShapeDescription typedData = data as Contracts.Data.Business.Objects.AlternativeComponentShapeDescription;

         if (typedData != null)
         { 
            this.LoadData(typedData);
         }
      }


      /// <summary>
      /// Merges a server data contract into this proxy under the object lock. Each proxy
      /// constructor that receives data, as well as Reload, calls this method.
      /// </summary>
      internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AlternativeComponentShapeDescription data)
      { 
         lock (this.LockObject)
         { 
            Logger.DoLog("Loading AlternativeComponentShapeDescription with OID: {0}", data.OID);

            // A resource object that is already loaded is left untouched, so repeated loads and
            // reloads do not replace its state or its cache entry.
            if (this.IsLoaded && this.IsResourceObject)
               {return;}
            // IsLoaded stays false for the whole merge and is set to true again only at the end.
            this.IsLoaded = false;

            //Virtual Object wurde zwischenzeitlich durch anderes Objekt geladen
            if (data.OID < 0)
               {if (this.SessionInstance.MapOids.ContainsKey(data.OID))
                  {data.OID = this.SessionInstance.MapOids[data.OID];}}

            // Example: if data.OID is -5 and the session maps -5 to 1200, the object takes OID
            // 1200; negative OIDs with no mapping are kept as they are.
            this.SetOid(data.OID);

            // The object is cached under its final OID before the base data and the rules are
            // loaded, so lookups made during the merge can already find it.
            this.SessionInstance.ObjectCache.AddNonServerNewlyCreated(this.OID, this);

            //Data properties from BaseClass
            base.LoadData(data);

            //Navigationslisten, Listen sind nur im Lade-Fall ungleich NULL
            //Also nur laden wenn NULL
            //Listen müssen immer mit new initialisiert werden, 
            //auch wenn zalvirio schon mal durch den Designer generiert wurden.
            if(this._fieldSelectionRules == null)
            {
               // Resource-object lists get no association id and no handlers, so edits to them are
               // never forwarded to the service.
               if (this.IsResourceObject)
               {
                  this._fieldSelectionRules = new ListProxy<AlternativeComponentShapeSelectionRule>(this.SessionInstance, this);
               }
               else
               {
                  // For normal objects, the list knows its association id and each change event
                  // calls one of the handlers below.
                  this._fieldSelectionRules = new ListProxy<AlternativeComponentShapeSelectionRule>(this.SessionInstance, this, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.AlternativeComponentShapeDescription_m_spSelectionRules);

                  this._fieldSelectionRules.ListAdding += this.OnSelectionRulesAdding;
                  this._fieldSelectionRules.ListRemoving += this.OnSelectionRulesRemoving;
                  this._fieldSelectionRules.ListClearing += this.OnSelectionRulesClearing;
                  this._fieldSelectionRules.ListSwapping += this.OnSelectionRulesSwapping;
                  this._fieldSelectionRules.ListMoving += this.OnSelectionRulesMoving;
               }

               // A null rule collection in the data leaves a newly created list empty.
               if (data.SelectionRules != null)
               {
                  foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AlternativeComponentShapeSelectionRule tempAlternativeComponentShapeSelectionRule in data.SelectionRules)
                  { 
                     //AlternativeComponentShapeSelectionRule bleibt NonServerObject, da zalvirio beim Anlegen vom Client
                     //schon die gleiche OID kreirt. Somit wäre eine Kommunikation zw Client/Server überflüssig und 
                     //es kommt zu Problemen da beim Identifizieren der NSO nur die OID geprüft wird.
                     AlternativeComponentShapeSelectionRule tempObject = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.AlternativeComponentShapeSelectionRule, AlternativeComponentShapeSelectionRule>(this.SessionInstance, tempAlternativeComponentShapeSelectionRule, this._fieldSelectionRules, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.AlternativeComponentShapeDescription_m_spSelectionRules);								
						
                     //Eigentlich war Add unnötig, da Item schon mit Parent auf der Liste arbeitet (GetOrCreateNonserver)
                     //und wieder die Mechanik der Pakete unterlaufen wird (Message 327, gesendet --> Anmerkung 25.02.2008)
                     this._fieldSelectionRules.AddInternal(tempObject);
                  }
               }
            }
            else
            {
               // When the list already exists, it is reconciled in place rather than replaced, so
               // references held by callers stay valid.
               if (data.SelectionRules != null)
               {
                  // Maps positions in the incoming data to proxies that already exist in the list,
                  // so those proxies can be reused instead of created again.
                  Dictionary<Int32, AlternativeComponentShapeSelectionRule> changedItems =
                     CollectionHelper.GetNewIndexesAndObjects<Contracts.Data.Business.Objects.AlternativeComponentShapeSelectionRule, AlternativeComponentShapeSelectionRule>
                     (this._fieldSelectionRules, data.SelectionRules);

                  // The new order is built in a separate list and applied in one sync step, so the
                  // live list is never half updated.
                  List<AlternativeComponentShapeSelectionRule> tempList = new List<AlternativeComponentShapeSelectionRule>(data.SelectionRules.Count);

                  Int32 counterIndex = 0;
                  foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AlternativeComponentShapeSelectionRule tempAlternativeComponentShapeSelectionRule in data.SelectionRules)
                  { 
                     AlternativeComponentShapeSelectionRule tempObject = null;

                     // Example: with three incoming rules and matches at positions 0 and 2, those
                     // two proxies are reloaded in place and position 1 comes from
                     // GetOrCreateNonserver.
                     if (changedItems.ContainsKey(counterIndex))
                     {
                        tempObject = changedItems[counterIndex];
                        tempObject.LoadData(tempAlternativeComponentShapeSelectionRule);
                     }
                     else
                     {
                        // Positions without a match get a proxy through the helper, which either
                        // returns an existing one or creates one bound to this list and
                        // association.
                        tempObject = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.AlternativeComponentShapeSelectionRule, AlternativeComponentShapeSelectionRule>(this.SessionInstance, 
                              tempAlternativeComponentShapeSelectionRule, this._fieldSelectionRules, 
                              Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.AlternativeComponentShapeDescription_m_spSelectionRules);
                     }

                     tempList.Add(tempObject);
                     counterIndex++;
                  }
                  // The internal sync replaces the contents in the order of the incoming data.
                  this._fieldSelectionRules.SyncInternal(tempList);
               }
               else
               {
                  // If the data has no rule collection, an already-filled list is emptied through
                  // the internal clear.
                  this._fieldSelectionRules.ClearInternal();
               }
            }

            //ResourceObjects in ObjectCache verwalten:
            if (this.IsResourceObject)
            { 
               // Resource objects are also registered in the static non-server cache, under the
               // OID possibly remapped above.
               this.SessionInstance.ObjectCache.AddStaticNonServer(this.OID, this);
            }

            // The object type is set on every load path, so objects loaded from data carry the
            // same type as those built from notifications.
            this.UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.AlternativeComponentShapeDescription);

            // The completion hook runs before IsLoaded is set, so code in it still sees the object
            // as loading.
            this.OnLoadDataComplete(data);

            // Setting IsLoaded last means the resource-object early return applies only to loads
            // that actually finished.
            this.IsLoaded = true;
         }
        }

      /// <summary>
      /// Fetches fresh data for this object from the service, using the same retry loop as the
      /// constructors, and merges it through LoadData.
      /// </summary>
      public override void Reload()
      {
         if (Logger.IsDebugEnabled)
         {
            Logger.DoLog("Starting AlternativeComponentShapeDescription.Reload()");
         }
      
         Int32 counter = 0;
         while (counter < this.SessionInstance.MaxNumberOfRetryAttempts)
         {
            try
            {
               if ( !this.SessionInstance.IsServiceAlive && ! this.SessionInstance.IsInitializing)
               {ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref counter);}
               else
               {
                  // The object is identified to the service by its own OID together with its
                  // parent and its server object id.
                  Contracts.Data.Business.Objects.AlternativeComponentShapeDescription data = this.GetChannel().Reload(this.OID, this.ParentId, this.ServerObjectId);
                  // For a resource object that is already loaded, LoadData returns at once, so the
                  // fetched data is not applied.
                  this.LoadData(data);

                  this.SessionInstance.IsServiceAlive = true;

                  return;
               }
            }
            catch (CommunicationException ex)
            {ReliableChannelHelper.HandleCommunicationError(ref counter, ex, this.SessionInstance);}
            catch (System.Net.Sockets.SocketException ex)
            {ReliableChannelHelper.HandleCommunicationError(ref counter, ex, this.SessionInstance);}
            catch (Exception ex)
            {
               Logger.DoLog("AlternativeComponentShapeDescription.Reload(): Got exception!", Logger.LogLevel.ERROR, ex);
               throw;
            }
         }
      }

      #endregion

      #region private Event Handler
      /// <summary>
      /// Handler for rule additions, run by the list when a rule is added. It returns -1 whatever
      /// the outcome, and any channel failure reaches the caller as an exception.
      /// </summary>
      private Int32 OnSelectionRulesAdding(Object sender, ListChangeArgs args)
      {
         Int32 error = -1;

         // Commit is reached only if the channel call returns; an exception leaves the scope to be
         // disposed without it.
         using (TransactionScope scope = new TransactionScope(this.SessionInstance))
            {
            // Checks the added item against this object's session before its OID is sent to the
            // server.
            this.ValidateObjectSessionInstances(args.Item);
            // The server is told the OID of the added rule, which must already be set when the
            // event fires.
            this.GetChannel().SelectionRulesAdd(this.OID, this.ParentId, this.ServerObjectId, ((AlternativeComponentShapeSelectionRule)args.Item).OID);
            scope.Commit();
            }

         return error;
      }

      /// <summary>
      /// Handler for rule removals; it returns -1 like the other list handlers.
      /// </summary>
      private Int32 OnSelectionRulesRemoving(Object sender, ListChangeArgs args)
      {
         Int32 error = -1;

         using (TransactionScope scope = new TransactionScope(this.SessionInstance))
            {
            // The server is addressed by position, which is looked up in the list as it stands
            // when the handler runs.
            this.GetChannel().SelectionRulesRemove(this.OID, this.ParentId, this.ServerObjectId, this.SelectionRules.IndexOf((AlternativeComponentShapeSelectionRule)args.Item));
            scope.Commit();
            }

         return error;
      }

      /// <summary>
      /// Handler for clearing the list; only the owner's identifiers go to the server, and it
      /// returns -1.
      /// </summary>
      private Int32 OnSelectionRulesClearing(Object sender, ListChangeArgs args)
      {
         Int32 error = -1;

         using (TransactionScope scope = new TransactionScope(this.SessionInstance))
            {
            this.GetChannel().SelectionRulesClear(this.OID, this.ParentId, this.ServerObjectId);
            scope.Commit();
            }

         return error;
      }

      /// <summary>
      /// Handler for swapping rules; Value1 and Value2 from the event arguments are sent as they
      /// are.
      /// </summary>
      private Int32 OnSelectionRulesSwapping(Object sender, ListChangeArgs args)
      {
         Int32 error = -1;

         using (TransactionScope scope = new TransactionScope(this.SessionInstance))
            {
            // Both values are passed to the server unchanged.
            this.GetChannel().SelectionRulesSwap(this.OID, this.ParentId, this.ServerObjectId, args.Value1, args.Value2);
            scope.Commit();
            }

         return error;
      }

      /// <summary>
      /// Handler for moving a rule; Value1 and Value2 from the event arguments go to the server in
      /// the same order.
      /// </summary>
      private Int32 OnSelectionRulesMoving(Object sender, ListChangeArgs args)
      {
         Int32 error = -1;

         using (TransactionScope scope = new TransactionScope(this.SessionInstance))
            {
            // Both values are passed to the server unchanged, so their order must match what the
            // service expects for a move.
            this.GetChannel().SelectionRulesMove(this.OID, this.ParentId, this.ServerObjectId, args.Value1, args.Value2);
            scope.Commit();
            }

         return error;
      }

      [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Contains all selection rules for the component shape. Before adding rules the AlternativeComponentShapeDescription itself has to be added to the AlternativeComponentShape descriptions of the component.")]
      [TypeConverter(typeof(ExpandableObjectConverter))]
      [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
      [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionType("AlternativeComponentShapeSelectionRule", Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
      [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
      public Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<AlternativeComponentShapeSelectionRule> SelectionRules
         { 
         // Returns the live list itself, so changes made through it raise the list events that
         // this class handles.
         get
            { 
            return this._fieldSelectionRules;
            }
         }
      #endregion


      #region Proxy Methods
      /// <summary>
      /// Reports this object's stored association id to the server, using the same retry loop as
      /// Reload.
      /// </summary>
      protected override void OnUpdatedAssociation()
      {
         if (Logger.IsDebugEnabled)
         {
            Logger.DoLog("Starting AlternativeComponentShapeDescription.OnUpdatedAssociation()");
         }

         Int32 counter = 0;
         while (counter < this.SessionInstance.MaxNumberOfRetryAttempts)
         {
            try
            {
               if ( !this.SessionInstance.IsServiceAlive && ! this.SessionInstance.IsInitializing)
               {ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref counter);}
               else
               {
                  // The association id enum is sent as its integer value.
                  this.GetChannel().AssociationChanged_Int(this.OID, this.ParentId, this.ServerObjectId, (Int32)this._aid);

                  this.SessionInstance.IsServiceAlive = true;

                  return;
               }
            }
            catch (CommunicationException ex)
            {ReliableChannelHelper.HandleCommunicationError(ref counter, ex, this.SessionInstance);}
            catch (System.Net.Sockets.SocketException ex)
            {ReliableChannelHelper.HandleCommunicationError(ref counter, ex, this.SessionInstance);}
            catch (Exception ex)
            {
               Logger.DoLog("AlternativeComponentShapeDescription.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.ERROR, ex);
               throw;
            }
         }
      }

      /// <summary>
      /// Looks up the service channel for this contract interface by name on every call, from the
      /// session this object belongs to.
      /// </summary>
      private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IAlternativeComponentShapeDescription GetChannel()
      {
         return Architecture.Objects.SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IAlternativeComponentShapeDescription>("IAlternativeComponentShapeDescription", this.SessionInstance);
      }

	  /// <summary>
	  /// Explicit IProxy member that exposes the same channel the private methods use.
	  /// </summary>
	  Object ProxyArchInterfaces.IProxy.GetProxy()
	  {
	     return this.GetChannel();
	  }

      /// <summary>
      /// Routes a create notification by association: rule creations go to the list, and any other
      /// association goes to the custom hook.
      /// </summary>
      internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
      {
         // The integer association id from the notification is cast to the proxy enum with no
         // range check, so unknown values fall to the default case.
         Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid = (Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId)notificationCreate.AID_Int;

         switch (aid)
         {
         case Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.AlternativeComponentShapeDescription_m_spSelectionRules: 
            {
               // Returning here means the custom hook never sees selection-rule creations.
               this._fieldSelectionRules.ProcessCreateNotification(notificationCreate);
               return;
            }
         default:
            {
                  break;
               }
         }
         // Reached only for associations that this class does not handle itself.
         this.OnCustomProcessCreateNotification(notificationCreate);
      }

      /// <summary>
      /// Returns true when some object handled the deletion; the rule list is asked first.
      /// </summary>
      internal override Boolean ProcessDeleteSubObjectNotification(Int32 nDeleteSubObjectOid)
      {
         
         // Dereferences the list without a null check, so this relies on the list having been
         // created by a constructor or by LoadData.
         if (this._fieldSelectionRules.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            { return true;}

         return this.OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
      }

      /// <summary>
      /// Applies property update packets in order; this class models no updatable properties of its
      /// own.
      /// </summary>
      internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
      {
         // Assumes Packets is not null; an empty collection does nothing.
         foreach (Contracts.Data.Architecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
         { 
            int version = packet.Version;
            Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId propertyId =(Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId)packet.PropertyId_Int;
            switch (propertyId)
            {
               default:
                  {
                     break;
                  }
            }
            // Every packet goes to the custom hook, because the switch has only the default case.
            this.OnCustomProcessUpdateNotification(packet);
         }
      }
       
      /// <summary>
      /// Logging wrapper around InternalFindObject; the found or not-found message is written even
      /// when debug logging is off.
      /// </summary>
      public override ProxyArchInterfaces.IObject FindObject(Int32 nOid)
      {
         ProxyArchInterfaces.IObject foundObject = null;

         if (Logger.IsDebugEnabled)
         {
            Logger.DoLog("Starting AlternativeComponentShapeDescription[{1}]:FindObject({0})", nOid, this.OID);
         }

         try
         {
            foundObject = this.InternalFindObject(nOid);
         }
         catch (Exception ex)
         {
            Logger.DoLog("AlternativeComponentShapeDescription.FindObject(): Got exception!", Logger.LogLevel.ERROR, ex);
            throw;
         }
         finally
         {
            // The finally block also runs when the search throws; foundObject is then still null,
            // so a not-found line is logged before the exception goes on.
            if (foundObject != null)
            {
               Logger.DoLog("AlternativeComponentShapeDescription[{2}].FindObject({0}) found object type: {1}",
                            nOid, foundObject.GetType().Name, this.OID);
            }
            else
            {
               Logger.DoLog("AlternativeComponentShapeDescription[{1}].FindObject({0}) did not find Object",
                            nOid, this.OID);
            }
         }

         return foundObject;
      }

      /// <summary>
      /// Logging wrapper around InternalFindObjectDeep, with the same log rules as FindObject.
      /// </summary>
      public override ProxyArchInterfaces.IObject FindObjectDeep(Int32 nOid)
      {
         ProxyArchInterfaces.IObject foundObject = null;

         if (Logger.IsDebugEnabled)
         {
            Logger.DoLog("Starting AlternativeComponentShapeDescription[{1}]:FindObjectDeep({0})", nOid, this.OID);
         }

         try
         {
            foundObject = this.InternalFindObjectDeep(nOid);
         }
         catch (Exception ex)
         {
            Logger.DoLog("AlternativeComponentShapeDescription.FindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, ex);
            throw;
         }
         finally
         {
            if (foundObject != null)
            {
               Logger.DoLog("AlternativeComponentShapeDescription[{2}].FindObjectDeep({0}) found object type: {1}",
                            nOid, foundObject.GetType().Name, this.OID);
            }
            else
            {
               Logger.DoLog("AlternativeComponentShapeDescription[{1}].FindObjectDeep({0}) did not find Object",
                            nOid, this.OID);
            }
         }

         return foundObject;
      }


      /// <summary>
      /// Collects the server objects reachable from this object into the dictionary passed in,
      /// together with their hierarchy level.
      /// </summary>
      public override void GetChildServerObjects(Boolean bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects)
      {
			// The null check comes before any logging, because the finally block reads
			// dictServerObjects.Count.
			if (dictServerObjects == null)
				{ throw new ArgumentNullException("dictServerObjects"); }

         if (Logger.IsDebugEnabled)
         {
            Logger.DoLog("Starting AlternativeComponentShapeDescription[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.OID);
         }

         try
         {
            this.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
         }
         catch (Exception ex)
         {
            Logger.DoLog("AlternativeComponentShapeDescription.GetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
            throw;
         }
         finally
         {
            // The logged count covers every entry in the dictionary, including entries the caller
            // added before this call.
            Logger.DoLog("AlternativeComponentShapeDescription[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.OID, dictServerObjects.Count);
         }
      }
	  
      /// <summary>
      /// Collects this object and its sub-objects into the caller's list; a null list is rejected
      /// before any work is done.
      /// </summary>
      public override void GetChildSubObjects(List<ProxyArchInterfaces.IObject> childObjects)
      {
			if (childObjects == null) 
				{ throw new ArgumentNullException("childObjects"); }

         try
         {
            this.InternalGetChildSubObjects(childObjects);
         }
         catch (Exception ex)
         {
            Logger.DoLog("AlternativeComponentShapeDescription.GetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
            throw;
         }
      }

      /// <summary>
      /// Logging wrapper around InternalFindServerObject, with the same finally-block logging as
      /// FindObject.
      /// </summary>
      public override ProxyArchInterfaces.IObject FindServerObject(Int32 nServerObjectId)
      {
         ProxyArchInterfaces.IObject foundObject = null;

         if (Logger.IsDebugEnabled)
         {
            Logger.DoLog("Starting AlternativeComponentShapeDescription[{1}]:FindServerObject({0})", nServerObjectId, this.OID);
         }

         try
         {
            foundObject = this.InternalFindServerObject(nServerObjectId);
         }
         catch (Exception ex)
         {
            Logger.DoLog("AlternativeComponentShapeDescription.FindServerObject(): Got exception!", Logger.LogLevel.ERROR, ex);
            throw;
         }
         finally
         {
            if (foundObject != null)
            {
               Logger.DoLog("AlternativeComponentShapeDescription[{2}].FindServerObject({0}) found object type: {1}",
                              nServerObjectId, foundObject.GetType().Name, this.OID);
            }
            else
            {
               Logger.DoLog("AlternativeComponentShapeDescription[{1}].FindServerObject({0}) did not find Object",
                              nServerObjectId, this.OID);
            }
         }

         return foundObject;
      }

      /// <summary>
      /// Logging wrapper around InternalIsReferencedInHierarchy; the result is logged in the
      /// finally block, so a throw logs false.
      /// </summary>
      public override Boolean IsReferencedInHierarchy(Int32 nOid)
      {
         Boolean isReferenced = false;
         if (Logger.IsDebugEnabled)
         {
            Logger.DoLog("Starting AlternativeComponentShapeDescription[{1}]:IsReferencedInHierarchy({0})", nOid, this.OID);
         }

         try
         {
            isReferenced = this.InternalIsReferencedInHierarchy(nOid);
         }
         catch (Exception ex)
         {
            Logger.DoLog("AlternativeComponentShapeDescription.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, ex);
            throw;
         }
         finally
         {
            Logger.DoLog("AlternativeComponentShapeDescription[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, isReferenced, this.OID);
         }

         return isReferenced;
      }

      /// <summary>
      /// Rollback entry point; only the first property of the operation is looked at.
      /// </summary>
      void ProxyArchInterfaces.IUndo.Undo(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoOperation operation)
      {            
         // Reads index 0 without checking, so the operation must hold at least one property.
         global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoProperty prop = operation[0];
    
            Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId id = prop.Id;
            Object v = prop.Value;
            switch (id)
            {
               default:
                  {
                        break;
                     }
            }
            // The property value is replaced with whatever the custom hook returns; with no
            // built-in cases, the hook decides the undo result alone.
            prop.Value = this.OnCustomUndo(id, v);
      }
      #endregion

      #region Object Model Interface methods
      /// <summary>
      /// Search order: this object, then the rules inside the list, then the list proxy itself by
      /// its own OID, then the custom hook.
      /// </summary>
      public override ProxyArchInterfaces.IObject InternalFindObject(Int32 nOid)
      {
         try
         {
            // Matching this object's OID ends the search before the list is touched.
            if (this.OID == nOid)
               { return this;}

            ProxyArchInterfaces.IObject foundObject = null;
            if(this._fieldSelectionRules != null)
            {
               foundObject = ((ProxyArchInterfaces.InternalIObject)this._fieldSelectionRules).InternalFindObject(nOid);
               if(foundObject != null)
                  {return foundObject;}
               
               // The list proxy has an OID of its own and can be the object being searched for.
               if (((ProxyArchInterfaces.IObject)this._fieldSelectionRules).OID == nOid)
                  {return (ProxyArchInterfaces.IObject)this._fieldSelectionRules;}
            }
            // The hook's result is returned as it is, which may be null when nothing matched.
            foundObject = OnInternalFindObject(nOid);
            return foundObject;
         }
         catch (Exception ex)
         {
            Logger.DoLog("AlternativeComponentShapeDescription.InternalFindObject(): Got exception!", Logger.LogLevel.ERROR, ex);
            throw;
         }
      }

      /// <summary>
      /// Same search order as InternalFindObject, but it asks the rule list for a deep search.
      /// </summary>
      public override ProxyArchInterfaces.IObject InternalFindObjectDeep(Int32 nOid)
      {
         try
         {
            ProxyArchInterfaces.IObject foundObject = null;

            if (this.OID == nOid)
               {return this;}

            if(this._fieldSelectionRules != null)
            {
               foundObject = ((ProxyArchInterfaces.InternalIObject)this._fieldSelectionRules).InternalFindObjectDeep(nOid);
               if(foundObject != null)
                  {return foundObject;}
            
               if (((ProxyArchInterfaces.IObject)this._fieldSelectionRules).OID == nOid)
                  {return (ProxyArchInterfaces.IObject)this._fieldSelectionRules;}
            }
            foundObject = OnInternalFindObjectDeep(nOid);

            return foundObject;
         }
         catch (Exception ex)
         {
            Logger.DoLog("AlternativeComponentShapeDescription.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, ex);
            throw;
         }
      }
 
      /// <summary>
      /// Does not compare this object itself, only what the rule list and the custom hook find for
      /// the server object id.
      /// </summary>
      public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindServerObject(System.Int32 nServerObjectId)
      {
         try
         { 
            ProxyArchInterfaces.IObject foundObject = null;

            if(this._fieldSelectionRules != null)
            {
               foundObject = ((ProxyArchInterfaces.InternalIObject)this._fieldSelectionRules).InternalFindServerObject(nServerObjectId);
               if(foundObject != null)
                  {return foundObject;}
            }
            foundObject = OnInternalFindServerObject(nServerObjectId);
            return foundObject;
         }
         catch (Exception ex)
         {
            Logger.DoLog("AlternativeComponentShapeDescription.InternalFindServerObject(): Got exception!", Logger.LogLevel.ERROR, ex);
            throw;
         }
      }

      /// <summary>
      /// Adds the server objects found under the rule list, then those from the custom hook.
      /// </summary>
      public override void InternalGetChildServerObjects(Boolean bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects)
      {
         try
         {
            // The level is raised before descending; for example, a call at level 2 asks the list
            // for level 3, and the change stays local to this call.
            nHierarchyLevel++;

            if (this._fieldSelectionRules != null)
               {
               // Lists owned by resource objects are skipped, so no server objects are collected
               // from them.
               if (!((ProxyArchInterfaces.IObject)this._fieldSelectionRules).IsResourceObject)
                  {((ProxyArchInterfaces.InternalIObject)this._fieldSelectionRules).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);}
                  
               }

            OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
         }
         catch (Exception ex)
         {
            Logger.DoLog("AlternativeComponentShapeDescription.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
            throw;
         }
      }
      
      /// <summary>
      /// Adds this object first, then the rules, then whatever the custom hook adds.
      /// </summary>
      public override void InternalGetChildSubObjects(List<ProxyArchInterfaces.IObject> childObjects)
      {
         try
         {
            // Adding itself first keeps parents ahead of their sub-objects in the caller's list.
            childObjects.Add(this);

            if (this._fieldSelectionRules != null)
               {
               // Rules are left out when the list is a resource object or a named object.
               if (!((ProxyArchInterfaces.IObject)this._fieldSelectionRules).IsResourceObject && !((ProxyArchInterfaces.IObject)this._fieldSelectionRules).IsNamedObject)
                  {((ProxyArchInterfaces.InternalIObject)this._fieldSelectionRules).InternalGetChildSubObjects(childObjects);}
                  
               }
            OnInternalGetChildSubObjects(childObjects);
         }
         catch (Exception ex)
         {
            Logger.DoLog("AlternativeComponentShapeDescription.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
            throw;
         }
      }

      /// <summary>
      /// Returns true when nOid is this object, a rule in the list or the list proxy; otherwise the
      /// custom hook decides.
      /// </summary>
      public override Boolean InternalIsReferencedInHierarchy(Int32 nOid)
      {
         try
         {
            if (this.OID == nOid)
               { return true;}

            if(this._fieldSelectionRules != null)
            {
               if(((ProxyArchInterfaces.InternalIObject)this._fieldSelectionRules).InternalIsReferencedInHierarchy(nOid))
                  {return true;}
            
               if (((ProxyArchInterfaces.IObject)this._fieldSelectionRules).OID == nOid)
                  {return true;}
            }
            return OnInternalIsReferencedInHierarchy(nOid); 
         }
         catch (Exception ex)
         {
            Logger.DoLog("AlternativeComponentShapeDescription.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, ex);
            throw;
         }
      }
      #endregion
   }
}
