/*
 * Builds a folder tree of identities for one folder type and times operations. The tree comes from
 * the session's folder cache and identity list, and is returned either as nested FolderNode
 * objects or flattened into three parallel enumerators (level, alias id, object) in depth-first
 * order. FolderNode and IdentityNode keep their children in name-keyed dictionaries and sort them
 * on each read through their CompareTo. PerformanceTrace accumulates timed intervals and reports
 * through Logger and a static event. PrivateHelpers sends queries to a remote channel with a retry
 * loop, then turns the returned OIDs into cached Identity objects, filling the data-contract
 * classes declared alongside.
 */
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Objects;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.Common.Utilities;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects
{
    /// <summary>
    /// Turns the session's cached folders and identities into a tree, and optionally flattens it.
    /// Holds no state besides the session, so each call rebuilds the tree from scratch.
    /// </summary>
    internal sealed class PerformanceFacade
    {
        /// <summary>
        /// Source of the identity list, the folder cache and the identity lookups used by every
        /// build.
        /// </summary>
        private readonly Session _session;

        internal PerformanceFacade(Session session)
        {
            _session = session;
        }

        /// <summary>
        /// Variant that also fills the three parallel enumerators; they stay null when no root
        /// folder can be found.
        /// </summary>
        internal void GetIdentityTree(FolderType ft, bool bSortAlphNumericSort,
                                      out IEnumerator enumLevels, out IEnumerator enumAliases, out IEnumerator enumObjects)
        {
            // Query identities and their folders and parent folders
            BuildIdentityTree(ft, bSortAlphNumericSort, true, out enumLevels, out enumAliases, out enumObjects);
        }

        /// <summary>
        /// Tree-only variant: the enumerators are requested with returnEnums false, so they come
        /// back null and are discarded.
        /// </summary>
        internal FolderNode GetIdentityTree(FolderType ft, bool bSortAlphNumericSort)
        {
            IEnumerator enumLevels;
            IEnumerator enumAliases;
            IEnumerator enumObjects;
            return BuildIdentityTree(ft, bSortAlphNumericSort, false,
                                     out enumLevels, out enumAliases, out enumObjects);
        }

        /// <summary>
        /// Builds the node graph in three passes: folders into a dictionary keyed by OID, then a
        /// root choice, then placement of identities and aliases. Returns the chosen root, or null
        /// when none qualifies.
        /// </summary>
        private FolderNode BuildIdentityTree(FolderType ft, bool bSortAlphNumeric, bool returnEnums,
                                            out IEnumerator objLevels, out IEnumerator objAliases, out IEnumerator objObjects)
        {
            objLevels = null;
            objAliases = null;
            objObjects = null;
            // FolderType and ObjectServerType are offset by 1000, so a FolderType with value 1005
            // queries ObjectServerType value 5.
            var objServerType = (ObjectServerType)((int)ft - 1000);
            // The pattern is the enum's name followed by ":*".
            List<Identity> lstIdentitiesWithAliases = _session.GetIdentities(objServerType + ":*");
            Dictionary<int, Folder> dictFolderCachePerType = _session.FolderCache.GetFolders(ft);

            // Special node for root identities
            var fastTree = new FastTree();

            // Convert session cache to a fully cached full tree FolderNodes
            var dictFolderNodes = new Dictionary<int, FolderNode>();
            // Can create now the tree structure: parentId, objectFolder, folderDataObject, bSortAlphNumeric
            foreach (KeyValuePair<int, Folder> kvp in dictFolderCachePerType)
            {
                // Folders can arrive in any order, so a parent may be met before its own entry; a
                // placeholder node is created for it and filled in later.
                int nId = kvp.Key;
                int nParentId = kvp.Value.ParentId;
                FolderNode folderNodeParent;
                if (dictFolderNodes.ContainsKey(nParentId))
                {
                    folderNodeParent = dictFolderNodes[nParentId];
                }
                else
                {
                    // Placeholder constructor: no Folder and ParentOID 0 until the folder's own
                    // cache entry reaches the branch below.
                    folderNodeParent = new FolderNode(nParentId, bSortAlphNumeric);
                    dictFolderNodes.Add(nParentId, folderNodeParent);
                }
                FolderNode folderNode;
                if (dictFolderNodes.ContainsKey(nId))
                {
                    folderNode = dictFolderNodes[nId];
                    // A node first created as someone's parent gets its real parent and Folder
                    // here, so the cache order does not change the result.
                    folderNode.ParentOID = nParentId;
                    folderNode.Folder = kvp.Value;
                }
                else
                {
                    folderNode = new FolderNode(nId, nParentId, kvp.Value, bSortAlphNumeric);
                    dictFolderNodes.Add(nId, folderNode);
                }
                // Add folder node in parent folder
                folderNodeParent.SubFolderNodesInternal.Add(kvp.Value.DisplayName, folderNode);
            }
            // Root used for the tree and for identities with no folder. With a node for OID 0,
            // root is the first child found under it; otherwise it is the first folder with an
            // empty Name and an OID below 100000.
            FolderNode currentNode = null;
            if (dictFolderNodes.ContainsKey(0))
            {
                // Resolve the root folder
                FolderNode rootNodeWithOid0 = dictFolderNodes[0];
                // Node 0 is normally a placeholder with no Folder of its own, so it stands above
                // the tree rather than in it.
                foreach (KeyValuePair<string, FolderNode> kvp in rootNodeWithOid0.SubFolderNodesInternal)
                {
                    fastTree.RootNode = kvp.Value; // assign the first one which should be the root folder
                    break;
                }
                currentNode = fastTree.RootNode;
            }
            else
            {
                // Fallback when no folder has parent OID 0; if nothing matches, currentNode stays
                // null and folderless identities are not placed.
                foreach (FolderNode kvp in dictFolderNodes.Values)
                {
                    if (kvp.Folder != null && kvp.Folder.Name == string.Empty && kvp.Folder.OID < 100000) // identities in root folder
                    {
                        currentNode = fastTree.RootNode = kvp;
                        break;
                    }
                }
            }
            // Fill identity nodes info into the full tree architecture
            foreach (var theIdentity in lstIdentitiesWithAliases)
            {
                // Index 0 of the display names is the identity itself; indices 1 up to
                // DisplayNameCount minus 1 are aliases, e.g. count 3 gives aliases at 1 and 2.
                int nDisplayNameCount = theIdentity.DisplayNameCount;
                var folder = theIdentity.Folder;
                if (folder != null)
                {
                    // Place object in its own folder
                    int nFolderOid = folder.OID;
                    // An identity whose folder is not in the cache for this type is skipped, but
                    // its aliases are still tried.
                    if (dictFolderNodes.ContainsKey(nFolderOid))
                    {
                        var folderNode = dictFolderNodes[nFolderOid];
                        // Keyed by display name, so a second identity with the same name in the
                        // same folder is silently dropped instead of throwing.
                        if (folderNode != null && !folderNode.IdentityNodesInternal.ContainsKey(theIdentity.GetDisplayName(0)))
                        {
                            folderNode.IdentityNodesInternal.Add(theIdentity.GetDisplayName(0), new IdentityNode(theIdentity.OID, theIdentity, bSortAlphNumeric));
                        }
                    }
                    // Each alias is placed in its own display folder under its own display name,
                    // carrying the alias id as OID and its index for Name.
                    for (int nIndex = 1; nIndex != nDisplayNameCount; ++nIndex)
                    {
                        var folderAlias = theIdentity.GetDisplayFolder(nIndex);
                        if (folderAlias != null)
                        {
                            int nDisplayFolderOid = folderAlias.OID;
                            string strDisplayName = theIdentity.GetDisplayName(nIndex);
                            if (strDisplayName != null)
                            {
                                if (dictFolderNodes.ContainsKey(nDisplayFolderOid))
                                {
                                    var folderNode = dictFolderNodes[nDisplayFolderOid];
                                    if (!folderNode.IdentityNodesInternal.ContainsKey(strDisplayName))
                                    {
                                        folderNode.IdentityNodesInternal.Add(strDisplayName, new IdentityNode(theIdentity.GetAliasId(nIndex), nIndex, theIdentity, bSortAlphNumeric));
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Identities without a folder go straight into the root node with OID 0.
                    if (currentNode != null && !currentNode.IdentityNodesInternal.ContainsKey(theIdentity.GetDisplayName(0)))
                    {
                        currentNode.IdentityNodesInternal.Add(theIdentity.GetDisplayName(0), new IdentityNode(0, theIdentity, bSortAlphNumeric));
                    }
                }
            }
            // Build-up enumerators until multidimensional arrays are fine
            if (returnEnums)
            {
                // Flattening is only attempted with a root; the flattener returns that same root,
                // so currentNode does not change.
                if (fastTree.RootNode != null)
                {
                    currentNode = BuildIdentityTree(fastTree, out objLevels, out objAliases, out objObjects);
                }
            }
            return currentNode;
        }

        /// <summary>
        /// Flattens the tree depth-first into three lists of equal length. The root folder itself
        /// is not emitted: its subfolders start at level 1 and its own identities also sit at level
        /// 1. Alias entries are -1 for a folder, 0 for a plain identity and the alias id for an
        /// alias. E.g. root with folder A holding identity X, plus root identity Y, gives levels
        /// [1,2,1], aliases [-1,0,0], objects [A's Folder, X, Y].
        /// </summary>
        private FolderNode BuildIdentityTree(FastTree fastTree, out IEnumerator objLevels, out IEnumerator objAliases, out IEnumerator objObjects)
        {
            objLevels = null;
            objAliases = null;
            objObjects = null;
            FolderNode rootNode = fastTree.RootNode;
            if (rootNode == null)
            {
                return null;
            }
            var arrLevels = new List<int>();
            var arrAliases = new List<int>();
            var arrObjects = new List<object>();
            // Subfolders come before the root's identities; both sequences are sorted through
            // CompareTo.
            foreach (FolderNode kvp in rootNode.SubFolderNodes)
            {
                BuildIdentityTree(kvp, 0, arrLevels, arrAliases, arrObjects);
            }
            foreach (IdentityNode kvp in rootNode.IdentityNodes)
            {
                arrLevels.Add(1);
                if (kvp.IsAlias)
                {
                    arrAliases.Add(kvp.OID);
                    arrObjects.Add(kvp.Identity);
                }
                else
                {
                    arrAliases.Add(0);
                    arrObjects.Add(kvp.Identity);
                }
            }
            // Enumerators over the lists; callers walk them in step, the n-th entry of each
            // describing the same item.
            objLevels = arrLevels.GetEnumerator();
            objAliases = arrAliases.GetEnumerator();
            objObjects = arrObjects.GetEnumerator();
            return rootNode;
        }

        /// <summary>
        /// Recursive step: emits the folder at the parent's level plus one, then its subfolders,
        /// then its identities one level deeper.
        /// </summary>
        private void BuildIdentityTree(FolderNode node, int nLevel, List<int> arrLevels, List<int> arrAliases, List<object> arrObjects)
        {
            // Incremented first, so the caller passes the parent's level, starting from 0 for
            // children of the root.
            ++nLevel;
            arrLevels.Add(nLevel); // level
            // -1 marks a folder entry so it can be told apart from identity entries, which use 0
            // or an alias id.
            arrAliases.Add(-1);
            arrObjects.Add(node.Folder); // object
            foreach (FolderNode kvp in node.SubFolderNodes)
            {
                BuildIdentityTree(kvp, nLevel, arrLevels, arrAliases, arrObjects);
            }
            foreach (IdentityNode kvp in node.IdentityNodes)
            {
                arrLevels.Add(nLevel + 1);
                if (kvp.IsAlias)
                {
                    arrAliases.Add(kvp.OID);
                    arrObjects.Add(kvp.Identity);
                }
                else
                {
                    arrAliases.Add(0);
                    arrObjects.Add(kvp.Identity);
                }
            }
        }

        /// <summary>
        /// Mutable holder for the chosen root, shared between the root search and the flattening
        /// step.
        /// </summary>
        internal class FastTree
        {
            internal FolderNode RootNode { get; set; }
        }
    }

#region Classes

    /// <summary>
    /// Tree node for one folder. Children are stored in dictionaries keyed by display name, which
    /// dedupes by name, and are sorted afresh each time the public sequences are read.
    /// </summary>
    public class FolderNode : IComparable
    {
        /// <summary>
        /// Picks the comparison in CompareTo: alphanumeric when true, ordinal otherwise.
        /// </summary>
        private readonly bool _bSortAlphNumeric;
        internal Dictionary<string, FolderNode> SubFolderNodesInternal { get; private set; }
        internal Dictionary<string, IdentityNode> IdentityNodesInternal { get; private set; }

        internal FolderNode(int nOid, int nParentOID, Folder folder, bool bSortAlphNumeric)
        {
            OID = nOid;
            ParentOID = nParentOID;
            Folder = folder;
            SubFolderNodesInternal = new Dictionary<string, FolderNode>();
            IdentityNodesInternal = new Dictionary<string, IdentityNode>();
            _bSortAlphNumeric = bSortAlphNumeric;
        }

        /// <summary>
        /// Placeholder for a parent known only by OID; Folder stays null until filled in, and
        /// ParentOID stays 0.
        /// </summary>
        internal FolderNode(int nOid, bool bSortAlphNumeric)
        {
            OID = nOid;
            SubFolderNodesInternal = new Dictionary<string, FolderNode>();
            IdentityNodesInternal = new Dictionary<string, IdentityNode>();
            _bSortAlphNumeric = bSortAlphNumeric;
        }

        internal int OID { get; private set; }

        internal int ParentOID { get; set; }

        public Folder Folder { get; internal set; }

        /// <summary>
        /// Builds a new SortedList on every read, so each access costs a sort. SortedList.Add
        /// throws if CompareTo returns 0 for two children.
        /// </summary>
        public IEnumerable<FolderNode> SubFolderNodes
        {
            get
            {
                var sortedList = new SortedList<FolderNode, FolderNode>();
                foreach (KeyValuePair<string, FolderNode> kvp in SubFolderNodesInternal)
                {
                    // Only the keys are used; the values are null.
                    sortedList.Add(kvp.Value, null);
                }
                return sortedList.Keys;
            }
        }

        /// <summary>
        /// Same sorting as SubFolderNodes, with the order decided by IdentityNode.CompareTo.
        /// </summary>
        public IEnumerable<IdentityNode> IdentityNodes
        {
            get
            {
                var sortedList = new SortedList<IdentityNode, IdentityNode>();
                foreach (KeyValuePair<string, IdentityNode> kvp in IdentityNodesInternal)
                {
                    sortedList.Add(kvp.Value, null);
                }
                return sortedList.Keys;
            }
        }

        #region IComparable<FolderNode> Members

        /// <summary>
        /// Orders by Folder.DisplayName, so both nodes need a non-null Folder. Placeholder nodes
        /// that never received one cannot be compared. A non-FolderNode argument always sorts as
        /// greater.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (!(obj is FolderNode))
            {
                return -1;
            }

            var theOther = (FolderNode)obj;
            string strFolderDisplayNameThat = Folder.DisplayName;
            string strFolderDisplayNameFrom = theOther.Folder.DisplayName;
            
            if (_bSortAlphNumeric)
            {
                return Globals.CompareStringsAlphaNumeric(strFolderDisplayNameThat, strFolderDisplayNameFrom);
            }

            return String.Compare(strFolderDisplayNameThat, strFolderDisplayNameFrom, StringComparison.Ordinal); // Do not care about culture!
        }

        #endregion

        /// <summary>
        /// Any exception while formatting is swallowed, returning whatever was appended up to that
        /// point.
        /// </summary>
        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();
            try
            {
                sb.AppendFormatSafe("Folder: {0} ", Folder);
                sb.AppendFormatSafe("# SubFolders: {0} ", SubFolderNodesInternal.Count);
                sb.AppendFormatSafe("# of Identities : {0} ", IdentityNodesInternal.Count);
            }
            catch
            {
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// Entry for an identity or one of its aliases inside a folder. OID holds the identity OID, the
    /// alias id, or 0 for an identity placed in the root because it has no folder.
    /// </summary>
    public class IdentityNode : IComparable
    {
        private readonly bool _bSortAlphNumeric;
        /// <summary>
        /// Display-name index of the alias; used only by Name, and left at 0 for non-alias nodes.
        /// </summary>
        private readonly int _displayNameIndex;

        internal IdentityNode(int nOid, Identity ident, bool bSortAlphNumeric)
        {
            OID = nOid;
            IsAlias = false;
            Identity = ident;
            _bSortAlphNumeric = bSortAlphNumeric;
        }

        /// <summary>
        /// Alias constructor: nOid is the alias id, later used both in the flattened alias list and
        /// for the GetAlias lookup in CompareTo.
        /// </summary>
        internal IdentityNode(int nOid, int displayNameIndex, Identity ident, bool bSortAlphNumeric)
        {
            OID = nOid;
            IsAlias = true;
            _displayNameIndex = displayNameIndex;
            Identity = ident;
            _bSortAlphNumeric = bSortAlphNumeric;
        }

        internal int OID { get; private set; }

        public bool IsAlias { get; private set; }

        /// <summary>
        /// Plain nodes return the identity's Name; alias nodes return the display name at their
        /// stored index.
        /// </summary>
        public string Name
        {
            get
            {
                if (!IsAlias)
                    return Identity == null ? null : Identity.Name;
                return Identity.GetDisplayName(_displayNameIndex);
            }
        }

        public Identity Identity { get; private set; }

        #region IComparable<IdentityNode> Members

        /// <summary>
        /// Compares by display name: for an alias, the Name of the alias found by its OID,
        /// otherwise display name 0. An alias that cannot be found compares as an empty string,
        /// which sorts first under ordinal comparison. A non-IdentityNode always sorts as greater.
        /// </summary>
        public int CompareTo(object obj)
        {
            var theOther = obj as IdentityNode;
            if (theOther == null)
            {
                return -1;
            }
            // Compare with IdentityNode
            // Decrement Alias Count and obtain comparable DisplayName

            // 1. this
            var strIdentityDisplayNameThat = "";
            if (IsAlias)
            {
                // When this is an alias we need to take the matching displayfolder
                Alias theAlias = Identity.GetAlias(OID);
                if (theAlias != null)
                {
                    strIdentityDisplayNameThat = theAlias.Name;
                }
            }
            else
            {
                strIdentityDisplayNameThat = Identity.GetDisplayName(0);
            }
            // 2. theOther
            string strIdentityDisplayNameFrom = "";
            if (theOther.IsAlias)
            {
                // When this is an alias we need to take the matching displayfolder
                Alias theAlias = theOther.Identity.GetAlias(theOther.OID);
                if (theAlias != null)
                {
                    strIdentityDisplayNameFrom = theAlias.Name;
                }
            }
            else
            {
                strIdentityDisplayNameFrom = theOther.Identity.GetDisplayName(0);
            }
            // The sort mode of this node, not of the other one, decides the comparison.
            if (_bSortAlphNumeric)
            {
                return Globals.CompareStringsAlphaNumeric(strIdentityDisplayNameThat, strIdentityDisplayNameFrom);
            }

            return String.Compare(strIdentityDisplayNameThat, strIdentityDisplayNameFrom, StringComparison.Ordinal); // Do not care about culture!
        }

        #endregion

        /// <summary>
        /// Formatting failures are swallowed and an empty or partial string is returned.
        /// </summary>
        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();
            try
            {
                sb.AppendFormatSafe("Identity: {0} ", Identity);
            }
            catch
            {
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// Signature of the handlers called with each report text by PerformanceTrace.Report.
    /// </summary>
    public delegate void PerformanceTraceListener(object objCaller, string strReport);

    /// <summary>
    /// Stopwatch built on DateTime.Now that adds up the milliseconds of repeated Start/Stop
    /// intervals and counts the intervals, for averages in Report.
    /// </summary>
    public class PerformanceTrace
    {
        /// <summary>
        /// Moment of the latest Start; ElapsedTime and ElapsedMiliseconds measure from it even
        /// after Stop.
        /// </summary>
        private DateTime _timeStart;
        /// <summary>
        /// Sum in milliseconds of all finished intervals since construction or the latest Restart.
        /// </summary>
        private long _lAccumulated;
        private bool _bStarted;
        /// <summary>
        /// Incremented by every Start, so it is 0 only if Start has never run.
        /// </summary>
        private long _lIntervalCount;

        /// <summary>
        /// Static, so all instances share one set of listeners and every Report from any instance
        /// reaches them.
        /// </summary>
        public static event PerformanceTraceListener TraceListener;

        public PerformanceTrace(bool bStarted)
        {
            // Counters start at zero, and the trace is only running if bStarted calls Start.
            _timeStart = new DateTime();
            _lAccumulated = 0;
            _lIntervalCount = 0;
            _bStarted = false;
            if (bStarted)
            {
                Start();
            }
        }

        /// <summary>
        /// Each Start begins a new interval and counts it, even if one was already running; that
        /// unfinished interval's time is not added.
        /// </summary>
        public void Start()
        {
            _bStarted = true;
            _timeStart = DateTime.Now;
            _lIntervalCount++;
        }

        /// <summary>
        /// Expects a prior Start. Only the Minutes, Seconds and Milliseconds parts count, so 1 h 2
        /// min 3.004 s adds 123004 rather than including the hour.
        /// </summary>
        public void Stop()
        {
            var elapsedTime = DateTime.Now - _timeStart;
            _lAccumulated += (elapsedTime.Minutes * 1000 * 60) + (elapsedTime.Seconds * 1000) + (elapsedTime.Milliseconds); // to have something in milliseconds
            _bStarted = false;
        }

        /// <summary>
        /// Stops a running interval, drops the accumulated time and starts again; _lIntervalCount
        /// is not reset and keeps counting across restarts.
        /// </summary>
        public void Restart()
        {
            if (_bStarted) Stop();
            _lAccumulated = 0;
            Start();
        }

        /// <summary>
        /// Three cases. While running, strFormat gets one argument, the current interval's
        /// milliseconds. If never started, it gets 0, 0 and 0.0. Otherwise it gets accumulated ms,
        /// interval count and their average, e.g. 300 ms over 4 intervals gives 75.0. The text is
        /// logged, passed to any listeners and returned.
        /// </summary>
        public string Report(string strFormat)
        {
            string strReport;
            if (_bStarted)
            {
                TimeSpan spElapsed = DateTime.Now - _timeStart;
                long lTime = (spElapsed.Minutes * 1000 * 60) + (spElapsed.Seconds * 1000) +
                             (spElapsed.Milliseconds); // to have something in milliseconds
                strReport = SafeFormatting(strFormat, lTime);
                Logger.DoLog(strReport);
            }
            else if (_lIntervalCount == 0)
            {
                strReport = SafeFormatting(strFormat, 0, 0, 0.0);
                Logger.DoLog(strReport);
            }
            else
            {
                // Doubles are used so the average keeps its fraction; _lIntervalCount is known to
                // be non-zero here.
                double dAverage = System.Convert.ToDouble(_lAccumulated) / System.Convert.ToDouble(_lIntervalCount);
                strReport = SafeFormatting(strFormat, _lAccumulated, _lIntervalCount, dAverage);
                Logger.DoLog(strReport);
            }
            if (TraceListener != null)
            {
                TraceListener(this, strReport);
            }
            return strReport;
        }

        /// <summary>
        /// Time since the latest Start, whether or not the trace is still running.
        /// </summary>
        public TimeSpan ElapsedTime
        {
            get
            {
                return DateTime.Now - _timeStart;
            }
        }

        /// <summary>
        /// Same component arithmetic as Stop, so hours and days are dropped from the result.
        /// </summary>
        public long ElapsedMiliseconds
        {
            get
            {
                TimeSpan spElapsed = DateTime.Now - this._timeStart;
                return (spElapsed.Minutes * 1000 * 60) + (spElapsed.Seconds * 1000) + (spElapsed.Milliseconds); // to have something in milliseconds
            }
        }

        /// <summary>
        /// With exactly one '{', uses String.Format. Otherwise substitutes "{0}" by hand, e.g. "{0}
        /// ms of {1}" becomes "42 ms of {1}". Any exception returns the format unchanged.
        /// </summary>
        private static string SafeFormatting(string strInput, long lTime)
        {
            try
            {
                if (IsValidFormat(strInput))
                {
                    return String.Format(strInput, lTime);
                }
                return RobustFormatting(strInput, lTime);
            }
            catch
            {
                return strInput;
            }
        }

        /// <summary>
        /// Expects placeholders {0} to {2}; a format it cannot apply is returned unchanged rather
        /// than throwing.
        /// </summary>
        private static string SafeFormatting(string strInput, long lAccumulated, long lIntervalCount, double dAverage)
        {
            try
            {
                //{0}msec accumulated in {1} steps : Average {2}...
                return String.Format(strInput, lAccumulated, lIntervalCount, dAverage);
            }
            catch
            {
                return strInput;
            }
        }

        /// <summary>
        /// Counts opening braces only, so "{0} ms" passes, while an escaped "{{" or a second
        /// placeholder makes it fail.
        /// </summary>
        private static bool IsValidFormat(string strInput)
        {
            int nCount = 0;
            for (int nIndex = 0, nLimit = strInput.Length; nIndex < nLimit; nIndex++)
            {
                if (strInput[nIndex] == '{') nCount++;
            }
            return nCount == 1;
        }

        /// <summary>
        /// Replaces the last "{0}" only, leaving any other braces as written: "a{0}b{0}" with 42
        /// gives "a{0}b42". Text with no "{0}" is returned unchanged.
        /// </summary>
        private static string RobustFormatting(string strInput, long lTime)
        {
            int nLenght = strInput.Length;
            int idxIn = -1;
            // Stopping at length minus 2 keeps index+2 in range; later matches overwrite idxIn, so
            // the last one wins.
            for (int nIndex = 0; nIndex < nLenght - 2; nIndex++)
            {
                if (strInput[nIndex] == '{' && strInput[nIndex + 1] == '0' && strInput[nIndex + 2] == '}')
                {
                    idxIn = nIndex;
                }
            }
            string strOutput;
            if (idxIn != -1)
            {
                strOutput = strInput.Substring(0, idxIn);
                strOutput += lTime.ToString();
                strOutput += strInput.Substring(idxIn + 3, nLenght - idxIn - 3);
            }
            else
            {
                strOutput = strInput;
            }

            return strOutput;
        }
    }

    /// <summary>
    /// Data contract carrying one component and its default reserve and feeder types. Only the
    /// three OIDs are serialized; the Identity fields are filled locally after receipt.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Name = "ComponentAndFeederData", Namespace = "http://www.placement.example/OIB/2008/05/SiplacePro/Contracts/Data/Architecture/Objects/")]
    public class ComponentAndFeederData
    {
        /// <summary>
        /// The wire names say "IdentityOf" while the members hold integer OIDs.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "IdentityOfComponent")]
        public int OIDOfComponent;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "IdentityOfDefaultReserveType")]
        public int OIDOfDefaultReserveType;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "IdentityOfDefaultFeederType")]
        public int OIDOfDefaultFeederType;

        /// <summary>
        /// Not data members, so they are not serialized; QueryAlternativeComponentRuleSets fills
        /// them from the identity cache, and they stay null for OIDs the cache cannot resolve.
        /// </summary>
        internal Identity _IdentityOfComponent;
        internal Identity _IdentityOfDefaultReserveType;
        internal Identity _IdentityOfDefaultFeederType;

        public Identity IdentityOfComponent { get { return _IdentityOfComponent; } }
        public Identity IdentityOfDefaultReserveType { get { return _IdentityOfDefaultReserveType;} }
        public Identity IdentityOfDefaultFeederType { get { return _IdentityOfDefaultFeederType;} }
    }

    /// <summary>
    /// Data contract pairing an occurrence count with the component and feeder entries of one
    /// alternative rule.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Name = "AlternativeRuleSummary", Namespace = "http://www.placement.example/OIB/2008/05/SiplacePro/Contracts/Data/Architecture/Objects/")]
    public class AlternativeRuleSummary
    {
        /// <summary>
        /// Defaults to 0 when built locally.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public long CountOfOccurence = 0;
        [System.Runtime.Serialization.DataMember]
        public List<ComponentAndFeederData> ComponentAndFeederDataVector;
    }

    /// <summary>
    /// Data contract holding the alternative rule summaries returned for one component.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Name = "AlternativeComponentRuleSet", Namespace = "http://www.placement.example/OIB/2008/05/SiplacePro/Contracts/Data/Architecture/Objects/")]
    public class AlternativeComponentRuleSet
    {
        [System.Runtime.Serialization.DataMember]
        public List<AlternativeRuleSummary> AlternativeRuleSummaries;
    }

    /// <summary>
    /// Wraps remote queries behind IPrivateHelpers. Every method repeats one pattern: convert
    /// identities to OIDs, call the channel inside a retry loop, and map the returned OIDs back to
    /// cached Identity objects. Unexpected exceptions are logged and rethrown.
    /// </summary>
    internal class PrivateHelpers
    {
        #region Members and Accessors

        /// <summary>
        /// Excluded from serialization; supplies the retry limit, service state, identity cache and
        /// channel lookup.
        /// </summary>
        [NonSerialized]
        private readonly Session _session;

        #endregion
        #region Construction

        internal PrivateHelpers(Session instance)
        {
            _session = instance;
        }

        #endregion

        /// <summary>
        /// Returns the identities of the placement lists the service reports for the given boards.
        /// OIDs the identity cache cannot resolve are left out. If no attempt succeeds, the list
        /// comes back empty rather than as an error.
        /// </summary>
        internal List<Identity> QueryUsedPlacementListOfBoards(List<Identity> boardIdentities)
        {
            try
            {
                var resultIdentities = new List<Identity>();

                // Fill identity information into arrays
                var identityOids = new List<int>(boardIdentities.Count);
                foreach (var identity in boardIdentities)
                {
                    identityOids.Add(identity.OID);
                }

                // nTryCount only changes through the ref calls to ReliableChannelHelper, so the
                // loop ends on success via break or once those calls raise it to the limit.
                var nTryCount = 0;
                while (nTryCount < _session.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!_session.IsServiceAlive)
                        {
                            // While the service is not alive, no call is made; the check is left
                            // to ReliableChannelHelper and the loop re-tests the limit.
                            ReliableChannelHelper.ForceCheckAlive(_session, ref nTryCount);
                            continue;
                        }
                        // Execute method
                        List<int> result = GetChannel().QueryUsedPlacementListOfBoards(identityOids);
                        // Parse result and put it into internal structures if successful

                        foreach (var oid in result)
                        {
                            // Cache lookup with false as second argument; a null result is
                            // skipped, so the output can be shorter than the service's list.
                            var newIdentity = _session.IdentityCache.GetIdentity(oid, false);
                            if (newIdentity != null) resultIdentities.Add(newIdentity);
                        }
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException ce)
                    {
                        // Communication and socket errors go to the shared handler, which may
                        // advance the count; any other exception reaches the outer catch.
                        ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ce, _session);
                    }
                    catch (System.Net.Sockets.SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nTryCount, se, _session);
                    }
                }
                return resultIdentities;
            }
            catch (Exception ex)
            {
                // Logs, then rethrows with throw; so the original stack trace is kept.
                Logger.DoLog("PrivateHelpers.QueryUsedPlacementListOfBoards(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Same retry pattern as above with a single setup OID as input; returns the placement
        /// lists of the recipes the service finds using that setup.
        /// </summary>
        internal List<Identity> QueryUsedPlacementListOfAllRecipesUsingSetup(Identity setupIdentity)
        {
            try
            {
                var resultIdentities = new List<Identity>();

                // Fill identity information into arrays
                int setupOid = setupIdentity.OID;

                // Ends only by break or by the helpers raising nTryCount through ref.
                var nTryCount = 0;
                while (nTryCount < _session.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!_session.IsServiceAlive)
                        {
                            ReliableChannelHelper.ForceCheckAlive(_session, ref nTryCount);
                            continue;
                        }
                        // Execute method
                        List<int> result = GetChannel().QueryUsedPlacementListOfAllRecipesUsingSetup(setupOid);
                        // Parse result and put it into internal structures if successful

                        foreach (var oid in result)
                        {
                            // Unresolved OIDs are dropped, not returned as null entries.
                            var newIdentity = _session.IdentityCache.GetIdentity(oid, false);
                            if (newIdentity != null) resultIdentities.Add(newIdentity);
                        }
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException ce)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ce, _session);
                    }
                    catch (System.Net.Sockets.SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nTryCount, se, _session);
                    }
                }
                return resultIdentities;
            }
            catch (Exception ex)
            {
                Logger.DoLog("PrivateHelpers.QueryUsedPlacementListOfAllRecipesUsingSetup(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Same retry pattern for a list of recipes; the identities are sent as OIDs in input
        /// order.
        /// </summary>
        internal List<Identity> QueryUsedPlacementListOfRecipes(List<Identity> recipeIdentities)
        {
            try
            {
                var resultIdentities = new List<Identity>();

                // Fill identity information into arrays
                var identityOids = new List<int>(recipeIdentities.Count);
                foreach (var identity in recipeIdentities)
                {
                    identityOids.Add(identity.OID);
                }

                // Retry loop identical to the board variant.
                var nTryCount = 0;
                while (nTryCount < _session.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!_session.IsServiceAlive)
                        {
                            ReliableChannelHelper.ForceCheckAlive(_session, ref nTryCount);
                            continue;
                        }
                        // Execute method
                        List<int> result = GetChannel().QueryUsedPlacementListOfRecipes(identityOids);
                        // Parse result and put it into internal structures if successful

                        foreach (var oid in result)
                        {
                            // Cache misses are skipped, so the result can be shorter than the
                            // service's answer.
                            var newIdentity = _session.IdentityCache.GetIdentity(oid, false);
                            if (newIdentity != null) resultIdentities.Add(newIdentity);
                        }
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException ce)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ce, _session);
                    }
                    catch (System.Net.Sockets.SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nTryCount, se, _session);
                    }
                }
                return resultIdentities;
            }
            catch (Exception ex)
            {
                Logger.DoLog("PrivateHelpers.QueryUsedPlacementListOfRecipes(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Sends placement-list OIDs and a set filter and receives rule sets keyed by component
        /// OID. Each key is resolved to an Identity and every nested ComponentAndFeederData gets
        /// its three Identity fields filled. Entries whose component is not in the cache are left
        /// out with their rules.
        /// </summary>
        internal Dictionary<Identity, AlternativeComponentRuleSet> QueryAlternativeComponentRuleSets(List<Identity> placementListIdentities, SetType setFilter)
        {
            try
            {
                var resultDictionary = new Dictionary<Identity, AlternativeComponentRuleSet>();

                // Fill identity information into arrays
                var identityOids = new List<int>(placementListIdentities.Count);
                foreach (var identity in placementListIdentities)
                {
                    identityOids.Add(identity.OID);
                }

                // Same retry loop; resultDictionary lives outside it, so it is built only from the
                // attempt that reaches break.
                var nTryCount = 0;
                while (nTryCount < _session.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!_session.IsServiceAlive)
                        {
                            ReliableChannelHelper.ForceCheckAlive(_session, ref nTryCount);
                            continue;
                        }
                        // Execute method
                        Dictionary<int, AlternativeComponentRuleSet> result = GetChannel().QueryAlternativeComponentRuleSets(identityOids, setFilter);
                        // Parse result and put it into internal structures if successful
                        foreach (KeyValuePair<int, AlternativeComponentRuleSet> kvpair in result)
                        {
                            // - translate OIDs of subcomponents to identities
                            // - feederAndReserve OIDs of AltCompRules (which are the key of result so we do not need to touch them)
                            var componentIdentity = _session.IdentityCache.GetIdentity(kvpair.Key, false);
                            // Nested identity fields are only filled for rule sets that are kept
                            // in the result.
                            if (componentIdentity != null)
                            {
                                resultDictionary.Add(componentIdentity, kvpair.Value);
                                foreach (AlternativeRuleSummary alternativeRuleSummary in kvpair.Value.AlternativeRuleSummaries)
                                {
                                    foreach (ComponentAndFeederData data in alternativeRuleSummary.ComponentAndFeederDataVector)
                                    {
                                        // Each of the three lookups can return null independently
                                        // when the cache does not know that OID.
                                        data._IdentityOfComponent = _session.IdentityCache.GetIdentity(data.OIDOfComponent, false);
                                        data._IdentityOfDefaultFeederType = _session.IdentityCache.GetIdentity(data.OIDOfDefaultFeederType, false);
                                        data._IdentityOfDefaultReserveType = _session.IdentityCache.GetIdentity(data.OIDOfDefaultReserveType, false);
                                    }
                                }
                            }
                        }
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException ce)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ce, _session);
                    }
                    catch (System.Net.Sockets.SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nTryCount, se, _session);
                    }
                }
                return resultDictionary;
            }
            catch (Exception ex)
            {
                Logger.DoLog("PrivateHelpers.QueryAlternativeComponentRuleSets(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Sends the board group GUID string as is and returns the recipes the service lists for
        /// it, resolved through the identity cache.
        /// </summary>
        internal List<Identity> QueryRecipesContainingBoardGroupGuid(string strBoardGroupGuid)
        {
            try
            {
                var resultIdentities = new List<Identity>();

                // Fill identity information into arrays
                var nTryCount = 0;
                // Same retry loop, with no OID conversion before it.
                while (nTryCount < _session.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!_session.IsServiceAlive)
                        {
                            ReliableChannelHelper.ForceCheckAlive(_session, ref nTryCount);
                            continue;
                        }
                        // Execute method
                        List<int> result = GetChannel().QueryRecipesContainingBoardGroupGuid(strBoardGroupGuid);
                        // Parse result and put it into internal structures if successful

                        foreach (var oid in result)
                        {
                            var newIdentity = _session.IdentityCache.GetIdentity(oid, false);
                            if (newIdentity != null) resultIdentities.Add(newIdentity);
                        }
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException ce)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nTryCount, ce, _session);
                    }
                    catch (System.Net.Sockets.SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nTryCount, se, _session);
                    }
                }
                return resultIdentities;
            }
            catch (Exception ex)
            {
                // This variant logs the GUID along with the exception, through the format overload
                // of DoLog.
                Logger.DoLog(Logger.LogLevel.Error, "PrivateHelpers.QueryRecipesContainingBoardGroupGuid({0}): Got exception: {1}", strBoardGroupGuid, ex);
                throw;
            }
        }

        /// <summary>
        /// Called on every attempt, so a retry asks SessionManager for the channel again instead of
        /// reusing one from a failed attempt.
        /// </summary>
        private IPrivateHelpers GetChannel()
        {
            return SessionManager.GetChannel<IPrivateHelpers>("IPrivateHelpers", _session);
        }
    }

    #endregion
}
