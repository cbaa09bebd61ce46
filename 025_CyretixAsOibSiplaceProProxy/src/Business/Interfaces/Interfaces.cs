using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces
{
    // Role interfaces of the business objects. Every business object derives from ObjectBase, so each role is an
    // InternalIObject and callers can search and walk through it.

    /// <summary>Resource object whose content the user may customize.</summary>
    public interface ICustomizableResourceObject : InternalIObject { }

    /// <summary>Device that a recipe or setup can be downloaded to.</summary>
    public interface IDownloadableDevice : InternalIObject { }

    /// <summary>A feeder (tape, tray, linear, processing ...). A track area holds its own copy.</summary>
    public interface IFeeder : InternalIObject
    {
        object Clone();
    }

    /// <summary>A feeder type.</summary>
    public interface IFeederType : InternalIObject
    {
        /// <summary>The reserve type that belongs to this feeder type.</summary>
        IReserveType ToReserveType();
    }

    /// <summary>A named server object other objects may refer to.</summary>
    public interface IReferableNamedObject : InternalIObject { }

    /// <summary>A reserve (material stock on a feeder).</summary>
    public interface IReserve : InternalIObject { }

    /// <summary>A reserve type.</summary>
    public interface IReserveType : InternalIObject
    {
        /// <summary>The feeder type that belongs to this reserve type.</summary>
        IFeederType ToFeederType();
    }

    /// <summary>Object a restriction applies to.</summary>
    public interface IRestrictionObjectBase : InternalIObject { }

    /// <summary>Target of a restriction.</summary>
    public interface IRestrictionTargetBase : InternalIObject { }
}
