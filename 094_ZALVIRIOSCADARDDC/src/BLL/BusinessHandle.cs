/*
 * Registers a set of service controllers by name and moves data through them in both directions.
 * Init builds the registry: the built-in system service, one controller per provided service name
 * whose project object can act as a remote, and the clock service when clock sync is enabled. It
 * also creates the monitor that the other methods write timings to, so Init must run before any
 * read or write. On the read side, InternalRead picks the names to read and ResolveRead turns each
 * non-null result into a ChangedPackage. On the write side, ResolvePackages parses received JSON
 * into packages. InternalWrite then applies a mixed sequence in order: messages go to object
 * resolution and packages go back to their controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.Message;
using ZALVIRIO.SCADA.Common.PlugIn;
using ZALVIRIO.SCADA.Common.RDDC;
using ZALVIRIO.SCADA.RDDC.Model;
using ZALVIRIO.SCADA.RDDC.Common;
using ZALVIRIO.SCADA.RDDC.Interface;
using ZALVIRIO.SCADA.RDDC.BLL.Services;

namespace ZALVIRIO.SCADA.RDDC.BLL
{
    public class BusinessHandle : IBusinessHandle
    {
        readonly IProject _project;
        readonly IContainer _container;
        ServicesMonitor _servicesMonitor;

        /// <summary>
        /// Keyed by service name. Dictionary.Add throws on a duplicate key, so Init clears it first
        /// and checks ContainsKey before each later addition.
        /// </summary>
        Dictionary<string, ServiceController> _services = new Dictionary<string, ServiceController>();
        /// <summary>
        /// Maps a controller's RootName to its service name. InternalWrite uses it to credit each
        /// incoming message to a service. For example, a message named "Root.Tag" counts against
        /// whichever service has RootName "Root".
        /// </summary>
        Dictionary<string, string> _rootNameServiceNameKv = new Dictionary<string, string>();

        private ISystemService _systemService;
        public ISystemService SystemService { get => _systemService; }

        public BusinessHandle(IProject project, IContainer container)
        {
            _project = project;
            _container = container;
        }

        public void Init(ProvidedServices providedServices)
        {
            // Without this clear, a second Init would throw when it adds the SystemService key
            // again.
            _services.Clear();

            var systemService = new SystemService(_container);
            _systemService = systemService;
            _services.Add(systemService.ServiceName, systemService);

            var services = _project.Objects;
            IBaseObject value;
            // A provided name is used only if the project has an object under it that is an
            // IRunner. The remote is the object itself when it is IRemote, otherwise its
            // NetService when that is IRemote. Names with neither are skipped.
            foreach (var netService in providedServices.Services)
            {
                if (services.TryGetValue(netService, out value))
                {
                    if (value is IRunner)
                    {
                        IRemote remote = null;
                        if (value is IRemote valueRemote)
                        {
                            remote = valueRemote;
                        }
                        else
                        {
                            var netServiceTemp = (value as IRunner)?.NetService;
                            if (netServiceTemp is IRemote netServiceRemote)
                            {
                                remote = netServiceRemote;
                            }
                        }

                        // The key check drops repeated names and any name equal to the system
                        // service's name, which is already registered.
                        if (remote != null && !_services.ContainsKey(netService))
                        {
                            // Passing true for canReadChanged puts these controllers in every
                            // change read. ImageEnabled puts them in every image read.
                            var controller = new ServiceController(true, remote, _container)
                            {
                                ServiceName = netService,
                                ImageEnabled = true
                            };
                            _services.Add(netService, controller);
                        }
                    }
                }
            }

            // The clock service is added last. If a remote service already took the same name, the
            // remote one is kept.
            if (providedServices.ClockSync.Enabled)
            {
                var clockService = new ClockService(providedServices.ClockSync, _container);
                if (!_services.ContainsKey(clockService.ServiceName))
                {
                    _services.Add(clockService.ServiceName, clockService);
                }
            }

            // Rebuilt only after every controller is registered. Controllers with a null RootName
            // get no entry; the clock service has no remote, so it falls in this group. If two
            // controllers share a RootName, the later one in enumeration order wins.
            _rootNameServiceNameKv.Clear();
            foreach (var item in _services)
            {
                if (item.Value.RootName != null)
                {
                    _rootNameServiceNameKv[item.Value.RootName] = item.Key;
                }
            }

            // The per-service monitor lookups in ResolveRead and InternalWrite index by these same
            // registered names.
            _servicesMonitor = new ServicesMonitor();
            _servicesMonitor.Init(_services.Keys.ToList());
            _container.Monitor.ServicesMonitor = _servicesMonitor;
        }

        /// <summary>
        /// An image request returns every controller with ImageEnabled set. A change request
        /// returns those whose CanReadChanged is true. For example, SystemService (image on, change
        /// flag false) appears only in image reads. ClockService's CanReadChanged moves its timer
        /// forward, so each change request uses up one cycle.
        /// </summary>
        public List<string> InternalRead(bool image)
        {
            var serviceNames = new List<string>();
            foreach (var item in _services)
            {
                // && binds tighter than ||, so this reads (image && ImageEnabled) || (!image &&
                // CanReadChanged()). Short-circuiting means CanReadChanged is called only when
                // image is false.
                if (image && item.Value.ImageEnabled || !image && item.Value.CanReadChanged())
                {
                    serviceNames.Add(item.Value.ServiceName);
                }
            }
            return serviceNames;
        }

        /// <summary>
        /// Reads each named controller and times it. A non-null result is wrapped with the full
        /// name of its runtime type. Names that are not registered are skipped without error. The
        /// result is a List&lt;ChangedPackage&gt; returned as object.
        /// </summary>
        public object ResolveRead(IEnumerable<string> serviceNames, bool image)
        {
            var stopwatch = Stopwatch.StartNew();
            var changedPackages = new List<ChangedPackage>();
            foreach (var serviceName in serviceNames)
            {
                ServiceController controller;
                if (_services.TryGetValue(serviceName, out controller))
                {
                    var stopwatch2 = Stopwatch.StartNew();
                    object changed = image ? controller.ReadImage() : controller.ReadChanged();
                    stopwatch2.Stop();
                    if (image)
                    {
                        _servicesMonitor.ImageTimeDic[serviceName].Value = stopwatch2.ElapsedMilliseconds;
                    }
                    else
                    {
                        _servicesMonitor.ServicesTimeDic[serviceName].Value = stopwatch2.ElapsedMilliseconds;
                    }
                    // A null read means the service has nothing to send, so no package is
                    // produced.
                    if (changed != null)
                    {
                        var changedPackage = new ChangedPackage
                        {
                            ServiceName = serviceName,
                            Changed = changed,
                            ClassType = changed.GetType().FullName
                        };
                        changedPackages.Add(changedPackage);
                    }
                }
            }
            // The total time covers all names. It goes to the image or change slot to match the
            // per-service timings.
            stopwatch.Stop();
            if (image)
            {
                _servicesMonitor.ImageTime = stopwatch.ElapsedMilliseconds;
            }
            else
            {
                _servicesMonitor.ServicesTime = stopwatch.ElapsedMilliseconds;
            }
            return changedPackages;
        }

        /// <summary>
        /// Groups consecutive non-null items into runs and keeps their order: type 1 for Msg, 2 for
        /// anything else. msgType starts at 0, so the first item always opens a run. Nulls are
        /// dropped without ending a run. For example, [m1, null, m2, p1, m3] becomes (1,[m1,m2]),
        /// (2,[p1]), (1,[m3]).
        /// </summary>
        List<Tuple<int, List<object>>> SplitSegment(IEnumerable data)
        {
            var msgs = new List<Tuple<int, List<object>>>();
            int msgType = 0;
            List<object> messages = null;
            foreach (var item in data)
            {
                if (item != null)
                {
                    int type = item is Msg ? 1 : 2;
                    if (msgType != type)
                    {
                        if (messages != null)
                        {
                            msgs.Add(new Tuple<int, List<object>>(msgType, messages));
                        }
                        messages = new List<object>();
                        msgType = type;
                    }
                    messages.Add(item);
                }
            }

            // Flushes the last open run. Empty or all-null input yields an empty list.
            if (messages?.Count > 0)
            {
                msgs.Add(new Tuple<int, List<object>>(msgType, messages));
            }

            return msgs;
        }

        /// <summary>
        /// Runs are processed in their original order, so messages and packages keep their relative
        /// ordering. A null sequence does nothing.
        /// </summary>
        public void InternalWrite(IEnumerable data)
        {
            if (data == null)
            {
                return;
            }

            var msgSegments = this.SplitSegment(data);
            foreach (var msgSegment in msgSegments)
            {
                if (msgSegment.Item1 == 1)
                {
                    // Counts and totals are reset at the start of each message run. When one call
                    // holds several message runs, the monitor ends up with only the last run's
                    // figures.
                    _servicesMonitor.ObjectsCountDic.ClearValue();
                    var stopwatch = Stopwatch.StartNew();

                    foreach (var msg in msgSegment.Item2)
                    {
                        if (msg is Msg message)
                        {
                            // Names equal to the pub-sub manager's name, or under it, are resolved
                            // against the manager's objects. All others are resolved against the
                            // project objects.
                            if (_systemService.IsSystemServiceMsg(message))
                            {
                                _systemService.ResolveSubscribedMessage(message);
                            }
                            else
                            {
                                MsgResolve.Resolve(message, _project.Objects);
                            }

                            var rootName = message.FullName.SplitFirst();
                            string serviceName;
                            if (_rootNameServiceNameKv.TryGetValue(rootName, out serviceName))
                            {
                                _servicesMonitor.ObjectsCountDic[serviceName].Value += 1;
                            }
                        }
                    }
                    stopwatch.Stop();
                    _servicesMonitor.ObjectsTime = stopwatch.ElapsedMilliseconds;
                    // This counts every item in the run, including messages whose root matched no
                    // service.
                    _servicesMonitor.ObjectsCount = msgSegment.Item2.Count;
                }
                else
                {
                    // Items that are not a ChangedPackage, and packages naming an unregistered
                    // service, are skipped.
                    var stopwatch = Stopwatch.StartNew();
                    foreach (var item in msgSegment.Item2)
                    {
                        if (item is ChangedPackage changedPackage)
                        {
                            ServiceController controller;
                            if (_services.TryGetValue(changedPackage.ServiceName, out controller))
                            {
                                var stopwatch2 = Stopwatch.StartNew();
                                // The controller supplies a target object, which is populated from
                                // Changed; the populate step does nothing if either side is null.
                                // The controller then receives the populated object, or the raw
                                // Changed when it gave no target. ClockService gives none, so it
                                // gets the raw value.
                                var o = controller.GetPopulatedObject(changedPackage.Image);
                                changedPackage.ResolveChanged(o);
                                if (changedPackage.Image)
                                {
                                    controller.ResolveImage(o ?? changedPackage.Changed);
                                    stopwatch2.Stop();
                                    _servicesMonitor.ImageTimeDic[controller.ServiceName].Value = stopwatch2.ElapsedMilliseconds;
                                }
                                else
                                {
                                    controller.ResolveChanged(o ?? changedPackage.Changed);
                                    stopwatch2.Stop();
                                    _servicesMonitor.ServicesTimeDic[controller.ServiceName].Value = stopwatch2.ElapsedMilliseconds;
                                }
                            }
                        }
                    }
                    stopwatch.Stop();
                    _servicesMonitor.ServicesTime = stopwatch.ElapsedMilliseconds;
                }
            }
        }

        /// <summary>
        /// Expects a JSON array of objects carrying ServiceName, ClassType and Changed. An element
        /// missing a key throws inside the inner try, gets logged and is skipped. A non-object
        /// element fails the foreach cast in the outer try, which stops parsing and keeps the
        /// packages built so far. Unparseable content is recorded together with the error, and an
        /// empty list is returned.
        /// </summary>
        public IEnumerable ResolvePackages(string content, bool image)
        {
            var packages = new List<ChangedPackage>();
            try
            {
                var changedPackages = JArray.Parse(content);
                foreach (JObject package in changedPackages)
                {
                    try
                    {
                        var changedPackage = new ChangedPackage();
                        changedPackage.ServiceName = package["ServiceName"].ToString();
                        changedPackage.ClassType = package["ClassType"].ToString();
                        // JToken.ToString keeps Changed as text, which is the JSON for an object
                        // and the raw text for a string. It is turned back into an object later,
                        // when the package is populated.
                        changedPackage.Changed = package["Changed"].ToString();
                        changedPackage.Image = image;
                        packages.Add(changedPackage);
                    }
                    catch (Exception e)
                    {
                        LoggerHelper.Warn(e.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                _container.Monitor.Record(content + Environment.NewLine + ex.ToString());
            }
            return packages;
        }

        /// <summary>
        /// True after any Init, because the system service is added every time; false before the
        /// first Init.
        /// </summary>
        public bool HaveServices()
        {
            return _services.Count > 0;
        }

        /// <summary>
        /// Concatenates every controller's names. Null or empty lists are skipped and duplicates
        /// are kept.
        /// </summary>
        public List<string> GetSubscribedServices()
        {
            var serviceNames = new List<string>();
            foreach (var service in _services)
            {
                var names = service.Value.GetSubscribedServices();
                if(names?.Count > 0)
                {
                    serviceNames.AddRange(names);
                }
            }
            return serviceNames;
        }
    }

    /// <summary>
    /// Carries one service's read result across the link. ServiceName routes it, ClassType records
    /// the runtime type name, and Image chooses image handling over change handling.
    /// </summary>
    public class ChangedPackage
    {
        public object Changed { get; set; }
        public string ServiceName { get; set; }
        public string ClassType { get; set; }
        public bool Image { get; set; }

        /// <summary>
        /// Copies Changed into baseObj via EngineHelper.TransferPopulate. A failure is only logged,
        /// so the caller still passes baseObj on.
        /// </summary>
        public void ResolveChanged(object baseObj)
        {
            if (Changed != null && baseObj != null)
            {
                try
                {
                    EngineHelper.TransferPopulate(this.Changed, baseObj);
                }
                catch (Exception e)
                {
                    LoggerHelper.Warn(e.ToString());
                }
            }
        }
    }
}
