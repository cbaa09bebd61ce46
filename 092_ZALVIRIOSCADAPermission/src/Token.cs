/*
 * One login session: a fresh GUID id, the owning user (left out of JSON, so only UserName is
 * serialized), timestamps, client address and a lifetime in seconds.
 */
using System;
using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.Permission
{
    public class Token
    {
        #region Property

        public String Id { get; set; } = Guid.NewGuid().ToString();

        [JsonIgnore]
        public User User { get; set; }

        public string UserName { get; set; }

        public DateTime CreateTime { get; set; }

        public DateTime LastRefreshTime { get; set; }

        public string IpAddress { get; set; }

        /// <summary>
        /// Defaults to 600 seconds. TokenManager compares the seconds idle since LastRefreshTime
        /// against this value.
        /// </summary>
        public int Expire { get; set; } = 10 * 60;
        #endregion

        #region Ctor

        public Token()
        {
        }

        #endregion
    }
}
