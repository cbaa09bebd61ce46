using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.Common.Utilities;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using CD = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// As a recipe is built around the different matrices that configure a panel, a matrix can contain up to 100 "linked" fiducials. Linked fiducials may either be referencled by:
    ///	1. 'absolute links', via a 'Matrix.MC Fiducial Ref[]' assignment(e.g., SpecificfiducialIndices = "2,15,27,19")
    ///	2. Or, 'layout links', via the 'Matrix.Fiducials Layout' assignment (e.g., LinkToEdge = true; where LinkToEdge is a parameter of the FiducialLayout object)
    ///	Supporting objects are available in the Business.Objects object library to act as delegates for the containing/subordinate recipe links to Fiducials. The underlying base class of the linking object simply 
    ///	stores pertinent information for fiducial type function and indexing, placement offsets(within a matrix cell), a reference to the placement information for this particular fiducial,
    ///	and a reference to any given panel placement offsets.
    ///	<para>
    ///	Note: Panel formats only support absolute fiducial links. It is not legal for any given panel format definition to contain a "Panel.Fiducials Layout" assignment. If such an assignment exists a
    ///	PanelFormat validity check will fail.
    ///	</para>
    /// </summary>
    [Serializable]
    public sealed class FiducialLink : NonServerObjectBase
    {
        /// <summary>
        /// Initializes a new instancce of the <see cref="FiducialLink"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="data">The data of the fiducial link.</param>
        /// <param name="aid">The Association ID of the fiducial link.</param>
        /// <param name="parentRecipe">The corresponding recipe.</param>
        internal FiducialLink(Session session, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FiducialLink data, AssociationId aid, Recipe parentRecipe)
            : base(session)
        {
            // The parent recipe has to be stored before LoadData, because resolving the placement
            // later depends on it.
            _parentRecipe = parentRecipe;
            // Loading runs before the association id is set, so the aid passed in is the value the
            // object keeps.
            LoadData(data);
            _aid = aid;
        }

        /// <summary>
        /// The DataCoupler object of the FiducialPlacement object.
        /// </summary>
        private readonly Architecture.Objects.Coupler _fieldFiducialPlacementId = new Architecture.Objects.Coupler();

        /// <summary>
        /// The FiducialPlacement object.
        /// </summary>
        private FiducialPlacement _fieldFiducialPlacement;

        /// <summary>
        /// Gets the corresponding recipe instance.
        /// </summary>
        private readonly Recipe _parentRecipe;

        /// <summary>
        /// Fiducial index, unique identifier of a fiducial placement position for optimization and download purposes. Default: 0.
        /// </summary>
        [DefaultValue(0)]
        [ModelAttribute(true)]
        [Documentation("Fiducial index, unique identifier of a fiducial placement position for optimization and download purposes. Default: 0.")]
        public int Index { get; private set; }

        /// <summary>
        /// Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.
        /// </summary>
        [DefaultValue(0)]
        [ModelAttribute(true)]
        [Documentation("Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.")]
        public double OffsetX { get; private set; }

        /// <summary>
        /// Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.
        /// </summary>
        [DefaultValue(0)]
        [ModelAttribute(true)]
        [Documentation("Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.")]
        public double OffsetY { get; private set; }

        /// <summary>
        /// Offset Z vector relative to the parent object.  Refer to online help for more extensive offset information.
        /// </summary>
        [DefaultValue(0)]
        [ModelAttribute(true)]
        [Documentation("Offset Z vector relative to the parent object.  Refer to online help for more extensive offset information.")]
        public double OffsetZ { get; private set; }

        /// <summary>
        /// Every fiducial for placement purposes (e.g., local, board, and panel) consists of a given fiducial type. Each fiducial type has an 'MC Number,' which is required to work with the Station Computer.  As a result, every Fiducial Link object has its FiducialTypeNumber property set to the 'MC Number' value of the corresponding Fiducial Type.
        /// </summary>
        [DefaultValue(0)]
        [ModelAttribute(true)]
        [Documentation("Every fiducial for placement purposes (e.g., local, board, and panel) consists of a given fiducial type. Each fiducial type has an 'MC Number,' which is required to work with the Station Computer.  As a result, every Fiducial Link object has its FiducialTypeNumber property set to the 'MC Number' value of the corresponding Fiducial Type.")]
        public int FiducialTypeNumber { get; private set; }

        /// <summary>
        /// Translates the Fiducial's Local/Panel flags and indicates a classification of fiducial.  Can indicate one OR MORE of the following values (combined by logical-or): GlobalInkspot, Inkspot, PCBFiducial, LocalFiducial
        /// </summary>
        [DefaultValue(0)]
        [ModelAttribute(true)]
        [RangeValue(0, 31)]
        [Documentation("Translates the Fiducial's Local/Panel flags and indicates a classification of fiducial.  Can indicate one OR MORE of the following values (combined by logical-or): GlobalInkspot, Inkspot, PCBFiducial, LocalFiducial")]
        public int FiducialFunction { get; private set; }

        /// <summary>
        /// This object property links to a corresponding FiducialPlacement object, which stores placement information unique to a particular board, panel, local, and inkspot fiducials.
        /// </summary>
        [ModelAttribute(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))] // to make subproperties visible
        [Documentation("This object property links to a corresponding FiducialPlacement object, which stores placement information unique to a particular board, panel, local, and inkspot fiducials.")]
        public FiducialPlacement FiducialPlacement
        {
            // Loaded lazily: only the placement OID is kept at load time, and the object is looked
            // up in the parent recipe the first time it is read.
            get
            {
                try
                {
                    // only get if not already read, we got the correct initialized value even without session
                    if (_fieldFiducialPlacement == null && _parentRecipe != null)
                    {
                        // The lookup result is cached; if it returns null, the next read tries
                        // again.
                        _fieldFiducialPlacement = _parentRecipe.GetRecipeLinkReference<FiducialPlacement>(_fieldFiducialPlacementId.OID, true);
                    }
                    // Without a parent recipe this stays null for the life of the object.
                    return _fieldFiducialPlacement;
                }
                catch (Exception e)
                {
                    // Lookup errors are logged with context and rethrown unchanged.
                    Logger.DoLog("FiducialLink:FiducialPlacement FiducialPlacementix: Got exception!", Logger.LogLevel.Exception, e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Angle as expressed in radians for offset purposes. Default: 0.0 (rad)
        /// </summary>
        [DefaultValue(0)]
        [ModelAttribute(true)]
        [Documentation("Angle as expressed in radians for offset purposes. Default: 0.0 (rad)")]
        public double Angle { get; private set; }

        /// <summary>
        /// Assign the angle of rotation (degrees)
        /// </summary>
        [DefaultValue(0)]
        [ModelAttribute(false)]
        [Documentation("Assign the angle of rotation (degrees)")]
        public double AngleDegrees
        {
            get
            {
                // Derived from the radian value on every read, e.g. Angle 1.5708 rad gives about
                // 90 degrees; it is not stored or serialized.
                return Globals.RADTODEG * Angle;
            }
        }

        /// <summary>
        /// Property: Flags.
        /// </summary>
        [DefaultValue(FiducialLinkFlags.None)]
        [ModelAttribute(true)]
        [Documentation("")]
        public FiducialLinkFlags Flags { get; private set; } = FiducialLinkFlags.None;


        /// <summary>
        /// Property: PanelLinkIndex.
        /// </summary>
        [DefaultValue(-1)]
        [ModelAttribute(true)]
        [Documentation("The index of the panel the inkspot is assigned to.")]
        public int PanelLinkIndex { get; private set; } = -1;

        /// <summary>
        /// For the given parameters, this method will return the requested object as an IObject.  Deep refers to using 
        /// all serializable objects instead of just the top most parent object.
        /// </summary>
        /// <param name="nOid">
        /// The OID of the object to be searching for.
        /// </param>
        /// <returns>
        /// Returns the requested object as an IObject. Returns a null reference (Nothing in Visual Basic) 
        /// if no object is found.
        /// </returns>
        /// <exception cref="InvalidOperationException">
        /// If the object has not been set or loaded.
        /// </exception>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            // A link has no child objects, so the deep search never finds anything, not even this
            // object.
            return null;
        }

        /// <summary>
        /// For the given parameters, this method will return the requested server object as an IObject.</summary>
        /// <param name="nServerObjectId"> 
        /// The OID of the server object to be searching for.
        /// </param>
        /// <returns> 
        /// Returns the requested object as an IObject. Returns a null reference (Nothing in Visual Basic) 
        /// if no object is found.
        /// </returns>
        /// <exception cref="InvalidOperationException">
        /// If the object has not been set or loaded.
        /// </exception>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            // A link holds no server objects, so this always returns null.
            return null;
        }

        /// <summary>
        /// For the given parameters, this method will fill a dictionary that contains all server objects
        /// contained in this object.  Hierarchy level -1 is used for searching all child server object levels.
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">
        /// Delegate parameter, ignored in leaf objects.
        /// </param>
        /// <param name="nHierarchyLevel">
        /// Delegate parameter, ignored in leaf objects.
        /// </param>
        /// <param name="dictServerObjects">
        /// A reference to the dictionary to be filled.
        /// </param>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
        }

        /// <summary>
        /// Adds all child subobjects to the childObjects list.
        /// </summary>
        /// <param name="childObjects">
        /// The list of child objects.
        /// </param>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
        }

        /// <summary>
        /// For the given parameters, this method will return the requested object as an IObject.  Shallow refers to using 
        /// a serializable object at the top level.  This is unecessary in collection classes.
        /// </summary>
        /// <param name="nOid">
        /// The OID of the object you are searching for
        /// </param>
        /// <returns>
        /// Returns the requested object as an IObject. Returns a null reference (Nothing in Visual Basic) 
        /// if no object is found.
        /// </returns>
        /// <exception cref="InvalidOperationException">
        /// If the object has not been set or loaded.
        /// </exception>
        public override IObject InternalFindObject(int nOid)
        {
            // Always null, even when nOid is this object's own OID.
            return null;
        }

        /// <summary>
        /// Loads FiducialLink from a data contract object.
        /// </summary>
        /// <param name="data">Data which should be loaded into the proxy cache.</param>
        internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            // Data of another contract type leaves the link unchanged.
            var concrete = data as CD.FiducialLink;
            if (concrete != null)
            {
                LoadData(concrete);
            }
        }

        /// <summary>
        /// Loads FiducialLink from a contracts data object.
        /// </summary>
        /// <param name="data">Data which should be loaded into the proxy cache.</param>
        private void LoadData(CD.FiducialLink data)
        {
            ////// treat as non-serisalizable to prevent recipe from unloading
            data.Persistible = false;
            // Flags are set on the incoming contract before the base load reads them, so the link
            // is never treated as a resource object.
            data.IsResourceObject = false;

            // call method of Base
            base.LoadData(data);

            Index = data.Index;
            OffsetX = data.OffsetX;
            OffsetY = data.OffsetY;
            OffsetZ = data.OffsetZ;
            FiducialTypeNumber = data.FiducialTypeNumber;
            FiducialFunction = data.FiducialFunction;
            Angle = data.Angle;
            // The raw integer is cast without range checking; bits not defined in
            // FiducialLinkFlags stay in the value.
            Flags = (FiducialLinkFlags)data.Flags_Int;
            PanelLinkIndex = data.PanelLinkIndex;
            // Only the placement OID is stored here; the object is resolved later through the
            // placement property.
            _fieldFiducialPlacementId.SetOID(data.FiducialPlacement, SessionInstance);
        }

        /// <summary>
        ///  Overriden to output a string representation of the object.
        /// </summary>
        /// <returns>
        /// string
        /// </returns>
        public override string ToString()
        {
            // Formats the placement by its OID, so printing never triggers the lazy lookup in the
            // recipe.
            StringBuilder message = new StringBuilder();

            // Any formatting error is swallowed and the text built up to that point is returned.
            try
            {
                message.AppendFormatSafe("Index: '{0}', ", Index);
                message.AppendFormatSafe("OffsetX: '{0}', ", OffsetX);
                message.AppendFormatSafe("OffsetY: '{0}', ", OffsetY);
                message.AppendFormatSafe("OffsetZ: '{0}', ", OffsetZ);
                // The angle is printed in degrees, not in the stored radians.
                message.AppendFormatSafe("Angle: '{0}', ", AngleDegrees);
                message.AppendFormatSafe("FiducialTypeNumber: '{0}', ", FiducialTypeNumber);
                message.AppendFormatSafe("FiducialFunction: '{0}', ", FiducialFunction);
                message.AppendFormatSafe("Flags: '{0}', ", Flags);
                message.AppendFormatSafe("FiducialPlacement OID: '{0}', ", _fieldFiducialPlacementId.OID);
                // This label prints the Flags value, not a separate field.
                message.AppendFormatSafe("PanelMatrixRow: '{0}', ", Flags);
                message.AppendFormatSafe("PanelLinkIndex: '{0}', ", PanelLinkIndex);
            }
            catch
            {
            }

            return message.ToString();
        }

        #region Obsolete
        /// <summary>
        /// Reloads an object from the server: Currently NOT SUPPORTED
        /// </summary>
        public override void Reload()
        {
        }
        #endregion
        #region Find, Get

        #region FindObjectDeep
        #region Obsolete
        /// <summary>
        /// Returns the child object with the specified OID.</summary>
        /// <param name="nOid"> 
        /// The OID of the child object to search for.</param>
        /// <returns> 
        /// Returns the child object with the specified OID. Returns null if no object is found.</returns>
        /// <exception cref="InvalidOperationException">
        /// If the item has not been set or loaded.</exception>
        public override IObject FindObjectDeep(int nOid)
        {
            return null;
        }
        #endregion
        #endregion
        #region FindServerObject
        #region Obsolete
        /// <summary>
        /// Returns the child server object with the specified OID.</summary>
        /// <param name="nServerObjectId">
        /// The OID of the child server object to search for.</param>
        /// <returns> 
        /// Returns the child server object with the specified OID. Returns null if no object is found.</returns>
        /// <exception cref="InvalidOperationException">
        /// If the item has not been set or loaded.</exception>
        public override IObject FindServerObject(int nServerObjectId)
        {
            return null;
        }
        #endregion
        #endregion
        #region GetChildServerObjects
        #region Obsolete
        /// <summary>
        /// Fills a dictionary with all child server objects.</summary>
        /// <param name="bOnlyIncludeLoaded">
        /// If true, the property value in the proxy cache is used instead of loading the property value from the server.</param>
        /// <param name="nHierarchyLevel">
        /// The depth of the object hierarchy, where all ServerObjects are returned (-1 means 'any' level).</param>
        /// <param name="dictServerObjects">
        /// A Dictionary that is filled with all child server objects up to the specified hierarchical level. The value of each Dictionary entry is set to the level of the ServerObject hierarchy (e.g. being 1 for direct child){StringLibrary:SProxy:GetChildServerObjHierarchyLevel}.</param>
        /// <exception cref="InvalidOperationException">
        /// If the item has not been set or loaded.</exception>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
        }
        #endregion
        #endregion
        #region GetChildSubObjects
        #region Obsolete
        /// <summary>
        /// Fills the list with all child subobjects.</summary>
        /// <param name="childObjects">
        /// A List of all child subobjects for a given object.</param>
        /// <exception cref="InvalidOperationException">
        /// If the item has not been set or loaded.</exception>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
        }
        #endregion
        #endregion
        #region FindObject
        #region Obsolete
        /// <summary>
        /// Returns the child object with the specified OID.</summary>
        /// <param name="nOid"> 
        /// The OID of the child object to be returned.</param>
        /// <returns> 
        /// Returns the child object with the specified OID. Returns null if no object is found.</returns>
        /// <exception cref="InvalidOperationException">
        /// If the item has not been set or loaded.</exception>
        public override IObject FindObject(int nOid)
        {
            return null;
        }

        #endregion
        #endregion
        #endregion

    }
}
