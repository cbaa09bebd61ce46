/*
 * Tracks login sessions in a concurrent dictionary keyed by token id. CreateToken issues tokens
 * whose lifetime comes from the user's AutoLogOffInterval. GetToken and UpdateToken refresh
 * LastRefreshTime, and Logout removes a token and triggers a "Permission"/"Logout" event. Start
 * launches an AdvancedThread running CheckTokenTimeOut, which drops tokens idle longer than their
 * Expire seconds. The Add, Remove and Replace overrides apply changes arriving as plain objects
 * without raising Notify calls; Add accepts only tokens whose user name resolves through the
 * parent PermissionManager.
 */
using System.Collections.Concurrent;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Helper;
using ZALVIRIO.SCADA.EventBus;
using ZALVIRIO.SCADA.Common;
using System;
using System.Collections.Generic;
using ZALVIRIO.SCADA.Common.Event;
using System.Linq;

namespace ZALVIRIO.SCADA.Permission
{
    public class TokenManager : BaseItemsObjCollection
    {
        ConcurrentDictionary<string, Token> tokens = new ConcurrentDictionary<string, Token>();
        AdvancedThread thdCheckTokenTimeOut;
        #region Property

        #region tokens

        /// <summary>
        /// The setter swaps the backing dictionary, so it changes what every method below reads and
        /// modifies.
        /// </summary>
        public ConcurrentDictionary<string, Token> Tokens { get => tokens; set => tokens = value; }

        #endregion
        #endregion

        #region Ctor

        #endregion

        public void Start()
        {
            // A new check thread is created on each Start; Stop aborts it.
            thdCheckTokenTimeOut = new AdvancedThread(CheckTokenTimeOut, 10 * 1000, 10);
            thdCheckTokenTimeOut.Start();
        }

        public int TokenCount()
        {
            return tokens.Count;
        }

        public Token CreateToken(User user)
        {
            // Expire is AutoLogOffInterval minutes times 60. For example, 30 minutes gives 1800
            // seconds, and a null user falls back to 10 minutes, which is 600 seconds.
            var token = new Token { User = user, CreateTime = DateTime.Now, LastRefreshTime = DateTime.Now, UserName = user?.Name, Expire = (user?.AutoLogOffInterval ?? 10) * 60 };
            tokens.TryAdd(token.Id, token);
            NotifyItemAdded(token);

            return token;
        }

        public bool Logout(string tokenId)
        {
            // An unknown id is logged as a warning and returns false.
            if (tokens.ContainsKey(tokenId))
            {
                // If another thread removes the token first, TryRemove fails and false is returned
                // without a notification or an event.
                bool ret = tokens.TryRemove(tokenId, out var token);
                if (ret)
                {
                    NotifyItemRemoved(token);
                    Logger.Info(token.UserName + " 已退出");

                    // The event argument carries the full name of the token's User object, not the
                    // stored UserName.
                    ServerHostManager.GetServerHost().Project.EventManager.EventServer.Trigger(new EventInfo()
                    {
                        ModuleName = "Permission",
                        EventName = "Logout"
                    }, new EventArg()
                    {
                        FullName = token.User.FullName
                    });
                }
                return ret;
            }
            else
            {
                Logger.Warn("TokenId:" + tokenId + "不存在");
                return false;
            }
        }

        public void UpdateToken(string tokenId)
        {
            if (tokens.TryGetValue(tokenId, out Token token))
            {
                token.LastRefreshTime = DateTime.Now;
                NotifyItemReplaced(token);
            }
        }

        /// <summary>
        /// Passing isRefresh as false lets callers inspect a token without extending its session.
        /// </summary>
        public Token GetToken(string tokenId, bool isRefresh = true)
        {
            if (tokens.TryGetValue(tokenId, out Token token))
            {
                if (isRefresh)
                {
                    token.LastRefreshTime = DateTime.Now;
                    NotifyItemReplaced(token);
                }
                return token;
            }
            else
            {
                return null;
            }
        }

        private void CheckTokenTimeOut()
        {
            try
            {
                #region 检查token超时

                // Expired ids are collected first and removed in a second loop, so removal never
                // overlaps the enumeration.
                List<string> timeOutTokens = new List<string>();
                foreach (var kvp in tokens)
                {
                    // The comparison is strict. With Expire 600, a token refreshed 660 seconds ago
                    // is removed, while one at exactly 600 seconds survives this pass.
                    if ((DateTime.Now - kvp.Value.LastRefreshTime).TotalSeconds > kvp.Value.Expire)
                    {
                        timeOutTokens.Add(kvp.Key);
                    }
                }

                foreach (var tokenTimeOut in timeOutTokens)
                {
                    // Timed-out tokens are removed without a NotifyItemRemoved call, unlike
                    // Logout.
                    tokens.TryRemove(tokenTimeOut, out Token outToken);
                    Logger.Warn("Token " + outToken.Id + " 用户 " + outToken.User.Name + " 因超时被移除");
                }

                #endregion
            }
            catch (Exception e)
            {
                Logger.Warn("检查token超时出错:" + e.Message);
            }
        }

        #region Override

        public void Stop()
        {
            // Safe to call before Start because of the null-conditional abort.
            thdCheckTokenTimeOut?.Abort();
            thdCheckTokenTimeOut = null;
        }

        public override void Add(object item)
        {
            Token token = ObjectConvertHelper.Cast<Token>(item);

            // Tokens with a null or unknown user name are dropped. Because TryAdd is used, a token
            // whose id already exists is not replaced.
            if (FindUser(token?.UserName, out User user))
            {
                token.User = user;
                tokens.TryAdd(token.Id, token);
            }
        }

        public override void Remove(object item)
        {
            Token token = ObjectConvertHelper.Cast<Token>(item);
            if (token != null)
            {
                // Removal is by token id only; the rest of the passed object is ignored.
                tokens.TryRemove(token.Id, out Token token1);
            }

        }

        public override void Replace(object item)
        {
            Token token = ObjectConvertHelper.Cast<Token>(item);
            if (token != null)
            {
                // Only LastRefreshTime is copied onto the stored token, and unknown ids are
                // ignored.
                if (tokens.TryGetValue(token.Id, out Token cur))
                    cur.LastRefreshTime = token.LastRefreshTime;
            }
        }

        private bool FindUser(string name, out User user)
        {
            user = null;
            if (name != null)
            {
                // Returns false when the name is null or when Parent is not a PermissionManager.
                if (Parent is PermissionManager pm)
                {
                    user = pm.FindUser(name);
                }
            }
            return user != null;
        }

        /// <summary>
        /// Does nothing, so the token dictionary keeps its entries.
        /// </summary>
        public override void Clear()
        {
        }

        #endregion

        #region PrivateMethods



        #endregion
    }
}
