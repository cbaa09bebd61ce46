using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.Recipe.Helper
{
    public class RecipeHelper
    {
        /// <summary>
        /// Marker that replaces commas inside values and descriptions so they survive CSV splitting;
        /// "1,5" is stored as "1&amp;^5" and restored on load.
        /// </summary>
        public static readonly string SpcNum = "&^";

        /// <summary>
        /// When isContent is true, path is the recipe text itself rather than a file path. Returns
        /// false when the first line names no recipe under recipeGroup or when any line throws. The
        /// out recipe holds what the first line found or created, or null if it named none.
        /// </summary>
        public static bool LoadRecipe(string path, RecipeGroup recipeGroup, out Recipe recipe, bool isContent = false)
        {
            recipe = null;
            bool ret = true;
            bool isNew = false;
            StreamReader sr = null;
            if (isContent)
            {
                // The text is turned into UTF-8 bytes and read back, so the text and file sources
                // go through the same line loop.
                sr = new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(path)), Encoding.UTF8); //创建只读文件流

            }
            else
            {
                sr = new StreamReader(path, Encoding.UTF8);
            }

            // The catch sits inside the using, so the reader is disposed for both sources even
            // when a line fails to parse.
            using (sr)
            {
                try
                {


                    string tmp;
                    int count = 0;
                    List<Record> fileRecords = new List<Record>();

                    while ((tmp = sr.ReadLine()) != null)
                    {
                        if (count == 0)
                        {
                            // isNew has to be decided before GenerateRecipeFromRoot runs, because
                            // that call creates a missing recipe. Afterwards, a new recipe could
                            // no longer be told apart from an existing one.
                            isNew = FindRecipe(tmp.Split(',')[0], recipeGroup) == null;
                            recipe = GenerateRecipeFromRoot(tmp, recipeGroup);
                            if (recipe == null)
                            {
                                ret = false;
                                // Breaking here means no later line is read, and the method
                                // returns false.
                                break;
                            }
                        }
                        else if (IsTotleLine(count))
                        {
                            DoTotleLine(tmp, count, recipe, fileRecords);
                        }
                        else
                        {
                            DoCommonLine(tmp, recipe, fileRecords);
                        }

                        count++;
                    }

                }
                catch
                {
                    // On a parse error a recipe that this load created is taken out of its group; a
                    // recipe that already existed before stays.
                    if (isNew && recipe != null && recipe.Parent != null)
                    {
                        (recipe.Parent as RecipeGroup).Recipes.Remove(recipe);
                    }
                    ret = false;
                    //如果中途转发生异常的话,应该撤销之前已经导入的
                }

            }
            return ret;
        }

        /// <summary>
        /// Fills an existing recipe from a file, skipping the file's first line, so the recipe name
        /// written in the file has no effect. An exception makes it return false, and records or
        /// elements added before it stay in the recipe.
        /// </summary>
        public static bool ImportRecipe(Recipe recipe, string path)
        {
            StreamReader sr = null;
            bool ret = true;
            using (sr = new StreamReader(path, Encoding.UTF8)) //创建只读文件流
            {
                try
                {
                    string tmp;
                    int count = 0;
                    List<Record> fileRecords = new List<Record>();

                    while ((tmp = sr.ReadLine()) != null)
                    {
                        if (count == 0)
                        {
                            // The continue skips the increment at the end of the loop, so it is
                            // done here. Without it, count would stay 0 and every line would be
                            // skipped.
                            count++;
                            continue;
                        }
                        else if (IsTotleLine(count))
                        {
                            DoTotleLine(tmp, count, recipe, fileRecords);
                        }
                        else
                        {
                            DoCommonLine(tmp, recipe, fileRecords);
                        }

                        count++;
                    }

                }
                catch (Exception)
                {
                    ret = false;
                }
            }



            return ret;
        }

        /// <summary>
        /// Parses the same format as LoadRecipe from a string in memory, with the same false
        /// results and the same removal of a newly created recipe on error.
        /// </summary>
        public static bool LoadRecipeForLines(string content, RecipeGroup recipeGroup)
        {
            Recipe recipe = null;
            bool ret = true;
            bool isNew = false;
            try
            {
                int count = 0;
                List<Record> fileRecords = new List<Record>();
                // Splits on "\r\n", lone "\r" and lone "\n".
                string[] lines = content.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
                // i and count advance together, so count is the line index. Text ending in a
                // newline, as GetRecipeCSV's does, leaves a last empty entry, which DoCommonLine
                // drops because it splits into fewer than four fields.
                for (int i = 0; i < lines.Length; i++, count++)
                {
                    string tmp = lines[i];
                    if (count == 0)
                    {
                        isNew = FindRecipe(tmp.Split(',')[0], recipeGroup) == null;
                        recipe = GenerateRecipeFromRoot(tmp, recipeGroup);
                        if (recipe == null)
                        {
                            ret = false;
                            break;
                        }
                    }
                    else if (IsTotleLine(count))
                    {
                        DoTotleLine(tmp, count, recipe, fileRecords);
                    }
                    else
                    {
                        DoCommonLine(tmp, recipe, fileRecords);
                    }
                }
            }
            catch (Exception)
            {
                if (isNew && recipe != null && recipe.Parent != null)
                {
                    (recipe.Parent as RecipeGroup).Recipes.Remove(recipe);
                }
                ret = false;
                //如果中途转发生异常的话,应该撤销之前已经导入的

            }


            return ret;
        }

        /// <summary>
        /// Turns an element row into an Element on the recipe, then stores its values in the
        /// records collected in fileRecords. For example, "Temp,&lt;type name&gt;,Tag1,Oven,80,90"
        /// with two records adds element Temp, sets record 0 to 80 and record 1 to 90, each
        /// converted by ConvertDataValue. Rows with fewer than four fields, such as blank lines,
        /// add nothing.
        /// </summary>
        private static void DoCommonLine(string line, Recipe recipe, List<Record> fileRecords)
        {
            string[] strs = line.Split(new char[] { ',' });
            if (strs.Length < 4) return;

            Element element = new Element(recipe);
            element.Name = strs[0];

            // An unrecognised type name gives null, and the element keeps the DataType its
            // constructor set.
            Type type = Element.ConvertToDataType(strs[1]);
            if (type != null)
            {
                element.DataType = type;
            }

            element.LinkTagFullName = strs[2];
            element.Description = strs[3].Replace(SpcNum, ",");

            recipe.AddRecipeElement(element);

            // Column 4 onward holds one value per record of the name line. Rows with more values
            // than the name line has records fail on the index and abort the load.
            for (int i = 4; i < strs.Length; i++)
            {
                // An empty cell is passed on as an empty string, so ConvertDataValue decides what
                // an empty value becomes.
                string value = "";
                if (!string.IsNullOrEmpty(strs[i]))
                {
                    value = strs[i].Replace(SpcNum, ",");
                }
                // Writing through the Record's Element indexer both stores the value and raises a
                // value message for that element.
                fileRecords[i - 4][element] = element.ConvertDataValue(value);
            }
        }

        private static void DoTotleLine(string line, int lineCount, Recipe recipe, List<Record> fileRecords)
        {
            //name 行
            if (lineCount == 1)
            {
                // For example, "ElementName,ElementType,LinkTag,Description,R1,R2" gives
                // fileRecords [R1, R2], so value column 4 maps to R1 and column 5 to R2.
                string[] strs = line.Split(new char[] { ',' });
                if (strs.Length < 5) return;

                for (int i = 4; i < strs.Length; i++)
                {
                    Record rec = new Record(recipe);
                    rec.Name = strs[i];
                    recipe.AddRecipeRecord(rec);
                    // The record is read back from recipe.Records by name, so fileRecords holds
                    // whatever the recipe keeps under that name after the add.
                    fileRecords.Add(recipe.Records[rec.Name]);
                }
            }
            //desp 行
            if (lineCount == 2)
            {
                string[] strs = line.Split(new char[] { ',' });
                if (strs.Length < 5) return;

                for (int i = 4; i < strs.Length; i++)
                {
                    // An empty cell leaves that record's description as it was.
                    if (!string.IsNullOrEmpty(strs[i]))
                    {
                        // Relies on line 1 having named at least as many records as there are
                        // description columns.
                        fileRecords[i - 4].Description = strs[i].Replace(SpcNum, ",");
                    }
                }
            }
        }

        /// <summary>
        /// Accepts a first line whose first field is the root group's name, a dot and a path, and
        /// sets the recipe description from the second field. For example, "Recipe.Line1.recA,text"
        /// under root "Recipe" passes "Line1.recA" to GenerateRecipe. Returns null when there are
        /// fewer than two fields or the prefix does not match.
        /// </summary>
        private static Recipe GenerateRecipeFromRoot(string line, RecipeGroup rootGroup)
        {
            string[] strs = line.Split(new char[] { ',' });
            if (strs.Length < 2)
            {
                return null;
            }
            if (!strs[0].StartsWith(rootGroup.Name + "."))
            {
                return null;
            }
            Recipe rec = RecipeHelper.GenerateRecipe(strs[0].Substring(rootGroup.Name.Length + 1), rootGroup);
            rec.Description = strs[1].Replace(SpcNum, ",");

            return rec;
        }

        /// <summary>
        /// 如果该路径的recipe 不存在则生成 如Company.RecRootGroup.rec1
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static Recipe GenerateRecipe(string path, RecipeGroup group)
        {
            // Walks the dotted path one segment at a time and creates any missing subgroup. At the
            // last segment, it returns the existing recipe of that name or adds a new one. For
            // example, "Line1.recA" creates or reuses group Line1 and then handles "recA" there.
            // Returns null when the final name fails IsValidName.
            if (path.Contains("."))
            {
                string temp = path.Split(new char[] { '.' })[0];

                if (group.RecipeGroups[temp] == null)
                {
                    RecipeGroup g = new RecipeGroup();
                    g.Name = temp;
                    group.RecipeGroups.Add(g);
                }
                // The rest of the path after the first segment and its dot continues inside that
                // subgroup.
                return GenerateRecipe(path.Substring(temp.Length + 1), group.RecipeGroups[temp]);
            }
            else
            {
                if (!NameValidationHelper.IsValidName(path)) return null;

                if (group.Recipes[path] != null)
                {
                    return group.Recipes[path];
                }
                else
                {
                    Recipe recipe = new Recipe();
                    recipe.Name = path;
                    group.Recipes.Add(recipe);
                    return recipe;
                }
            }
        }

        public static Recipe FindRecipe(string path, RecipeGroup group)
        {
            // Unlike GenerateRecipe, the path must still start with this group's own name, and
            // nothing is created. For example, "Recipe.Line1.recA" with root "Recipe" is cut to
            // "Line1.recA" and passed as is to group Line1. That call cuts it to "recA" and looks
            // it up among Line1's recipes; a missing segment gives null.
            if (!path.StartsWith(group.Name + "."))
            {
                return null;
            }
            path = path.Substring(group.Name.Length + 1);
            if (path.Contains("."))
            {
                string temp = path.Split(new char[] { '.' })[0];

                if (group.RecipeGroups[temp] == null)
                {
                    return null;
                }
                // The rest of the path is looked up in the subgroup, whose name starts it.
                return FindRecipe(path, group.RecipeGroups[temp]);
            }
            else
            {
                return group.Recipes[path];
            }
        }

        private static bool IsTotleLine(int lineCount)
        {
            return lineCount < 3;
        }

        public static void SaveRecipe(Recipe recipe, string dir)
        {
            // Dots in the full name become underscores, so "Recipe.Line1.recA" is saved as
            // "Recipe_Line1_recA.rp" in dir. RecipeServer.Load reads every .rp file back from the
            // same folder.
            string fileName = Path.Combine(dir, recipe.FullName.Replace(".", "_") + ".rp");
            ExportRecipe(recipe, fileName);
        }

        public static string GetRecipeCSV(Recipe recipe)
        {
            StringBuilder sb = new StringBuilder();

            // A null description leaves the field after the comma empty. Commas in descriptions
            // and values are replaced by SpcNum throughout, so each line splits into the same
            // columns on load.
            sb.AppendLine(string.Format("{0},{1}", recipe.FullName, recipe.Description?.Replace(",", SpcNum)));

            List<string> recordNames = new List<string>();
            List<string> recordDesps = new List<string>();
            foreach (Record re in recipe.Records)
            {
                recordNames.Add(re.Name);
                recordDesps.Add(re.Description?.Replace(",", SpcNum));
            }
            string bindToSignals = string.Join(",", recordNames);
            string recordDesp = string.Join(",", recordDesps);

            // With no records, the plain four-column header and ",,," lines are written, which
            // DoTotleLine ignores because they are too short.
            if (!string.IsNullOrEmpty(bindToSignals))
            {
                sb.AppendLine(string.Format("{0},{1},{2},{3},{4}", "ElementName", "ElementType", "LinkTag", "Description", bindToSignals));
                sb.AppendLine(string.Format(",,,,{0}", recordDesp));
            }
            else
            {
                sb.AppendLine(string.Format("{0},{1},{2},{3}", "ElementName", "ElementType", "LinkTag", "Description"));
                sb.AppendLine(",,,");
            }
            foreach (Element el in recipe.Elements)
            {
                // An element with no values gets only its four fixed columns. Otherwise, each
                // value follows, and a null value is written as an empty cell.
                Object[] objs = el.Values;
                if (objs == null || objs.Length == 0)
                {
                    sb.AppendLine(string.Format("{0},{1},{2},{3}", el.Name, el.DataType.ToString(), el.LinkTagFullName, el.Description?.Replace(",", SpcNum)));
                }
                else
                {
                    //值必須是用csv格式保存，設定要替換“,”
                    StringBuilder sbObj = new StringBuilder();
                    foreach (Object obj in objs)
                    {
                        if (obj == null)
                        {
                            sbObj.Append(",");
                        }
                        else
                        {
                            sbObj.Append(obj.ToString().Replace(",", SpcNum) + ",");
                        }
                    }
                    string tempObj = sbObj.ToString();
                    // Drops the comma left after the last value. For example, values 80 and null
                    // build "80,,", which becomes "80," and splits back into two cells.
                    tempObj = tempObj.Remove(tempObj.Length - 1);
                    sb.AppendLine(string.Format("{0},{1},{2},{3},{4}", el.Name, el.DataType.ToString(), el.LinkTagFullName, el.Description?.Replace(",", SpcNum), tempObj));
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns false and logs a warning when building the text or writing the file throws. The
        /// file is written as UTF-8, which the load methods read it as.
        /// </summary>
        public static bool ExportRecipe(Recipe recipe, string filePath)
        {
            bool ret = true;
            try
            {
                string strCSV = GetRecipeCSV(recipe);
                File.WriteAllText(filePath, strCSV, Encoding.UTF8);
            }
            catch (Exception ex)
            {
                Common.Log.Logger.WarnException(ex);
                ret = false;
            }
            return ret;
        }

        #region 比较
        /// <summary>
        /// 比较数组里面的每项是否相同
        /// </summary>
        /// <param name="src"></param>
        /// <param name="des"></param>
        /// <returns></returns>
        public static bool Compare(Object[] src, Object[] des)
        {
            try
            {
                #region 先简单比较一下
                // Null, empty or different-length arrays count as different.
                if (src == null || des == null || src.Length == 0 || src.Length != des.Length)
                {
                    return false;
                }
                #endregion
                if (src.Length != des.Length)
                {
                    return false;
                }
                for (int i = 0; i < src.Length; i++)
                {
                    ZALVIRIO.SCADA.Common.Log.Logger.Info(string.Format("src:{0},des:{1}", src[i], des[i]));
                    if (!src[i].Equals(des[i]) && !src[i].ToString().Equals(des[i].ToString()))
                    {
                        double s = Convert.ToDouble(src[i]);
                        double d = Convert.ToDouble(des[i]);

                        if (!s.Equals(d))
                        {
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.Logger.Warn("error " + ex.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 比较两个对象的值是否一致
        /// </summary>
        /// <param name="src"></param>
        /// <param name="des"></param>
        /// <returns></returns>
        public static bool Compare(Object src, Object des)
        {
            // Uses the same three steps for two single values and returns true at the first step
            // that matches. It returns false when none matches or when a step throws, as a null
            // src does at Equals.
            try
            {
                Common.Log.Logger.Trace(string.Format("obj Compare:src:{0},des:{1}", src, des));
                //值相同直接返回true
                if (src.Equals(des))
                {
                    return true;
                }
                else
                {
                    if (src.ToString().Equals(des.ToString()))
                    {
                        return true;
                    }
                    double s = Convert.ToDouble(src);
                    double d = Convert.ToDouble(des);

                    if (s.Equals(d))
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.Logger.Warn(string.Format("CompareRecordValues error,src:{0},des:{1},message:{2}", src, des, ex.Message));
                return false;
            }
            return false;
        }
        #endregion
    }
}
