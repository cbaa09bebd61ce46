namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;

    using ContractBase = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;

    using Logger = Cyretix.As.Oib.Common.Proxy.Logging.Logger;

    /// <summary>
    /// Helper class to generalized the access to the object proxy objects.
    /// </summary>
    internal static class ObjectInstanceHelper
    {
        /// <summary>
        /// Delivers an instance of an object based on the OID of the coupler and Type T.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="coupler">The coupler.</param>
        /// <typeparam name="T">The type.</typeparam>
        /// <returns>The instance of the object.</returns>
        internal static T GetOrCreateServerFromCoupler<T>(Session session, Coupler coupler) where T : NamedObjectBase
        {
            // A null coupler gives null. A resolved object that is not a T also gives null,
            // because the cast is done with "as".
            return coupler == null ? null : GetOrCreateServerFromOID(session, coupler.OID, typeof(T)) as T;
        }

        /// <summary>
        /// Delivers an instance of an object based on <see cref="Type"/> objectType.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="objectType">The object type.</param>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="folder">The folder.</param>
        /// <returns>
        /// The instance of the object.
        /// </returns>
        internal static NamedObjectBase CreateNewServerObjectFromResourceId(Session session, ObjectServerType objectType, ResourceIDs resourceId, Folder folder)
        {
            lock (session.LockObject)
            {
                // The proxy class is found by name from the server type enum. If no class matches,
                // type is null, and GetConstructor on it throws NullReferenceException before any
                // object is created.
                var type = Type.GetType("Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects." + objectType);
                var constructorInfo = GetConstructorInfoServerTypeFolder(type);
                // The argument order must match ServerCreateWithTypeFolderConstructorTypes
                // exactly: ResourceIDs, Folder, Session.
                return CreateNewServerObject(session, constructorInfo, new object[] { resourceId, folder, session });
            }
        }

        /// <summary>
        /// Delivers an instance of an object based on <see cref="Type"/> objectType.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="objectType">The object type.</param>
        /// <param name="folder">The folder.</param>
        /// <returns>
        /// The instance of the object.
        /// </returns>
        internal static NamedObjectBase CreateNewServerObjectFromFolder(Session session, ObjectServerType objectType, Folder folder)
        {
            lock (session.LockObject)
            {
                var type = Type.GetType("Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects." + objectType);
                var constructorInfo = GetConstructorInfoServerFolder(type);
                // The argument order must match ServerCreateWithFolderConstructorTypes: Folder,
                // Session.
                return CreateNewServerObject(session, constructorInfo, new object[] { folder, session });
            }
        }

        /// <summary>
        /// Delivers an instance of an object based on <see cref="Type"/> objectType.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="objectType">The object type.</param>
        /// <param name="folder">The folder.</param>
        /// <param name="name">The name.</param>
        /// <param name="usertext">The user text.</param>
        /// <returns>
        /// The instance of the object.
        /// </returns>
        internal static NamedObjectBase CreateNewServerObjectFromFolderNameUserText(Session session, ObjectServerType objectType, Folder folder, string name, string usertext)
        {
            lock (session.LockObject)
            {
                var type = Type.GetType("Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects." + objectType);
                var constructorInfo = GetConstructorInfoServerFolderNameUserText(type);
                // The argument order must match
                // ServerCreateWithFolderNameUserTextConstructorTypes: Folder, name, user text,
                // Session.
                return CreateNewServerObject(session, constructorInfo, new object[] { folder, name, usertext, session });
            }
        }

        /// <summary>
        /// Delivers an instance of an object based on <see cref="Type"/> objectType.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="objectType">The object type.</param>
        /// <param name="folder">The folder.</param>
        /// <param name="name">The name.</param>
        /// <param name="usertext">The user text.</param>
        /// <returns>
        /// The instance of the object.
        /// </returns>
        internal static NamedObjectBase CreateNewServerObjectFromTypeFolderNameUserText(Session session, ResourceIDs resourceId, ObjectServerType objectType, Folder folder, string name, string usertext)
        {
            lock (session.LockObject)
            {
                var type = Type.GetType("Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects." + objectType);
                var constructorInfo = GetConstructorInfoServerTypeFolderNameUserText(type);
                // The argument order must match
                // ServerCreateWithTypeFolderNameUserTextConstructorTypes: ResourceIDs, Folder,
                // name, user text, Session.
                return CreateNewServerObject(session, constructorInfo, new object[] { resourceId, folder, name, usertext, session });
            }
        }

        /// <summary>
        /// Delivers an instance of an object nonserver based on the data contract 
        /// and Type T. Reuses a cached instance (to preserve the identity) if available.
        /// </summary>
        /// <typeparam name="DC">The type of the data contract.</typeparam>
        /// <typeparam name="PT">The type of the instance to return.</typeparam>
        /// <param name="session">The session.</param>
        /// <param name="dataContract">The data contract.</param>
        /// <param name="parentObject">The parent object.</param>
        /// <param name="associationId">The association Id.</param>
        /// <param name="doNotSetParent">if set to <c>true</c> [do not set parent].</param>
        /// <returns>
        /// The object.
        /// </returns>
        internal static PT GetOrCreateNonserver<DC, PT>(Session session, DC dataContract, IObject parentObject, AssociationId associationId, bool doNotSetParent = false) 
            where DC : ContractBase.NonServerObjectBase 
            where PT : NonServerObjectBase
        {
            // A null contract yields null without taking the session lock.
            if (dataContract == null)
            {
                return null;
            }

            var objectData = default(PT);

            lock (session.LockObject)
            {
                var oid = dataContract.OID;

                // The parent's own sub-objects, including remodeled ones, are searched first, so
                // an instance that already hangs under this server parent keeps its identity. The
                // session cache is only the fallback.
                if (parentObject.ServerParentNamed != null)
                {
                    objectData = parentObject.ServerParentNamed.InternalFindSubObjectIncludingRemodeled(oid, (ObjectType)dataContract.ObjectType_Int) as PT;
                }

                // Find the appropriate constructor
                if (objectData == null)
                {
                    objectData = session.ObjectCache.GetSubObject<PT>(oid);
                }

                if (objectData == null)
                {
                    Type classType = typeof(PT);
                    // This overload requires a constructor taking (DC, IObject, AssociationId,
                    // Session). If none exists, the result is null rather than an exception.
                    ConstructorInfo constructorInfo = GetConstructorInfoNonServerAid(classType, typeof(DC));

                    if (constructorInfo != null)
                    {
                        objectData = constructorInfo.Invoke(new object[] { dataContract, parentObject, associationId, session }) as PT;
                    }
                }
                else if (!objectData.IsResourceObject)
                {
                    // This reference comparison uses plain reference equality, so reassigning the
                    // same parent is skipped.
                    if (objectData.Parent != parentObject && !doNotSetParent)
                    {
                        objectData.SetParent(parentObject, associationId);
                    }

                    objectData.LoadDataFromBase(dataContract);
                }
            }

            return objectData;
        }

        /// <summary>
        /// Delivers an instance of an object nonserver based on the data contract 
        /// and Type T. Reuses a cached instance (to preserve the identity) if available.
        /// </summary>
        /// <typeparam name="DC">The type of the data contract.</typeparam>
        /// <typeparam name="PT">The type of the instance to return.</typeparam>
        /// <param name="session">The session.</param>
        /// <param name="dataContract">The data contract.</param>
        /// <param name="parentObject">The parent object.</param>
        /// <param name="doNotSetParent">if set to <c>true</c> [do not set parent].</param>
        /// <returns>
        /// The object.
        /// </returns>
        internal static PT GetOrCreateNonserver<DC, PT>(Session session, DC dataContract, IObject parentObject, bool doNotSetParent = false) 
            where DC : ContractBase.NonServerObjectBase 
            where PT : NonServerObjectBase
        {
            if (dataContract == null)
            {
                return null;
            }

            var objectData = default(PT);

            lock (session.LockObject)
            {
                var oid = dataContract.OID;

                // Same lookup order as the association overload: parent sub-objects first, then
                // the session cache, then construction.
                if (parentObject.ServerParentNamed != null)
                {
                    objectData = parentObject.ServerParentNamed.InternalFindSubObjectIncludingRemodeled(oid, (ObjectType)dataContract.ObjectType_Int) as PT;
                }

                // Find the appropriate constructor
                if (objectData == null)
                {
                    objectData = session.ObjectCache.GetSubObject<PT>(oid);
                }

                if (objectData == null)
                {
                    Type classType = typeof(PT);
                    // Requires a constructor taking (DC, IObject, Session). That constructor is
                    // cached in the same table as server constructors and is keyed by proxy type
                    // only.
                    ConstructorInfo constructorInfo = GetConstructorInfoNonServer(classType, typeof(DC));

                    if (constructorInfo != null)
                    {
                        objectData = constructorInfo.Invoke(new object[] { dataContract, parentObject, session }) as PT;
                    }
                }
                else if (!objectData.IsResourceObject)
                {
                    // The parent is replaced without an association id. This differs from the
                    // overload above, which passes the association id through.
                    if (objectData.Parent != parentObject && !doNotSetParent)
                    {
                        objectData.SetParent(parentObject, false);
                    }

                    objectData.LoadDataFromBase(dataContract);
                }
            }

            return objectData;
        }

        /// <summary>
        /// Delivers an instance of an object of a union type nonserver based on the data contract 
        /// Reuses a cached instance (to preserve the identity) if available.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="dataContract">The data contract.</param>
        /// <param name="parentObject">The parent object.</param>
        /// <param name="includeStaticNSReferences">If true also search in staticObjectReferences.</param>
        /// <returns>
        /// The object.
        /// </returns>
        internal static ObjectBase GetOrCreateUnionType(Session session, ContractBase.ObjectBase dataContract, IObject parentObject, bool includeStaticNSReferences = true)
        {
            if (dataContract == null)
            {
                return null;
            }

            var objectData = (ObjectBase)null;

            lock (session.LockObject)
            {
                var oid = dataContract.OID;

                if (parentObject.ServerParentNamed != null)
                {
                    objectData = parentObject.ServerParentNamed.InternalFindSubObjectIncludingRemodeled(oid, (ObjectType)dataContract.ObjectType_Int) as NonServerObjectBase;
                }

                // Find the appropriate constructor
                if (objectData == null)
                {
                    // The flag decides whether static nonserver references are also searched. By
                    // default they are, so union types can resolve to shared static instances.
                    objectData = session.ObjectCache.GetSubObject<NonServerObjectBase>(oid, includeStaticNSReferences);
                }

                if (objectData == null)
                {
                    // The concrete class is chosen from the contract's type code, because a union
                    // slot can hold several unrelated proxy classes. A code not listed yields
                    // null.
                    objectData = CreateUnionType(dataContract, parentObject as ObjectBase, session);
                }
                else if (!objectData.IsResourceObject)
                {
                    // Unlike the generic overloads, the parent here is always reassigned when it
                    // differs; there is no opt-out flag.
                    if (objectData.Parent != parentObject)
                    {
                        objectData.SetParent(parentObject, false);
                    }

                    objectData.LoadDataFromBase(dataContract);
                }
            }

            return objectData;
        }

        /// <summary>
        /// Create the appropriate class type.
        /// </summary>
        /// <param name="dataContractObjectBase">The data contract.</param>
        /// <param name="parent">The parent object.</param>
        /// <param name="session">The session.</param>
        /// <returns>The new object.</returns>
        // ReSharper disable once FunctionComplexityOverflow
        internal static ObjectBase CreateUnionType(ContractBase.ObjectBase dataContractObjectBase, IObject parent, Session session)
        {
            if (dataContractObjectBase == null)
            {
                return null;
            }

            ObjectBase objectData = null;
            // Each case casts the contract to the matching contract class. A contract whose type
            // code disagrees with its runtime class throws InvalidCastException here.
            switch ((ObjectType)dataContractObjectBase.ObjectType_Int)
            {
                case ObjectType.LeadBallCircle:
                    objectData = new Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LeadBallCircle((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadBallCircle)dataContractObjectBase, parent, session);
                    break;
                case ObjectType.LeadGullwing:
                    objectData = new Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LeadGullwing((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadGullwing)dataContractObjectBase, parent, session);
                    break;
                case ObjectType.LeadJBend:
                    objectData = new Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LeadJBend((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadJBend)dataContractObjectBase, parent, session);
                    break;
                case ObjectType.LeadWraparound:
                    objectData = new Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LeadWraparound((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadWraparound)dataContractObjectBase, parent, session);
                    break;
                case ObjectType.LeadBlob:
                    objectData = new Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LeadBlob((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadBlob)dataContractObjectBase, parent, session);
                    break;
                case ObjectType.LeadColumn:
                    objectData = new Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LeadColumn((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadColumn)dataContractObjectBase, parent, session);
                    break;
                case ObjectType.LeadCorner:
                    objectData = new Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LeadCorner((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadCorner)dataContractObjectBase, parent, session);
                    break;
                case ObjectType.LeadPolygonCircle:
                    objectData = new Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LeadPolygonCircle((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadPolygonCircle)dataContractObjectBase, parent, session);
                    break;
                case ObjectType.LeadRectangle:
                    objectData = new Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LeadRectangle((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadRectangle)dataContractObjectBase, parent, session);
                    break;
                case ObjectType.LeadCenteringPin:
                    objectData = new Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LeadCenteringPin((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadCenteringPin)dataContractObjectBase, parent, session);
                    break;
                case ObjectType.LeadPinRound:
                    objectData = new Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LeadPinRound((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadPinRound)dataContractObjectBase, parent, session);
                    break;
                case ObjectType.LeadPinRectangle:
                    objectData = new Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LeadPinRectangle((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadPinRectangle)dataContractObjectBase, parent, session);
                    break;
                case ObjectType.PatternFeature:
                    objectData = new Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.PatternFeature((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PatternFeature)dataContractObjectBase, parent, session);
                    break;
                case ObjectType.BodyRect:
                    objectData = new Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.BodyRect((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BodyRect)dataContractObjectBase, parent, session);
                    break;
                case ObjectType.BodyHCyl:
                    objectData = new Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.BodyHCyl((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BodyHCyl)dataContractObjectBase, parent, session);
                    break;
                case ObjectType.BodyVCyl:
                    objectData = new Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.BodyVCyl((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BodyVCyl)dataContractObjectBase, parent, session);
                    break;
                case ObjectType.BodyPolygon:
                    objectData = new Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.BodyPolygon((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BodyPolygon)dataContractObjectBase, parent, session);
                    break;
                case ObjectType.Group:
                    objectData = new Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Group((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Group)dataContractObjectBase, parent, session);
                    break;
                case ObjectType.GroupGrid:
                    objectData = new Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.GroupGrid((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GroupGrid)dataContractObjectBase, parent, session);
                    break;
                case ObjectType.FidShapeEllipse:
                    objectData = new Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.FidShapeEllipse((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeEllipse)dataContractObjectBase, parent, session);
                    break;
                case ObjectType.FidShapeRectangle:
                    objectData = new Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.FidShapeRectangle((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeRectangle)dataContractObjectBase, parent, session);
                    break;
                case ObjectType.FidShapeDiamond:
                    objectData = new Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.FidShapeDiamond((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeDiamond)dataContractObjectBase, parent, session);
                    break;
                case ObjectType.FidShapeCross:
                    objectData = new Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.FidShapeCross((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeCross)dataContractObjectBase, parent, session);
                    break;
                case ObjectType.FidShapeBarcode:
                    objectData = new Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.FidShapeBarcode((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeBarcode)dataContractObjectBase, parent, session);
                    break;
                default:
                    // Unknown type codes are logged and return null instead of throwing, so a
                    // caller must tolerate a missing child.
                    Logger.DoLog(Logger.LogLevel.Warning, "Found missing Union Type: {0}, could not create proxy object", dataContractObjectBase);
                    break;
            }

            return objectData;
        }

        /// <summary>
        /// Delivers an instance of an object nonserver reference of a child object based on the data contract 
        /// and Type T. Reuses a cached instance (to preserve the identity) if available.
        /// </summary>
        /// <typeparam name="DC">The type of the data contract.</typeparam>
        /// <typeparam name="PT">The type of the instance to return.</typeparam>
        /// <param name="session">The session.</param>
        /// <param name="dataContract">The data contract.</param>
        /// <param name="parentObject">The parent object.</param>
        /// <param name="serverParent">object.</param>
        /// <returns>
        /// The object.
        /// </returns>
        internal static PT GetOrCreateNonserverReference<DC, PT>(Session session, DC dataContract, IObject parentObject, NamedObjectBase serverParent) 
            where DC : ContractBase.NonServerObjectBase
            where PT : NonServerObjectBase
        {
            if (dataContract == null) 
            {
                return null;
            }

            PT objectData;

            lock (session.LockObject)
            {
                var oid = dataContract.OID;

                // Unlike the other nonserver lookups, the session cache is searched before the
                // server parent, and only if it misses is the given server parent searched.
                objectData = session.ObjectCache.GetSubObject<PT>(oid);
                if (objectData == null)
                {
                    if (serverParent != null)
                    {
                        objectData = serverParent.InternalFindSubObjectIncludingRemodeled(oid, (ObjectType)dataContract.ObjectType_Int) as PT;
                    }
                }

                // Find the appropriate constructor
                if (objectData == null)
                {
                    Type classType = typeof(PT);
                    ConstructorInfo constructorInfo = GetConstructorInfoNonServer(classType, typeof(DC));
                    if (constructorInfo != null)
                    {
                        objectData = constructorInfo.Invoke(new object[] { dataContract, parentObject, session }) as PT;
                    }
                }
                else if (!objectData.IsResourceObject)
                {
                    objectData.LoadDataFromBase(dataContract);
                }
            }

            return objectData;
        }

        /// <summary>
        /// Delivers an instance of an object.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="nOid">The server OID.</param>
        /// <param name="type">The object type.</param>
        /// <returns>The instance of the object.</returns>
        internal static NamedObjectBase GetOrCreateServerFromOID(Session session, int nOid, Type type)
        {
            // An OID of 0 always yields null, even before the type is resolved, so callers can
            // pass an unset reference straight through.
            if (nOid == 0)
            {
                return null;
            }

            // With no type given, the type is looked up from the session identity. If that fails,
            // the type stays null and the method can only return a cached instance, never
            // construct one.
            if (type == null)
            {
                type = GetTypeFromOid(session, nOid);
            }

            NamedObjectBase objectData;

            lock (session.LockObject)
            {
                // A negative OID is temporary. It is swapped for the OID it maps to, so that a
                // later cache lookup finds the instance already created under the mapped OID
                // instead of building a second proxy.
                if (nOid < 0)
                {
                    // this is a temporary object, search the mapped original object
                    if (session.MapOids.ContainsKey(nOid))
                    {
                        nOid = session.MapOids[nOid];
                    }
                }

                // if the object is in cache then we can return with the object from cache
                objectData = session.ObjectCache.GetServerObject(nOid);
                // Only OIDs below 811 are also looked up among the session's cached resource
                // objects; higher OIDs rely on the object cache alone.
                if (objectData == null && nOid < 811)
                {
                    objectData = session.GetCachedResourceObject(nOid);
                }

                // Construction is the last resort and needs both a known type and an (int,
                // Session) constructor. Otherwise the result is null.
                if (objectData == null && type != null)
                {
                    // search for constructor which accept only the oid
                    ConstructorInfo constructorInfo = GetConstructorInfoServerOID(type);
                    if (constructorInfo != null)
                    {
                        objectData = constructorInfo.Invoke(new object[] { nOid, session }) as NamedObjectBase;
                    }
                }
            }

            return objectData;
        }

        /// <summary>
        /// Returns the object type for the specified OID.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="nOid">The n oid.</param>
        /// <returns>The type with the specified OID.</returns>
        private static Type GetTypeFromOid(Session session, int nOid)
        {
            Type type = null;

            Identity identity = session.GetIdentity(nOid);

            if (identity != null)
            {
                ObjectServerType objectServerType = identity.ObjectServerType;
                // The proxy class name is built from the server type enum name, so proxy classes
                // must live in this namespace under exactly that name.
                type = Type.GetType("Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects." + objectServerType);
            }
            else
            {
                // A missing identity is not an error here; the caller receives a null type and can
                // only find a cached object.
                Logger.DoLog("Could not Identity for OID: " + nOid + ", most probably this object is excluded.");
            }

            return type;
        }

        /// <summary>
        /// Delivers an instance of an object server based on the data contract 
        /// and Type T. Reuses a cached instance (to preserve the identity) if available.
        /// </summary>
        /// <typeparam name="DC">The type of the data contract.</typeparam>
        /// <typeparam name="PT">The type of the instance to return.</typeparam>
        /// <param name="session">The session.</param>
        /// <param name="dataContract">The data contract.</param>
        /// <returns>The object.</returns>
        internal static PT GetOrCreateServer<DC, PT>(Session session, DC dataContract)
            where DC : ContractBase.NamedObjectBase
            where PT : NamedObjectBase
        {
            if (dataContract == null)
            {
                return null;
            }

            PT objectData;

            lock (session.LockObject)
            {
                var oid = dataContract.OID;

                // take care of the temporary OIDs 
                if (oid < 0)
                {
                    // this is a temporary object, search the mapped original object
                    if (session.MapOids.ContainsKey(oid))
                    {
                        oid = session.MapOids[oid];
                    }
                }

                // take care of predefined OIDs
                if (oid > 0)
                {
                    dataContract.OID = oid;
                }

                var typeOfObject = Globals.GetTypeOfObject(oid);
                // Static server objects are only ever taken from the resource cache and never
                // constructed here. If the cached one is not a PT, the result is null.
                if (typeOfObject == Globals.TypeOfObject.StaticServerObject)
                {
                    // This early return happens inside the lock. The lock is released normally by
                    // the lock statement.
                    return session.GetCachedResourceObject(oid) as PT;
                }

                objectData = session.ObjectCache.GetServerObject(oid) as PT;

                // Find the appropriate constructor
                if (objectData == null)
                {
                    Type classType = typeof(PT);
                    ConstructorInfo constructorInfo = GetConstructorInfoServer(classType, typeof(DC));
                    if (constructorInfo != null)
                    {
                        objectData = constructorInfo.Invoke(new object[] { dataContract, session }) as PT;
                    }
                }
                else if (!objectData.IsResourceObject)
                {
                    objectData.LoadDataFromBase(dataContract);
                }
            }

            return objectData;
        }

        /// <summary>
        /// Create a new folder instance for the given data reference or reuse an existing instance from cache.
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="dataContract">The container for the data.</param>
        /// <returns>The folder instance.</returns>
        internal static Folder GetOrCreateFolder(Session session, Contracts.Data.Business.Objects.Folder dataContract)
        {
            if (dataContract == null)
            {
                return null;
            }

            Folder folderInstance;

            lock (session.LockObject)
            {
                // Folder identity is kept by the session's folder cache. This method only adds the
                // null check and the session lock.
                folderInstance = session.FolderCache.GetOrCreateFolderFromDataContract(dataContract);
            }

            return folderInstance;
        }

        /// <summary>
        /// Delivers an instance of an object based on the data contract 
        /// and Type T. Reuses a cached instance (to preserve the identity) if available.
        /// </summary>
        /// <typeparam name="DC">The type of the data contract.</typeparam>
        /// <typeparam name="PT">The type of the instance to return.</typeparam>
        /// <param name="session">The session.</param>
        /// <param name="dataContract">The data contract.</param>
        /// <returns>The object.</returns>
        internal static PT GetOrCreateStatic<DC, PT>(Session session, DC dataContract)
            where DC : ContractBase.NamedObjectBase
            where PT : NamedObjectBase
        {
            if (dataContract == null)
            {
                return null;
            }

            PT objectData;

            lock (session.LockObject)
            {
                var oid = dataContract.OID;

                // Static objects are only looked up in the resource cache; the general object
                // cache is not consulted.
                objectData = session.GetCachedResourceObject(oid) as PT;
                if (objectData == null)
                {
                    // Find the appropriate constructor
                    Type classType = typeof(PT);
                    // The constructor cache lock is always taken inside the session lock, matching
                    // the helpers below. Keeping that order avoids lock inversion.
                    lock (ConstructorInfosDataContract)
                    {
                        // The (DC, Session) constructor is cached per proxy type in the shared
                        // data-contract table. If a different signature was cached earlier for
                        // this type, that one is invoked.
                        if (!ConstructorInfosDataContract.ContainsKey(classType))
                        {
                            var constructorInfo = classType.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(DC), typeof(Session) }, null);

                            if (constructorInfo != null)
                            {
                                ConstructorInfosDataContract[classType] = constructorInfo;
                            }
                        }

                        // If no matching constructor exists, nothing is cached and the result
                        // stays null.
                        if (ConstructorInfosDataContract.ContainsKey(classType))
                        {
                            objectData = ConstructorInfosDataContract[classType].Invoke(new object[] { dataContract, session }) as PT; 
                        }
                    }
                }
            }

            return objectData;
        }

        /// <summary>
        /// Only handle Static Objects! Returns an instance of an object.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="nOid">The server OID.</param>
        /// <param name="type">The object type.</param>
        /// <param name="loadingRMObjects">if set to <c>true</c> [loading RM objects].</param>
        /// <returns>The instance of the object.</returns>
        internal static NamedObjectBase GetOrCreateStaticFromOID(Session session, int nOid, Type type, bool loadingRMObjects = false)
        {
            // Neither a zero OID nor a null type is guarded here. A null type reaches the
            // constructor lookup directly when the cache misses.
            NamedObjectBase objectData;

            lock (session.LockObject)
            {
                // if the object is in cache then we can return with the object from cache
                objectData = session.GetCachedResourceObject(nOid);
                if (objectData == null)
                {
                    // search for constructor which accept only the oid
                    ConstructorInfo constructorInfo = GetConstructorInfoServerOID(type);
                    if (constructorInfo != null)
                    {
                        objectData = constructorInfo.Invoke(new object[] { nOid, session }) as NamedObjectBase;
                    }
                }
            }

            return objectData;
        }

        /// <summary>
        /// Delivers an instance of an object nonserver based on the data contract 
        /// and Type T. Reuses a cached instance (to preserve the identity) if available.
        /// First a check for a static Nonserver is executed. The parent has to be a static Object.
        /// </summary>
        /// <typeparam name="DC">The type of the data contract.</typeparam>
        /// <typeparam name="PT">The type of the instance to return.</typeparam>
        /// <param name="session">The session.</param>
        /// <param name="dataContract">The data contract.</param>
        /// <param name="parentObject">The parent object.</param>
        /// <returns>
        /// The object.
        /// </returns>
        internal static PT GetOrCreateStaticNonserver<DC, PT>(Session session, DC dataContract, IObject parentObject)
            where DC : ContractBase.NonServerObjectBase
            where PT : NonServerObjectBase
        {
            if (dataContract == null)
            {
                return null;
            }

            PT objectData = default(PT);

            lock (session.LockObject)
            {
                var oid = dataContract.OID;

                if (parentObject.ServerParentNamed != null)
                {
                    objectData = parentObject.ServerParentNamed.InternalFindSubObjectIncludingRemodeled(oid, (ObjectType)dataContract.ObjectType_Int) as PT;
                }

                // The static nonserver cache is consulted only when the OID is classified as a
                // static nonserver object and the parent search found nothing.
                Globals.TypeOfObject typeOfObject = Globals.GetTypeOfObject(oid);

                if (objectData == null && typeOfObject == Globals.TypeOfObject.StaticNonserverObject)
                {
                    objectData = session.ObjectCache.GetStaticNonServerReference<PT>(oid);
                }

                // Find the appropriate constructor
                if (objectData == null)
                {
                    Type classType = typeof(PT);
                    ConstructorInfo constructorInfo = GetConstructorInfoNonServer(classType, typeof(DC));
                    if (constructorInfo != null)
                    {
                        objectData = constructorInfo.Invoke(new object[] { dataContract, parentObject, session }) as PT;
                    }
                }
                else if (!objectData.IsResourceObject)
                {
                    objectData.LoadDataFromBase(dataContract);
                }
            }

            return objectData;
        }

        /// <summary>
        /// Delivers an instance of an object based on the data contract 
        /// and Type T. Reuses a cached instance (to preserve the identity) if available.
        /// </summary>
        /// <typeparam name="DC">The type of the data contract.</typeparam>
        /// <typeparam name="PT">The type of the instance to return.</typeparam>
        /// <param name="session">The session.</param>
        /// <param name="dataContract">The data contract.</param>
        /// <param name="parentObject">The parent object.</param>
        /// <returns>The object.</returns>
        internal static PT GetOrCreateBaseInterface<DC, PT>(Session session, DC dataContract, IObject parentObject)
            where DC : ContractBase.ObjectBase
            where PT : ObjectBase
        {
            if (dataContract == null)
            {
                return null;
            }

            PT objectData = default(PT);

            lock (session.LockObject)
            {
                var oid = dataContract.OID;

                var typeOfObject = Globals.GetTypeOfObject(oid);

                if (parentObject.ServerParentNamed != null)
                {
                    objectData = parentObject.ServerParentNamed.InternalFindSubObjectIncludingRemodeled(oid, (ObjectType)dataContract.ObjectType_Int) as PT;
                }

                // The static reference lookup applies only to nonserver contracts. Server
                // contracts with the same OID classification skip straight to the general cache.
                if (objectData == null && dataContract is ContractBase.NonServerObjectBase && typeOfObject == Globals.TypeOfObject.StaticNonserverObject)
                {
                    objectData = session.ObjectCache.GetStaticNonServerReference<PT>(oid);
                }

                if (objectData == null)
                {
                    // The general cache lookup is passed true. Whatever that flag widens, the
                    // result is cast with "as", so a mismatched type comes back as null and leads
                    // to construction.
                    objectData = session.ObjectCache.GetObject(oid, true) as PT;
                }

                if (objectData == null)
                {
                    Type classType = typeof(PT);
                    // The nonserver constructor signature (DC, IObject, Session) is used even for
                    // server-side contracts. A type without it yields null.
                    ConstructorInfo constructorInfo = GetConstructorInfoNonServer(classType, typeof(DC));
                    if (constructorInfo != null)
                    {
                        objectData = constructorInfo.Invoke(new object[] { dataContract, parentObject, session }) as PT;
                    }
                }
                else if (!objectData.IsResourceObject)
                {
                    if (objectData.Parent != parentObject)
                    {
                        objectData.SetParent(parentObject, false);
                    }

                    objectData.LoadDataFromBase(dataContract);
                }
            }

            return objectData;
        }

        /// <summary>
        /// Delivers an instance of an object of a union type nonserver based on the data contract 
        /// Reuses a cached instance (to preserve the identity) if available.
        /// </summary>
        /// <typeparam name="DC">The type of the data contract.</typeparam>
        /// <typeparam name="PT">The type of the instance to return.</typeparam>
        /// <param name="session">The session.</param>
        /// <param name="dataContract">The data contract.</param>
        /// <param name="parentObject">The parent object.</param>
        /// <returns>The object.</returns>
        internal static PT GetOrCreateUnion<DC, PT>(Session session, DC dataContract, IObject parentObject)
            where DC : ContractBase.NonServerObjectBase
            where PT : NonServerObjectBase
        {
            if (dataContract == null)
            {
                return null;
            }

            PT objectData = default(PT);

            lock (session.LockObject)
            {
                var oid = dataContract.OID;

                if (parentObject.ServerParentNamed != null)
                {
                    objectData = parentObject.ServerParentNamed.InternalFindSubObjectIncludingRemodeled(oid, (ObjectType)dataContract.ObjectType_Int) as PT;
                }

                var typeOfObject = Globals.GetTypeOfObject(oid);
                if (objectData == null && typeOfObject == Globals.TypeOfObject.StaticNonserverObject)
                {
                    objectData = session.ObjectCache.GetStaticNonServerReference<PT>(oid);
                }

                // Find the appropriate constructor
                if (objectData == null)
                {
                    // The static references are excluded from this cache lookup because they were
                    // already searched just above.
                    objectData = session.ObjectCache.GetSubObject<PT>(oid, false);
                }

                if (objectData == null)
                {
                    Type classType = typeof(PT);
                    ConstructorInfo constructorInfo = GetConstructorInfoNonServer(classType, typeof(DC));
                    if (constructorInfo != null)
                    {
                        objectData = constructorInfo.Invoke(new object[] { dataContract, parentObject, session }) as PT;
                    }
                }
                else if (!objectData.IsResourceObject)
                {
                    if (objectData.Parent != parentObject)
                    {
                        objectData.SetParent(parentObject, false);
                    }

                    objectData.LoadDataFromBase(dataContract);
                }
            }

            return objectData;
        }

        /// <summary>
        /// Create a nonserver object for the create notification and reuses an object if available.
        /// </summary>
        /// <typeparam name="PT">The type of the nonserver proxy object.</typeparam>
        /// <param name="session">The current active session instance.</param>
        /// <param name="createData">The object contract.</param>
        /// <param name="parentObject">The new parent object of the new object (may be a reused object).</param>
        /// <returns>The instance for the object.</returns>
        internal static PT GetOrCreateNonserverForCreateNotification<PT>(Session session, NotificationCreateSubObject createData, IObject parentObject) 
            where PT : ObjectBase
        {
            var objectData = default(PT);

            lock (session.LockObject)
            {
                var oid = createData.OID;

                if (parentObject.ServerParentNamed != null)
                {
                    objectData = parentObject.ServerParentNamed.InternalFindSubObjectIncludingRemodeled(oid, (ObjectType)createData.ObjectType_Int) as PT;
                }

                // Only static-nonserver and server-or-nonserver classifications are handled. For
                // any other OID classification, a miss in the parent search returns null.
                var typeOfObject = Globals.GetTypeOfObject(oid);
                if (objectData == null && typeOfObject == Globals.TypeOfObject.StaticNonserverObject)
                {
                    objectData = session.ObjectCache.GetStaticNonServerReference<PT>(oid);
                }
                else if (objectData == null && typeOfObject == Globals.TypeOfObject.ServerOrNonserverObject)
                {
                    // A reused instance gets the embedded update notification applied, not a full
                    // data load, because the create notification carries no full contract.
                    objectData = session.ObjectCache.GetObject(oid, true) as PT;

                    if (objectData == null)
                    {
                        Type classType = typeof(PT);
                        ConstructorInfo constructorInfo = GetConstructorInfoNonServerCreateSubObject(classType);
                        
                        if (constructorInfo != null)
                        {
                            // The constructor argument order is (parent, createData, session),
                            // matching NonServerCreateSubObjectConstructorTypes.
                            objectData = constructorInfo.Invoke(new object[] { parentObject, createData, session }) as PT;
                        }
                    }
                    else
                    {
                        objectData.ProcessUpdateNotification(createData.NotificationUpdate);
                    }
                }
            }

            return objectData;
        }

        /// <summary>
        /// Create a nonserver object for the create notification and reuses an object if available.
        /// </summary>
        /// <param name="session">The current active session instance.</param>
        /// <param name="createData">The object contract.</param>
        /// <param name="parentObject">The new parent object of the new object (may be a reused object).</param>
        /// <param name="type">The object type.</param>
        /// <returns>The instance for the object.</returns>
        internal static NonServerObjectBase GetOrCreateNonserverForCreateNotification(Session session, NotificationCreateSubObject createData, IObject parentObject, Type type)
        {
            NonServerObjectBase objectData = null;

            lock (session.LockObject)
            {
                var oid = createData.OID;

                if (parentObject.ServerParentNamed != null)
                {
                    objectData = parentObject.ServerParentNamed.InternalFindSubObjectIncludingRemodeled(oid, (ObjectType)createData.ObjectType_Int) as NonServerObjectBase;
                }

                var typeOfObject = Globals.GetTypeOfObject(oid);
                if (objectData == null && typeOfObject == Globals.TypeOfObject.StaticNonserverObject)
                {
                    // This untyped variant passes the runtime type explicitly, because no generic
                    // parameter is available.
                    objectData = session.ObjectCache.GetStaticNonServerReference(oid, type);
                }
                else if (objectData == null && typeOfObject == Globals.TypeOfObject.ServerOrNonserverObject)
                {
                    // Only nonserver references are searched here, while the generic overload
                    // searches all cached objects.
                    objectData = session.ObjectCache.GetNonServerReference(oid, true);

                    if (objectData == null)
                    {
                        var constructorInfo = GetConstructorInfoNonServerCreateSubObject(type);
                        if (constructorInfo != null)
                        {
                            objectData = constructorInfo.Invoke(new object[] { parentObject, createData, session }) as NonServerObjectBase;
                        }
                    }
                    else
                    {
                        objectData.ProcessUpdateNotification(createData.NotificationUpdate);
                    }
                }
            }

            return objectData;
        }

        #region private methods and members

        /// <summary>
        /// The cache for ConstructorInfo objects that instantiate an object from a data contract.
        /// </summary>
        private static readonly Dictionary<Type, ConstructorInfo> ConstructorInfosDataContract = new Dictionary<Type, ConstructorInfo>(400);

        /// <summary>
        /// The Constructors with parameters for making a new nonserver aid object.
        /// </summary>
        private static readonly Dictionary<Type, ConstructorInfo> ConstructorInfosDataContractAid = new Dictionary<Type, ConstructorInfo>(400);

        /// <summary>
        /// The cache for ConstructorInfo objects that can instantiate a nonserver object.
        /// </summary>
        private static readonly Dictionary<Type, ConstructorInfo> ConstructorInfosNonServerCreateSubObject = new Dictionary<Type, ConstructorInfo>(400);

        /// <summary>
        /// The cache for ConstructorInfo objects that can instantiate a server object with given oid.
        /// </summary>
        private static readonly Dictionary<Type, ConstructorInfo> ConstructorInfosOID = new Dictionary<Type, ConstructorInfo>(50);

        /// <summary>
        /// The cache for ConstructorInfo objects that can instantiate a server object.
        /// </summary>
        private static readonly Dictionary<Type, ConstructorInfo> ConstructorInfosServerCreateWithTypeFolder = new Dictionary<Type, ConstructorInfo>(50);

        /// <summary>
        /// The cache for ConstructorInfo objects that can instantiate a server object.
        /// </summary>
        private static readonly Dictionary<Type, ConstructorInfo> ConstructorInfosServerCreateWithFolder = new Dictionary<Type, ConstructorInfo>(50);

        /// <summary>
        /// The cache for ConstructorInfo objects that can instantiate a server object.
        /// </summary>
        private static readonly Dictionary<Type, ConstructorInfo> ConstructorInfosServerCreateWithFolderNameUserText = new Dictionary<Type, ConstructorInfo>(50);

        /// <summary>
        /// The cache for ConstructorInfo objects that can instantiate a server object.
        /// </summary>
        private static readonly Dictionary<Type, ConstructorInfo> ConstructorInfosServerCreateWithTypeFolderNameUserText = new Dictionary<Type, ConstructorInfo>(50);

        /// <summary>
        /// The constructor parameter types for nonserver objects created from a notification. 
        /// </summary>
        private static readonly Type[] NonServerCreateSubObjectConstructorTypes = { typeof(IObject), typeof(NotificationCreateSubObject), typeof(Session) };

        /// <summary>
        /// The constructor parameter types for server objects. 
        /// </summary>
        private static readonly Type[] ServerCreateWithFolderConstructorTypes = { typeof(Folder), typeof(Session) };

        /// <summary>
        /// The constructor parameter types for server objects. 
        /// </summary>
        private static readonly Type[] ServerCreateWithTypeFolderConstructorTypes = { typeof(ResourceIDs), typeof(Folder), typeof(Session) };

        /// <summary>
        /// The constructor parameter types for server objects. 
        /// </summary>
        private static readonly Type[] ServerCreateWithFolderNameUserTextConstructorTypes = { typeof(Folder), typeof(string), typeof(string), typeof(Session) };

        /// <summary>
        /// The constructor parameter types for server objects. 
        /// </summary>
        private static readonly Type[] ServerCreateWithTypeFolderNameUserTextConstructorTypes = { typeof(ResourceIDs), typeof(Folder), typeof(string), typeof(string), typeof(Session) };

        /// <summary>
        /// The constructor parameter types for server objects. 
        /// </summary>
        private static readonly Type[] ServerCreateWithOIDConstructorTypes = { typeof(int), typeof(Session) };

        /// <summary>
        /// Creates the new server object.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="ci">The constructor.</param>
        /// <param name="parameters">The parameters.</param>
        /// <param name="identity">The identity object.</param>
        /// <returns>The object instance, ready for usage.</returns>
        private static NamedObjectBase CreateNewServerObject(Session session, ConstructorInfo ci, object[] parameters, ref Identity identity)
        {
            NamedObjectBase objectData;
            // A missing constructor means the type lacks the requested signature. The message
            // points callers to the overload that takes a ResourceIDs value.
            if (ci != null)
            {
                // A direct cast is used, so a constructor returning a non-NamedObjectBase would
                // throw InvalidCastException rather than yield null.
                objectData = (NamedObjectBase)ci.Invoke(parameters);
                // The new object's identity is handed back through the ref parameter. The short
                // overload discards it.
                identity = objectData.Identity;
            }
            else
            {
                throw new ArgumentException("CreateObject for this object type may need a ResourceIDs initializer (i.e Station requires a StationType). For this case please call the overloaded CreateObject with the corresponding ResourceIDs value.");
            }
            
            return objectData;
        }

        /// <summary>
        /// Creates the new server object.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="ci">The constructor.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>The object instance, ready for usage.</returns>
        private static NamedObjectBase CreateNewServerObject(Session session, ConstructorInfo ci, object[] parameters)
        {
            Identity identity = null;
            return CreateNewServerObject(session, ci, parameters, ref identity);
        }

        /// <summary>
        /// Retrieves the constructor for the given nonserver type.
        /// </summary>
        /// <param name="newType">The object type.</param>
        /// <returns>
        /// The <see cref="ConstructorInfo"/> instance for the type.
        /// </returns>
        private static ConstructorInfo GetConstructorInfoNonServerCreateSubObject(Type newType)
        {
            lock (ConstructorInfosNonServerCreateSubObject)
            {
                if (!ConstructorInfosNonServerCreateSubObject.ContainsKey(newType))
                {
                    // Only non-public instance constructors are matched. A public constructor with
                    // this signature would not be found.
                    var constructorInfo = newType.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, CallingConventions.HasThis, NonServerCreateSubObjectConstructorTypes, null);

                    if (constructorInfo != null)
                    {
                        ConstructorInfosNonServerCreateSubObject.Add(newType, constructorInfo);
                    }
                    else
                    {
                        // Failed lookups are logged but not cached, so each later request repeats
                        // the reflection search and the warning.
                        Logger.DoLog(Logger.LogLevel.Warning, "GetConstructorInfoNonServerCreateSubObject({0}), did not find constructor!", newType);
                        return null;
                    }
                }

                return ConstructorInfosNonServerCreateSubObject[newType];
            }
        }

        /// <summary>
        /// Retrieves the constructor for the given nonserver data type.
        /// </summary>
        /// <param name="proxyType">The proxy object type.</param>
        /// <param name="dcType">The data contract object type.</param>
        /// <returns>
        /// The <see cref="ConstructorInfo" /> instance.
        /// </returns>
        private static ConstructorInfo GetConstructorInfoNonServer(Type proxyType, Type dcType)
        {
            lock (ConstructorInfosDataContract)
            {
                if (!ConstructorInfosDataContract.ContainsKey(proxyType))
                {
                    // Shares ConstructorInfosDataContract with the server and static lookups. The
                    // table holds one constructor per proxy type, and the first signature stored
                    // wins.
                    var constructorInfo = proxyType.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, CallingConventions.HasThis, new[] { dcType, typeof(IObject), typeof(Session) }, null);

                    if (constructorInfo != null)
                    {
                        ConstructorInfosDataContract.Add(proxyType, constructorInfo);
                    }
                    else
                    {
                        // A miss is not cached, so reflection runs again on every call for a type
                        // lacking this constructor.
                        return null;
                    }
                }

                return ConstructorInfosDataContract[proxyType];
            }
        }

        /// <summary>
        /// Retrieves the constructor for the given nonserver data type.
        /// </summary>
        /// <param name="proxyType">The proxy object type.</param>
        /// <param name="dcType">The data contract object type.</param>
        /// <returns>
        /// The <see cref="ConstructorInfo" /> instance.
        /// </returns>
        private static ConstructorInfo GetConstructorInfoNonServerAid(Type proxyType, Type dcType)
        {
            lock (ConstructorInfosDataContractAid)
            {
                if (!ConstructorInfosDataContractAid.ContainsKey(proxyType))
                {
                    // This has its own table because the association-id signature differs from the
                    // plain nonserver signature for the same proxy type.
                    var constructorInfo = proxyType.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, CallingConventions.HasThis, new[] { dcType, typeof(IObject), typeof(AssociationId), typeof(Session) }, null);

                    if (constructorInfo != null)
                    {
                        ConstructorInfosDataContractAid.Add(proxyType, constructorInfo);
                    }
                    else
                    {
                        return null;
                    }
                }

                return ConstructorInfosDataContractAid[proxyType];
            }
        }

        /// <summary>
        /// Retrieves the constructor for the given server data type.
        /// </summary>
        /// <param name="proxyType">The proxy object type.</param>
        /// <param name="dcType">The data contract object type.</param>
        /// <returns>
        /// The <see cref="ConstructorInfo" /> instance.
        /// </returns>
        private static ConstructorInfo GetConstructorInfoServer(Type proxyType, Type dcType)
        {
            lock (ConstructorInfosDataContract)
            {
                if (!ConstructorInfosDataContract.ContainsKey(proxyType))
                {
                    // The server signature (DC, Session) is stored under the same key space as
                    // nonserver constructors in the shared table.
                    var constructorInfo = proxyType.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, CallingConventions.HasThis, new[] { dcType, typeof(Session) }, null);

                    if (constructorInfo != null)
                    {
                        ConstructorInfosDataContract.Add(proxyType, constructorInfo);
                    }
                    else
                    {
                        return null;
                    }
                }

                return ConstructorInfosDataContract[proxyType];
            }
        }

        /// <summary>
        /// Retrieves the constructor for the given server data type.
        /// </summary>
        /// <param name="proxyType">The proxy object type.</param>
        /// <returns>
        /// The <see cref="ConstructorInfo"/> instance.
        /// </returns>
        private static ConstructorInfo GetConstructorInfoServerOID(Type proxyType)
        {
            lock (ConstructorInfosOID)
            {
                if (!ConstructorInfosOID.ContainsKey(proxyType))
                {
                    // This matches an (int, Session) constructor used to materialize an object
                    // known only by OID.
                    var constructorInfo = proxyType.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, CallingConventions.HasThis, ServerCreateWithOIDConstructorTypes, null);

                    if (constructorInfo != null)
                    {
                        ConstructorInfosOID.Add(proxyType, constructorInfo);
                    }
                    else
                    {
                        return null;
                    }
                }

                return ConstructorInfosOID[proxyType];
            }
        }

        /// <summary>
        /// Retrieves the constructor for the given server data type.
        /// </summary>
        /// <param name="proxyType">The proxy object type.</param>
        /// <returns>
        /// The <see cref="ConstructorInfo"/> instance.
        /// </returns>
        private static ConstructorInfo GetConstructorInfoServerTypeFolder(Type proxyType)
        {
            lock (ConstructorInfosServerCreateWithTypeFolder)
            {
                if (!ConstructorInfosServerCreateWithTypeFolder.ContainsKey(proxyType))
                {
                    // Public constructors are accepted here too, unlike the data-contract lookups,
                    // so creation constructors may be public.
                    var constructorInfo = proxyType.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, CallingConventions.HasThis, ServerCreateWithTypeFolderConstructorTypes, null);

                    if (constructorInfo != null)
                    {
                        ConstructorInfosServerCreateWithTypeFolder.Add(proxyType, constructorInfo);
                    }
                    else
                    {
                        return null;
                    }
                }

                return ConstructorInfosServerCreateWithTypeFolder[proxyType];
            }
        }

        /// <summary>
        /// Retrieves the constructor for the given server data type.
        /// </summary>
        /// <param name="proxyType">The proxy object type.</param>
        /// <returns>
        /// The <see cref="ConstructorInfo" /> instance.
        /// </returns>
        private static ConstructorInfo GetConstructorInfoServerFolder(Type proxyType)
        {
            lock (ConstructorInfosServerCreateWithFolder)
            {
                if (!ConstructorInfosServerCreateWithFolder.ContainsKey(proxyType))
                {
                    // Public or non-public (Folder, Session) constructors are both accepted.
                    // Failures are not cached.
                    var constructorInfo = proxyType.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, CallingConventions.HasThis, ServerCreateWithFolderConstructorTypes, null);

                    if (constructorInfo != null)
                    {
                        ConstructorInfosServerCreateWithFolder.Add(proxyType, constructorInfo);
                    }
                    else
                    {
                        return null;
                    }
                }

                return ConstructorInfosServerCreateWithFolder[proxyType];
            }
        }

        /// <summary>
        /// Retrieves the constructor for the given server data type.
        /// </summary>
        /// <param name="proxyType">The proxy object type.</param>
        /// <returns>
        /// The <see cref="ConstructorInfo" /> instance.
        /// </returns>
        private static ConstructorInfo GetConstructorInfoServerFolderNameUserText(Type proxyType)
        {
            lock (ConstructorInfosServerCreateWithFolderNameUserText)
            {
                if (!ConstructorInfosServerCreateWithFolderNameUserText.ContainsKey(proxyType))
                {
                    // Both name and user text are typed string, so the constructor must take two
                    // strings in that order.
                    var constructorInfo = proxyType.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, CallingConventions.HasThis, ServerCreateWithFolderNameUserTextConstructorTypes, null);

                    if (constructorInfo != null)
                    {
                        ConstructorInfosServerCreateWithFolderNameUserText.Add(proxyType, constructorInfo);
                    }
                    else
                    {
                        return null;
                    }
                }

                return ConstructorInfosServerCreateWithFolderNameUserText[proxyType];
            }
        }

        /// <summary>
        /// Retrieves the constructor for the given server data type.
        /// </summary>
        /// <param name="proxyType">The proxy object type.</param>
        /// <returns>
        /// The <see cref="ConstructorInfo" /> instance.
        /// </returns>
        private static ConstructorInfo GetConstructorInfoServerTypeFolderNameUserText(Type proxyType)
        {
            lock (ConstructorInfosServerCreateWithTypeFolderNameUserText)
            {
                if (!ConstructorInfosServerCreateWithTypeFolderNameUserText.ContainsKey(proxyType))
                {
                    // Five parameters must match exactly, including ResourceIDs first. Failures
                    // are not cached.
                    var constructorInfo = proxyType.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, CallingConventions.HasThis, ServerCreateWithTypeFolderNameUserTextConstructorTypes, null);

                    if (constructorInfo != null)
                    {
                        ConstructorInfosServerCreateWithTypeFolderNameUserText.Add(proxyType, constructorInfo);
                    }
                    else
                    {
                        return null;
                    }
                }

                return ConstructorInfosServerCreateWithTypeFolderNameUserText[proxyType];
            }
        }

        #endregion
    }
}
