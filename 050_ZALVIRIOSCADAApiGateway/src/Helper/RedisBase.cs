/*
 * Wraps one process-wide ServiceStack Redis connection pool in static helpers for keys, strings,
 * lists, sets, sorted sets, hashes, locks, transactions and pub/sub. Each helper borrows a client
 * through GetIRedisClient, sends one or a few commands, and hands the client back in a finally or
 * using block. The generic collection and hash helpers store objects as JSON text from
 * ServiceStack.Text. The contains, remove, rank and score lookups serialize their argument the
 * same way, so only an identical JSON string matches. Most helpers swallow exceptions and return a
 * fallback such as false, 0, -1, null or default, while the lock helpers and GetAll rethrow.
 */
using ServiceStack.Redis;
using System;
using System.Collections.Generic;
using System.Linq;
using ServiceStack.Text;
using ServiceStack.Logging;

namespace ZALVIRIO.SCADA.ApiGateway.Helper
{
    public static class RedisBase
    {
        static string[] testReadWriteHosts;
        /// <summary>
        /// Shared by every call and built once in the static constructor. If that construction
        /// failed it stays null, so each later GetIRedisClient call throws, and most wrappers turn
        /// that into their fallback result.
        /// </summary>
        static PooledRedisClientManager redisPoolManager;

        /// <summary>
        /// A static constructor runs once, before the first use of any member, so the pool exists
        /// before any helper can borrow from it.
        /// </summary>
        static RedisBase()
        {
            try
            {
                // Points the pool at a single read-write host, the local Redis server on its
                // default port 6379. Any exception here is discarded, which leaves the manager
                // null.
                redisPoolManager = new PooledRedisClientManager(1000, 10, new string[] { "127.0.0.1:6379" });
            }
            catch { }
        }
        /// <summary>
        /// get redis clientmanager （v5.1）
        /// </summary>
        /// <returns></returns>
        static IRedisClient GetIRedisClient()
        {
            IRedisClient redisClient = null;
            // VerifyMasterConnections is a static ServiceStack setting. Switching it off here
            // changes it for every pool and client in the process, and it stays off after the
            // first request.
            if (RedisConfig.VerifyMasterConnections)
            {
                RedisConfig.VerifyMasterConnections = false;
            }
            // Borrowed from the shared pool, and Dispose returns it. The wrappers below do this in
            // a finally or using block, except Subscribe, whose client stays with the
            // subscription.
            redisClient = redisPoolManager.GetClient();
            if (redisClient != null)
            {
                var client = (redisClient as RedisNativeClient);
                client.Client = null;
                // Both timeouts are in milliseconds, so each borrowed client gets five seconds to
                // connect and five seconds of retrying before a command fails.
                redisClient.ConnectTimeout = 5000;
                redisClient.RetryTimeout = 5000;
            }
            return redisClient;
        }
        #region key
        /// <summary>
        /// tick counts TimeSpan ticks of 100 ns each. The default 36000000000 is 36000000000 /
        /// 10000000 = 3600 seconds, one hour. A tick of 0 is mapped to that same hour rather than
        /// expiring the key at once. False means Redis set no expiry, as for a missing key, or that
        /// an exception occurred.
        /// </summary>
        public static bool SetExpire(string key, long tick = 36000000000L)
        {
            IRedisClient redisClient = null;
            try
            {
                if (tick == 0)
                {
                    tick = 36000000000L;
                }
                redisClient = GetIRedisClient();
                return redisClient.ExpireEntryIn(key, new TimeSpan(tick));
            }
            catch (Exception)
            {
                return false;
            }
            finally { redisClient?.Dispose(); }

        }

        public static bool Remove(string key)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                // False covers both a key that was not deleted and any failure, so callers cannot
                // tell the two apart.
                return redisClient.Remove(key);
            }
            catch (Exception)
            {
                return false;
            }
            finally { redisClient?.Dispose(); }

        }
        /// <summary>
        /// save
        /// </summary>    
        public static void Save()
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                // SAVE runs synchronously on the server, so this call waits until the snapshot is
                // written. Errors are discarded.
                redisClient.Save();
            }
            catch (Exception)
            {
            }
            finally { redisClient?.Dispose(); }
        }
        /// <summary>
        /// save with SaveAsync
        /// </summary>
        public static void SaveAsync()
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                // Asks the server for a background save rather than the blocking SAVE used above.
                // Errors are discarded.
                redisClient.SaveAsync();
            }
            catch (Exception)
            {
            }
            finally { redisClient?.Dispose(); }
        }
        /// <summary>
        /// Transaction
        /// </summary> 
        public static void CreateTransaction(Action action)
        {
            // This using returns the pooled client that runs the transaction to the pool.
            using (var redisClient = GetIRedisClient())
            {
                // Errors from creating the transaction, or from Rollback itself, are swallowed
                // here. The caller gets no signal of whether the transaction committed.
                try
                {
                    using (var trans = redisClient.CreateTransaction())
                    {
                        try
                        {
                            // The queued lambda ignores the transaction client it receives and
                            // simply invokes the caller's action.
                            trans.QueueCommand(p =>
                            {
                                action();
                            });
                            trans.Commit();  //提交事务中的命令                              
                        }
                        catch (Exception)
                        {
                            trans.Rollback();//事务中任意一个命令执行失败，则回滚事务中的所有命令
                        }
                    }
                }
                catch (Exception)
                {

                }
            }

        }
        /// <summary>
        /// lock
        /// </summary>
        /// <param name="lockName">row key</param>
        /// <param name="tick">end time(tick)</param>
        /// <param name="action">action</param>
        public static void AcquireLock(string lockName, Action action = null, long tick = 600000000)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                // The default tick 600000000 is 600000000 / 10000000 = 60 seconds, the same span
                // that the two-argument overload passes as TimeSpan(0, 0, 60).
                using (redisClient.AcquireLock(lockName, new TimeSpan(tick)))
                {
                    // A null action, which is the default, throws a NullReferenceException here
                    // while the lock is held. Like any other failure it reaches the catch below
                    // and is rethrown.
                    action();
                }
            }
            catch (Exception ex)
            {

                // Unlike most helpers, lock failures are not turned into a return value. A caller
                // whose lock cannot be taken, or whose action fails, sees the exception.
                throw ex;
            }
            finally
            {
                // The lock key is released by the using block; only the client is returned
                // here.
                redisClient?.Dispose();
            }
        }

        /// <summary>
        /// lock
        /// </summary>
        /// <param name="lockName">row key</param>
        /// <param name="action"></param>
        public static void AcquireLock(string lockName, Action action = null)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                // Fixed 60-second span. The overload taking a tick count allows another length.
                using (redisClient.AcquireLock(lockName, new TimeSpan(0, 0, 60)))
                {
                    action();
                }
            }
            catch (Exception ex)
            {
                // Rethrown to the caller, as in the overload above, after the finally has returned
                // the client.
                throw ex;
            }
            finally
            {
                redisClient?.Dispose();
            }
        }

        #endregion

        #region  key-value

        /// <summary>
        /// save key value ,expire tick
        /// </summary>
        public static bool Item_Set<T>(string key, T t, long tick = 36000000000L)
        {
            // tick 0 becomes TimeSpan(1, 0, 0), one hour. The default 36000000000 ticks is also
            // one hour (3600 seconds), so only another non-zero tick changes the lifetime; for
            // example, 3000000000 ticks gives 300 seconds.
            TimeSpan timeSpan;
            if (tick == 0)
            {
                timeSpan = new TimeSpan(1, 0, 0);
            }
            else
            {
                timeSpan = new TimeSpan(tick);
            }
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                // The client serializes the value and stores it with the expiry. False also covers
                // any exception.
                return redisClient.Set(key, t, timeSpan);
            }
            catch (Exception)
            {
                return false;
            }
            finally { redisClient?.Dispose(); }

        }
        /// <summary>
        /// save value 
        /// </summary>
        public static bool Item_SetForEver<T>(string key, T t)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                // No expiry is passed, so the entry stays until something removes it.
                return redisClient.Set(key, t);
            }
            catch (Exception)
            {
                return false;
            }
            finally { redisClient?.Dispose(); }
        }

        public static T Item_Get<T>(string key)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                // default(T) is returned on any failure, so an error looks the same as a missing
                // or default value.
                return redisClient.Get<T>(key);
            }
            catch (Exception)
            {
                return default(T);
            }
            finally { redisClient?.Dispose(); }

        }
        public static string Item_Get(string key)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                return redisClient.Get<String>(key);
            }
            catch (Exception)
            {
                // Failure yields an empty string here, rather than the default(T) of the generic
                // overload.
                return string.Empty;
            }
            finally { redisClient?.Dispose(); }

        }

        /// <summary>
        /// check redis whether contains this Key
        /// </summary>
        public static bool ContainsKey(string key)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                return redisClient.ContainsKey(key);
            }
            catch (Exception)
            {
                return false;
            }
            finally { redisClient?.Dispose(); }
        }
        /// <summary>
        /// get all items
        /// </summary>
        public static IDictionary<string, T> GetAll<T>()
        {
            IRedisClient redisClient = null;

            try
            {
                redisClient = GetIRedisClient();
                // GetAllKeys lists every key in the current database, and GetAll then reads all of
                // them as T. The cost of this call grows with the size of the whole database, not
                // one collection.
                var items = redisClient.GetAllKeys();
                return redisClient.GetAll<T>(items);
            }
            catch (Exception)
            {
                // Rethrown with its original stack trace, unlike most helpers here. The finally
                // still returns the client first.
                throw;

            }
            finally { redisClient?.Dispose(); }
        }

        #endregion

        #region List
        /// <summary>
        /// 添加对象
        /// </summary>
        public static void List_Add<T>(string key, T t)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                // List_Contains and List_Remove serialize their argument the same way, so only an
                // equal JSON string matches what is stored here.
                var json = JsonSerializer.SerializeToString(t);
                redisClient.AddItemToList(key, json);//将一个string添加到指定的 key 关联的 List 集的尾部 
            }
            catch (Exception)
            {
            }
            finally { redisClient?.Dispose(); }
        }

        /// <summary>
        /// 添加对象
        /// </summary>
        public static void List_Add(string key, List<string> values)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                // Stores each string exactly as given, without the JSON encoding that the generic
                // overload applies.
                redisClient.AddRangeToList(key, values);
            }
            catch (Exception)
            {

            }
            finally { redisClient?.Dispose(); }
        }

        /// <summary>
        ///  Check Object if list contained 
        /// </summary>
        public static bool List_Contains<T>(string key, T t)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                var json = JsonSerializer.SerializeToString(t);

                // Lists[key] exposes the Redis list as a collection of strings. Contains compares
                // the JSON text exactly.
                return redisClient.Lists[key].Contains(json);
            }
            catch (Exception)
            {
                return false;
            }
            finally { redisClient?.Dispose(); }
        }

        /// <summary>
        /// delete obj from list
        /// </summary>
        public static bool List_Remove<T>(string key, T t)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                var json = JsonSerializer.SerializeToString(t);
                // RemoveItemFromList reports how many elements were removed, so true means at
                // least one matching JSON string was found.
                var remove = redisClient.RemoveItemFromList(key, json);
                if (remove > 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
            finally { redisClient?.Dispose(); }
        }
        /// <summary>
        /// remove 
        /// </summary>
        public static void List_RemoveAll(string key)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                // Errors are discarded, so the caller cannot confirm the list was emptied.
                redisClient.RemoveAllFromList(key);
            }
            catch (Exception)
            {
            }
            finally { redisClient?.Dispose(); }

        }

        /// <summary>
        ///  get list count
        /// </summary>
        public static long List_Count(string key)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                // A missing list and a failure both give 0.
                return redisClient.GetListCount(key);
            }
            catch (Exception)
            {
                return 0;
            }
            finally { redisClient?.Dispose(); }

        }

        /// <summary>
        /// get rage list
        /// </summary>
        public static List<T> List_GetRange<T>(string key, int start, int count)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                // Redis list ranges include both ends, hence the - 1: start 10 and count 5 read
                // indexes 10 through 14, which is five items. Each element is deserialized from
                // JSON as T.
                var list = redisClient.GetRangeFromList(key, start, start + count - 1)
                    .Select((t =>
                    {
                        return JsonSerializer.DeserializeFromString<T>(t);
                    })).ToList();
                return list;
            }
            catch (Exception)
            {
                // Null on failure, not an empty list. Callers need to check for it.
                return null;
            }
            finally { redisClient?.Dispose(); }
        }


        /// <summary>
        /// return all item
        /// </summary>
        public static List<T> List_GetList<T>(string key)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                // Count is one past the last index, and Redis clamps an end beyond the list, so
                // this reads the whole list. It costs one length query plus one range query.
                var list = redisClient.GetRangeFromList(key, 0, redisClient.Lists[key].Count).Select((t =>
                  {
                      return JsonSerializer.DeserializeFromString<T>(t);
                  })).ToList();
                return list;
            }
            catch (Exception)
            {
                return null;
            }
            finally { redisClient?.Dispose(); }
        }

        public static List<T> List_GetList<T>(string key, int pageIndex, int pageSize)
        {
            // pageIndex is 1-based. pageIndex 3 with pageSize 20 gives start 40, and List_GetRange
            // then reads items 40 through 59.
            int start = pageSize * (pageIndex - 1);
            return List_GetRange<T>(key, start, pageSize);
        }

        #endregion

        #region Set
        /// <summary>
        /// 添加  
        /// </summary>
        public static void Set_Add<T>(string key, T t)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                var json = JsonSerializer.SerializeToString(t);
                // Redis keeps one copy of each member, so adding an equal JSON string again
                // changes nothing.
                redisClient.AddItemToSet(key, json);
            }
            catch (Exception)
            {
            }
            finally { redisClient?.Dispose(); }
        }

        /// <summary>
        /// 添加  
        /// </summary>
        public static void Set_Add(string key, List<string> values)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                // The strings go in as given, not JSON-encoded, unlike the generic overload.
                redisClient.AddRangeToSet(key, values);
            }
            catch (Exception)
            {

            }
            finally { redisClient?.Dispose(); }
        }

        /// <summary>
        /// contains
        /// </summary>
        public static bool Set_Contains<T>(string key, T t)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                var json = JsonSerializer.SerializeToString(t);
                // Matches only a member whose stored JSON text equals this serialization.
                return redisClient.SetContainsItem(key, json);
            }
            catch (Exception)
            {
                return false;
            }
            finally { redisClient?.Dispose(); }
        }

        /// <summary>
        /// count
        /// </summary>
        public static long Set_Count(string key)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                // A missing set and a failure both give 0.
                return redisClient.GetSetCount(key);
            }
            catch (Exception)
            {
                return 0;
            }
            finally { redisClient?.Dispose(); }
        }

        /// <summary>
        /// remove single item
        /// </summary>
        public static void Set_Remove<T>(string key, T t)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                var json = JsonSerializer.SerializeToString(t);
                // A member that is not present leaves the set unchanged. Errors are discarded.
                redisClient.RemoveItemFromSet(key, json);
            }
            catch (Exception)
            {
            }
            finally { redisClient?.Dispose(); }

        }

        /// <summary>
        /// get data  when it is not repeat ,return List<T>
        /// </summary>
        public static List<T> Set_Get<T>(string key)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                // Redis returns set members in no defined order, so the list order can differ
                // between calls. Each member is deserialized from JSON.
                var list = redisClient.GetAllItemsFromSet(key).Select
                (t =>
                {
                    return JsonSerializer.DeserializeFromString<T>(t);
                }
                ).ToList();
                return list;
            }
            catch (Exception)
            {
                return null;
            }
            finally { redisClient?.Dispose(); }

        }

        /// <summary>
        /// get all item
        /// </summary>
        public static List<T> Set_GetAll<T>(string key)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                // Same read as Set_Get: every member, in no defined order, deserialized as T, or
                // null on failure.
                var list = redisClient.GetAllItemsFromSet(key).Select
                (t =>
                {
                    return JsonSerializer.DeserializeFromString<T>(t);
                }).ToList();
                return list;
            }
            catch (Exception)
            {
                return null;
            }
            finally { redisClient?.Dispose(); }

        }

        #endregion

        #region ZSet

        /// <summary>
        /// add item
        /// </summary>
        public static bool ZSet_Add<T>(string key, T t, double? score = null)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                var json = JsonSerializer.SerializeToString(t);
                // With a score, the member is placed by that score. Without one, the
                // single-argument client call chooses it. A sorted set holds each member once.
                if (score != null)
                {
                    return redisClient.AddItemToSortedSet(key, json, score.Value); //添加到指定ID的有序集合中 并给排序赋值

                }
                else
                {
                    return redisClient.AddItemToSortedSet(key, json);
                }
            }
            catch (Exception)
            {
            }
            finally { redisClient?.Dispose(); }
            // Reached only after an exception, because both successful branches return inside the
            // try.
            return false;
        }

        /// <summary>
        /// add range to sorted set
        /// </summary>
        public static bool ZSet_AddRange(string key, List<string> values, double score)
        {
            // An empty list returns true without contacting Redis. A null list is not stopped
            // here, because the lifted comparison null <= 0 is false, so it goes on to the client
            // call.
            if (values?.Count <= 0)
                return true;
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                // Every value in the list gets the same score.
                return redisClient.AddRangeToSortedSet(key, values, score);
            }
            catch (Exception)
            {

            }
            finally { redisClient?.Dispose(); }
            return false;
        }
        public static bool ZSet_AddRange(string key, List<string> values, long score)
        {
            // Widens the long score to double. Values beyond 2^53 can lose precision in that
            // conversion.
            return ZSet_AddRange(key, values, (double)score);
        }

        public static List<T> ZSet_GetAll<T>(string key)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                // Ranks are zero-based and inclusive. An end of Count lies past the last rank,
                // which Redis clamps, so all members come back in ascending score order.
                var list = redisClient.GetRangeFromSortedSet(key, 0, redisClient.SortedSets[key].Count).Select
                (t =>
                {
                    return JsonSerializer.DeserializeFromString<T>(t);
                }
                ).ToList();
                return list;
            }
            catch (Exception)
            {
                return null;
            }
            finally { redisClient?.Dispose(); }
        }

        public static List<T> ZSet_GetAllDesc<T>(string key)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                // Same clamped full range as ZSet_GetAll, but the highest-scored member comes
                // first.
                var list = redisClient.GetRangeFromSortedSetDesc(key, 0, redisClient.SortedSets[key].Count).Select
                (t =>
                {
                    return JsonSerializer.DeserializeFromString<T>(t);
                }
                ).ToList();
                return list;
            }
            catch (Exception)
            {
                return null;
            }
            finally { redisClient?.Dispose(); }
        }

        /// <summary>
        ///  ascending order
        /// start from zero
        /// </summary>
        public static long ZSet_GetItemIndex<T>(string key, T value)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                var json = JsonSerializer.SerializeToString(value);
                // Zero-based rank in ascending score order, so the lowest-scored member is 0. Any
                // failure gives -1.
                var index = redisClient.GetItemIndexInSortedSet(key, json);
                return index;
            }
            catch (Exception)
            {
                return -1;
            }
            finally { redisClient?.Dispose(); }
        }

        /// <summary>
        /// descending order
        /// </summary> 
        public static long ZSet_GetItemIndexDesc<T>(string key, T value)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                var json = JsonSerializer.SerializeToString(value);
                // Rank counted from the highest score, whose member is 0.
                var index = redisClient.GetItemIndexInSortedSetDesc(key, json);
                return index;

            }
            catch (Exception)
            {
                return -1;
            }
            finally { redisClient?.Dispose(); }
        }
        /// <summary>
        ///  get score by specific value
        /// </summary>
        public static double ZSet_GetItemScore<T>(string key, T value)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                var json = JsonSerializer.SerializeToString(value);
                // Any failure gives -1.
                var score = redisClient.GetItemScoreInSortedSet(key, json);
                return score;

            }
            catch (Exception)
            {
                return -1;
            }
            finally { redisClient?.Dispose(); }
        }
        /// <summary>
        /// get set count
        /// </summary>
        /// <returns></returns>
        public static long ZSet_GetCount(string key)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                // A missing set and a failure both give 0.
                long i = redisClient.GetSortedSetCount(key);
                return i;
            }
            catch (Exception)
            {
                return 0;
            }
            finally { redisClient?.Dispose(); }
        }

        /// <summary>
        /// get range by score and score from 
        /// </summary>         
        public static long ZSet_GetCount(string key, double fromScore, double toScore)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                // Counts members whose score lies within fromScore and toScore, both included. For
                // scores 1, 5 and 9 with the range 2 to 9, the result is 2.
                var i = redisClient.GetSortedSetCount(key, fromScore, toScore);
                return i;

            }
            catch (Exception)
            {
                return 0;
            }
            finally { redisClient?.Dispose(); }
        }

        /// <summary>
        /// order by score descending  (from sort)Score large-smal
        /// </summary>         
        public static List<T> ZSet_GetRangeByHighestScore<T>(string key, double fromScore, double toScore)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                // Members in the score range come back with the highest score first, each
                // deserialized as T.
                var list = redisClient.GetRangeFromSortedSetByHighestScore(key, fromScore, toScore).Select(t =>
                {
                    return JsonSerializer.DeserializeFromString<T>(t);
                }).ToList();
                return list;

            }
            catch (Exception)
            {
                return null;
            }
            finally { redisClient?.Dispose(); }

        }

        /// <summary>
        /// by score ascending order(from sort) Score smal-large
        /// </summary>         
        public static List<T> ZSet_GetRangeByLowestScore<T>(string key, double fromScore, double toScore)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                // Members in the score range come back with the lowest score first, each
                // deserialized as T.
                var list = redisClient.GetRangeFromSortedSetByLowestScore(key, fromScore, toScore).Select(t =>
                {
                    return JsonSerializer.DeserializeFromString<T>(t);
                }).ToList();
                return list;

            }
            catch (Exception)
            {
                return null;
            }
            finally { redisClient?.Dispose(); }
        }

        /// <summary>
        /// by index ascending
        /// </summary>        
        public static List<T> ZSet_GetRange<T>(string key, int fromRank, int toRank)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                // Ranks are inclusive at both ends, and negative ranks count back from the highest
                // end. 0 and 9 read the ten lowest-scored members, while 0 and -1 read all of
                // them.
                var list = redisClient.GetRangeFromSortedSet(key, fromRank, toRank).Select(t =>
                {
                    return JsonSerializer.DeserializeFromString<T>(t);
                }).ToList();
                return list;
            }
            catch (Exception)
            {
                return null;
            }
            finally { redisClient?.Dispose(); }
        }
        /// <summary>
        /// by index desc
        /// </summary>        
        public static List<T> ZSet_GetRangeDesc<T>(string key, int fromRank, int toRank)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                // Ranks are counted from the highest score, so 0 and 2 return the three
                // highest-scored members.
                var list = redisClient.GetRangeFromSortedSetDesc(key, fromRank, toRank).Select(t =>
                {
                    return JsonSerializer.DeserializeFromString<T>(t);
                }).ToList();
                return list;
            }
            catch (Exception)
            {
                return null;
            }
            finally { redisClient?.Dispose(); }
        }

        /// <summary>
        /// according specific item to remove
        /// </summary>         
        public static bool ZSet_RemoveItem<T>(string key, T value)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                var json = JsonSerializer.SerializeToString(value);
                // True when the JSON-equal member existed and was removed. False when it was
                // absent or an error occurred.
                return redisClient.RemoveItemFromSortedSet(key, json);
            }
            catch (Exception)
            {
                return false;
            }
            finally { redisClient?.Dispose(); }
        }

        /// <summary>
        /// by index to remove        according to index from small to large(sor by score from zero can be may negative)
        /// </summary>         
        public static long ZSet_RemoveRange(string key, int minRank, int maxRank)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                // Removes members by ascending rank, both ends inclusive, so 0 and 2 remove the
                // three lowest-scored members. Returns how many were removed, or -1 on failure.
                return redisClient.RemoveRangeFromSortedSet(key, minRank, maxRank);
            }
            catch (Exception)
            {
                return -1;
            }
            finally { redisClient?.Dispose(); }
        }

        /// <summary>
        ///  according score to remove
        /// </summary>  
        /// <returns></returns>
        public static long ZSet_RemoveRangeByScore(string key, double fromScore, double toScore)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                // Returns how many members with scores in the range were removed. -1 marks a
                // failure, since a real count is never negative.
                return redisClient.RemoveRangeFromSortedSetByScore(key, fromScore, toScore);
            }
            catch (Exception)
            {
                return -1;
            }
            finally { redisClient?.Dispose(); }
        }

        /// <summary>
        /// remove one by one except remove specific items
        /// </summary>         
        public static string ZSet_PopItemWithHighestScore(string key)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                // Removes the member with the highest score and returns it as its raw stored
                // string, not deserialized. Null on failure.
                return redisClient.PopItemWithHighestScoreFromSortedSet(key);
            }
            catch (Exception)
            {
                return null;
            }
            finally { redisClient?.Dispose(); }

        }

        public static string ZSet_PopItemWithLowestScore(string key)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                // Removes the member with the lowest score and returns it as its raw stored
                // string. Null on failure.
                return redisClient.PopItemWithLowestScoreFromSortedSet(key);
            }
            catch (Exception)
            {
                return null;
            }
            finally { redisClient?.Dispose(); }

        }

        /// <summary>
        /// exists in zset
        /// </summary>  
        public static bool Set_Contains<T>(string key, string value)
        {
            // This checks the sorted set, not a plain set. A call without a type argument binds to
            // the generic Set_Contains above, because T here cannot be inferred.
            // Set_Contains<string>(key, value) binds here, because C# prefers the overload whose
            // second parameter is not a type parameter.
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                // The string is JSON-encoded as well, so it matches what ZSet_Add stored for the
                // same string.
                var json = JsonSerializer.SerializeToString(value);
                return redisClient.SortedSetContainsItem(key, json);
            }
            catch (Exception)
            {
                return false;
            }
            finally { redisClient?.Dispose(); }
        }
        #endregion

        #region hash
        /// <summary>
        /// mutiple entity
        /// use hashid，add identity data
        /// </summary>        
        public static bool Hash_Contains(string key, string dataKey)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                return redisClient.HashContainsEntry(key, dataKey);
            }
            catch (Exception)
            {
                return false;
            }
            finally { redisClient?.Dispose(); }
        }

        /// <summary>
        /// use hashid，add identity data
        /// </summary>         
        public static bool Hash_Set<T>(string key, string dataKey, T t)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                // Field values are stored as JSON text. Hash_Get and Hash_GetAll deserialize them
                // as T, while Hash_GetAllKV returns them as text. SetEntryInHash reports whether
                // the field was newly created, so false also covers overwriting an existing field.
                var json = JsonSerializer.SerializeToString(t);

                return redisClient.SetEntryInHash(key, dataKey, json);
            }
            catch (Exception)
            {
                return false;
            }
            finally { redisClient?.Dispose(); }

        }

        /// <summary>
        /// get number use messageid
        /// </summary>         
        public static long Hash_Count(string key)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                // A missing hash and a failure both give 0.
                return redisClient.GetHashCount(key);
            }
            catch (Exception)
            {
                return 0;
            }
            finally { redisClient?.Dispose(); }

        }

        /// <summary>
        ///  delete specific data
        /// </summary>         
        /// <param name="dataKey">autito id or identity data</param>
        public static bool Hash_Remove(string key, string dataKey)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                // True when the field existed and was removed.
                return redisClient.RemoveEntryFromHash(key, dataKey);
            }
            catch (Exception)
            {
                return false;
            }
            finally { redisClient?.Dispose(); }
        }

        /// <summary>
        /// get data by dataKey
        /// </summary>         
        public static T Hash_Get<T>(string key, string dataKey)
        {
            IRedisClient redisClient = null;

            try
            {
                redisClient = GetIRedisClient();
                string value = redisClient.GetValueFromHash(key, dataKey);
                // Surrounding double quotes are trimmed before deserializing. A stored JSON string
                // such as "abc" becomes abc and deserializes to the text abc, while object JSON
                // that starts with a brace is unchanged. A missing field gives a null value, Trim
                // throws, and the catch returns default(T).
                var t = value.Trim('"');
                return JsonSerializer.DeserializeFromString<T>(t);
            }
            catch (Exception)
            {
                return default(T);
            }
            finally { redisClient?.Dispose(); }

        }

        /// <summary>
        /// get all list
        /// </summary>         
        public static List<T> Hash_GetAll<T>(string key)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();
                // Only the values come back, without their field names. Each is quote-trimmed and
                // deserialized the same way as in Hash_Get.
                var values = redisClient.GetHashValues(key);
                if (values != null && values.Count > 0)
                {
                    var list = values.Select(t =>
                    {
                        var t2 = t.Trim('"');
                        return JsonSerializer.DeserializeFromString<T>(t2);
                    }).ToList();
                    return list;
                }
                // An empty or missing hash yields null, not an empty list.
                return null;
            }
            catch (Exception)
            {
                return null;
            }
            finally { redisClient?.Dispose(); }

        }

        /// <summary>
        /// get all data
        /// </summary>
        public static Dictionary<string, string> Hash_GetAllKV(string key)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();

                // The field names are fetched first and then each value with its own request, so a
                // hash with n fields costs n + 1 round trips. Values are quote-trimmed but not
                // deserialized.
                var keys = redisClient.GetHashKeys(key);
                if (keys != null && keys.Count > 0)
                {
                    Dictionary<string, string> list = new Dictionary<string, string>();
                    foreach (var item in keys)
                    {
                        string value = redisClient.GetValueFromHash(key, item);
                        // A field removed between the two requests gives a null value here. Trim
                        // then throws, and the whole call returns null.
                        var t = value.Trim('"');
                        list.Add(item, t);
                    }
                    return list;
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
            finally { redisClient?.Dispose(); }
        }
        #endregion

        #region publish and subscribe

        /// <summary>
        /// subscribe
        /// </summary>        
        /// <param name="onMessage">need to income and outcome</param> 
        public static void Subscribe(Action<string, string> onMessage, string[] channels, Action<string> onSubscribe = null, Action<string> onUnSubscribe = null)
        {
            // SubscribeToChannels blocks while the subscription listens, so it runs on a
            // thread-pool task and Subscribe returns at once. The task is never awaited, so errors
            // inside it do not reach the caller, and the callbacks run on that background thread.
            var a = System.Threading.Tasks.Task.Run(() =>
            {
                IRedisClient redisClient = null;
                // This client stays with the subscription and is not returned to the pool while it
                // listens.
                redisClient = GetIRedisClient();
                var subscription = redisClient.CreateSubscription();
                subscription.OnMessage = onMessage;
                subscription.OnSubscribe = onSubscribe;
                subscription.OnUnSubscribe = onUnSubscribe;
                subscription.SubscribeToChannels(channels); //订阅频道                
            });
        }

        /// <summary>
        /// publish
        /// </summary>         
        /// <param name="message">string</param>
        public static void Publish(string channel, string message)
        {
            IRedisClient redisClient = null;
            try
            {
                redisClient = GetIRedisClient();

                // The count of receivers that Redis reports is not returned, and failures are
                // discarded.
                redisClient.PublishMessage(channel, message);
            }
            catch (Exception)
            {

            }
            finally
            {
                redisClient?.Dispose();
            }

        }


        #endregion
    }
}
