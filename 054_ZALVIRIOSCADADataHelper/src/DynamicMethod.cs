namespace ZALVIRIO.SCADA.DataHelper
{
    /// <summary>
    /// 创建实例。
    /// </summary>
    public delegate object FastCreateInstanceHandler();

    /// <summary>
    /// 调用方法。
    /// </summary>
    public delegate object FastInvokeHandler(object target, object[] parameters);

    /// <summary>
    /// 获取属性值。
    /// </summary>
    public delegate object FastPropertyGetHandler(object target);

    /// <summary>
    /// 设置属性值。
    /// </summary>
    public delegate void FastPropertySetHandler(object target, object parameter);
}
