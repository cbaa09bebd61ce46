/*
 * Forms a node of the recipe tree: each group owns a collection of child groups and a collection
 * of recipes, both created lazily with this group as their owner. Lookups, key and value lists and
 * name checks span both collections, and Start and Stop walk the whole subtree, recipes before
 * subgroups.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Attributes;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using System.Collections.Generic;
using System.Linq;

namespace ZALVIRIO.SCADA.Recipe
{
    public class RecipeGroup : BaseObjCollection<IBaseObject>
    {
        private ObjectCollection<RecipeGroup, RecipeGroup> _recipeGroups;
        private ObjectCollection<RecipeGroup, Recipe> _recipes;

        /// <summary>
        /// 配方组
        /// </summary>
        public ObjectCollection<RecipeGroup, RecipeGroup> RecipeGroups
        {
            get => _recipeGroups ?? (_recipeGroups = new ObjectCollection<RecipeGroup, RecipeGroup>(this));
            set { _recipeGroups = value; }
        }
        /// <summary>
        /// 配方
        /// </summary>

        [JsonIgnore]
        public ObjectCollection<RecipeGroup, Recipe> Recipes
        {
            // JsonIgnore keeps recipes out of Json.NET output for this property, while
            // RecipeGroups stays serialized.
            get => _recipes ?? (_recipes = new ObjectCollection<RecipeGroup, Recipe>(this));
            set { _recipes = value; }
        }

        /// <summary>
        /// A child group shadows a recipe of the same name, because groups are checked first.
        /// </summary>
        public override IBaseObject this[string name] => RecipeGroups[name] == null ? Recipes[name] as IBaseObject : RecipeGroups[name] as IBaseObject;
        public override List<string> GetKeys()
        {
            var list = RecipeGroups.Keys;
            list.AddRange(Recipes.Keys);
            return list;
        }
        public override List<IBaseObject> GetValues()
        {
            var list = RecipeGroups.Values.OfType<IBaseObject>().ToList();
            list.AddRange(Recipes.Values.OfType<IBaseObject>().ToList());
            return list;
        }
        public override bool IsUniqueName(string name, IObjCollection parent)
        {
            // A long.MinValue identity marks a call forwarded from a child, and the group then
            // tests only its own groups and recipes. Otherwise the check goes to the parent with
            // such a marker, so a name is tested against this group's siblings; with no parent,
            // any name counts as unique.
            if (parent != null && parent.Identity == long.MinValue)
            {
                return RecipeGroups[name] == null && Recipes[name] == null;
            }
            return parent == null || parent.IsUniqueName(name, new RecipeGroup() { Identity = long.MinValue });
        }

        internal void Start()
        {
            foreach (var recipe in Recipes)
            {
                recipe.Start();
            }
            foreach (var recipeGroup in RecipeGroups)
            {
                recipeGroup.Start();
            }
        }

        internal void Stop()
        {
            foreach (var recipe in Recipes)
            {
                recipe.Stop();
            }
            foreach (var recipeGroup in RecipeGroups)
            {
                recipeGroup.Stop();
            }
        }
    }
}
