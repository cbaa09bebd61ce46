/*
 * Abstract base for rulers, derived from BaseObject, that declares no members of its own yet.
 */
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.Permission.Ruler
{
    public abstract class BaseRuler : BaseObject
    {
        #region Property



        #endregion

        #region Field

        #endregion

        #region ctor

        #endregion

        #region Function

        #endregion

        #region Override

        #endregion
    }
}
