/*
 * Searches and walks the object graph under a CadWizardFormat: finding an object by id, collecting
 * child server objects and sub-objects, and testing whether an id occurs in the hierarchy. Each
 * method checks this object first, then the illegal-characters child, then the system
 * illegal-characters child, then the mapping rule, and finally defers to an On... hook for
 * anything else. The mapping rule is kept as a stored id plus an instance field that several
 * methods fill lazily through ObjectInstanceHelper.GetOrCreateServerFromCoupler when the field is
 * null and the id IsLoaded, so a search can change the object's state. Every method logs any
 * exception and rethrows it.
 */
using Cyretix.As.Oib.Common.Proxy.Logging;

using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    public sealed partial class CadWizardFormat : ServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        /// <summary>
        /// Depth-first lookup by OID that returns the first match in a fixed order: this, then each
        /// child's subtree, then the hook's result, which may be null. For each child the subtree
        /// search runs before the child's own OID is compared, so the direct comparison is reached
        /// only when the subtree search returned null.
        /// </summary>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject objFound = null;

                if ((this.OID == nOid))
                {
                    return this;
                }
                if ((this._fieldIllegalChars != null))
                {
                    objFound = ((InternalIObject)(this._fieldIllegalChars)).InternalFindObjectDeep(nOid);
                    if ((objFound != null))
                    {
                        return objFound;
                    }
                    if ((((IObject)(this._fieldIllegalChars)).OID == nOid))
                    {
                        return this._fieldIllegalChars;
                    }
                }
                if ((this._fieldSystemIllegalChars != null))
                {
                    objFound = ((InternalIObject)(this._fieldSystemIllegalChars)).InternalFindObjectDeep(nOid);
                    if ((objFound != null))
                    {
                        return objFound;
                    }
                    if ((((IObject)(this._fieldSystemIllegalChars)).OID == nOid))
                    {
                        return this._fieldSystemIllegalChars;
                    }
                }
                // Unlike InternalIsReferencedInHierarchy, this lookup creates the mapping rule
                // instance from its loaded id before descending, so calling it can populate
                // _fieldMappingRules as a side effect.
                if (((this._fieldMappingRules == null) && this._fieldMappingRulesId.IsLoaded))
                {
                    this._fieldMappingRules = ObjectInstanceHelper.GetOrCreateServerFromCoupler<CadImportMappingRule>(SessionInstance, _fieldMappingRulesId);
                }
                if ((this._fieldMappingRules != null))
                {
                    objFound = ((InternalIObject)(this._fieldMappingRules)).InternalFindObjectDeep(nOid);
                    if ((objFound != null))
                    {
                        return objFound;
                    }
                    if ((((IObject)(this._fieldMappingRules)).OID == nOid))
                    {
                        return this._fieldMappingRules;
                    }
                }

                objFound = this.OnInternalFindObjectDeep(nOid);
                return objFound;
            }
            catch (Exception ex)
            {
                // The bare throw rethrows the original exception with its stack trace after
                // logging, so callers still see the failure.
                Logger.DoLog("CadWizardFormat.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Exception, ex);
                throw;
            }
        }

        /// <summary>
        /// Looks up a server object by id. Unlike the deep lookup, the illegal-characters children
        /// are never compared to the id directly here; only the results of their own
        /// InternalFindServerObject calls are returned.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject objFound = null;

                if ((this.OID == nServerObjectId))
                {
                    return this;
                }
                if ((this._fieldIllegalChars != null))
                {
                    objFound = ((InternalIObject)(this._fieldIllegalChars)).InternalFindServerObject(nServerObjectId);
                    if ((objFound != null))
                    {
                        return objFound;
                    }
                }
                if ((this._fieldSystemIllegalChars != null))
                {
                    objFound = ((InternalIObject)(this._fieldSystemIllegalChars)).InternalFindServerObject(nServerObjectId);
                    if ((objFound != null))
                    {
                        return objFound;
                    }
                }
                // The mapping rule is matched on its stored id alone and is never searched into.
                // If the id is loaded and equals 42 and 42 is requested, the rule is returned, and
                // created first if it was not yet instantiated. Any other id skips the rule
                // entirely and goes to the hook.
                if ((this._fieldMappingRulesId.IsLoaded && (this._fieldMappingRulesId.OID == nServerObjectId)))
                {
                    if ((this._fieldMappingRules == null))
                    {
                        this._fieldMappingRules = ObjectInstanceHelper.GetOrCreateServerFromCoupler<CadImportMappingRule>(SessionInstance, _fieldMappingRulesId);
                    }
                    // Logs the match together with the rule's ObjectType.
                    Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, this._fieldMappingRules.ObjectType);
                    return this._fieldMappingRules;
                }

                objFound = this.OnInternalFindServerObject(nServerObjectId);
                return objFound;
            }
            catch (Exception ex)
            {
                Logger.DoLog("CadWizardFormat.InternalFindServerObject(): Got exception!", Logger.LogLevel.Exception, ex);
                throw;
            }
        }

        /// <summary>
        /// Fills dictServerObjects with server objects below this one, mapping each to its depth.
        /// The level is incremented once on entry, so a call made with 0 records direct children at
        /// level 1 and passes 1 down, and their own calls then use 2.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                nHierarchyLevel++;
                if ((this._fieldIllegalChars != null))
                {
                    // Resource children are skipped entirely. The illegal-characters children are
                    // not added to the dictionary themselves; they are only recursed into, so only
                    // the server objects their own methods report are collected.
                    if ((((IObject)(this._fieldIllegalChars)).IsResourceObject == false))
                    {
                        ((InternalIObject)(this._fieldIllegalChars)).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                    }
                }
                if ((this._fieldSystemIllegalChars != null))
                {
                    if ((((IObject)(this._fieldSystemIllegalChars)).IsResourceObject == false))
                    {
                        ((InternalIObject)(this._fieldSystemIllegalChars)).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                    }
                }
                // When bOnlyIncludeLoaded is false, an unloaded mapping rule is created from its
                // id so it can be included. When it is true, only an instance that is already
                // present is considered.
                if ((bOnlyIncludeLoaded == false))
                {
                    if (((this._fieldMappingRules == null) && this._fieldMappingRulesId.IsLoaded))
                    {
                        this._fieldMappingRules = ObjectInstanceHelper.GetOrCreateServerFromCoupler<CadImportMappingRule>(SessionInstance, _fieldMappingRulesId);
                    }
                }
                if (((this._fieldMappingRules != null) && this._fieldMappingRules.IsServerObject))
                {
                    // The first depth recorded for an object wins. If the same rule is reached
                    // again through another path, its earlier level is kept, but it is still
                    // recursed into on every visit.
                    if ((dictServerObjects.ContainsKey(this._fieldMappingRules) == false))
                    {
                        dictServerObjects.Add(this._fieldMappingRules, nHierarchyLevel);
                    }
                    ((InternalIObject)(this._fieldMappingRules)).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }

                this.OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("CadWizardFormat.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Exception, ex);
                throw;
            }
        }

        /// <summary>
        /// Gathers sub-objects from the two illegal-characters children only, skipping any that are
        /// resource or named objects. The mapping rule is not visited here, and each child decides
        /// through its own method what it adds to childObjects.
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                if ((this._fieldIllegalChars != null))
                {
                    if ((((IObject)(this._fieldIllegalChars)).IsResourceObject == false))
                    {
                        if ((((IObject)(this._fieldIllegalChars)).IsNamedObject == false))
                        {
                            ((InternalIObject)(this._fieldIllegalChars)).InternalGetChildSubObjects(childObjects);
                        }
                    }
                }
                if ((this._fieldSystemIllegalChars != null))
                {
                    if ((((IObject)(this._fieldSystemIllegalChars)).IsResourceObject == false))
                    {
                        if ((((IObject)(this._fieldSystemIllegalChars)).IsNamedObject == false))
                        {
                            ((InternalIObject)(this._fieldSystemIllegalChars)).InternalGetChildSubObjects(childObjects);
                        }
                    }
                }

                this.OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("CadWizardFormat.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Exception, ex);
                throw;
            }
        }

        /// <summary>
        /// Returns true if nOid is this object or appears anywhere under the three children. The
        /// mapping rule is checked only when its instance already exists and is never created from
        /// its id, so an uninstantiated rule whose id matches gives false unless the hook says
        /// otherwise.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if ((this.OID == nOid))
                {
                    return true;
                }
                if ((this._fieldIllegalChars != null))
                {
                    if ((((InternalIObject)(this._fieldIllegalChars)).InternalIsReferencedInHierarchy(nOid) == true))
                    {
                        return true;
                    }
                    if ((((IObject)(this._fieldIllegalChars)).OID == nOid))
                    {
                        return true;
                    }
                }
                if ((this._fieldSystemIllegalChars != null))
                {
                    if ((((InternalIObject)(this._fieldSystemIllegalChars)).InternalIsReferencedInHierarchy(nOid) == true))
                    {
                        return true;
                    }
                    if ((((IObject)(this._fieldSystemIllegalChars)).OID == nOid))
                    {
                        return true;
                    }
                }
                if ((this._fieldMappingRules != null))
                {
                    if ((((InternalIObject)(this._fieldMappingRules)).InternalIsReferencedInHierarchy(nOid) == true))
                    {
                        return true;
                    }
                    if ((((IObject)(this._fieldMappingRules)).OID == nOid))
                    {
                        return true;
                    }
                }

                // Reached only when no built-in child matched, so the hook's answer decides the
                // result.
                return this.OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("CadWizardFormat.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Exception, ex);
                throw;
            }
        }
    }
}
