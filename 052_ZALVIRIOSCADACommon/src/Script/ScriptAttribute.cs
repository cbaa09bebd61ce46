/*
 * Attribute that marks classes, members and events for scripting. It carries a visibility level
 * (Visible by default), a display name, a group, a script type and a set of description lines,
 * which Description joins with the platform newline.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALVIRIO.SCADA.Common.Script
{
    /// <summary>
    /// 脚本特性
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Event | AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Property)]
    public class ScriptAttribute : Attribute
    {
        /// <summary>
        /// 可见性
        /// </summary>
        public VisibleLevel VisibleLevel { get; set; } = VisibleLevel.Visible;

        /// <summary>
        /// Backing list, created on the first read of DescLines. Assigning null simply makes the
        /// next read create a new empty list.
        /// </summary>
        private List<string> _descriptions;

        /// <summary>
        /// 描述行
        /// </summary>
        public List<string> DescLines { get { return _descriptions ?? (_descriptions = new List<string>()); } set => _descriptions = value; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description
        {
            get
            {
                // Zero lines gives string.Empty. Lines such as "a" and "b" give "a", a newline,
                // then "b".
                return this.DescLines == null || this.DescLines.Count <= 0 ? string.Empty : string.Join(Environment.NewLine, this.DescLines);
            }
        }

        /// <summary>
        /// 显示名字
        /// </summary>
        public string DisplayName { set; get; }

        /// <summary>
        /// 分组名
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// 脚本类型
        /// </summary>
        public ScriptType ScriptType { get; set; }

        /// <summary>
        /// 初始化
        /// </summary>
        public ScriptAttribute() { }
        /// <summary>
        /// 脚本描述
        /// </summary>
        /// <param name="description"></param>
        public ScriptAttribute(string description)
        {
            // Adds the text as a single line, even when it is null or empty.
            this.DescLines.Add(description);
        }

        /// <summary>
        /// 说明
        /// </summary>
        /// <param name="visibleLevel"></param>
        /// <param name="descriptionLines"></param>
        public ScriptAttribute(VisibleLevel visibleLevel, params string[] descriptionLines)
        {
            this.VisibleLevel = visibleLevel;

            // Calling with only a level passes an empty array and adds no lines. The lines keep
            // the order in which they were given.
            this.DescLines.AddRange(descriptionLines);
        }
    }
}
