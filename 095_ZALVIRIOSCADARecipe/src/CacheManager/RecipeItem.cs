/*
 * Carries one recipe's equipment code, number, name, lot code, file path and named string
 * parameters, the dictionary form that RecipeDataCache converts to and from RecipeModel.
 */
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.Recipe.CacheManager
{
    public class RecipeItem : ZALVIRIO.SCADA.DataCache.IItem
    {
        public string EquipmentCode { get; set; }

        public string RecipeNO { get; set; }

        public string RecipeName { get; set; }

        public string LotCode { get; set; }

        public string FilePath { get; set; }

        public Dictionary<string, string> Paras { get; set; } = new Dictionary<string, string>();
    }
}
