/*
 * Maps one recipe row to the RecipeModel table through SqlSugar attributes, with Id as the primary
 * key. RecipeDataCache writes Parameters as a single JSON string of the recipe's named parameters
 * and reads it back. The 255 length on that column applies to the whole serialized set, not to
 * each parameter. LotCode and EquipmentCode are the values that cache keys and groups rows by.
 */
using ZALVIRIO.SCADA.SqlSugar;

namespace ZALVIRIO.SCADA.Recipe.Models
{
    [SugarTable("RecipeModel")]
    public class RecipeModel
    {
        /// <summary>
        /// 此对象主键
        /// </summary>
        [SugarColumn(IsPrimaryKey = true)]
        public int Id { get; set; }

        /// <summary>
        /// recipe编号
        /// </summary>
        [SugarColumn(IsNullable = true, Length = 50)]
        public string NO { get; set; }

        /// <summary>
        /// 配方名称
        /// </summary>
        [SugarColumn(IsNullable = true, Length = 50)]
        public string Name { get; set; }

        /// <summary>
        /// 批次
        /// </summary>
        public string LotCode { get; set; }

        /// <summary>
        /// 设备编号
        /// </summary>
        [SugarColumn(Length = 50)]
        public string EquipmentCode { get; set; }

        /// <summary>
        /// 参数集合
        /// </summary>
        [SugarColumn(IsNullable = true, Length = 255)]
        public string Parameters { get; set; }

        /// <summary>
        /// 文件路径
        /// </summary>
        [SugarColumn(IsNullable = true, Length = 255)]
        public string FilePath { get; set; }

        /// <summary>
        /// Recipe参数描述
        /// </summary>
        [SugarColumn(IsNullable = true, Length = 255)]
        public string Description { get; set; }
    }
}
