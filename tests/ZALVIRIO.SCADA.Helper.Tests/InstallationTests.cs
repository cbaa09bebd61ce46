using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.Helper.InstallationHelper;

namespace ZALVIRIO.SCADA.Helper.Tests
{
    public class InstallationTests
    {
        [Fact]
        public void AddingAModuleThatNoPlugInNamesLeavesTheProjectAsItIs()
        {
            var project = Path.Combine(Path.GetTempPath(), "install_" + Guid.NewGuid().ToString("N") + ".sproj");
            File.WriteAllText(project, "{\"Name\":\"Demo\",\"Modules\":[{\"Name\":\"Tag\"}]}");
            try
            {
                Assert.False(Installation.AddProjectModules(project, "NoSuchModule"));
                Assert.Single((JArray)JObject.Parse(File.ReadAllText(project))["Modules"]);
                Assert.False(Installation.AddProModule(project, new Dictionary<int, string> { { 1, "NoSuchModule" } }));
                Assert.Single((JArray)JObject.Parse(File.ReadAllText(project))["Modules"]);
            }
            finally
            {
                File.Delete(project);
            }
        }
    }
}
