/*
 * Public entry points for searching and walking this board's object graph. Each method checks its
 * argument, logs the start when debug logging is on and delegates to the Internal method of the
 * same name. Any exception is logged and rethrown, and the outcome is logged in a finally block,
 * so a result or its absence is recorded even after a failure. The class is serialisable and
 * implements IDeserializationCallback, whose handler restores the session, the cache entry and the
 * parents.
 */
using System;
using System.Net.Sockets;
using System.ServiceModel;
using System.Security.Permissions;
using System.Collections.Generic;

using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;

using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using ProxyBiz = Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using ProxyServices = Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using ProxyNotf = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;

using Cyretix.As.Oib.Common.Proxy.Logging;


namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	[Serializable()]
	public sealed partial class BoardDIB : NonServerObjectBase, System.Runtime.Serialization.IDeserializationCallback
	{
		#region GetChildServerObjects
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			// The null check sits outside the try, so it throws ArgumentNullException without the
			// error log. It also means dictServerObjects.Count in the finally block always has a
			// dictionary to read.
			if (dictServerObjects == null) throw new System.ArgumentNullException("dictServerObjects");
			
			#region Logging
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting BoardDIB[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			}
			#endregion

			try
			{
                // The dictionary is filled in place. Entries the caller already put there are kept
                // and included in the final count.
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects); 
			}
            catch (Exception ex)
			{
				#region Logging
				Logger.DoLog("BoardDIB.GetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
				#endregion

                throw;
			}
			finally
			{
				#region Logging
				// Runs on success and failure alike. After an exception, the count shows how many
				// entries were present when it was thrown.
				Logger.DoLog("BoardDIB[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
				#endregion
			}		
		}
		#endregion
		#region GetChildSubObjects
		public override void GetChildSubObjects(List<IObject> childObjects)
		{
            // childObjects receives this board first, followed by its sub-objects.
            if (childObjects == null) throw new System.ArgumentNullException("childObjects");

			try
			{
                InternalGetChildSubObjects(childObjects);
			}
            catch (Exception ex)
			{
				#region Logging
				Logger.DoLog("BoardDIB.GetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
				#endregion

                throw;
			}
        }
		#endregion
		#region FindServerObject
		public override IObject FindServerObject(int nServerObjectId)
		{
			IObject foundObject = null;

			#region Logging
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting BoardDIB[{1}]:FindServerObject({0})", nServerObjectId, OID);
			}
			#endregion

			try
			{
                // Matches the referenced Blob by the coupler's OID, and otherwise searches inside
                // the stream sub-object.
                foundObject = InternalFindServerObject(nServerObjectId);
			}
            catch (Exception ex)
			{
				#region Logging
				Logger.DoLog("BoardDIB.FindServerObject(): Got exception!", Logger.LogLevel.ERROR, ex);
				#endregion

                throw;
			}
			finally
			{
				#region Logging
				// foundObject is still null if the search threw, so the failure is also logged as
				// not found before the exception propagates.
				if (foundObject != null)
				{
					Logger.DoLog("BoardDIB[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, foundObject.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("BoardDIB[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
				#endregion
			}

			return foundObject;
		}
		#endregion
		#region FindObject
		public override IObject FindObject(int nOid)
		{
			IObject foundObject = null;

			#region Logging
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting BoardDIB[{1}]:FindObject({0})", nOid, OID);
			}
			#endregion

			try
			{
                // A shallow search over this board and its stream; the referenced Blob is not
                // examined.
                foundObject = InternalFindObject(nOid);
			}
            catch (Exception ex)
			{
				#region Logging
				Logger.DoLog("BoardDIB.FindObject(): Got exception!", Logger.LogLevel.ERROR, ex);
				#endregion

                throw;
			}
			finally
			{
				#region Logging
				if (foundObject != null)
				{
					Logger.DoLog("BoardDIB[{2}].FindObject({0}) found object type: {1}", nOid, foundObject.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("BoardDIB[{1}].FindObject({0}) did not find Object", nOid, OID);
				}
				#endregion
			}		

			return foundObject;
		}
		#endregion
		#region FindObjectDeep
		public override IObject FindObjectDeep(int nOid)
		{
			IObject foundObject = null;

			#region Logging
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting BoardDIB[{1}]:FindObjectDeep({0})", nOid, OID);
			}
			#endregion

			try
			{
                // The deep search also descends into the Blob and resolves it from its OID when
                // needed, so it can cause the Blob to be loaded.
                foundObject = InternalFindObjectDeep(nOid);
			}
            catch (Exception ex)
			{
				#region Logging
				Logger.DoLog("BoardDIB.FindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, ex);
				#endregion

                throw;
			}
			finally
			{
				#region Logging
				if (foundObject != null)
				{
					Logger.DoLog("BoardDIB[{2}].FindObjectDeep({0}) found object type: {1}", nOid, foundObject.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("BoardDIB[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
				#endregion
			}

			return foundObject;
		}
		#endregion
		#region IsReferencedInHierarchy
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool blnReturnValue = false;

			#region Logging
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting BoardDIB[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			}
			#endregion

			try
			{
                // True when the OID belongs to this board, to the Blob if it is already resolved,
                // to the stream, or to anything inside them.
                blnReturnValue = InternalIsReferencedInHierarchy(nOid);
			}
            catch (Exception ex)
			{
				#region Logging
				Logger.DoLog("BoardDIB.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, ex);
				#endregion

                throw;
			}
            finally
            {
                #region Logging
                // Logs false after a failed check, because the initial value is kept when the
                // inner call throws.
                Logger.DoLog("BoardDIB[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, blnReturnValue, OID);
                #endregion
            }

			return blnReturnValue;
		}
		#endregion
	}

}
