/*
 * Concrete ruler derived from BaseRuler whose only member is an empty parameterless constructor,
 * adding no behaviour.
 */
namespace ZALVIRIO.SCADA.Permission.Ruler
{
    public class NameRuler : BaseRuler
    {
        #region Property


        #endregion

        #region Field

        #endregion

        #region ctor

        public NameRuler()
        {
            ;
        }

        #endregion

        #region Function

        #endregion

        #region Override

        #endregion
    }
}
