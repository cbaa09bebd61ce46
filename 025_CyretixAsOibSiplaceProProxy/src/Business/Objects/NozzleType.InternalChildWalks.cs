using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	public sealed partial class NozzleType : ServerObjectBase, ICustomizableResourceObject, IDeserializationCallback
	{
        #region InternalGetChildServerObjects implementation

        /// <summary>
        /// Internals the get child server objects.
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">if set to <c>true</c> [b only include loaded].</param>
        /// <param name="nHierarchyLevel">The n hierarchy level.</param>
        /// <param name="dictServerObjects">The dict server objects.</param>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level is raised once before any part is walked, so all five embedded parts
                // and the hook below see the same depth, one below this object. Because the
                // parameter is passed by value, the caller's count is unchanged.
                nHierarchyLevel = nHierarchyLevel + 1;
                // we do not call the XXXXX.InternalGetChildServerObjects methods if the referenced object is a resource object.
            	if (_fieldCrossSection != null && !_fieldCrossSection.IsResourceObject)
            	{
                    // This walk skips only resource objects. Named objects are still walked here,
                    // unlike in InternalGetChildSubObjects, which also skips them.
                    _fieldCrossSection.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            	}
            	if (_fieldComments != null && !_fieldComments.IsResourceObject)
            	{
                    _fieldComments.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            	}
            	if (_fieldInterferingOutline != null && !_fieldInterferingOutline.IsResourceObject)
            	{
                    _fieldInterferingOutline.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            	}
            	if (_fieldExternalLinks != null && !_fieldExternalLinks.IsResourceObject)
            	{
                    _fieldExternalLinks.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            	}
            	if (_fieldAdvancedSettings != null && !_fieldAdvancedSettings.IsResourceObject)
            	{
                    _fieldAdvancedSettings.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            	}
                // The hook runs after the embedded parts and receives the already raised level.
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("NozzleType.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                // The rethrow keeps the original stack trace, so logging is the only added effect.
                // Entries the parts already added to the dictionary stay there.
                throw;
            }
        }

        #endregion

        #region InternalGetChildSubObjects implementation

        /// <summary>
        /// Internals the get child sub objects.
        /// </summary>
        /// <param name="childObjects">The child objects.</param>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            // Null parts are skipped. If all five are null, only the hook contributes.
            try
            {
                // we do not call the XXXXX.InternalGetChildSubObjects methods if:
                // -the referenced object is already a resource object
            	// -the referenced object is a named referenced object;
                //  this is, because that referenced object is going to be treeted like a resource object, since we cannot
                //  guarantee the integrity of this complete object.
                //  this is the distinction that makes named objects exclusive ReferencedObjects with children.
                if (_fieldCrossSection != null && !_fieldCrossSection.IsResourceObject && !_fieldCrossSection.IsNamedObject)
            	{
                    _fieldCrossSection.InternalGetChildSubObjects(childObjects);
                }
                if (_fieldComments != null && !_fieldComments.IsResourceObject && !_fieldComments.IsNamedObject)
            	{
                    _fieldComments.InternalGetChildSubObjects(childObjects);
                }
                if (_fieldInterferingOutline != null && !_fieldInterferingOutline.IsResourceObject && !_fieldInterferingOutline.IsNamedObject)
            	{
                    _fieldInterferingOutline.InternalGetChildSubObjects(childObjects);
                }
                if (_fieldExternalLinks != null && !_fieldExternalLinks.IsResourceObject && !_fieldExternalLinks.IsNamedObject)
            	{
                    _fieldExternalLinks.InternalGetChildSubObjects(childObjects);
                }
                if (_fieldAdvancedSettings != null && !_fieldAdvancedSettings.IsResourceObject && !_fieldAdvancedSettings.IsNamedObject)
            	{
                    _fieldAdvancedSettings.InternalGetChildSubObjects(childObjects);
                }
                // The hook's entries are appended after those of the embedded parts. The list
                // order is cross section, comments, outline, external links, advanced settings,
                // then the hook.
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("NozzleType.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                // The rethrow keeps the original stack trace. Entries added before the failure
                // remain in childObjects.
                throw;
            }
        }

        #endregion

        #region InternalIsReferencedInHierarchy implementation

        /// <summary>
        /// Internals the is referenced in hierarchy.
        /// </summary>
        /// <param name="nOid">The n oid.</param>
        /// <returns></returns>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // A match on this object's own id returns before any part is searched.
                if (OID == nOid)
                    return true;

                // we have to call InternalIsReferencedInHierarchy IN ANY CASE,
                // because the embedded class might reference other object through fields/properties.
            	if(_fieldCrossSection != null)
            	{
            		// Unlike the two collection walks, every non-null part is searched here,
            		// resource and named ones included. The first match returns true and the
            		// remaining parts are not checked.
            		if(_fieldCrossSection.InternalIsReferencedInHierarchy(nOid))
            			return true;
            		if(_fieldCrossSection.OID == nOid)
            			return true;
            	}
            	if(_fieldComments != null)
            	{
            		if(_fieldComments.InternalIsReferencedInHierarchy(nOid))
            			return true;
            		if(_fieldComments.OID == nOid)
            			return true;
            	}
            	if(_fieldInterferingOutline != null)
            	{
            		if(_fieldInterferingOutline.InternalIsReferencedInHierarchy(nOid))
            			return true;
            		if(_fieldInterferingOutline.OID == nOid)
            			return true;
            	}
            	if(_fieldExternalLinks != null)
            	{
            		if(_fieldExternalLinks.InternalIsReferencedInHierarchy(nOid))
            			return true;
            		if(_fieldExternalLinks.OID == nOid)
            			return true;
            	}
            	if(_fieldAdvancedSettings != null)
            	{
            		if(_fieldAdvancedSettings.InternalIsReferencedInHierarchy(nOid))
            			return true;
            		if(_fieldAdvancedSettings.OID == nOid)
            			return true;
            	}
                // This is reached only when no embedded part matched, so the hook's answer becomes
                // the result.
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("NozzleType.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion
	}
}
