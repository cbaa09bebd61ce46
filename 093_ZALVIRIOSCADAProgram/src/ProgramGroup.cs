/*
 * Node of the user-program tree. It holds child groups and program items in two collections that
 * are created on first access, with this group passed in as their owner. The name indexer, key
 * list and value list merge the two collections, groups before programs. Start and Stop walk the
 * tree recursively, handling a group's own programs before descending into its subgroups.
 */
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.Script;
using System.Collections.Generic;
using System.Linq;

namespace ZALVIRIO.SCADA.Program
{
    public class ProgramGroup : BaseObjCollection<IBaseObject>
    {
        private ObjectCollection<ProgramGroup, ProgramGroup> _programGroups;
        private ObjectCollection<ProgramGroup, IProgramItem> _programs;

        public ObjectCollection<ProgramGroup, ProgramGroup> ProgramGroups
        {
            get
            {
                return _programGroups ?? (_programGroups = new ObjectCollection<ProgramGroup, ProgramGroup>(this));
            }
            set
            {
                _programGroups = value;
            }
        }

        public ObjectCollection<ProgramGroup, IProgramItem> Programs
        {
            get
            {
                return _programs ?? (_programs = new ObjectCollection<ProgramGroup, IProgramItem>(this));
            }
            set
            {
                _programs = value;
            }
        }

        public override IBaseObject this[string name]
        {
            get
            {
                // A child group takes precedence over a program of the same name.
                var group = ProgramGroups[name];
                if (group == null)
                {
                    return Programs[name];
                }

                return group;
            }
        }

        public override List<string> GetKeys()
        {
            var keys = ProgramGroups.Keys;
            keys.AddRange(Programs.Keys);
            return keys;
        }

        public override List<IBaseObject> GetValues()
        {
            // OfType keeps only elements that are IBaseObject, so both collections can be merged
            // into one list.
            var objs = ProgramGroups.Values.OfType<IBaseObject>().ToList();
            objs.AddRange(Programs.Values.OfType<IBaseObject>().ToList());
            return objs;
        }

        public override bool IsUniqueName(string name, IObjCollection parent)
        {
            // An Identity of Int64.MinValue marks the probe group sent below, so this branch
            // answers for the group that received the probe. A name is unique only when neither a
            // child group nor a program uses it.
            if (parent != null && parent.Identity == System.Int64.MinValue)
            {
                return ProgramGroups[name] == null && Programs[name] == null;
            }

            // With a real parent, the question goes to the parent with a fresh probe, so the
            // parent checks its own children. With no parent the name counts as unique.
            return parent?.IsUniqueName(name, new ProgramGroup() { Identity = System.Int64.MinValue }) ?? true;
        }

        /// <summary>
        /// Returns true in every case. The results of the children's Start calls are not collected.
        /// </summary>
        public bool Start()
        {
            foreach (var item in Programs)
            {
                item.Start();
            }

            foreach (var item in ProgramGroups)
            {
                item.Start();
            }
            return true;
        }

        public bool Stop()
        {
            foreach (var item in Programs)
            {
                item.Stop();
            }

            foreach (var item in ProgramGroups)
            {
                item.Stop();
            }
            return true;
        }
    }
}
