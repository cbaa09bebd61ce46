/*
 * Carries a single flag that tells whether a token has expired.
 */
namespace ZALVIRIO.SCADA.Permission
{
    internal class TokenExpiredData
    {
        #region Property   

        public bool TokenExpired { get; set; }

        #endregion

        #region Ctor


        #endregion
    }
}
