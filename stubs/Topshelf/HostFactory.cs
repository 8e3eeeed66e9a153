// Stands in for Topshelf, which NuGet does not serve. Only the members the service's Program calls,
// and only the console run: the service is constructed and started, runs until Ctrl+C or SIGTERM,
// and is stopped. Installing as a service is not done, so RunAsPrompt changes nothing.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Topshelf
{
    public static class HostFactory
    {
        /// <summary>
        /// Returns void here, while Topshelf's Run returns a TopshelfExitCode.
        /// </summary>
        public static void Run(Action<HostConfigurator> configure)
        {
            var host = new HostConfigurator();
            configure(host);
            host.Run();
        }
    }

    public class HostConfigurator
    {
        private Action<string> _start;
        private Action _stop;
        private string _displayName;
        private string _serviceName;

        public void Service<T>(Action<ServiceConfigurator<T>> configure) where T : class
        {
            var service = new ServiceConfigurator<T>();
            configure(service);
            T instance = null;
            _start = name =>
            {
                instance = service.Factory(name);
                service.Started(instance);
            };
            _stop = () => service.Stopped(instance);
        }

        public void RunAsPrompt()
        {
        }

        /// <summary>
        /// Ignored here; Topshelf gives the installed service this description.
        /// </summary>
        public void SetDescription(string description)
        {
        }

        public void SetDisplayName(string displayName)
        {
            _displayName = displayName;
        }

        public void SetServiceName(string serviceName)
        {
            _serviceName = serviceName;
        }

        internal void Run()
        {
            using (var stop = new ManualResetEventSlim())
            using (PosixSignalRegistration.Create(PosixSignal.SIGINT, context => { context.Cancel = true; stop.Set(); }))
            using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, context => { context.Cancel = true; stop.Set(); }))
            {
                _start(_serviceName);
                Console.WriteLine($"The {_displayName} service is now running, press Control+C to exit.");
                stop.Wait();
                Console.WriteLine($"Stopping the {_displayName} service.");
                _stop();
            }
        }
    }

    public class ServiceConfigurator<T> where T : class
    {
        internal Func<string, T> Factory { get; private set; }
        internal Action<T> Started { get; private set; } = service => { };
        internal Action<T> Stopped { get; private set; } = service => { };

        public void ConstructUsing(Func<string, T> factory)
        {
            Factory = factory;
        }

        public void WhenStarted(Action<T> start)
        {
            Started = start;
        }

        public void WhenStopped(Action<T> stop)
        {
            Stopped = stop;
        }
    }
}
