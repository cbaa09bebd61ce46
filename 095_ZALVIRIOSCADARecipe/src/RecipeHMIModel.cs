/*
 * Plain data shapes for the HMI view of one recipe, filled by GetRecipeHMIModel: a list of record
 * names, then one HMIERecord per record, each listing every element with its linked tag, type
 * name, value and description.
 */
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Common.Object;
using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.Recipe
{
    public class RecipeHMIModel
    {
        public string RecipeFullName { get; set; }
        public string Description { get; set; }

        public List<string> RecordNames { get; set; } = new();

        public List<HMIERecord> Records { get; set; } = new();
    }

    public class HMIERecord
    {
        public string RecordName { get; set; }
        public string Description { get; set; }

        public List<HMIElement> Elements { get; set; } = new();
    }

    public class HMIElement
    {
        public string Name { get; set; }
        public string LinkTag { get; set; }
        public string Type { get; set; }
        public object Value { get; set; }
        public string Description { get; set; }
    }
}
