/*
 * An internal contract for sending one recipe element, given as name-to-value pairs, to a device
 * and returning an InvokeResult, with a default timeout of 5000.
 */
using ZALVIRIO.SCADA.IOCore.Command;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IOCore.Device
{
    internal interface ILoadRecipe
    {
        /// <summary>
        /// 执行配方Element的下发逻辑
        /// </summary>
        /// <param name="recipeElement"></param>
        /// <param name="timeOut"></param>
        /// <returns></returns>
        InvokeResult LoadRecipe(Dictionary<string, object> recipeElement, int timeOut = 5000);
    }
}
