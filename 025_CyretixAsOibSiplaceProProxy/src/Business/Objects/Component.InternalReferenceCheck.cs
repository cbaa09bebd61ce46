/*
 * Answers whether an object identifier occurs anywhere in a Component's object graph. It checks
 * the component's own OID, then each of ten referenced fields in a fixed order, skipping null
 * ones. For each field it first asks the child to search its own hierarchy, then compares the
 * child's OID, so the search recurses depth-first through nested objects. The first match returns
 * true at once. If nothing matches, the override hook decides the result, and any exception is
 * logged and rethrown.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Linq;
    using System.ServiceModel;
    using System.Runtime.Serialization;
    using Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    
    ///<summary>
    ///Defines a component type in terms of electrical and mechanical properties. 
    ///When placement data is taught a reference to a component type is implied. 
    ///A component from the stock is compliant with a component type.
    ///</summary>
    public sealed partial class  Component : ServerObjectBase, IRestrictionObjectBase, Architecture.Interfaces.IObject, System.Runtime.Serialization.IDeserializationCallback, IProxy, IUndo
    {
        #region base overrides


        /// <summary>
        /// InternalIsReferencedInHierarchy() - checks if specified object is referenced in children collections fileds or other object references within the current object
        /// </summary>
        /// <param name="nOid">OID of the referenced object</param>
        /// <returns>True if reference to this type may be found; false otherwise</returns>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            // The try covers the casts and the recursive child calls, so a failure anywhere in the
            // nested search is logged under this method's name before it propagates.
            try
            {
                // A self-match ends the search early: if nOid equals this component's OID, the
                // method returns true without visiting any field.
                if (this.OID == nOid) return true;   

                // A null field is skipped and contributes no match, so an unset reference never
                // causes a positive result.
                if (_fieldBarcodes != null)
                {
                    // Each field is cast to InternalIObject for the recursive search and to
                    // IObject for its OID. A field object that does not implement both interfaces
                    // throws InvalidCastException, which the catch block logs and rethrows.
                    if (((InternalIObject)_fieldBarcodes).InternalIsReferencedInHierarchy(nOid)) return true;
                    // The child's own OID is compared only after its subtree search returns false,
                    // so a match found deeper in the subtree returns true before this comparison
                    // runs.
                    if (((Architecture.Interfaces.IObject)_fieldBarcodes).OID == nOid) return true;
                }

                if (_fieldReserveTypes != null)
                {
                    if (((InternalIObject)_fieldReserveTypes).InternalIsReferencedInHierarchy(nOid)) return true;
                    if (((Architecture.Interfaces.IObject)_fieldReserveTypes).OID == nOid) return true;
                }

                if (_fieldDefaultReserveType != null)
                {
                    if (((InternalIObject)_fieldDefaultReserveType).InternalIsReferencedInHierarchy(nOid)) return true;
                    if (((Architecture.Interfaces.IObject)_fieldDefaultReserveType).OID == nOid) return true;
                }

                if (_fieldComments != null)
                {
                    if (((InternalIObject)_fieldComments).InternalIsReferencedInHierarchy(nOid)) return true;
                    if (((Architecture.Interfaces.IObject)_fieldComments).OID == nOid) return true;
                }

                if (_fieldExternalLinks != null)
                {
                    if (((InternalIObject)_fieldExternalLinks).InternalIsReferencedInHierarchy(nOid)) return true;
                    if (((Architecture.Interfaces.IObject)_fieldExternalLinks).OID == nOid) return true;
                }

                if (_fieldAlternativeComponentShapeDefinitions != null)
                {
                    if (((InternalIObject)_fieldAlternativeComponentShapeDefinitions).InternalIsReferencedInHierarchy(nOid)) return true;
                    if (((Architecture.Interfaces.IObject)_fieldAlternativeComponentShapeDefinitions).OID == nOid) return true;
                }

                if (_fieldComponentShape != null)
                {
                    if (((InternalIObject)_fieldComponentShape).InternalIsReferencedInHierarchy(nOid)) return true;
                    if (((Architecture.Interfaces.IObject)_fieldComponentShape).OID == nOid) return true;
                }

                if (_fieldEffectiveDefaultReserveType != null)
                {
                    if (((InternalIObject)_fieldEffectiveDefaultReserveType).InternalIsReferencedInHierarchy(nOid)) return true;
                    if (((Architecture.Interfaces.IObject)_fieldEffectiveDefaultReserveType).OID == nOid) return true;
                }

                if (_fieldEffectiveDefaultFeederType != null)
                {
                    if (((InternalIObject)_fieldEffectiveDefaultFeederType).InternalIsReferencedInHierarchy(nOid)) return true;
                    if (((Architecture.Interfaces.IObject)_fieldEffectiveDefaultFeederType).OID == nOid) return true;
                }

                if (_fieldDefaultFeederType != null)
                {
                    if (((InternalIObject)_fieldDefaultFeederType).InternalIsReferencedInHierarchy(nOid)) return true;
                    if (((Architecture.Interfaces.IObject)_fieldDefaultFeederType).OID == nOid) return true;
                }

                // This line is reached only when the self-check and all ten fields fail to match.
                // The hook's return value then becomes the result, so extra references can be
                // added by overriding it.
                return this.OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception exc)
            {
                // The exception object is passed to the logger at Error level, so its details are
                // recorded with the message.
                Logger.DoLog("Component.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exc);
                // A bare throw rethrows the same exception with its original stack trace, so
                // callers still see the failure after it is logged.
                throw;
            }
        }
       #endregion

    }
}
