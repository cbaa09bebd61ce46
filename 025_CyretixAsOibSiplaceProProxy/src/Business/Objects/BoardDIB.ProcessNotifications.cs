/*
 * Applies change notifications from the service to the local fields without making any service
 * call. ProcessCreateNotification handles a newly created sub-object, and fills the
 * XMLBoardDIBParams slot only when it is empty or still has OID 0. ProcessUpdateNotification walks
 * the packets of an update in order. It sends each known property id, together with the packet's
 * version, to SetVersionAndUpdate, or to SetVersionAndUpdateReference for the Blob reference. Ids
 * not handled here go to the OnCustom hooks of the class.
 */
using System;
using System.Net.Sockets;
using System.ServiceModel;
using System.Security.Permissions;

using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;

using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using ProxyBiz = Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;

using DataNotf = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    public sealed partial class BoardDIB
    {
        #region ProcessCreateNotification
        internal override void ProcessCreateNotification(DataNotf.NotificationCreateSubObject notificationCreate)
        {
            // The association id arrives as an integer and is cast to the enum. Casting never
            // fails for an integer, so an unknown value simply falls through to the default
            // branch.
            global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid = (global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId)notificationCreate.AID_Int;

            switch (aid)
            {

                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.BoardDIB_m_spXMLBoardDIBParams: 
                    // An existing instance with a non-zero OID is left in place, so a repeated
                    // notice for an already filled slot changes nothing here. OID 0 is treated
                    // like an empty slot.
                    if (this._fieldXMLBoardDIBParams == null || this._fieldXMLBoardDIBParams.OID == 0)
                    {
                        // This board is passed as the parent argument for the instance the helper
                        // returns.
                        this._fieldXMLBoardDIBParams = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<StreamWrapper>(SessionInstance, notificationCreate, this);
                    }
                    break;
                
                default: //Not an attribute that is a subobject
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
        }
        #endregion
        #region ProcessUpdateNotification
        internal override void ProcessUpdateNotification(DataNotf.NotificationUpdate notificationUpdate)
        {
            // Packets are applied in list order, so if one update carries the same property twice,
            // the later packet is processed last.
            foreach (DataNotf.NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                // The version is read from each packet separately and forwarded with that packet's
                // value.
                int nNotificationVersion = packet.Version;
                switch ((global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId)packet.PropertyId_Int)
                {
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_BlobRef:
						// The Blob arrives as the referenced object's OID, unboxed to int, under
						// the id BoardDIB_BlobRef. The cached field and the coupler are both
						// handed to the helper. Undo and the setter record this property under
						// BoardDIB_Blob instead.
						this.SetVersionAndUpdateReference<Blob>(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_BlobRef, nNotificationVersion, ref this._fieldBlob, this._fieldBlobId, (int)packet.NewValue);
                        break;

                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_XMLBoardDIBParams:
                        // NewValue must already be a StreamWrapper instance. Any other type makes
                        // the cast throw InvalidCastException.
                        this.SetVersionAndUpdate<StreamWrapper>(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_XMLBoardDIBParams, nNotificationVersion, ref this._fieldXMLBoardDIBParams, (StreamWrapper)packet.NewValue);
                        break;

                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_ShearX:
                        // Doubles must arrive boxed as double. For example, a boxed 5.0 unboxes,
                        // but a boxed int 5 in NewValue makes this cast throw.
                        this.SetVersionAndUpdate<double>(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_ShearX, nNotificationVersion, ref this._fieldShearX, (double)packet.NewValue);
                        break;

                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_ShearY:
                        this.SetVersionAndUpdate<double>(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_ShearY, nNotificationVersion, ref this._fieldShearY, (double)packet.NewValue);
                        break;

                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_ScaleX:
                        this.SetVersionAndUpdate<double>(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_ScaleX, nNotificationVersion, ref this._fieldScaleX, (double)packet.NewValue);
                        break;

                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_ScaleY:
                        this.SetVersionAndUpdate<double>(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_ScaleY, nNotificationVersion, ref this._fieldScaleY, (double)packet.NewValue);
                        break;

                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_Rotate:
                        this.SetVersionAndUpdate<double>(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_Rotate, nNotificationVersion, ref this._fieldRotate, (double)packet.NewValue);
                        break;

                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_ImageOffsetX:
                        this.SetVersionAndUpdate<double>(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_ImageOffsetX, nNotificationVersion, ref this._fieldImageOffsetX, (double)packet.NewValue);
                        break;

                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_ImageOffsetY:
                        this.SetVersionAndUpdate<double>(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_ImageOffsetY, nNotificationVersion, ref this._fieldImageOffsetY, (double)packet.NewValue);
                        break;

                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_OriginalFileName:
                        // A null NewValue passes the string cast and is forwarded as null.
                        this.SetVersionAndUpdate<string>(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_OriginalFileName, nNotificationVersion, ref this._fieldOriginalFileName, (string)packet.NewValue);
                        break;

                    default:
                        // Property ids without a case here, including the Blob id used by Undo,
                        // are passed to OnCustomProcessUpdateNotification.
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }
        #endregion
    }
}
