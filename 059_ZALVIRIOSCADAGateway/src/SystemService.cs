/*
 * Routes property writes to the system tags, which SystemTagHelper loads once into a dictionary
 * keyed by tag id. The Property overload acts on one specific tag only. Issue value "1" sets that
 * tag to 2, starts the runner, and then checks once a second, up to 10 times, for the tag to read
 * 1. Issue value "4" sets the tag to 3, stops the runner, and waits in the same way for the tag to
 * read 4. Other ids and other values are ignored. The (Guid, object) overload writes the value
 * straight to any known tag.
 */
using System;
using System.Collections.Generic;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Gateway.Helper;
using ZALVIRIO.SCADA.Gateway.Model;
using ZALVIRIO.SCADA.Gateway.SystemTag;

namespace ZALVIRIO.SCADA.Gateway
{
    public class SystemService
    {
        private readonly Dictionary<Guid, ISystemTag> _systemTags;
        private static SystemService _instance;
        public static SystemService GetInstance()
        {
            if (_instance == null)
            {
                _instance = new SystemService();
            }
            return _instance;
        }
        private SystemService()
        {
            _systemTags = SystemTagHelper.GetSystemTags();
        }

        public void SetProperty(Property property)
        {
            // Ids with no matching system tag are ignored.
            if (!_systemTags.ContainsKey(property.Id))
            {
                return;
            }
            var systemTag = _systemTags[property.Id];
            if ((systemTag.Id.ToString() == "3a02fb4c-59ba-16ad-223c-9fc916a0f63b"))
            {
                var times = 0;
                var isTag = systemTag as IntSystemTag;
                if (property.IssueValue == "1")
                {
                    // If the tag already reads 2, the method returns, so a repeated "1" does not
                    // start the runner a second time.
                    if (isTag.Value == 2)
                    {
                        return;
                    }
                    isTag.SetSystemValue(2);
                    GatewayServiceManager.GetInstance().GatewayService.StartRunner();
                    // There are ten checks one second apart, so the caller blocks for up to about
                    // ten seconds. The method returns quietly whether or not the tag ever reads 1.
                    while (times < 10)
                    {
                        if (isTag.Value == 1)
                        {
                            return;
                        }
                        times++;
                        System.Threading.Thread.Sleep(1000);

                    }

                }
                else if (property.IssueValue == "4")
                {
                    // If the tag already reads 3, the method returns, so a repeated "4" does not
                    // stop the runner again.
                    if (isTag.Value == 3)
                    {
                        return;
                    }
                    isTag.SetSystemValue(3);
                    GatewayServiceManager.GetInstance().GatewayService.StopRunner();

                    while (times < 10)
                    {
                        if (isTag.Value == 4)
                        {
                            return;
                        }
                        times++;
                        System.Threading.Thread.Sleep(1000);

                    }
                }
            }
        }
        /// <summary>
        /// Unlike the Property overload, this one treats no tag specially and ignores unknown ids.
        /// </summary>
        public void SetProperty(Guid id, object value)
        {
            if (!_systemTags.ContainsKey(id))
            {
                return;
            }
            var systemTag = _systemTags[id];
            systemTag.SetSystemValue(value);
        }
    }
}
