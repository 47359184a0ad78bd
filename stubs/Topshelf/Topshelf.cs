// Stand-in for the Topshelf service host (not served here; shared/DESIGN.md): only the members that the printer
// service (011) calls. It runs the service in the console: construct, start, then wait for Ctrl+C or SIGTERM and stop.
using System.Runtime.InteropServices;

namespace Topshelf;

public interface HostControl
{
}

public interface ServiceControl
{
    bool Start(HostControl hostControl);
    bool Stop(HostControl hostControl);
}

public enum TopshelfExitCode
{
    Ok = 0,
    AbnormalExit = 1,
    ServiceControlRequestFailed = 2
}

public class HostSettings
{
    public string ServiceName { get; internal set; } = "";
}

public class ServiceRecoveryConfigurator
{
    public TimeSpan? RestartDelay { get; private set; }

    /// <summary>
    /// Only the delay is recorded and nothing restarts the service here, while Topshelf sets it as
    /// the Windows service recovery action.
    /// </summary>
    public ServiceRecoveryConfigurator RestartService(TimeSpan delay)
    {
        RestartDelay = delay;
        return this;
    }
}

public class ServiceConfigurator<T> where T : class
{
    internal Func<HostSettings, T>? Factory;
    internal Func<T, HostControl, bool>? Started;
    internal Func<T, HostControl, bool>? Stopped;

    public void ConstructUsing(Func<HostSettings, T> factory) => Factory = factory;
    public void WhenStarted(Func<T, HostControl, bool> start) => Started = start;
    public void WhenStopped(Func<T, HostControl, bool> stop) => Stopped = stop;
}

public class HostConfigurator : HostControl
{
    internal readonly HostSettings Settings = new();
    internal Func<HostSettings, object>? Factory;
    internal Func<object, HostControl, bool>? Started;
    internal Func<object, HostControl, bool>? Stopped;

    public bool StartsAutomatically { get; private set; }
    public ServiceRecoveryConfigurator Recovery { get; } = new();

    public void Service<T>(Action<ServiceConfigurator<T>> configure) where T : class
    {
        var configurator = new ServiceConfigurator<T>();
        configure(configurator);
        Factory = settings => configurator.Factory!(settings);
        Started = (service, host) => configurator.Started?.Invoke((T)service, host) ?? true;
        Stopped = (service, host) => configurator.Stopped?.Invoke((T)service, host) ?? true;
    }

    public void EnableServiceRecovery(Action<ServiceRecoveryConfigurator> configure) => configure(Recovery);
    public void SetServiceName(string name) => Settings.ServiceName = name;
    public void StartAutomatically() => StartsAutomatically = true;
}

public static class HostFactory
{
    /// <summary>
    /// Command-line verbs such as install or uninstall are not read, and the service runs in the
    /// console, unlike Topshelf, which can install and control a Windows service.
    /// </summary>
    public static TopshelfExitCode Run(Action<HostConfigurator> configure)
    {
        var host = new HostConfigurator();
        configure(host);
        if (host.Factory is null)
        {
            return TopshelfExitCode.AbnormalExit;
        }

        var service = host.Factory(host.Settings);
        Console.WriteLine($"{host.Settings.ServiceName}: starting (Ctrl+C stops it)");
        if (!host.Started!(service, host))
        {
            Console.WriteLine($"{host.Settings.ServiceName}: the service did not start");
            return TopshelfExitCode.ServiceControlRequestFailed;
        }

        using var stop = new ManualResetEventSlim();
        Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.Set(); };
        using var sigterm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, e => { e.Cancel = true; stop.Set(); });
        stop.Wait();

        Console.WriteLine($"{host.Settings.ServiceName}: stopping");
        return host.Stopped!(service, host) ? TopshelfExitCode.Ok : TopshelfExitCode.ServiceControlRequestFailed;
    }
}
