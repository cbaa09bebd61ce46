/*
 * Builds client-side ComponentShape objects in one of two ways: by asking the remote service to
 * create a new shape in a folder, or by loading an existing one by id, by path, or from a data
 * contract already in hand. Each remote call sits in a retry loop driven by the session. When the
 * service is marked down and the session is not initializing, ForceCheckAlive is called with the
 * retry counter and the loop restarts. Communication and socket errors go to
 * HandleCommunicationError with the same counter, while any other exception is logged and
 * rethrown. A successful call passes the returned contract to LoadData and marks the service
 * alive.
 */
using System;
using System.ServiceModel;
using System.Runtime.Serialization;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using ProxyData         = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using Cyretix.As.Oib.Common.Proxy.Logging;

 
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{    
	public sealed partial class ComponentShape: ServerObjectBase, IRestrictionObjectBase, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject, IDeserializationCallback, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo        
	{    
		#region Constructors        
        /// <summary>
        /// Creates a new shape on the server in the given folder with a name and user text, then
        /// copies the returned data into this object; folder must not be null because folder.OID is
        /// read.
        /// </summary>
        public ComponentShape(Folder folder,string strName,string strUserText, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session )
		:
			base( session )
		{    	
		    // The retry counter is passed by reference to ReliableChannelHelper, which advances
		    // it; the loop stops once it reaches the session's MaxNumberOfRetryAttempts.
		    int nReconnect = 0;
			using ( TransactionScope objTransactionScope = new TransactionScope( SessionInstance ) )
			{	
	        	while( nReconnect < SessionInstance.MaxNumberOfRetryAttempts )
			    {
				    try
				    {          
					    // If the service is known to be down and the session is not still
					    // initializing, the call is skipped and ForceCheckAlive probes the
					    // service; continue then re-tests the loop condition with the updated
					    // counter.
					    if ( !SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing )
				        {
						    ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref nReconnect );
						    continue;
					    }                        
		                LoadData( GetChannel().CreateFromFolderWithNameUserText( folder.OID, strName, strUserText) );
                        // Reached only after both the remote call and LoadData succeed, so a
                        // success marks the session's service as alive for later calls.
                        SessionInstance.IsServiceAlive = true;
						break;
				    }			    
				    catch ( CommunicationException ex )
				    {		   
						 ReliableChannelHelper.HandleCommunicationError( ref nReconnect, ex, SessionInstance);
				    }
	    			catch ( System.Net.Sockets.SocketException ex )
				    {
						ReliableChannelHelper.HandleCommunicationError( ref nReconnect, ex, SessionInstance );
				    }   
				    catch (Exception ex)
				    {
					    // Failures other than communication or socket errors are not retried; they
					    // are logged and rethrown, which leaves the using block before Commit
					    // runs.
					    Logger.DoLog( "ComponentShape(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex );
					    throw;
				    }
			    } 
				// Runs once the loop ends, whether it ended by success or because the counter
				// reached the limit.
				objTransactionScope.Commit();
            }
		}            
        /// <summary>
        /// Same create-and-load sequence as the previous constructor, but calls the service
        /// overload without user text.
        /// </summary>
        public ComponentShape(Folder folder,string strName, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session )
		:
			base( session )
		{    	
		    int nReconnect = 0;
			using ( TransactionScope objTransactionScope = new TransactionScope( SessionInstance ) )
			{	
	        	while( nReconnect < SessionInstance.MaxNumberOfRetryAttempts )
			    {
				    try
				    {          
					    if ( !SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing )
				        {
						    ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref nReconnect );
						    continue;
					    }                        
		                LoadData( GetChannel().CreateFromFolderWithName( folder.OID, strName) );
                        SessionInstance.IsServiceAlive = true;
						break;
				    }			    
				    catch ( CommunicationException ex )
				    {		   
						 ReliableChannelHelper.HandleCommunicationError( ref nReconnect, ex, SessionInstance);
				    }
	    			catch ( System.Net.Sockets.SocketException ex )
				    {
						ReliableChannelHelper.HandleCommunicationError( ref nReconnect, ex, SessionInstance );
				    }   
				    catch (Exception ex)
				    {
					    Logger.DoLog( "ComponentShape(ProxyBiz.Folder folder,string strName, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex );
					    throw;
				    }
			    } 
				objTransactionScope.Commit();
            }
		}       
        /// <summary>
        /// Wraps an existing server object identified by its id; the retry handling lives in Load.
        /// </summary>
        internal ComponentShape(int nOid, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session): base(session)
        {
            Load(nOid);
        }                
        /// <summary>
        /// Wraps an existing server object identified by its path.
        /// </summary>
        internal ComponentShape(string strPath, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session): base(session)
        {
            Load(strPath);
        }               
        /// <summary>
        /// Fills the object directly from contract data already fetched, with no remote call.
        /// </summary>
        internal ComponentShape(ProxyData.ComponentShape data, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session): base(session)
        {
            LoadData(data);
        }        
        /// <summary>
        /// The cast throws InvalidCastException when data is not a ProxyData.ComponentShape, unlike
        /// LoadDataFromBase, which ignores other types.
        /// </summary>
        internal ComponentShape(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NamedObjectBase data, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session): base(session)
        {            
            LoadData((ProxyData.ComponentShape)data);
        }                                      
		#endregion
                         
        #region LoadData        
        /// <summary>
        /// Fetches an existing shape by id through LoadNi and fills this object, returning on the
        /// first success. If the counter reaches the limit first, the method returns with nothing
        /// loaded.
        /// </summary>
        private void Load(int nOid)
		{
            int nReconnect = 0;
	        while( nReconnect < SessionInstance.MaxNumberOfRetryAttempts )
			{
				try
				{  
					if ( !SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing )
					{
						ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref nReconnect );
						continue;
					}
		            LoadData( GetChannel().LoadNi( nOid ) );
                    SessionInstance.IsServiceAlive = true;
                    return;
				}			    
				catch ( CommunicationException ex )
				{		
					 ReliableChannelHelper.HandleCommunicationError( ref nReconnect, ex, SessionInstance );
				}	
	    		catch ( System.Net.Sockets.SocketException ex )
				{
						ReliableChannelHelper.HandleCommunicationError( ref nReconnect, ex, SessionInstance );
				}               
                catch (Exception ex)
                {
					Logger.DoLog( "ComponentShape.Load(int nOid): Got exception!", Logger.LogLevel.Error, ex );
                    throw;
                }                                
            }	                      
        }
        
        /// <summary>
        /// Path variant of the id load, with the same retry, logging and rethrow rules.
        /// </summary>
        private void Load( string strPath )
		{
            int nReconnect = 0;
	        while( nReconnect < SessionInstance.MaxNumberOfRetryAttempts )
			{ 
				try
				{   
					if ( !SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing )
					{
						ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref nReconnect );
						continue;
					}
		            LoadData( GetChannel().LoadNi( strPath ) );
                    SessionInstance.IsServiceAlive = true;
                    return;
				}			    
				catch ( CommunicationException ex )
				{		
					 ReliableChannelHelper.HandleCommunicationError( ref nReconnect, ex, SessionInstance );
				}	
	    		catch ( System.Net.Sockets.SocketException ex )
				{
						ReliableChannelHelper.HandleCommunicationError( ref nReconnect, ex, SessionInstance );
				}   
                catch (Exception ex)
                {
					Logger.DoLog( "ComponentShape.Load(string strPath): Got exception!", Logger.LogLevel.Error, ex );
                    throw;
                }
            }                                    
        }
        
        /// <summary>
        /// Base-class hook that loads only when data is a ComponentShape contract; for null or any
        /// other type it does nothing.
        /// </summary>
        internal override void LoadDataFromBase( Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {   
            ProxyData.ComponentShape dataComponentShape = data as ProxyData.ComponentShape;
            if( dataComponentShape != null )
                LoadData( dataComponentShape );
        }
        #endregion                                                                                                                                                                                                                      
    }
}
