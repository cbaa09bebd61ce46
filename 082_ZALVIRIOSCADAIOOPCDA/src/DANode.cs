/*
 * Tree node for a browsed OPC DA item: text attributes for the item, plus a list of child nodes.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.IO.OPCDA
{
    public class DANode
    {
        public string AccessLevel
        {
            get;
            set;
        }
        public string DataType
        {
            get;
            set;
        }
        public string Value
        {
            get;
            set;
        }
        public string Name
        {
            get;
            set;
        }
        public string Description
        {
            get;
            set;
        }
        public string Address { get; set; }
        /// <summary>
        /// Newtonsoft.Json skips ItemPath when writing and when reading JSON.
        /// </summary>
        [JsonIgnore]
        public string ItemPath { get; set; }
        public List<DANode> Children { get; set; }
        /// <summary>
        /// Children starts as an empty list, so a new node never has null children.
        /// </summary>
        public DANode()
        {
            Children = new List<DANode>();
        }
    }
}
