/*
 * Holds an untyped Model and its FilePath. Load takes the Type to produce, Save takes no
 * arguments, and IsEncrypt flags encrypted definition files.
 */
using System;

namespace ZALVIRIO.SCADA.Common.Repository
{
    public interface IRepository
    {
        object Model { get; set; }

        string FilePath { get; set; }

        /// <summary>
        /// 是否加密定义文件
        /// </summary>
        bool IsEncrypt { get; set; }

        void Load(Type type);
        void Save();
    }
}
