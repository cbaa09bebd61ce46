/*
 * Locates the XML documentation file expected beside the running assembly, and lists the content
 * types that RPC request and response bodies are documented with.
 */
namespace ZALVIRIO.SCADA.DataService.WebAPI
{
    class Helper
    {
        public static string GetXmlCommentFile()
        {
            var assemblyFilenameWithoutExt = System.Reflection.Assembly.GetExecutingAssembly().Location;

            return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(assemblyFilenameWithoutExt), System.IO.Path.GetFileNameWithoutExtension(assemblyFilenameWithoutExt) + ".xml");

        }

        public static string[] GetRpcSupportContentTypes()
        {
            return new[] { "application/json" };
        }

    }
}
