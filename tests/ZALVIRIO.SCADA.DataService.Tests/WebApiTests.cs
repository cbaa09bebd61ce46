using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ZALVIRIO.SCADA.DataService.Tests
{
    /// <summary>
    /// The WebAPI link as its callers use it: HTTP into the modules' commands.
    /// </summary>
    [Collection("DataService")]
    public class WebApiTests
    {
        private readonly DataServiceFixture _fx;

        public WebApiTests(DataServiceFixture fx)
        {
            _fx = fx;
        }

        private JToken Post(string url, string body)
        {
            var response = _fx.Http.PostAsync(url, new StringContent(body, Encoding.UTF8, "application/json")).Result;
            Assert.True(response.IsSuccessStatusCode, url + " " + response.StatusCode);
            return JToken.Parse(response.Content.ReadAsStringAsync().Result);
        }

        private JToken Get(string url)
        {
            var response = _fx.Http.GetAsync(url).Result;
            Assert.True(response.IsSuccessStatusCode, url + " " + response.StatusCode);
            return JToken.Parse(response.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void ModuleMethodByUrlTakesTheArgumentArrayAndReturnsTheValue()
        {
            // The module name is the command's without "Command"; names are not case-sensitive.
            Assert.True(Post("dataService/webapi/Tag/WriteTag", "[\"Tag.Demo.Level\", 12.5]").Value<bool>());
            Assert.Equal(12.5, Post("dataService/webapi/tag/readtag", "[\"Tag.Demo.Level\"]").Value<double>());
            var json = Post("dataService/webapi/ProgramCommand/ConvertToJson", "[{\"a\":1}]").Value<string>();
            Assert.Equal(1, JObject.Parse(json)["a"].Value<int>());
        }

        [Fact]
        public void VoidMethodAnswersSuccessAndUnknownMethodAnswersSignatureNotFound()
        {
            var done = Post("dataService/webapi/Program/Log", "[\"Program.X\", \"Info\", \"from webapi\"]");
            Assert.True(done["IsSuccess"].Value<bool>());

            var missing = Post("dataService/webapi/Tag/NoSuchMethod", "[]");
            Assert.False(missing["IsSuccess"].Value<bool>());
            Assert.Equal(" method signature not found", missing["Error"]["Message"].Value<string>());
            // The right name with the wrong number of arguments is not found either.
            var wrongCount = Post("dataService/webapi/Tag/ReadTag", "[]");
            Assert.Equal(" method signature not found", wrongCount["Error"]["Message"].Value<string>());
        }

        [Fact]
        public void DataServiceCommandGivesTheWebApiAddress()
        {
            var address = Post("dataService/webapi/DataService/GetWebAPIIPPort", "[]");
            Assert.Equal("127.0.0.1", address["IP"].Value<string>());
            Assert.Equal(_fx.WebApiPort, address["Port"].Value<int>());
        }

        [Fact]
        public void InvokeCallsTheCommandOfTheMessageType()
        {
            Post("dataService/webapi/Tag/WriteTag", "[\"Tag.Demo.Level\", 7.0]");
            var reply = Post("DataService/WebApi/Invoke", "{\"MethodType\":2,\"MethodName\":\"ReadTag\",\"Paras\":[\"Tag.Demo.Level\"]}");
            Assert.True(reply["IsSuccess"].Value<bool>());
            Assert.Equal(7.0, JToken.Parse(reply["ReturnBody"].Value<string>()).Value<double>());

            var unknown = Post("DataService/WebApi/Invoke", "{\"MethodType\":2,\"MethodName\":\"NoSuchMethod\",\"Paras\":[]}");
            Assert.False(unknown["IsSuccess"].Value<bool>());
            Assert.Equal("Can not find MethodName", unknown["ErrorMsg"].Value<string>());
        }

        [Fact]
        public void GetAllApiAndSwaggerListTheApiMethods()
        {
            var apis = Get("DataService/WebApi/GetAllApi").ToList();
            Assert.Contains(apis, a => a["Url"].Value<string>() == "DataService/WebApi/Invoke" && a["HttpMethod"].Value<string>() == "POST");
            Assert.Contains(apis, a => a["Url"].Value<string>() == "dataService/webapi/Tag/ReadTag");
            // Only methods marked [API] are listed.
            Assert.DoesNotContain(apis, a => a["Url"].Value<string>() == "dataService/webapi/Tag/GetTagServer");

            var paths = (JObject)Get("swagger/V1.0/swagger.json")["paths"];
            Assert.NotNull(paths["/dataService/webapi/Tag/ReadTag"]?["post"]);
            Assert.NotNull(paths["/dataService/webapi/Program/ConvertToJson"]);
            Assert.Null(paths["/dataService/webapi/Tag/GetTagServer"]);
        }
    }
}
