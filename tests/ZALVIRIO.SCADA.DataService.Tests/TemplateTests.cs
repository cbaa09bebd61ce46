using Xunit;
using ZALVIRIO.SCADA.DataService.Templates;

namespace ZALVIRIO.SCADA.DataService.Tests
{
    /// <summary>
    /// Templates of older configurations, which hold the topic and message as plain strings.
    /// </summary>
    public class TemplateTests
    {
        [Fact]
        public void LegacyTopicAndMessageStringsBecomeCustomFormats()
        {
#pragma warning disable CS0612
            var template = new Template { Name = "old", TopicString = "plant/$key$", MessageString = "$value$", MessageSplitSymbol = ',' };
#pragma warning restore CS0612
            template.TemplateCompatible();

            var topic = Assert.IsType<CustomFormat>(template.TopicTemplate);
            Assert.Equal("plant/$key$", topic.Format);
            Assert.Equal(',', topic.MessageSplitSymbol);
            var message = Assert.IsType<CustomFormat>(template.MessageTemplate);
            Assert.Equal("$value$", message.Format);
        }
    }
}
