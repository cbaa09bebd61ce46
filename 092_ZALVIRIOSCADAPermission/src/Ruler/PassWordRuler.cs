/*
 * Concrete ruler derived from BaseRuler with only an empty parameterless constructor and no
 * behaviour of its own.
 */
namespace ZALVIRIO.SCADA.Permission.Ruler
{
    public class PassWordRuler : BaseRuler
    {
        #region Property

        #endregion

        #region Field

        #endregion

        #region ctor

        public PassWordRuler()
        {
            
        }

        #endregion

        #region Function

        #endregion

        #region Override

        #endregion
    }
}
