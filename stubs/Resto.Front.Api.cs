// A plain stand-in for the host terminal program's plugin API, which can't be had here. The host
// sets Operations (and may set Log) before it creates the plugin; its licence check is the host's
// own and is not rebuilt here.
using System;
using System.IO;

namespace Resto.Front.Api
{
    public interface IFrontPlugin : IDisposable
    {
    }

    public static class PluginContext
    {
        public static PluginLog Log { get; set; } = new PluginLog(Console.Out);

        public static HostOperations Operations { get; set; }
    }

    /// <summary>
    /// The terminal log: one line an entry, with its level.
    /// </summary>
    public class PluginLog
    {
        private readonly TextWriter writer;

        public PluginLog(TextWriter writer)
        {
            this.writer = writer;
        }

        public void Info(string message) => Write("INFO", message, null);

        public void Warn(string message) => Write("WARN", message, null);

        public void Error(string message) => Write("ERROR", message, null);

        public void Error(string message, Exception exception) => Write("ERROR", message, exception);

        private void Write(string level, string message, Exception exception)
        {
            writer.WriteLine(exception == null ? $"{level} {message}" : $"{level} {message} {exception}");
        }
    }

    public class HostOperations
    {
        private readonly Terminal terminal;
        private readonly Restaurant restaurant;

        public HostOperations(Terminal terminal, Restaurant restaurant)
        {
            this.terminal = terminal;
            this.restaurant = restaurant;
        }

        public Terminal GetHostTerminal() => terminal;

        public Restaurant GetHostRestaurant() => restaurant;
    }

    public class Terminal
    {
        public Terminal(Guid id, string name)
        {
            Id = id;
            Name = name;
        }

        public Guid Id { get; }

        public string Name { get; }
    }

    public class Restaurant
    {
        public Restaurant(string name, string departmentCode)
        {
            Name = name;
            DepartmentCode = departmentCode;
        }

        public string Name { get; }

        public string DepartmentCode { get; }
    }
}

namespace Resto.Front.Api.Attributes
{
    /// <summary>
    /// Names the licence module the host checks before it loads the plugin.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginLicenseModuleIdAttribute : Attribute
    {
        public PluginLicenseModuleIdAttribute(int moduleId)
        {
        }
    }
}
