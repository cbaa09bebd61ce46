namespace ZALVIRIO.SCADA.ApiGateway.HMI
{
    using Microsoft.AspNetCore.StaticFiles;

    /// <summary>
    /// 插入方式加载扩展类型来实现.
    /// </summary>
    public class CustomContentTypeProvider : FileExtensionContentTypeProvider
    {
        /// <summary>
        /// 初始化扩展的MIME类型映射.
        /// </summary>
        /// <remarks>
        /// 把*.meta的mime type设置成json。这样服务器就不会返回500的Error了。
        /// </remarks>
        public CustomContentTypeProvider()
        {
            // Without this mapping the static file middleware does not serve .meta files, as their
            // type is unknown.
            this.Mappings.Add(".meta", "application/json");
        }
    }
}
