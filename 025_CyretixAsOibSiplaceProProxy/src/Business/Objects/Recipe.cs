/*
 * Represents a recipe held by a remote service as a local proxy object, whose data is filled from
 * service contracts by LoadData or Load. The public constructors create a new recipe on the
 * service through GetChannel, either in the session's temporary recipe folder or in a given
 * folder, each inside a TransactionScope with a retry loop that hands communication and socket
 * failures to ReliableChannelHelper and logs and rethrows anything else. GetNormalizedBoardContent
 * uses the same retry pattern for a read. GetRecipeLinkReference resolves a sub-object by OID,
 * first through the session's object cache and then by walking boards and placement lists that
 * LoadBoardsAndPlacementLists gathers from both board element lists into two per-instance lists.
 * On deserialization the object attaches to the deserialization session, registers itself in the
 * static cache when it is a resource object, and then restores its parent links.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Collections;
using System.Net.Sockets;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	[Serializable]
    [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]	
	public sealed partial class Recipe : ServerObjectBase, IReferableNamedObject, IDeserializationCallback
		{
		#region business logic
		private Setup _fieldSetup;
		private DictionaryProxy<int, string> _fieldComments;
		private ListProxy<BoardElement> _fieldBoardElements;
		private ListProxy<BoardElement> _fieldBoard2Elements;
		private AdditionalOperationInformation _fieldAdditionalOperationInformation;
		private ListProxy<WaferLevelPackageBoardElement> _fieldWaferLevelPackageBoardElements;
		private ListProxy<ExternalLink> _fieldExternalLinks;
		private PrinterSetup _fieldPrinterSetup;

		/// <summary>
		/// These two lists are filled only by LoadBoardsAndPlacementLists, which appends each board
		/// or placement list once; they are never cleared here, so entries gathered for one lookup
		/// stay available to later GetRecipeLinkReference calls.
		/// </summary>
		private readonly List<Board> _listBoards = new List<Board>();
		private readonly List<PlacementList> _listPlacementLists = new List<PlacementList>();
		
		private ConveyorLaneType _fieldConveyorLane = global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ConveyorLaneType.RightLane;
				
		private readonly Coupler _fieldSetupId = new Coupler();

		private int _fieldRecipeCycleTime = 0;
			
		private bool _fieldGenerateTraceInformation = false;
			
		private double _fieldAverageUtilization = -1;

		private bool _fieldEnableProxyMode = false;
		
		private SplitTableMode _fieldSplitTableModeSetting = SplitTableMode.IgnoreSplitLevel;

		private LotSizeCountUnit _fieldLotSizeCountUnit = LotSizeCountUnit.CountBoards;

		private RecipeHandling _fieldSpecialHandling = RecipeHandling.None;

		private int _fieldFractionNumber = 0;

		private int _fieldFractionCount = 1;

		[Model(false)]
		public Architecture.BaseClasses.NamedObjectBase AsNamedObjectBase
		{
			// Returns the same instance typed as its base class, giving callers the
			// NamedObjectBase view without a cast.
			get { return this; }
		}

		public string LineName
		{
			// Falls back to an empty string, not null, when no setup is assigned; the path is read
			// through the setup's Line.
			get { return Setup != null ? Setup.Line.FullPath : string.Empty; }
		}

		public string SetupName
		{
			// Same empty-string fallback as LineName, but returns the setup's own path instead of
			// its line's.
			get { return Setup != null ? Setup.FullPath : string.Empty; }
		}
		                                  
		        /// <summary>
		        /// Rule-check hook with an empty body: any combination of the two flags is accepted
		        /// and nothing is changed.
		        /// </summary>
		        private static void OnSetAllFixedBusinessRuleCheck(bool bSetFeedersFixed, bool bSetComponentsFixed)
        { //none atm 
        }
        /// <summary>
        /// Counterpart of the fixed-state hook for the unfixed case, equally without effect for any
        /// flag combination.
        /// </summary>
        private static void OnSetAllUnFixedBusinessRuleCheck(bool bSetFeedersUnFixed, bool bSetComponentsUnFixed)
        { //none atm 
        }

		/// <summary>
		/// Pass-through hook: the combined board width comes back unchanged, e.g. 250.0 in gives
		/// 250.0 out.
		/// </summary>
		private static double OnGetCombinedBoardWidthBusinessRuleCheck(double dValue)
		{ //none atm
			return dValue;
		}
		/// <summary>
		/// Pass-through hook for the combined board length, returning its input as is.
		/// </summary>
		private static double OnGetCombinedBoardLengthBusinessRuleCheck(double dValue)
		{ //none atm
			return dValue;
		}
				
		/// <summary>
		/// Collects the distinct placement lists of a panel and, depth first, of all its nested
		/// child panels. The panel's own list, when present, comes first, followed by those of each
		/// child in the dictionary's enumeration order. Example: a panel with list L1 whose
		/// children carry L2 and L1 yields [L1, L2]. matrix and its Panel must be non-null.
		/// </summary>
		private static List<PlacementList> RecursiveGetPlacementList(PanelMatrix matrix)
		{
			List<PlacementList> listReturn = new List<PlacementList>();
			if (matrix.Panel.PlacementList != null)
			{
				if(!listReturn.Contains(matrix.Panel.PlacementList))
					listReturn.Add(matrix.Panel.PlacementList);
			}

			// Each child's result is merged in with a linear Contains check, keeping the first
			// occurrence, so the order follows the walk.
			foreach (KeyValuePair<string, PanelMatrix> pair in 
					matrix.Panel.ChildPanels)
			{
				 foreach(PlacementList placeList in 
						 RecursiveGetPlacementList(pair.Value))
				 {
					 if (!listReturn.Contains(placeList))
					 {
						 listReturn.Add(placeList);
					 }
				 }
			}
			return listReturn;
		}

		/// <summary>Gets the normalized board content of the recipe from the service.
		/// </summary>
		/// <returns>Returns optimization links to the service proxy</returns>
		public OptimizationLinks GetNormalizedBoardContent()
		{
			// This instance is returned unloaded if every attempt fails with a communication or
			// socket error, so callers then get an empty result rather than an exception.
			OptimizationLinks resultLinksProxy = new OptimizationLinks();
			int i = 0;
			// HandleCommunicationError gets the attempt counter by reference and decides how it
			// advances; the loop is left through break on success, through a rethrow, or when the
			// counter reaches MaxNumberOfRetryAttempts.
			while (i < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					// The service is queried by this recipe's OID, and the contract result is
					// converted into the proxy by LoadData, which also receives this recipe.
					Contracts.Data.Business.Objects.OptimizationLinks resultLinks = GetChannel().GetNormalizedBoardContent(OID);
					resultLinksProxy.LoadData(resultLinks, this);
                    break;
				}
				catch (CommunicationException e)
				{
                    ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                }
				catch (SocketException e)
				{
                    ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                }
				catch (Exception e)
				{
                    // Any other exception is logged and rethrown unchanged, which ends the retries
                    // at once.
                    Logger.DoLog("Recipe.GetNormalizedBoardContent(): Got exception!", Logger.LogLevel.Error, e);
					throw;
				}
			}

		    return resultLinksProxy;
		}

		/// <summary>
		/// Adds every distinct board from the given elements to _listBoards and every distinct
		/// placement list of the produced side to _listPlacementLists. A null sequence is ignored,
		/// and elements without a board are skipped. Repeated calls only add what is new.
		/// </summary>
		private void LoadBoardsAndPlacementLists(IEnumerable<BoardElement> boardElements)
		{

			//loading was too slow, fast backdoor.
			if (boardElements == null)
				return;

			foreach (BoardElement boardElement in boardElements)
			{
				Board board = boardElement.Board;
				if (board != null)
				{
					if(!_listBoards.Contains(board))
					{
						_listBoards.Add(board);
					}

					// Only the side being produced is searched: Bottom reads BottomSide, and every
					// other BoardSide value falls through to TopSide. A board produced on both
					// sides by two elements contributes both sides' lists.
					if (boardElement.BoardSideProduced == global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide.Bottom)
					{
						// The side's own list is taken first, then the lists of its child panels
						// via RecursiveGetPlacementList, all deduplicated against what earlier
						// calls already stored.
						PlacementList placementList = boardElement.Board.BottomSide.PlacementList;
						if ( placementList != null )
						{ 
							if(!_listPlacementLists.Contains(placementList))
							{
								_listPlacementLists.Add(placementList);
							}
						}
						foreach (KeyValuePair<string, PanelMatrix> pair in boardElement.Board.BottomSide.ChildPanels)
						{
							foreach (var placeList in RecursiveGetPlacementList(pair.Value))
							{
								if (!_listPlacementLists.Contains(placeList)) _listPlacementLists.Add(placeList);
							}
						}
					}
					else
					{
						PlacementList placementList = boardElement.Board.TopSide.PlacementList;
						if ( placementList != null )
						{ 
							if(!_listPlacementLists.Contains(placementList))
							{
								_listPlacementLists.Add(placementList);
							}
						}
						foreach (KeyValuePair<string, PanelMatrix> pair in boardElement.Board.TopSide.ChildPanels)
						{
							foreach (var placeList in RecursiveGetPlacementList(pair.Value))
							{
								if (!_listPlacementLists.Contains(placeList)) _listPlacementLists.Add(placeList);
							}
						}
					}

				}
			}
			
		}

		/// <summary>
		/// Resolves a sub-object by OID in up to three stages, timing and logging the lookup;
		/// bBoard chooses whether boards or placement lists are searched in the last stage. Stage
		/// one asks the session cache. On a miss, both board element lists are loaded into the
		/// local lists and the cache is asked again. Only then are the gathered containers searched
		/// one by one. Returns null when every stage fails.
		/// </summary>
		internal T GetRecipeLinkReference<T>(int nRefOid, bool bBoard) where T : NonServerObjectBase
		{
            Logger.DoLog("GetRecipeLinkReference({0}, {1}) started", nRefOid, bBoard);
            var watch = new PerformanceTrace(true);

			T objoReturn = SessionInstance.ObjectCache.GetSubObject<T>(nRefOid, false); //this is enough for cache direct return
			if (objoReturn == null)
			{
                // Both lists are loaded before the second cache query, so the fallback search
                // below covers boards from either board element list.
                LoadBoardsAndPlacementLists(BoardElements);
                LoadBoardsAndPlacementLists(Board2Elements);

                objoReturn = SessionInstance.ObjectCache.GetSubObject<T>(nRefOid, false);
                if (objoReturn == null)
                {
					//both explicit load and cache "misses" all objects, only thing left is checking the boards
					if(bBoard)
					{
						foreach (Board board in _listBoards)
						{
							// The first container reporting a match wins. Because the result is
							// cast with as, a match of a type other than T gives null but still
							// ends the search.
							IObject objoResult = board.InternalFindSubObject(nRefOid);
							if (objoResult != null)
							{
								objoReturn = objoResult as T;
								break;
							}
						}
					}
					else
					{
						// Same first-match search, over the gathered placement lists instead of
						// boards.
						foreach (PlacementList board in _listPlacementLists)
						{
							IObject objoResult = board.InternalFindSubObject(nRefOid);
							if (objoResult != null)
							{
								objoReturn = objoResult as T;
								break;
							}
						}
				}
				}
			}


            watch.Stop();
            // The elapsed time covers all stages, so a direct cache hit and a full search are
            // distinguishable in the log.
            Logger.DoLog("GetRecipeLinkReference took {0} ms and got {1}.", watch.ElapsedMiliseconds, objoReturn == null ? "nothing" : objoReturn.ObjectTypeName);
			return objoReturn;
		}

		[DefaultValue(1),Documentation("Quantity of PCB's (Printed Circuit Boards) to be produced. " +
				 " Default: 1.Note: -1 indicates an infinite number of boards shall be produced. Caution: Do not use '0' as it is not used by optimization." +
				 "This value can be used to mark, a recipe with the planed count. This value is not sent to the station." +
				 "The optimizer takes this value into account, when a Job with different Recipes with different LotSizes is optimized. " +
				 "The optimization for the recipes with the highest LotSizes should be the best.")]
		[Model(true)]
		public int LotSize
		{
			// LotSize has no field of its own: reads and writes go straight to LotSizeBoards, so
			// both names always show the same value.
			get { return LotSizeBoards; }
			set { LotSizeBoards = value; }
		}

        /// <summary>
        /// Rule-check hook that returns the service's answer unchanged; nCompare does not affect
        /// the result.
        /// </summary>
        private bool OnDoesPCBCountMatchBusinessRuleCheck( bool proxyReturn, int nCompare )
        {
            return proxyReturn;
        }

        private void OnBusinessRuleCheckSetQuantityUnlimited()
        {
            // Setting an unlimited quantity calls BusinessRuleReload and does nothing else here.
            BusinessRuleReload();
        }

        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Attaches the object to the session used during deserialization before any cache work
            // is done.
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            // Only resource objects are registered as static cache entries under their OID; other
            // objects are left out of the static cache.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticObject(OID, this);
            }
            // Parent links are restored last, after the session and the cache entry are in place.
            SetParentsAfterDeserialization();
        }
        #endregion

        #region Old interface
#pragma warning disable 1591
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Recipe(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Recipe()
        {
            #region Object store declares
			// All creation work runs inside one TransactionScope. Commit is reached when the retry
			// loop ends without an exception, whether by a successful break or by running out of
			// attempts. A rethrown exception leaves the scope without committing.
			using (TransactionScope transientOperation = new TransactionScope(SessionInstance))
			{
				int i = 0;
				while (i < SessionInstance.MaxNumberOfRetryAttempts)
				{
				try
				{
					// When the service is marked down and the session is not initializing,
					// ForceCheckAlive gets the counter by reference, and the attempt restarts
					// without calling the service.
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						continue;
					}
					// Without a folder argument, the recipe is created in the session's temporary
					// recipe folder, as the doc comments on the session-based constructors
					// describe.
					Int32 nFolder_OID = SessionInstance.GetTempFolder(ObjectServerType.Recipe).OID;
					// The service creates the recipe and returns its data, which LoadData copies
					// into this proxy.
					LoadData(GetChannel().CreateFromFolder(nFolder_OID));
                    // A successful call marks the service alive again, so later attempts and
                    // operations skip the liveness branch above.
                    SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException e)
				{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
				}
				catch (SocketException e)
				{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch (Exception e)
					{
						Logger.DoLog("Recipe(): Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
				transientOperation.Commit();
			}

			#endregion
        }

        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use RecipeProxyBiz.Folder folder, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Recipe(Folder folder)
        {
            #region Object store declares
			using (TransactionScope transientOperation = new TransactionScope(SessionInstance))
			{
				int i = 0;
				while (i < SessionInstance.MaxNumberOfRetryAttempts)
				{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						continue;
					}
					// Differs from the parameterless form only in using the given folder's OID. A
					// null folder throws NullReferenceException here, which the generic catch logs
					// and rethrows.
					Int32 nFolder_OID = folder.OID;
					LoadData(GetChannel().CreateFromFolder(nFolder_OID));
                    SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException e)
				{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
				}
				catch (SocketException e)
				{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch (Exception e)
					{
						Logger.DoLog("Recipe(ProxyBiz.Folder folder): Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
				transientOperation.Commit();
			}
			#endregion
        }

        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Recipe(string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Recipe(string strName, string strUserText)
        {
            #region Object store declares
			using (TransactionScope transientOperation = new TransactionScope(SessionInstance))
			{
				int i = 0;
				while (i < SessionInstance.MaxNumberOfRetryAttempts)
				{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						continue;
					}
					Int32 nFolder_OID = SessionInstance.GetTempFolder(ObjectServerType.Recipe).OID;
					// The name and user text go to the service in the same call as the temp-folder
					// OID, so no separate rename step follows.
					LoadData(GetChannel().CreateFromFolderWithNameUserText(
                        nFolder_OID,
                        strName,
                        strUserText
                        ));
                    SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException e)
				{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
				}
				catch (SocketException e)
				{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch (Exception e)
					{
						Logger.DoLog("Recipe(string strName,string strUserText): Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
				transientOperation.Commit();
			}
			#endregion
        }

        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Recipe(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Recipe(Folder folder, string strName, string strUserText)
        {
            #region Object store declares
			using (TransactionScope transientOperation = new TransactionScope(SessionInstance))
			{
				int i = 0;
				while (i < SessionInstance.MaxNumberOfRetryAttempts)
				{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						continue;
					}
					// Combines the given folder with the name and user text in a single service
					// call.
					LoadData( GetChannel().CreateFromFolderWithNameUserText(folder.OID,
                        strName,
                        strUserText
                        ));
                    SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException e)
				{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
				}
				catch (SocketException e)
				{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch (Exception e)
					{
						Logger.DoLog("Recipe(ProxyBiz.Folder folder,string strName,string strUserText): Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
				transientOperation.Commit();
			}
            #endregion
        }

        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Recipe(ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Recipe(Folder folder, string strName)
        {
            #region Object store declares
			using (TransactionScope transientOperation = new TransactionScope(SessionInstance))
			{
				int i = 0;
				while (i < SessionInstance.MaxNumberOfRetryAttempts)
				{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						continue;
					}
					// Sends only the name with the folder's OID; no user text is passed.
					LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
                    SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException e)
				{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
				}
				catch (SocketException e)
				{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch (Exception e)
					{
						Logger.DoLog("Recipe(ProxyBiz.Folder folder,string strName): Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
				transientOperation.Commit();
			}
            #endregion
        }
#pragma warning restore 1591


        /// <summary>Creates a new Recipe object and save it to the temporary folder.
		/// <b>Notice:</b> This object will be moved to the server when save operation will be performed. 
        /// Please see <see cref="Architecture.BaseClasses.NamedObjectBase.Save()">Save()</see> or <see cref="Architecture.BaseClasses.NamedObjectBase.Save(Session)">Save(Session)</see> for details.
        /// </summary>
        /// <param name="session">The object must have the same session object as the <c cref="session">Session</c> used as argument.</param>
        public Recipe(Session session) : base(session)
        {
            #region Object store declares
            // Same create-in-temp-folder sequence as the obsolete parameterless form, run after
            // base(session) has received the given session.
            using (TransactionScope transientOperation = new TransactionScope(SessionInstance))
			{
				int i = 0;
				while (i < SessionInstance.MaxNumberOfRetryAttempts)
				{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						continue;
					}
					Int32 nFolder_OID = SessionInstance.GetTempFolder(ObjectServerType.Recipe).OID;
					LoadData(GetChannel().CreateFromFolder(nFolder_OID));
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException e)
				{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
				}
				catch (SocketException e)
				{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch (Exception e)
					{
						Logger.DoLog("Recipe(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
				transientOperation.Commit();
			}
            #endregion
        }

        /// <summary>Creates a new Recipe object in the given folder.
		/// <b>Notice:</b> This object will be moved to the server when save operation will be performed. 
        /// Please see <see cref="Architecture.BaseClasses.NamedObjectBase.Save()">Save()</see> or <see cref="Architecture.BaseClasses.NamedObjectBase.Save(Session)">Save(Session)</see> for details.
        /// </summary>
        /// <param name="session">The object must have the same session object as the <c cref="session">Session</c> used as argument.</param>
        public Recipe(Folder folder, Session session) : base(session)
        {
            #region Object store declares
            // Same sequence as the obsolete folder constructor, creating the recipe in the given
            // folder after base(session) has run.
            using (TransactionScope transientOperation = new TransactionScope(SessionInstance))
			{
				int i = 0;
				while (i < SessionInstance.MaxNumberOfRetryAttempts)
				{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						continue;
					}
					Int32 nFolder_OID = folder.OID;
					LoadData(GetChannel().CreateFromFolder(nFolder_OID));
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException e)
				{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
				}
				catch (SocketException e)
				{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch (Exception e)
					{
						Logger.DoLog("Recipe(ProxyBiz.Folder folder, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
				transientOperation.Commit();
			}
			#endregion
        }

        /// <summary>Creates a new Recipe object and save it to the temporary folder.
		/// <b>Notice:</b> This object will be moved to the server when save operation will be performed. 
        /// Please see <see cref="Architecture.BaseClasses.NamedObjectBase.Save()">Save()</see> or <see cref="Architecture.BaseClasses.NamedObjectBase.Save(Session)">Save(Session)</see> for details.
        /// </summary>
        /// <param name="session">The object must have the same session object as the <c cref="session">Session</c> used as argument.</param>
        public Recipe(string strName,string strUserText, Session session) : base(session)
        {
            #region Object store declares
            // Temp-folder creation with name and user text, following the same retry and commit
            // rules as the other constructors.
            using (TransactionScope transientOperation = new TransactionScope(SessionInstance))
			{
				int i = 0;
				while (i < SessionInstance.MaxNumberOfRetryAttempts)
				{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						continue;
					}
					Int32 nFolder_OID = SessionInstance.GetTempFolder(ObjectServerType.Recipe).OID;
					LoadData(GetChannel().CreateFromFolderWithNameUserText(
                        nFolder_OID,
                        strName,
                        strUserText
                        ));
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException e)
				{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
				}
				catch (SocketException e)
				{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch (Exception e)
					{
						Logger.DoLog("Recipe(string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
				transientOperation.Commit();
			}
			#endregion
        }

        /// <summary>Creates a new Recipe object in the given folder.
		/// <b>Notice:</b> This object will be moved to the server when save operation will be performed. 
        /// Please see <see cref="Architecture.BaseClasses.NamedObjectBase.Save()">Save()</see> or <see cref="Architecture.BaseClasses.NamedObjectBase.Save(Session)">Save(Session)</see> for details.
        /// </summary>
        /// <param name="session">The object must have the same session object as the <c cref="session">Session</c> used as argument.</param>
        public Recipe(Folder folder, string strName,string strUserText, Session session) : base(session)
        {
            #region Object store declares
            // Given folder, name and user text in one service call, with the same retry and commit
            // rules.
            using (TransactionScope transientOperation = new TransactionScope(SessionInstance))
			{
				int i = 0;
				while (i < SessionInstance.MaxNumberOfRetryAttempts)
				{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						continue;
					}
					LoadData( GetChannel().CreateFromFolderWithNameUserText(folder.OID,
                        strName,
                        strUserText
                        ));
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException e)
				{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
				}
				catch (SocketException e)
				{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch (Exception e)
					{
						Logger.DoLog("Recipe(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
				transientOperation.Commit();
			}
			#endregion
        }

        /// <summary>Creates a new Recipe object with the given name in the given folder.
		/// <b>Notice:</b> This object will be moved to the server when save operation will be performed. 
        /// Please see <see cref="Architecture.BaseClasses.NamedObjectBase.Save()">Save()</see> or <see cref="Architecture.BaseClasses.NamedObjectBase.Save(Session)">Save(Session)</see> for details.
        /// </summary>
        /// <param name="session">The object must have the same session object as the <c cref="session">Session</c> used as argument.</param>
        public Recipe(Folder folder, string strName, Session session) : base(session)
        {
            #region Object store declares

            // Given folder and name only; a failure other than a communication or socket error is
            // logged and rethrown without a commit.
            using (TransactionScope transientOperation = new TransactionScope(SessionInstance))
			{
				int i = 0;
				while (i < SessionInstance.MaxNumberOfRetryAttempts)
				{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						continue;
					}
					LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException e)
				{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
				}
				catch (SocketException e)
				{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch (Exception e)
					{
						Logger.DoLog("Recipe(ProxyBiz.Folder folder,string strName, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
				transientOperation.Commit();
			}

            #endregion
        }
		#endregion

        #region internal
        internal Recipe(int nOid, Session session) : base(session)
        {
            // Loads an existing recipe by its OID instead of creating a new one on the service.
            Load(nOid);  
        }

        internal Recipe(string strPath, Session session) : base(session)
        {
          // Loads an existing recipe by its path instead of its OID.
          Load(strPath);
        }

        internal Recipe(Contracts.Data.Business.Objects.Recipe data, Session session) : base(session)
        {
            // Fills the proxy from contract data already at hand, with no service call in this
            // constructor.
            LoadData(data);  
        }

        internal Recipe(Contracts.Data.Architecture.BaseClasses.NamedObjectBase data, Session session) : base(session)
        {
            // The cast throws InvalidCastException when data is a NamedObjectBase contract of any
            // type other than Recipe.
            LoadData((Contracts.Data.Business.Objects.Recipe)data);  
        }

        #endregion
		/// <summary>
		/// Readonly and created together with the object, so this field never refers to a different
		/// Coupler instance.
		/// </summary>
		private readonly Coupler _fieldPrinterSetupId = new Coupler();

	    private bool _fieldCheckIntegrityForAllConveyorLanes = true;
	}
}
