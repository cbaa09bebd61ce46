/*
 * Turns optimizer link data from the contract layer into proxy objects tied to a recipe. The
 * internal constructor of OptimizationLinks leaves five empty lists, and LoadData then replaces
 * each list with wrappers built from the matching contract collection. Those wrappers get the
 * recipe's session, an association id per list and, except for pickup links, the recipe itself.
 * LocationPcbCycle copies its fields and wraps each nested NozzleOnSegment. Each ToString override
 * builds a log string and swallows any formatting exception, returning the text built so far.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using Cyretix.As.Oib.Common.Utilities;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    [Serializable]
    public sealed class NozzleOnSegment
    {
        /// <summary>
        /// The data argument must be non-null; its three integers are copied and the object is
        /// read-only from then on.
        /// </summary>
        internal NozzleOnSegment(Contracts.Data.Business.Objects.NozzleOnSegment data)
        {
            NozzleType = data.NozzleType;
            SegmentNumber = data.SegmentNumber;
            SequenceOrder = data.SequenceOrder;
        }

        #region properties
        public int NozzleType { get; }
        public int SegmentNumber { get; }
        public int SequenceOrder { get; }
        
        #endregion

        public override string ToString()
        {
            // If an append throws, the empty catch keeps the text appended before the failure, so
            // the result can be partial rather than an exception.
            var sb = new StringBuilder(); try
            {
                // SegmentNumber is printed before NozzleType, which differs from the order in
                // which the properties are declared.
                sb.AppendFormatSafe("SegmentNumber: '{0}', ", SegmentNumber);
                sb.AppendFormatSafe("NozzleType: '{0}', ", NozzleType);
                sb.AppendFormatSafe("SequenceOrder: '{0}'", SequenceOrder);
            }catch{}
            return sb.ToString();
        }
    }

    [Serializable]
    public sealed class LocationPcbCycle
    {
        internal LocationPcbCycle(Contracts.Data.Business.Objects.LocationPcbCycle data)
        {
            StationName = data.StationName;
            LocationNumber = data.LocationNumber;
            PCBCycle = data.PCBCycle;
            BuildTime = data.BuildTime;
            SequenceOrder = data.SequenceOrder;
            // An enum cast converts by numeric value and does not check that the value is a
            // defined PCBTransportMode member, so an unknown value passes through unchanged.
            PCBTransportMode = (PCBTransportMode)data.PcbTransportMode;
            // The capacity is preset from Count, so a null NozzleOnSegments collection throws
            // here. LoadData checks its collections for null, but this constructor does not.
            NozzleOnSegments = new List<NozzleOnSegment>(data.NozzleOnSegments.Count);
            // Wrappers are added in source order, which keeps the sequence of segments as the
            // contract delivered it.
            foreach(var dataset in data.NozzleOnSegments)
            {
                var nozzleSetup = new NozzleOnSegment(dataset);
                NozzleOnSegments.Add(nozzleSetup);
            }
        }
        #region properties

        /// <summary>
        /// Only the property is read-only; callers can still add to or remove from the list itself.
        /// </summary>
        public List<NozzleOnSegment> NozzleOnSegments { get; }
        public string StationName { get; }
        public int LocationNumber { get; } 
        public int PCBCycle { get; } 
        public int BuildTime { get;}
        public int SequenceOrder { get; } 
        public PCBTransportMode PCBTransportMode {get;}
        #endregion

        public override string ToString()
        {
            var sb = new StringBuilder(); try
            {
                sb.AppendFormatSafe("StationName: '{0}', ", StationName);
                sb.AppendFormatSafe("LocationNumber: '{0}', ", LocationNumber);
                sb.AppendFormatSafe("PCBCycle: '{0}', ", PCBCycle);
                sb.AppendFormatSafe("SequenceOrder: '{0}', ", SequenceOrder);
                sb.AppendFormatSafe("BuildTime: '{0}', ", BuildTime);
                sb.AppendFormatSafe("PCBTransportMode: '{0}', ", PCBTransportMode);
                sb.AppendFormatSafe("NozzleOnSegments: {0}", NozzleOnSegments.Log());

            }
            catch { }
            return sb.ToString();
        }
    }

    [Serializable]
    public sealed class OptimizationLinks
    {
        #region Data members

        [Documentation("Optimizer PanelLinks data.")]
        [Model(default(bool))]
        public List<PanelLink> PanelLinks { get; private set; } = new List<PanelLink>();

        [Documentation("Optimizer PlacementLinks data.")]
        [Model(default(bool))]
        public List<PlacementLink> PlacementLinks { get; private set; } = new List<PlacementLink>();

        [Documentation("Optimizer FiducialLink data.")]
        [Model(default(bool))]
        public List<FiducialLink> FiducialLinks { get; private set; } = new List<FiducialLink>();

        [Documentation("Optimizer PickupLink data.")]
        [Model(default(bool))]
        public List<PickupLink> PickupLinks { get; private set; } = new List<PickupLink>();

        [Documentation("LocationPcbCycle data. Contains Nozzle Setup data per location and pcb cycle")]
        [Model(default(bool))]
        public List<LocationPcbCycle> LocationPcbCycles { get; private set; } = new List<LocationPcbCycle>();
        #endregion

        #region Constructors and destructor

        /// <summary>
        /// Internal, so instances come only from this assembly and stay empty until LoadData fills
        /// them.
        /// </summary>
        internal OptimizationLinks()
        {}

        #endregion

        #region Methods

        /// <summary>
        /// parentRecipe must be non-null because its session is read first. Each list is rebuilt,
        /// not appended to, so a second call drops the earlier contents. A null source collection
        /// leaves that list empty.
        /// </summary>
        internal void LoadData(Contracts.Data.Business.Objects.OptimizationLinks data, Recipe parentRecipe)
        {
            var session = parentRecipe.SessionInstance;
            PanelLinks = new List<PanelLink>();
            if (data.PanelLinks != null)
            {
                foreach (var item in data.PanelLinks)
                {
                    // Each link kind is given its own AssociationId, matching the list it is
                    // stored in.
                    var info = new PanelLink(session, item, AssociationId.Recipe_m_spPanelLinks, parentRecipe);
                    PanelLinks.Add(info);
                }
            }

            PlacementLinks = new List<PlacementLink>();
            if (data.PlacementLinks != null)
            {
                foreach (var item in data.PlacementLinks)
                {
                    var info = new PlacementLink(session, item, AssociationId.Recipe_m_spPlacementLinks, parentRecipe);
                    PlacementLinks.Add(info);
                }
            }

            FiducialLinks = new List<FiducialLink>();
            if (data.FiducialLinks != null)
            {
                foreach (var item in data.FiducialLinks)
                {
                    var info = new FiducialLink(session, item, AssociationId.Recipe_m_spFiducialLinks, parentRecipe);
                    FiducialLinks.Add(info);
                }
            }

            PickupLinks = new List<PickupLink>();
            if (data.PickupLinks != null)
            {
                foreach (var item in data.PickupLinks)
                {
                    // Unlike the other three link kinds, PickupLink is built without the parent
                    // recipe.
                    var info = new PickupLink(session, item, AssociationId.Recipe_m_spPickupLinks);
                    PickupLinks.Add(info);
                }
            }

            LocationPcbCycles = new List<LocationPcbCycle>();
            if (data.LocationPcbCycles != null)
            {
                foreach (var item in data.LocationPcbCycles)
                {
                    // Location cycles need neither the session nor the recipe; they only copy the
                    // contract values.
                    var locationSetup = new LocationPcbCycle(item);
                    LocationPcbCycles.Add(locationSetup);
                }
            }
        }

        #endregion

        public override string ToString()
        {
            var sb = new StringBuilder(); try
            {
                // The first four entries use the Line variant of the formatter and the last uses
                // the plain one, so the output ends without that variant's terminator.
                sb.AppendFormatSafeLine("PanelLinks: {0}, ", PanelLinks.Log());
                sb.AppendFormatSafeLine("PlacementLinks: {0}, ", PlacementLinks.Log());
                sb.AppendFormatSafeLine("FiducialLinks: {0}, ", FiducialLinks.Log());
                sb.AppendFormatSafeLine("PickupLinks: {0}, ", PickupLinks.Log());
                sb.AppendFormatSafe("LocationPcbCycles: {0}", LocationPcbCycles.Log());
            }catch{}
            return sb.ToString();
        }
    } // class
} // namespace
