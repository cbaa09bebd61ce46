// Stand-in for Topshelf and Topshelf.Runtime.DotNetCore (not served here), with the members the
// runner calls: it constructs the service, starts it, runs in the console until Ctrl+C or
// SIGTERM, then stops it. Installing as a system service is not part of it.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Topshelf
{
    public interface HostConfigurator
    {
        void UseEnvironmentBuilder(Func<HostConfigurator, object> builder);
        void Service<T>(Action<ServiceConfigurator<T>> configure) where T : class;
        void RunAsLocalSystem();
        void SetDescription(string description);
        void SetDisplayName(string name);
        void SetServiceName(string name);
    }

    public interface ServiceConfigurator<T> where T : class
    {
        void ConstructUsing(Func<string, T> factory);
        void WhenStarted(Action<T> start);
        void WhenStopped(Action<T> stop);
    }

    public static class HostFactory
    {
        public static int Run(Action<HostConfigurator> configure)
        {
            var host = new ConsoleHost();
            configure(host);
            return host.Run();
        }

        private sealed class ConsoleHost : HostConfigurator
        {
            private string _serviceName = "service";
            private Func<object> _construct;
            private Action<object> _start;
            private Action<object> _stop;

            public void UseEnvironmentBuilder(Func<HostConfigurator, object> builder) => builder(this);
            public void RunAsLocalSystem() { }
            public void SetDescription(string description) { }
            public void SetDisplayName(string name) { }
            public void SetServiceName(string name) => _serviceName = name;

            public void Service<T>(Action<ServiceConfigurator<T>> configure) where T : class
            {
                var service = new ServiceConfig<T>();
                configure(service);
                _construct = () => service.Factory(_serviceName);
                _start = s => service.Start?.Invoke((T)s);
                _stop = s => service.Stop?.Invoke((T)s);
            }

            public int Run()
            {
                var stopped = new ManualResetEventSlim();
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stopped.Set(); };
                using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stopped.Set(); }))
                {
                    var service = _construct();
                    _start(service);
                    stopped.Wait();
                    _stop(service);
                }
                return 0;
            }
        }

        private sealed class ServiceConfig<T> : ServiceConfigurator<T> where T : class
        {
            public Func<string, T> Factory;
            public Action<T> Start;
            public Action<T> Stop;
            public void ConstructUsing(Func<string, T> factory) => Factory = factory;
            public void WhenStarted(Action<T> start) => Start = start;
            public void WhenStopped(Action<T> stop) => Stop = stop;
        }
    }
}

namespace Topshelf.Runtime.DotNetCore
{
    /// <summary>
    /// The environment for .NET Core on Linux and macOS: the console host above.
    /// </summary>
    public class DotNetCoreEnvironmentBuilder
    {
        public DotNetCoreEnvironmentBuilder(HostConfigurator configurator) { }
    }
}
