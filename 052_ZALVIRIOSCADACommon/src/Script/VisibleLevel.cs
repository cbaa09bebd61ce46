/*
 * Visibility levels. Only the first five have their edit and runtime meaning stated, and the later
 * values follow them, with Level0 as ordinal 5.
 */
namespace ZALVIRIO.SCADA.Common.Script
{
    public enum VisibleLevel
    {
        Visible, //运行，编辑都可见
        Hide,//编辑，运行都不可见
        Debug, //调试时可见
        ReadOnly,//运行时只读
        WriteOnly//运行时只写
        ,Level0, User, UserLevel, Normal, Public, Default, Company, InvisibleRuntime, Top, Model, Script,
        All, Advanced, Config, BrowseOperate, Out
    }
}
