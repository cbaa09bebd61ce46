using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.Common.Event;

namespace ZALVIRIO.SCADA.Recipe.Tests
{
    /// <summary>
    /// The recipe module as its callers use it: RecipeCommand over the WebAPI link.
    /// </summary>
    [Collection("Recipe")]
    public class RecipeTests
    {
        private const string Setpoints = "Recipe.Line1.Setpoints";
        private readonly RecipeProject _project;

        public RecipeTests(RecipeProject project)
        {
            _project = project;
        }

        private JToken Call(string action, params object[] args) => _project.Call("Recipe", action, args);

        private string RecipeFile(string name) => Path.Combine(_project.Dir, "Modules", "Recipe", name);

        [Fact]
        public void RecipeIsCreatedChangedAndDeletedOverTheWebApi()
        {
            const string cleaning = "Recipe.Line2.Cleaning";
            var added = _project.Listen("RecipeAdded");
            var deleted = _project.Listen("RecipeDeleted");
            Assert.True(Call("CreateRecipe", cleaning, "cleaning").Value<bool>());
            Assert.Contains(cleaning, Call("GetRecipeNames").ToObject<string[]>());
            Assert.True(RecipeProject.WaitFor(() => added.Any(a => a.FullName == cleaning)));
            // A name outside the root is refused.
            Assert.False(Call("CreateRecipe", "Other.Line2.X", "").Value<bool>());

            Assert.True(Call("AddElement", cleaning, "Level", 3, "Tag.Demo.Static", "level").Value<bool>());
            Assert.True(Call("AddRecord", cleaning, "Short", new object[] { 40.5 }, "").Value<bool>());
            Assert.True(Call("SetRecordValues", cleaning, "Short", new object[] { 41.5 }).Value<bool>());
            Assert.Equal(41.5, Call("GetRecordValues", cleaning, "Short")[0].Value<double>());
            // A value that does not convert to the element's type is refused and the old one stays.
            Assert.False(Call("SetRecordValues", cleaning, "Short", new object[] { "abc" }).Value<bool>());
            Assert.Equal(41.5, Call("GetRecordValues", cleaning, "Short")[0].Value<double>());
            Assert.True(File.Exists(RecipeFile("Recipe_Line2_Cleaning.rp")));

            Assert.True(Call("RemoveRecipe", cleaning).Value<bool>());
            Assert.DoesNotContain(cleaning, Call("GetRecipeNames").ToObject<string[]>());
            Assert.True(RecipeProject.WaitFor(() => deleted.Any(a => a.FullName == cleaning)));
            // Its file goes with it; the other recipes' files and the module's file stay.
            Assert.False(File.Exists(RecipeFile("Recipe_Line2_Cleaning.rp")));
            Assert.True(File.Exists(RecipeFile("Recipe_Line1_Setpoints.rp")));
            Assert.True(File.Exists(RecipeFile("Recipe.scfg")));
            // A recipe that is not there is neither found nor made by the lookup.
            Assert.False(Call("RemoveRecipe", cleaning).Value<bool>());
            Assert.Null(Call("GetElements", "Recipe.Line1.NoSuch").ToObject<string[]>());
            Assert.DoesNotContain(cleaning, Call("GetRecipeNames").ToObject<string[]>());
        }

        [Fact]
        public void DownloadWritesTheRecordToTheTags()
        {
            var downloaded = _project.Listen("RecipeDownloaded");
            Assert.True(Call("LoadToTag", Setpoints, "High").Value<bool>());
            // Written through the Tag module to the Simulator device and read back from it.
            Assert.True(RecipeProject.WaitFor(() => _project.Call("Tag", "ReadTag", "Tag.Demo.Static").Value<double>() == 250.75));
            // The counter counts on from the written start.
            Assert.True(RecipeProject.WaitFor(() => _project.Call("Tag", "ReadTag", "Tag.Demo.Increase").Value<int>() is >= 600 and < 700));
            Assert.Equal("High", Call("GetCurrentRecordName", Setpoints).Value<string>());
            Assert.True(RecipeProject.WaitFor(() => downloaded.Any(a => a.FullName == Setpoints)));
            Assert.True(Call("LoadToTagIsSucceed", Setpoints).Value<bool>());

            Assert.False(Call("LoadToTag", Setpoints, "NoSuchRecord").Value<bool>());
        }

        [Fact]
        public void DownloadOfARecipeNamingAMissingTagIsReported()
        {
            const string faulty = "Recipe.Line3.Faulty";
            var failed = _project.Listen("RecipeDownloadFailed");
            Assert.True(Call("CreateRecipe", faulty, "").Value<bool>());
            Assert.True(Call("AddElement", faulty, "Level", 3, "Tag.Demo.Static", "").Value<bool>());
            Assert.True(Call("AddElement", faulty, "Speed", 3, "Tag.Demo.Missing", "").Value<bool>());
            Assert.True(Call("AddRecord", faulty, "R1", new object[] { 33.0, 7.0 }, "").Value<bool>());

            Assert.False(Call("LoadToTag", faulty, "R1").Value<bool>());
            Assert.True(RecipeProject.WaitFor(() => failed.OfType<EventValueArg>().Any(a => a.FullName == faulty && (string)a.Value == "Tag.Demo.Missing")));
            // Nothing of the record was written.
            Assert.NotEqual(33.0, _project.Call("Tag", "ReadTag", "Tag.Demo.Static").Value<double>());
            Assert.Equal("", Call("GetCurrentRecordName", faulty).Value<string>());
        }

        [Fact]
        public void SavedRecipesAreThereAfterTheModuleLoadsItsFileAgain()
        {
            const string night = "Recipe.Line1.Sub.Night";
            Assert.True(Call("CreateRecipe", night, "night, low load").Value<bool>());
            Assert.True(Call("AddElement", night, "Count", 9, "Tag.Demo.Increase", "").Value<bool>());
            Assert.True(Call("AddElement", night, "Note", 4, "", "").Value<bool>());
            Assert.True(Call("AddRecord", night, "R1", new object[] { 5, "a,b" }, "first").Value<bool>());
            Assert.True(Call("AddRecord", night, "R2", new object[] { 6, "c" }, "").Value<bool>());
            Assert.True(Call("RemoveRecord", night, "R2").Value<bool>());

            // The host's load of the module file, as at project start.
            var server = _project.Project.PlugIns.OfType<RecipeServer>().Single();
            Assert.True(server.Load(server.FileName));

            Assert.Contains(night, Call("GetRecipeNames").ToObject<string[]>());
            Assert.Contains(Setpoints, Call("GetRecipeNames").ToObject<string[]>());
            Assert.Equal(new[] { "Count", "Note" }, Call("GetElements", night).ToObject<string[]>());
            Assert.Equal(new[] { "R1" }, Call("GetRecordNames", night).ToObject<string[]>());
            Assert.Equal(new object[] { 5L, "a,b" }, Call("GetRecordValues", night, "R1").ToObject<object[]>());
            Assert.Equal("Tag.Demo.Increase", Call("GetElementLinkTag", night, "Count").Value<string>());
            Assert.Equal(250.75, Call("GetRecordValues", Setpoints, "High")[0].Value<double>());
        }

        [Fact]
        public void AnImportThatFailsHalfwayKeepsTheRecipeThatWasThere()
        {
            const string kept = "Recipe.Line4.Kept";
            Assert.True(Call("CreateRecipe", kept, "").Value<bool>());
            Assert.True(Call("AddElement", kept, "Level", 3, "Tag.Demo.Static", "").Value<bool>());
            Assert.True(Call("AddRecord", kept, "R1", new object[] { 1.5 }, "").Value<bool>());

            // The description line has a second record that the name line lacks.
            var file = Path.Combine(_project.Dir, "Kept.rp");
            File.WriteAllText(file, kept + ",\r\nElementName,ElementType,LinkTag,Description,R1\r\n,,,,,second\r\n");
            Assert.False(Call("ImportRecipe", file).Value<bool>());
            Assert.Contains(kept, Call("GetRecipeNames").ToObject<string[]>());
            Assert.Equal(1.5, Call("GetRecordValues", kept, "R1")[0].Value<double>());

            // A file with a new record and element fills that record, not the one that was there.
            File.WriteAllText(file, kept + ",\r\nElementName,ElementType,LinkTag,Description,R2\r\n,,,,second\r\nSpeed,System.Double,,,7\r\n");
            Assert.True(Call("ImportRecipe", file).Value<bool>());
            var model = Call("GetRecipeHMIModel", kept);
            Assert.Equal(new[] { "", "second" }, model["Records"].Select(r => r["Description"].Value<string>() ?? ""));
            Assert.Equal(new object[] { 1.5, 0.0 }, Call("GetRecordValues", kept, "R1").ToObject<object[]>());
            Assert.Equal(7.0, Call("GetRecordValues", kept, "R2")[1].Value<double>());
        }

        [Fact]
        public void DescriptionsWithCommasAreThereAfterTheModuleLoadsItsFileAgain()
        {
            const string day = "Recipe.Line1.Sub.Day";
            Assert.True(Call("CreateRecipe", day, "day, full load").Value<bool>());
            Assert.True(Call("AddElement", day, "Count", 9, "Tag.Demo.Increase", "parts, per hour").Value<bool>());
            Assert.True(Call("AddRecord", day, "R1", new object[] { 5 }, "first, slow").Value<bool>());

            var server = _project.Project.PlugIns.OfType<RecipeServer>().Single();
            Assert.True(server.Load(server.FileName));

            var model = Call("GetRecipeHMIModel", day);
            Assert.Equal("day, full load", model["Description"].Value<string>());
            Assert.Equal("first, slow", model["Records"][0]["Description"].Value<string>());
            Assert.Equal("parts, per hour", model["Records"][0]["Elements"][0]["Description"].Value<string>());
            Assert.Equal(5L, model["Records"][0]["Elements"][0]["Value"].Value<long>());
        }
    }
}
