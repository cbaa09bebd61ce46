/*
 * Connects a BoardDIB to its service channel and reverses single property changes. IProxy.GetProxy
 * and GetChannel both return the session's typed IBoardDIB channel, which the constructors and
 * setters in the other parts of the class use for every service call. IUndo.Undo reads the first
 * property record of an undo operation and puts the stored value back into the matching field. It
 * then writes the value it replaced into the same record, so the record always holds the value
 * that is not current. For the reference and sub-object properties, the swap also realigns the
 * Blob coupler, or the stream's parent and cache entries.
 */
using System;
using System.Net.Sockets;
using System.ServiceModel;
using System.Security.Permissions;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;

using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using ProxyBiz = Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using ProxyServices = Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;

using DataArch = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture;
using DataBiz = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Net.Sockets;
    using System.ServiceModel;
    using System.Security.Permissions;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
	using Cyretix.As.Oib.Common.Proxy.Logging;

    using DataArch = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture;

	public sealed partial class BoardDIB : IProxy, IUndo
	{
		#region IProxy members

		/// <summary>
		/// Retrieves the proxy client that talks to the SPI service object.
		/// </summary>
		object IProxy.GetProxy()
		{
			// Returns the same typed channel the rest of the class uses, typed as object for
			// callers that only know IProxy.
			return GetChannel();
		}

		#endregion

        #region Service channel
        private ProxyServices.IBoardDIB GetChannel()
        {
			// The lookup uses the contract name together with this object's own SessionInstance,
			// so the channel returned depends on which session the board belongs to.
			return SessionManager.GetChannel<ProxyServices.IBoardDIB>("IBoardDIB", SessionInstance);
        }
        #endregion

        #region IUndo

		/// <summary>
		/// Swaps the field named by the operation's first entry with that entry's stored value; any
		/// further entries in the operation are not read.
		/// </summary>
		void IUndo.Undo(UndoOperation operation)
		{
			UndoProperty up = operation[0];

			global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId propertyId = up.Id;
			// origValue is reused. It enters holding the value to restore and leaves holding the
			// value that was replaced, which is written back into the record at the end.
			Object origValue = up.Value;
			//log changes
			switch (propertyId)
			{
				case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_Blob:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + this._fieldBlob + "] Orig Value = [" + origValue + "].", "Undo");
					// Example: the field holds Blob B2 and the record holds B1. Afterwards the
					// field holds B1, the coupler points at B1's OID, and the record holds B2.
					Blob undoBlob = this._fieldBlob;
					this._fieldBlob = (ProxyBiz.Blob)origValue;
					//Reset the blob reference.
					if (this._fieldBlob != null)
					{
						// The coupler has to follow the restored reference, because the Blob
						// getter and the search methods resolve the Blob from the coupler whenever
						// the cached field is null.
						this._fieldBlobId.SetOID(this._fieldBlob.OID, SessionInstance);
					}
					else
					{
						// Restoring null sets the coupler OID to 0, the same value the Blob setter
						// uses when the reference is cleared.
						this._fieldBlobId.SetOID(0, SessionInstance);
					}
					origValue = undoBlob;
					break;
				case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_XMLBoardDIBParams:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + this._fieldXMLBoardDIBParams + "] Orig Value = [" + origValue + "].", "Undo");
					// The current stream is removed from the cache and unparented only when a
					// different instance is being restored. An unchanged instance is not removed
					// first.
					if (this._fieldXMLBoardDIBParams != null && this._fieldXMLBoardDIBParams != (ProxyBiz.StreamWrapper)origValue)
					{
						this._fieldXMLBoardDIBParams.RemoveFromSubObjectCacheAndSetParentNull();
					}
					StreamWrapper undoXMLBoardDIBParams = this._fieldXMLBoardDIBParams;
					this._fieldXMLBoardDIBParams = (ProxyBiz.StreamWrapper)origValue;
					if (this._fieldXMLBoardDIBParams != null)
					{
						// The restored stream is parented to this board and registered in the
						// sub-object cache again, in the same two steps the XMLBoardDIBParams
						// setter uses.
						this._fieldXMLBoardDIBParams.SetParent(this, false);
						this._fieldXMLBoardDIBParams.AddToServerObjectSubObjectCache(this);
					}
					origValue = undoXMLBoardDIBParams;
					break;
				case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_ShearX:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + this._fieldShearX + "] Orig Value = [" + origValue + "].", "Undo");
					double undoShearX = this._fieldShearX;
					// This is an unboxing cast, so the record must hold a boxed double. Anything
					// else throws InvalidCastException, and the field keeps its value.
					this._fieldShearX = (double)origValue;
					origValue = undoShearX;
					break;
				case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_ShearY:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + this._fieldShearY + "] Orig Value = [" + origValue + "].", "Undo");
					double undoShearY = this._fieldShearY;
					this._fieldShearY = (double)origValue;
					origValue = undoShearY;
					break;
				case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_ScaleX:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + this._fieldScaleX + "] Orig Value = [" + origValue + "].", "Undo");
					double undoScaleX = this._fieldScaleX;
					this._fieldScaleX = (double)origValue;
					origValue = undoScaleX;
					break;
				case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_ScaleY:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + this._fieldScaleY + "] Orig Value = [" + origValue + "].", "Undo");
					double undoScaleY = this._fieldScaleY;
					this._fieldScaleY = (double)origValue;
					origValue = undoScaleY;
					break;
				case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_Rotate:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + this._fieldRotate + "] Orig Value = [" + origValue + "].", "Undo");
					double undoRotate = this._fieldRotate;
					this._fieldRotate = (double)origValue;
					origValue = undoRotate;
					break;
				case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_ImageOffsetX:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + this._fieldImageOffsetX + "] Orig Value = [" + origValue + "].", "Undo");
					double undoImageOffsetX = this._fieldImageOffsetX;
					this._fieldImageOffsetX = (double)origValue;
					origValue = undoImageOffsetX;
					break;
				case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_ImageOffsetY:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + this._fieldImageOffsetY + "] Orig Value = [" + origValue + "].", "Undo");
					double undoImageOffsetY = this._fieldImageOffsetY;
					this._fieldImageOffsetY = (double)origValue;
					origValue = undoImageOffsetY;
					break;
				case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BoardDIB_OriginalFileName:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + this._fieldOriginalFileName + "] Orig Value = [" + origValue + "].", "Undo");
					string undoOriginalFileName = this._fieldOriginalFileName;
					// A null stored value restores null, not an empty string.
					this._fieldOriginalFileName = (string)origValue;
					origValue = undoOriginalFileName;
					break;
				default:
					// Property ids not listed above are handed to OnCustomUndo, and its return
					// value is stored back into the record in the same way.
					origValue = OnCustomUndo(propertyId, origValue);
					break;
			}
			// Because the replaced value is written back, a second Undo with the same record swaps
			// the two values again.
			up.Value = origValue;
		}

		#endregion
    }

}
