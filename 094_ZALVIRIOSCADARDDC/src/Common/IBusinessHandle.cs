/*
 * Contract implemented by BusinessHandle. Init registers the services, InternalRead and
 * ResolveRead choose and read them, ResolvePackages parses received JSON, and InternalWrite
 * applies messages and packages.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.PublishSubscribe;
using ZALVIRIO.SCADA.Common.RDDC;
using ZALVIRIO.SCADA.RDDC.Interface;
using ZALVIRIO.SCADA.RDDC.Model;

using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace ZALVIRIO.SCADA.RDDC.Common
{
    public interface IBusinessHandle
    {
        ISystemService SystemService { get; }
        void Init(ProvidedServices providedServices);
        void InternalWrite(IEnumerable data);
        List<string> InternalRead(bool image);
        object ResolveRead(IEnumerable<string> serviceNames, bool image);
        IEnumerable ResolvePackages(string content, bool image);
        List<string> GetSubscribedServices();
        bool HaveServices();
    }
}
