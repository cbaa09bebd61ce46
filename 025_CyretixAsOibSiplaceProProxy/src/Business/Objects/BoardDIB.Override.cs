/*
 * Handles a notice that a sub-object was deleted. If the OID is that of this board's
 * XMLBoardDIBParams stream, the stream is removed from the named server parent, the local
 * reference is dropped and true is returned. Any other OID is left to
 * OnCustomProcessDeleteSubObjectNotification.
 */
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    public sealed partial class BoardDIB
    {
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            if (_fieldXMLBoardDIBParams != null)
            {
                if (_fieldXMLBoardDIBParams.OID == nDeleteSubObjectOid)
                {
                    if (ServerParentNamed != null)
                    {
                        ServerParentNamed.RemoveSubObject(_fieldXMLBoardDIBParams);
                    }
                    _fieldXMLBoardDIBParams = null;
                    return true;
                }
            }

            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }
    }
}
