/*
 * Creates and looks up board-side proxies that mirror a server object over a service channel. The
 * creating constructors build a data-contract object from the supplied values, send it through
 * GetChannel, and apply the returned data with LoadData. Communication and socket failures are
 * retried under a counter that ReliableChannelHelper advances by reference. The internal
 * constructors wrap data already received for a parent and register the object in that parent's
 * sub-object cache. The lookup methods walk the nested panel-matrix tree depth first to find
 * panels holding a component placement or ink-spot reference, while OnLoadData and the
 * deserialization callback restore typed fields, session and parents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;

using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;


namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	public sealed partial class BoardSide: NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
	{
		#region Constructors
		///		<summary>
		///		This constructor only works when connecting to one SPI adapter.
		///		Please use BoardSide(ProxyArch.Session session) if you are connecting to more than one adapter.
		///		</summary>
		///		<param name="dOffsetZeroPointX">>Nullable<double></param>
		///		<param name="dOffsetZeroPointY">>Nullable<double></param>
		///		<param name="bOmit">>Nullable<bool></param>
		///		<param name="objPlacementList">PlacementList</param>
		///		<param name="objColor">>Nullable<System.Drawing.Color></param>
		///		<param name="objCoordSys">>Nullable<ProxyBizTypes.CoordSys></param>
		///		<param name="dStandoff">>Nullable<double></param>
		///		<param name="dPrintFrontLimit">>Nullable<double></param>
		///		<param name="dPrintRearLimit">>Nullable<double></param>
		///		<param name="strGlobalInkSpotRef">string</param>
		///		<param name="bTransparent">>Nullable<bool></param>
		///		<param name="objDefaultBoardOrientation">>Nullable<ProxyBizTypes.BoardOrientation></param>
		///		<param name="strGlobalDetectionInkSpotRef">string</param>
		///		<param name="dInterferingEdgeZ">>Nullable<double></param>
		///		<param name="bUseExtendedFiducialSet">>Nullable<bool></param>
		///		<param name="objSupportPinList">SupportPinList</param>
		///		<param name="bWarpageMode">>Nullable<bool></param>
		///		<param name="dWarpageMaximum">>Nullable<double></param>
		///		<param name="bComponentShortageTracking">>Nullable<bool></param>
		///		<param name="bBoardGrouping">>Nullable<bool></param>
		///		<param name="strProductGroupName">string</param>
		///		<param name="strGroupGuid">string</param>
		///		<param name="strName">string</param>

		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use BoardSide(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public BoardSide(double? dOffsetZeroPointX, double? dOffsetZeroPointY, bool? bOmit, PlacementList objPlacementList, System.Drawing.Color? objColor, CoordSys? objCoordSys, double? dStandoff, double? dPrintFrontLimit, double? dPrintRearLimit, string strGlobalInkSpotRef, bool? bTransparent, BoardOrientation? objDefaultBoardOrientation, string strGlobalDetectionInkSpotRef, double? dInterferingEdgeZ, bool? bUseExtendedFiducialSet, SupportPinList objSupportPinList, bool? bWarpageMode, double? dWarpageMaximum, bool? bComponentShortageTracking, bool? bBoardGrouping, string strProductGroupName, string strGroupGuid, string strName)
		{
			// The message is a fixed literal. The argument names and casts appear in it only as
			// text, so no argument value is read or formatted here.
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting BoardSide(dOffsetZeroPointX,dOffsetZeroPointY,bOmit,objPlacementList==null?0:objPlacementList.OID,objColor,(DataContractBizTypes.CoordSys)(int)objCoordSys,dStandoff,dPrintFrontLimit,dPrintRearLimit,strGlobalInkSpotRef,bTransparent,(DataContractBizTypes.BoardOrientation)(int)objDefaultBoardOrientation,strGlobalDetectionInkSpotRef,dInterferingEdgeZ,bUseExtendedFiducialSet,objSupportPinList==null?0:objSupportPinList.OID,bWarpageMode,dWarpageMaximum,bComponentShortageTracking,bBoardGrouping,strProductGroupName,strGroupGuid,strName)");
			}
			// The whole create runs inside a scope bound to the session. Commit is reached only
			// when the loop exits normally, so an exception rethrown below leaves the scope
			// through Dispose without Commit.
			using (TransactionScope transaction = new TransactionScope(SessionInstance))
			{
				// The loop header has no increment. nRetryNr advances only through the ref calls
				// to ReliableChannelHelper, and the successful path leaves by break. If those
				// calls drive the counter to MaxNumberOfRetryAttempts, the loop ends without a
				// create and control falls through to Commit.
				for(int nRetryNr=0; nRetryNr<SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						// Do not send to the server when the service interface is not ready.
						if (!SessionInstance.IsServiceAlive)
						{
							// No data object is built on this path. The counter is passed by ref
							// so the helper can account for the attempt, and the next pass tests
							// IsServiceAlive again.
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref  nRetryNr);
						}
						else
						{
							// The contract object is rebuilt on every pass, so a retry sends the
							// same values again. Each field below is copied only when its argument
							// carries a value, so a null argument leaves that field at whatever
							// the contract type holds by default.
							Contracts.Data.Business.Objects.BoardSide _dataObj = new Contracts.Data.Business.Objects.BoardSide();
							if(dOffsetZeroPointX.HasValue)
							{
								_dataObj.OffsetZeroPointX=dOffsetZeroPointX.Value;
							}
							if(dOffsetZeroPointY.HasValue)
							{
								_dataObj.OffsetZeroPointY=dOffsetZeroPointY.Value;
							}
							if(bOmit.HasValue)
							{
								_dataObj.Omit=bOmit.Value;
							}
							if(objPlacementList!=null)
							{
								// Related lists are sent by their OID, not as objects, and a null
								// list leaves the field unset.
								_dataObj.PlacementList = objPlacementList.OID;
							}
							if(objColor.HasValue)
							{
								_dataObj.Color=objColor.Value;
							}
							if(objCoordSys.HasValue)
							{
								// As in the session overload, the enum is sent as its integer
								// value through CoordSys_Int.
								_dataObj.CoordSys_Int=(int)objCoordSys.Value;
							}
							if(dStandoff.HasValue)
							{
								_dataObj.Standoff=dStandoff.Value;
							}
							if(dPrintFrontLimit.HasValue)
							{
								_dataObj.PrintFrontLimit=dPrintFrontLimit.Value;
							}
							if(dPrintRearLimit.HasValue)
							{
								_dataObj.PrintRearLimit=dPrintRearLimit.Value;
							}
							// Strings are tested only for null, so an empty string is still sent
							// as a value.
							if(strGlobalInkSpotRef!=null)
							{
								_dataObj.GlobalInkSpotRef=strGlobalInkSpotRef;
							}
							if(bTransparent.HasValue)
							{
								_dataObj.Transparent=bTransparent.Value;
							}
							if(objDefaultBoardOrientation.HasValue)
							{
								_dataObj.DefaultBoardOrientation_Int=(int)objDefaultBoardOrientation.Value;
							}
							if(strGlobalDetectionInkSpotRef!=null)
							{
								_dataObj.GlobalDetectionInkSpotRef=strGlobalDetectionInkSpotRef;
							}
							if(dInterferingEdgeZ.HasValue)
							{
								_dataObj.InterferingEdgeZ=dInterferingEdgeZ.Value;
							}
							if(bUseExtendedFiducialSet.HasValue)
							{
								_dataObj.UseExtendedFiducialSet=bUseExtendedFiducialSet.Value;
							}
							if(objSupportPinList!=null)
							{
								_dataObj.SupportPinList = objSupportPinList.OID;
							}
							if(bWarpageMode.HasValue)
							{
								_dataObj.WarpageMode=bWarpageMode.Value;
							}
							if(dWarpageMaximum.HasValue)
							{
								_dataObj.WarpageMaximum=dWarpageMaximum.Value;
							}
							if(bComponentShortageTracking.HasValue)
							{
								_dataObj.ComponentShortageTracking=bComponentShortageTracking.Value;
							}
							if(bBoardGrouping.HasValue)
							{
								_dataObj.BoardGrouping=bBoardGrouping.Value;
							}
							if(strProductGroupName!=null)
							{
								_dataObj.ProductGroupName=strProductGroupName;
							}
							if(strGroupGuid!=null)
							{
								_dataObj.GroupGuid=strGroupGuid;
							}
							if(strName!=null)
							{
								_dataObj.Name=strName;
							}
							// The server creates the object from the initial data and returns its
							// data, which LoadData applies to this proxy. The break then leaves
							// the retry loop so Commit runs.
							var resRemote = GetChannel().CreateWithInitialData(_dataObj);
							LoadData(resRemote);
							break;
						}
					}
					catch(CommunicationException e)
					{
						// Channel faults go to the helper along with the shared counter. The loop
						// tries again only while the counter stays under the limit.
						ReliableChannelHelper.HandleCommunicationError(ref  nRetryNr, e, SessionInstance);
					}
					catch(SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref  nRetryNr, e, SessionInstance);
					}
					catch(Exception e)
					{
						// Any other failure is logged at CRITICAL and rethrown with a bare throw,
						// so the original stack trace is kept and the transaction scope is
						// disposed without Commit.
						Logger.DoLog("BoardSide(double? dOffsetZeroPointX,double? dOffsetZeroPointY,bool? bOmit,ProxyBiz.PlacementList objPlacementList,System.Drawing.Color? objColor,ProxyBizTypes.CoordSys? objCoordSys,double? dStandoff,double? dPrintFrontLimit,double? dPrintRearLimit,string strGlobalInkSpotRef,bool? bTransparent,ProxyBizTypes.BoardOrientation? objDefaultBoardOrientation,string strGlobalDetectionInkSpotRef,double? dInterferingEdgeZ,bool? bUseExtendedFiducialSet,ProxyBiz.SupportPinList objSupportPinList,bool? bWarpageMode,double? dWarpageMaximum,bool? bComponentShortageTracking,bool? bBoardGrouping,string strProductGroupName,string strGroupGuid,string strName): Got exception!",Logger.LogLevel.CRITICAL,e);
						throw;
					}
				}
				transaction.Commit();
			}
		}
		///		<summary>
		///		Constructor with parameter for initialization
		///		</summary>
		///		<param name="dOffsetZeroPointX">>Nullable<double></param>
		///		<param name="dOffsetZeroPointY">>Nullable<double></param>
		///		<param name="bOmit">>Nullable<bool></param>
		///		<param name="objPlacementList">PlacementList</param>
		///		<param name="objColor">>Nullable<System.Drawing.Color></param>
		///		<param name="objCoordSys">>Nullable<ProxyBizTypes.CoordSys></param>
		///		<param name="dStandoff">>Nullable<double></param>
		///		<param name="dPrintFrontLimit">>Nullable<double></param>
		///		<param name="dPrintRearLimit">>Nullable<double></param>
		///		<param name="strGlobalInkSpotRef">string</param>
		///		<param name="bTransparent">>Nullable<bool></param>
		///		<param name="objDefaultBoardOrientation">>Nullable<ProxyBizTypes.BoardOrientation></param>
		///		<param name="strGlobalDetectionInkSpotRef">string</param>
		///		<param name="dInterferingEdgeZ">>Nullable<double></param>
		///		<param name="bUseExtendedFiducialSet">>Nullable<bool></param>
		///		<param name="objSupportPinList">SupportPinList</param>
		///		<param name="bWarpageMode">>Nullable<bool></param>
		///		<param name="dWarpageMaximum">>Nullable<double></param>
		///		<param name="bComponentShortageTracking">>Nullable<bool></param>
		///		<param name="bBoardGrouping">>Nullable<bool></param>
		///		<param name="strProductGroupName">string</param>
		///		<param name="strGroupGuid">string</param>
		///		<param name="strName">string</param>
		///		<param name="session"><see cref="ProxyArch.Session"/> session</param>
		public BoardSide(double? dOffsetZeroPointX, double? dOffsetZeroPointY, bool? bOmit, PlacementList objPlacementList, System.Drawing.Color? objColor, CoordSys? objCoordSys, double? dStandoff, double? dPrintFrontLimit, double? dPrintRearLimit, string strGlobalInkSpotRef, bool? bTransparent, BoardOrientation? objDefaultBoardOrientation, string strGlobalDetectionInkSpotRef, double? dInterferingEdgeZ, bool? bUseExtendedFiducialSet, SupportPinList objSupportPinList, bool? bWarpageMode, double? dWarpageMaximum, bool? bComponentShortageTracking, bool? bBoardGrouping, string strProductGroupName, string strGroupGuid, string strName, Session session): base(session)
		{
			// This is the same fixed-literal message as the obsolete overload, and the session
			// parameter does not appear in it.
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting BoardSide(dOffsetZeroPointX,dOffsetZeroPointY,bOmit,objPlacementList==null?0:objPlacementList.OID,objColor,(DataContractBizTypes.CoordSys)(int)objCoordSys,dStandoff,dPrintFrontLimit,dPrintRearLimit,strGlobalInkSpotRef,bTransparent,(DataContractBizTypes.BoardOrientation)(int)objDefaultBoardOrientation,strGlobalDetectionInkSpotRef,dInterferingEdgeZ,bUseExtendedFiducialSet,objSupportPinList==null?0:objSupportPinList.OID,bWarpageMode,dWarpageMaximum,bComponentShortageTracking,bBoardGrouping,strProductGroupName,strGroupGuid,strName)");
			}
			// This runs the same create-and-retry sequence as the overload above. The only
			// difference is that SessionInstance here comes from the session handed to the base
			// constructor.
			using (TransactionScope transaction = new TransactionScope(SessionInstance))
			{
				for(int nRetryNr=0; nRetryNr<SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						// Do not send to the server when the service interface is not ready.
						if (!SessionInstance.IsServiceAlive)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref  nRetryNr);
						}
						else
						{
							Contracts.Data.Business.Objects.BoardSide _dataObj = new Contracts.Data.Business.Objects.BoardSide();
							if(dOffsetZeroPointX.HasValue)
							{
								_dataObj.OffsetZeroPointX=dOffsetZeroPointX.Value;
							}
							if(dOffsetZeroPointY.HasValue)
							{
								_dataObj.OffsetZeroPointY=dOffsetZeroPointY.Value;
							}
							if(bOmit.HasValue)
							{
								_dataObj.Omit=bOmit.Value;
							}
							if(objPlacementList!=null)
							{
								_dataObj.PlacementList = objPlacementList.OID;
							}
							if(objColor.HasValue)
							{
								_dataObj.Color=objColor.Value;
							}
							if(objCoordSys.HasValue)
							{
								_dataObj.CoordSys_Int=(int)objCoordSys.Value;
							}
							if(dStandoff.HasValue)
							{
								_dataObj.Standoff=dStandoff.Value;
							}
							if(dPrintFrontLimit.HasValue)
							{
								_dataObj.PrintFrontLimit=dPrintFrontLimit.Value;
							}
							if(dPrintRearLimit.HasValue)
							{
								_dataObj.PrintRearLimit=dPrintRearLimit.Value;
							}
							if(strGlobalInkSpotRef!=null)
							{
								_dataObj.GlobalInkSpotRef=strGlobalInkSpotRef;
							}
							if(bTransparent.HasValue)
							{
								_dataObj.Transparent=bTransparent.Value;
							}
							if(objDefaultBoardOrientation.HasValue)
							{
								_dataObj.DefaultBoardOrientation_Int=(int)objDefaultBoardOrientation.Value;
							}
							if(strGlobalDetectionInkSpotRef!=null)
							{
								_dataObj.GlobalDetectionInkSpotRef=strGlobalDetectionInkSpotRef;
							}
							if(dInterferingEdgeZ.HasValue)
							{
								_dataObj.InterferingEdgeZ=dInterferingEdgeZ.Value;
							}
							if(bUseExtendedFiducialSet.HasValue)
							{
								_dataObj.UseExtendedFiducialSet=bUseExtendedFiducialSet.Value;
							}
							if(objSupportPinList!=null)
							{
								_dataObj.SupportPinList = objSupportPinList.OID;
							}
							if(bWarpageMode.HasValue)
							{
								_dataObj.WarpageMode=bWarpageMode.Value;
							}
							if(dWarpageMaximum.HasValue)
							{
								_dataObj.WarpageMaximum=dWarpageMaximum.Value;
							}
							if(bComponentShortageTracking.HasValue)
							{
								_dataObj.ComponentShortageTracking=bComponentShortageTracking.Value;
							}
							if(bBoardGrouping.HasValue)
							{
								_dataObj.BoardGrouping=bBoardGrouping.Value;
							}
							if(strProductGroupName!=null)
							{
								_dataObj.ProductGroupName=strProductGroupName;
							}
							if(strGroupGuid!=null)
							{
								_dataObj.GroupGuid=strGroupGuid;
							}
							if(strName!=null)
							{
								_dataObj.Name=strName;
							}
							var resRemote = GetChannel().CreateWithInitialData(_dataObj);
							LoadData(resRemote);
							break;
						}
					}
					catch(CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref  nRetryNr, e, SessionInstance);
					}
					catch(SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref  nRetryNr, e, SessionInstance);
					}
					catch(Exception e)
					{
						// The logged signature includes the session parameter, so failures from
						// the two creating overloads can be told apart in the log.
						Logger.DoLog("BoardSide(double? dOffsetZeroPointX,double? dOffsetZeroPointY,bool? bOmit,ProxyBiz.PlacementList objPlacementList,System.Drawing.Color? objColor,ProxyBizTypes.CoordSys? objCoordSys,double? dStandoff,double? dPrintFrontLimit,double? dPrintRearLimit,string strGlobalInkSpotRef,bool? bTransparent,ProxyBizTypes.BoardOrientation? objDefaultBoardOrientation,string strGlobalDetectionInkSpotRef,double? dInterferingEdgeZ,bool? bUseExtendedFiducialSet,ProxyBiz.SupportPinList objSupportPinList,bool? bWarpageMode,double? dWarpageMaximum,bool? bComponentShortageTracking,bool? bBoardGrouping,string strProductGroupName,string strGroupGuid,string strName, ProxyArch.Session session): Got exception!",Logger.LogLevel.CRITICAL,e);
						throw;
					}
				}
				transaction.Commit();
			}
		}

		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use BoardSide(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public BoardSide()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting BoardSide()");
			}
			// No transaction scope wraps this constructor, and the counter is advanced only by the
			// helper calls.
			int nRetryNr = 0;
			while (nRetryNr < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					// Unlike the creating constructors, this test also lets the call through while
					// the session is initializing, even if the service is not yet marked alive.
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref  nRetryNr);
					}
					else
					{
						// After a Create that did not throw, the service is flagged alive and
						// return leaves the loop. If the helper calls instead drive the counter to
						// the limit, the loop ends and the constructor returns without having
						// loaded any data.
						LoadData(GetChannel().Create());
						SessionInstance.IsServiceAlive = true;
						return;
					}
				}
				catch(CommunicationException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref  nRetryNr, e, SessionInstance);
				}
				catch(SocketException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref  nRetryNr, e, SessionInstance);
				}
				catch(Exception e)
				{
					Logger.DoLog("BoardSide(): Got exception!",Logger.LogLevel.CRITICAL,e);
					throw;
				}
			}
		}

		/// <summary>
		/// This follows the same steps as the parameterless constructor, with SessionInstance taken
		/// from the given session.
		/// </summary>
		public BoardSide(Session session): base(session)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting BoardSide()");
			}
			int nRetryNr = 0;
			while (nRetryNr < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref  nRetryNr);
					}
					else
					{
						LoadData(GetChannel().Create());
						SessionInstance.IsServiceAlive = true;
						return;
					}
				}
				catch(CommunicationException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref  nRetryNr, e, SessionInstance);
				}
				catch(SocketException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref  nRetryNr, e, SessionInstance);
				}
				catch(Exception e)
				{
					Logger.DoLog("BoardSide(ProxyArch.Session session): Got exception!",Logger.LogLevel.CRITICAL,e);
					throw;
				}
			}
		}

		/// <summary>
		/// Wraps contract data already fetched for a parent, with no server call. LoadData runs
		/// before AddToServerObjectSubObjectCache, so the object is registered only after its
		/// fields are filled.
		/// </summary>
		internal BoardSide(Contracts.Data.Business.Objects.BoardSide data, IObject parent, Session session): base(session)
		{
			// The second argument to SetParent is true here and false in the association-id
			// overload.
			SetParent(parent, true);
			LoadData(data);
			AddToServerObjectSubObjectCache(parent);
		}

		internal BoardSide(Contracts.Data.Business.Objects.BoardSide data, IObject parent, AssociationId aid, Session session): base(session)
		{
			SetParent(parent, false);
			LoadData(data);
			// The association id is stored before the object is added to the parent's cache.
			_aid = aid;
			AddToServerObjectSubObjectCache(parent);
		}
		#endregion
		
		#region Proxy Methods
		
		/// <summary>
		/// Depth-first search. For each matrix, the panel's own placement list is scanned before
		/// its ChildPanels are searched, and the first panel whose list holds a placement equal to
		/// cp wins. A panel without a placement list is still descended into, and null means no
		/// panel at any depth matched.
		/// </summary>
		private Panel GetPanelFromComponentPlacement(ComponentPlacement cp, DictionaryProxy<string, PanelMatrix> panels)
        {
            foreach (PanelMatrix pm in panels.Values)
            {
                Panel panel = pm.Panel;
                if (panel.PlacementList != null)
                {
                    foreach (ComponentPlacement cplacement in panel.PlacementList.ComponentPlacements.Values)
                    {
                        if (cplacement.Equals(cp))
                        {
                            return panel;
                        }
                    }
                }

                Panel panelChild = this.GetPanelFromComponentPlacement(cp, panel.ChildPanels);
                if (panelChild != null)
                {
                    return panelChild;
                }
            }
            return null;
        }
		
		/// <summary>
		/// Collects every matching panel, starting from ChildPanels. An empty list means there was
		/// no match.
		/// </summary>
		public ArrayList GetPanelListFromComponentPlacement(ComponentPlacement cp)
		{
			ArrayList panels = new ArrayList();
			GetPanelListFromComponentPlacement(cp, ChildPanels, panels);
			return panels;
		}
		
		/// <summary>
		/// Unlike the single-result search, nothing stops at a match. Each equal placement adds the
		/// panel again, so a panel whose list holds cp twice appears twice. Children are always
		/// searched too, so nested matches are added after their parent.
		/// </summary>
		private void GetPanelListFromComponentPlacement(ComponentPlacement cp, DictionaryProxy<string, PanelMatrix> panels, ArrayList listPanels)
        {
            foreach (PanelMatrix pm in panels.Values)
            {
                Panel panel = pm.Panel;
                if (panel.PlacementList != null)
                {
                    foreach (ComponentPlacement cplacement in panel.PlacementList.ComponentPlacements.Values)
                    {
                        if (cplacement.Equals(cp))
                        {
                            listPanels.Add(panel);
                        }
                    }
                }
				this.GetPanelListFromComponentPlacement(cp, panel.ChildPanels,  listPanels);
            }
        }

		/// <summary>
		/// Row and column are discarded. The search starts from the panels of boardSide, not from
		/// this object's own panels.
		/// </summary>
		internal Panel GetPanelFromFiducialPlacement(BoardSide boardSide, string strRefDes)
		{
			int nRow = 0;
			int nColumn = 0;
			return GetPanelFromFiducialPlacement(boardSide, strRefDes, out nRow, out nColumn);
		}

		/// <summary>
		/// Row and column stay 0 when no panel matches.
		/// </summary>
		internal Panel GetPanelFromFiducialPlacement(BoardSide boardSide, string strRefDes, out int nRow, out int nColumn)
		{
			nRow = 0;
			nColumn = 0;
			return GetPanelFromFiducialPlacement(boardSide.ChildPanels, strRefDes, out nRow, out nColumn);
		}

		/// <summary>
		/// Returns an empty string when boardSide is null, when no panel holds strRefDes, or when
		/// the panel's ServerParent is not a PanelMatrix. Exceptions are logged and swallowed, so
		/// callers also get an empty string on failure.
		/// </summary>
		internal string GetPanelNameFromFiducialPlacement(BoardSide boardSide, string strRefDes)
		{
			try
			{
				if (boardSide != null)
				{
					int nRow, nCol;
					Panel panel = GetPanelFromFiducialPlacement(boardSide, strRefDes, out nRow, out nCol);
					if (panel != null)
					{
						// The name comes from the matrix that owns the found panel, indexed by the
						// row and column where the reference matched.
						PanelMatrix panelMatrix = panel.ServerParent as PanelMatrix;
						if (panelMatrix != null)
						{
							return panelMatrix.GetName(nRow, nCol);
						}
					}
				}
			}
			catch (Exception ex)
			{
				Logger.DoLog("GetPanelNameFromFiducialPlacement() got exception", Logger.LogLevel.CRITICAL, ex);
			}
			return "";
		}

		/// <summary>
		/// These business-rule hooks take the proxy result and hand it back unchanged, so their
		/// only effect is the call on this object or the session. The first two reload business
		/// rules, and the three after them register this board side with RequiresReloadOnRollback.
		/// </summary>
		private FiducialPlacement OnAddNewDetectionInkspotBusinessRuleCheck(FiducialPlacement proxyReturn, FiducialType fiducialType)
		{
			BusinessRuleReload();
			return proxyReturn;
		}

		private PanelMatrix OnCreateSubPanelBusinessRuleCheck(PanelMatrix proxyReturn, double dSizeX, double dSizeY, double dOffsetX, double dOffsetY)
		{
			BusinessRuleReload();
			return proxyReturn;
		}

		private FiducialPlacement OnAddNewFiducialBusinessRuleCheck(FiducialPlacement proxyReturn, FiducialType fiducialType, string strKeyRef)
		{
			SessionInstance.RequiresReloadOnRollback(this);
			return proxyReturn;
		}

		private FiducialPlacement OnAddNewInkspotBusinessRuleCheck(FiducialPlacement proxyReturn, FiducialType fiducialType, string strKeyRef)
		{
			SessionInstance.RequiresReloadOnRollback(this);
			return proxyReturn;
		}

		private FiducialPlacement OnAddNewGlobalInkspotBusinessRuleCheck(FiducialPlacement proxyReturn, FiducialType fiducialType)
		{
			SessionInstance.RequiresReloadOnRollback(this);
			return proxyReturn;
		}

		/// <summary>
		/// This is the public entry to the same depth-first search, started from the
		/// _fieldChildPanels field. Top-level matrices are scanned here, and deeper levels are
		/// handled by the private overload.
		/// </summary>
		public Panel GetPanelFromComponentPlacement(ComponentPlacement cp)
		{
			foreach (PanelMatrix pm in _fieldChildPanels.Values)
			{
				Panel panel = pm.Panel;
				if (panel.PlacementList != null)
				{
					foreach (ComponentPlacement cplacement in panel.PlacementList.ComponentPlacements.Values)
					{
						if (cplacement.Equals(cp))
						{
							return panel;
						}
					}
				}

				// A miss inside this panel's children falls through to the next top-level matrix.
				Panel panelChild = this.GetPanelFromComponentPlacement(cp, panel.ChildPanels);
				if (panelChild != null)
				{
					return panelChild;
				}
			}
			return null;
		}

		public Panel GetPanelFromFiducialPlacement(string strRefDes, out int nRow, out int nColumn)
		{
			// Searches from this object's own panels and reports the row and column of the match
			// through the out parameters.
			return GetPanelFromFiducialPlacement(_fieldChildPanels, strRefDes, out nRow, out nColumn);
		}

		/// <summary>
		/// Each matrix's own ink-spot references are checked before its panel's children. For
		/// example, a pair with key (2, 3) and a value equal to strRefDes returns pm.Panel with
		/// nRow 2 and nColumn 3. Matching uses string equality, so it is exact and case-sensitive.
		/// </summary>
		internal Panel GetPanelFromFiducialPlacement(DictionaryProxy<string, PanelMatrix> panels, string strRefDes, out int nRow, out int nColumn)
		{
			nRow = 0;
			nColumn = 0;
			foreach (PanelMatrix pm in panels.Values)
			{
				Panel panel = null;
				foreach(KeyValuePair<KeyValuePair<int, int>, string> pair in pm.PanelInkSpotReferences)
				{
					if (strRefDes == pair.Value)
					{
						nRow = pair.Key.Key;
						nColumn = pair.Key.Value;
						panel = pm.Panel;
						return panel;
					}
				}
				// The recursive call resets nRow and nColumn to 0 first, so after a miss at every
				// depth both outputs end at 0.
				panel = GetPanelFromFiducialPlacement(pm.Panel.ChildPanels, strRefDes, out nRow, out nColumn);
				if (panel != null)
				{
					return panel;
				}
			}
			return null;
		}

		/// <summary>
		/// Convenience overload that drops the row and column.
		/// </summary>
		public Panel GetPanelFromFiducialPlacement(string strRefDes)
		{
			int nRow, nColumn;
            return GetPanelFromFiducialPlacement(_fieldChildPanels, strRefDes, out nRow, out nColumn);
		}
        
		/// <summary>
		/// ContainsKey is checked first, so an unknown reference returns null. The lookup reads the
		/// fiducial placements of InkSpotList.
		/// </summary>
		public FiducialPlacement GetFiducialPlacement(string strRefDes)
		{
			DictionaryProxy<string, FiducialPlacement> fidPlacementCollection = this.InkSpotList.FiducialPlacements;
			if (fidPlacementCollection.ContainsKey(strRefDes))
			{
				return fidPlacementCollection[strRefDes];
			}
			return null;
		}

		/// <summary>
		/// Runs on loaded data, and anything that is not a BoardSide contract is ignored.
		/// </summary>
		protected override void OnLoadData(Contracts.Data.Architecture.BaseClasses.ObjectBase dataObjectBase)
		{
			// handle contract type BoardSide
			Contracts.Data.Business.Objects.BoardSide _obTypedBoardSide = dataObjectBase as Contracts.Data.Business.Objects.BoardSide;
			if (_obTypedBoardSide != null)
			{
			    _fieldGlobalBarcodeFiducialRef = _obTypedBoardSide.GlobalBarcodeFiducialRef;
			    // A null reference is stored as string.Empty, so readers of this field do not see
			    // null after a load.
			    if (_fieldGlobalBarcodeFiducialRef == null)
				{
					_fieldGlobalBarcodeFiducialRef = string.Empty;
				}
                // When the contract carries no list, the existing field is left as it was rather
                // than cleared. Otherwise the list is fetched or created through
                // ObjectInstanceHelper with this board side as its parent.
                if(_obTypedBoardSide.BarcodeFiducialList != null)
				{
					_fieldBarcodeFiducialList =
						ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.FiducialList, FiducialList>(SessionInstance,
							_obTypedBoardSide.BarcodeFiducialList,this, false) as FiducialList;
				}
			}
		}

		#endregion
		
		#region Business rule methods

		/// <summary>
		/// Hook for the emptiness check, which passes the proxy's answer through unchanged.
		/// </summary>
		private bool OnIsBoardSideEmptyBusinessRuleCheck(bool proxyReturn)
		{
           return proxyReturn;
		}
        
		#endregion

		#region Deserialize, set own Session instance

		// Set own Session instance after deserialization.
		void IDeserializationCallback.OnDeserialization(object sender)
		{
			// The session must be set first, because the cache registration below goes through
			// _session.
			SetSessionInstance(Session.InitializingSessionForDeserialization);
			// Only resource objects are added, keyed by OID, and only when a session was obtained.
			if(_session != null && IsResourceObject)
			{
				_session.ObjectCache.AddStaticNonServer(this.OID,this);
			}
			// Parents are restored last, after the session and the cache entry are in place.
			SetParentsAfterDeserialization();
		}
		#endregion // Deserialize, set own Session instance
	}
}
