/*
 * Builds BoardSide proxy objects and fills them from contract data. Each of the two internal
 * constructors sets the parent, stamps the object type and creates four child collection proxies:
 * a string-keyed dictionary of PanelMatrix objects and lists of Barcode, ProcessAttribute and
 * VacuumToolSettings objects. Each collection's change events are wired to this class's handler
 * methods. The object is then marked loaded and registered in the parent's subobject cache. One
 * constructor starts from a create notification and applies its optional update. The other starts
 * from a bare association id. LoadDataFromBase forwards data to LoadData only when it is a
 * BoardSide contract.
 */
using System;
using System.Collections.Generic;

using CyretixAsOibCommon = Cyretix.As.Oib.SiplacePro.Contracts;



namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
  public sealed partial class BoardSide : Architecture.BaseClasses.NonServerObjectBase, Architecture.Interfaces.IProxy, Architecture.Interfaces.IUndo, System.Runtime.Serialization.IDeserializationCallback
  {
    #region "Constructor"

    /// <summary>
    /// Builds a board side from a create-subobject notification. The base constructor receives the
    /// notification, and any update it carries is processed here before the collection proxies are
    /// created.
    /// </summary>
    internal BoardSide(Architecture.Interfaces.IObject parent, CyretixAsOibCommon.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Architecture.Objects.Session session)
      : base(session, notificationCreate)
    {
      SetParent(parent, false);
      UpdateObjectType(Proxy.Types.ObjectType.BoardSide);

      // The update part of the notification is optional; when it is null, no update processing
      // runs and construction continues.
      if (notificationCreate.NotificationUpdate != null)
      { ProcessUpdateNotification(notificationCreate.NotificationUpdate); }

      // Holds a single false entry. It is passed as the last argument of the dictionary proxy,
      // whereas the list proxies below take a plain false in that position.
      List<bool> legacyRuleConvertToBool = new List<bool>();
      { legacyRuleConvertToBool.Add(false); }
      // The child panel dictionary is keyed by String and bound to the BoardSide_m_spChildPanels
      // association, with this object as owner and the same session.
      this._fieldChildPanels = new Architecture.Collections.DictionaryProxy<String, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.PanelMatrix>(this.SessionInstance, this, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.BoardSide_m_spChildPanels, false, legacyRuleConvertToBool);
      // Only adding, removing and clearing handlers are attached here; unlike the lists below, the
      // dictionary wires no swapping or moving events.
      this._fieldChildPanels.DictionaryAdding += new Architecture.Collections.DictionaryChangeEvent(OnChildPanelsAdding);
      this._fieldChildPanels.DictionaryRemoving += new Architecture.Collections.DictionaryChangeEvent(OnChildPanelsRemoving);
      this._fieldChildPanels.DictionaryClearing += new Architecture.Collections.DictionaryChangeEvent(OnChildPanelsClearing);


      // The barcode list is bound to the BoardSide_m_spBarcodes association. All five list events,
      // including swapping and moving, are routed to the OnBarcodes handlers.
      this._fieldBarcodes = new Architecture.Collections.ListProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Barcode>(this.SessionInstance, this, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.BoardSide_m_spBarcodes, false, false);
      this._fieldBarcodes.ListAdding += new Architecture.Collections.ListChangeEvent(OnBarcodesAdding);
      this._fieldBarcodes.ListRemoving += new Architecture.Collections.ListChangeEvent(OnBarcodesRemoving);
      this._fieldBarcodes.ListClearing += new Architecture.Collections.ListChangeEvent(OnBarcodesClearing);
      this._fieldBarcodes.ListSwapping += new Architecture.Collections.ListChangeEvent(OnBarcodesSwapping);
      this._fieldBarcodes.ListMoving += new Architecture.Collections.ListChangeEvent(OnBarcodesMoving);

      // Process attributes follow the same pattern as barcodes, using their own association id and
      // OnProcessAttributes handlers.
      this._fieldProcessAttributes = new Architecture.Collections.ListProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ProcessAttribute>(this.SessionInstance, this, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.BoardSide_m_spProcessAttributes, false, false);
      this._fieldProcessAttributes.ListAdding += new Architecture.Collections.ListChangeEvent(OnProcessAttributesAdding);
      this._fieldProcessAttributes.ListRemoving += new Architecture.Collections.ListChangeEvent(OnProcessAttributesRemoving);
      this._fieldProcessAttributes.ListClearing += new Architecture.Collections.ListChangeEvent(OnProcessAttributesClearing);
      this._fieldProcessAttributes.ListSwapping += new Architecture.Collections.ListChangeEvent(OnProcessAttributesSwapping);
      this._fieldProcessAttributes.ListMoving += new Architecture.Collections.ListChangeEvent(OnProcessAttributesMoving);
      // The vacuum tool settings list follows the same pattern, using the
      // BoardSide_m_spVacuumToolList association.
      this._fieldVacuumToolList = new Architecture.Collections.ListProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.VacuumToolSettings>(this.SessionInstance, this, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.BoardSide_m_spVacuumToolList, false, false);
      this._fieldVacuumToolList.ListAdding += new Architecture.Collections.ListChangeEvent(OnVacuumToolListAdding);
      this._fieldVacuumToolList.ListRemoving += new Architecture.Collections.ListChangeEvent(OnVacuumToolListRemoving);
      this._fieldVacuumToolList.ListClearing += new Architecture.Collections.ListChangeEvent(OnVacuumToolListClearing);
      this._fieldVacuumToolList.ListSwapping += new Architecture.Collections.ListChangeEvent(OnVacuumToolListSwapping);
      this._fieldVacuumToolList.ListMoving += new Architecture.Collections.ListChangeEvent(OnVacuumToolListMoving);
      // Set only after every collection exists and has its handlers attached.
      IsLoaded = true;
      // Registration with the parent's cache is the last step, so the object is fully built when
      // it is added.
      this.AddToServerObjectSubObjectCache(parent);
    }

    /// <summary>
    /// Builds a board side without a notification. The base gets only the session, no update is
    /// processed, and the caller's association id is stored.
    /// </summary>
    internal BoardSide(Architecture.Interfaces.IObject parent, Proxy.Types.AssociationId aid, Architecture.Objects.Session session)
      : base(session)
    {
      SetParent(parent, false);
      UpdateObjectType(Proxy.Types.ObjectType.BoardSide);
      List<bool> legacyRuleConvertToBool = new List<bool>();
      { legacyRuleConvertToBool.Add(false); }
      this._fieldChildPanels = new Architecture.Collections.DictionaryProxy<String, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.PanelMatrix>(this.SessionInstance, this, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.BoardSide_m_spChildPanels, false, legacyRuleConvertToBool);
      this._fieldChildPanels.DictionaryAdding += new Architecture.Collections.DictionaryChangeEvent(OnChildPanelsAdding);
      this._fieldChildPanels.DictionaryRemoving += new Architecture.Collections.DictionaryChangeEvent(OnChildPanelsRemoving);
      this._fieldChildPanels.DictionaryClearing += new Architecture.Collections.DictionaryChangeEvent(OnChildPanelsClearing);
      this._fieldBarcodes = new Architecture.Collections.ListProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Barcode>(this.SessionInstance, this, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.BoardSide_m_spBarcodes, false, false);
      this._fieldBarcodes.ListAdding += new Architecture.Collections.ListChangeEvent(OnBarcodesAdding);
      this._fieldBarcodes.ListRemoving += new Architecture.Collections.ListChangeEvent(OnBarcodesRemoving);
      this._fieldBarcodes.ListClearing += new Architecture.Collections.ListChangeEvent(OnBarcodesClearing);
      this._fieldBarcodes.ListSwapping += new Architecture.Collections.ListChangeEvent(OnBarcodesSwapping);
      this._fieldBarcodes.ListMoving += new Architecture.Collections.ListChangeEvent(OnBarcodesMoving);
      this._fieldProcessAttributes = new Architecture.Collections.ListProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ProcessAttribute>(this.SessionInstance, this, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.BoardSide_m_spProcessAttributes, false, false);
      this._fieldProcessAttributes.ListAdding += new Architecture.Collections.ListChangeEvent(OnProcessAttributesAdding);
      this._fieldProcessAttributes.ListRemoving += new Architecture.Collections.ListChangeEvent(OnProcessAttributesRemoving);
      this._fieldProcessAttributes.ListClearing += new Architecture.Collections.ListChangeEvent(OnProcessAttributesClearing);
      this._fieldProcessAttributes.ListSwapping += new Architecture.Collections.ListChangeEvent(OnProcessAttributesSwapping);
      this._fieldProcessAttributes.ListMoving += new Architecture.Collections.ListChangeEvent(OnProcessAttributesMoving);
      this._fieldVacuumToolList = new Architecture.Collections.ListProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.VacuumToolSettings>(this.SessionInstance, this, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.BoardSide_m_spVacuumToolList, false, false);
      this._fieldVacuumToolList.ListAdding += new Architecture.Collections.ListChangeEvent(OnVacuumToolListAdding);
      this._fieldVacuumToolList.ListRemoving += new Architecture.Collections.ListChangeEvent(OnVacuumToolListRemoving);
      this._fieldVacuumToolList.ListClearing += new Architecture.Collections.ListChangeEvent(OnVacuumToolListClearing);
      this._fieldVacuumToolList.ListSwapping += new Architecture.Collections.ListChangeEvent(OnVacuumToolListSwapping);
      this._fieldVacuumToolList.ListMoving += new Architecture.Collections.ListChangeEvent(OnVacuumToolListMoving);
      // Unlike the notification constructor, this one records the association id passed by the
      // caller.
      this._aid = aid;
      IsLoaded = true;
      this.AddToServerObjectSubObjectCache(parent);
    }

    #endregion

    /// <summary>
    /// Loads state from a generic contract object by casting it to the BoardSide contract with as.
    /// Null data or data of another type yields null from the cast, so nothing is loaded and no
    /// exception is raised.
    /// </summary>
    internal override void LoadDataFromBase(CyretixAsOibCommon.Data.Architecture.BaseClasses.ObjectBase data)
    {
      CyretixAsOibCommon.Data.Business.Objects.BoardSide loadObject = data as CyretixAsOibCommon.Data.Business.Objects.BoardSide;
      if (loadObject != null)
      { LoadData(loadObject); }
    }
  }
}
