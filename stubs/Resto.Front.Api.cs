// Stand-in for the host's plugin API (Resto.Front.Api), which no registry serves: only the members
// this project calls, no host logic. The host sets Log and Operations before it creates the plugin.
using System;

namespace Resto.Front.Api
{
    public interface IFrontPlugin : IDisposable
    {
    }

    public interface ILog
    {
        void Info(string message);
        void Warn(string message);
        void Error(string message);
        void Error(string message, Exception exception);
    }

    public interface ITerminal
    {
        Guid Id { get; }
        string Name { get; }
    }

    public interface IRestaurant
    {
        string Name { get; }
        string DepartmentCode { get; }
    }

    public interface IOperationService
    {
        ITerminal GetHostTerminal();
        IRestaurant GetHostRestaurant();
    }

    public static class PluginContext
    {
        public static ILog Log { get; set; }
        public static IOperationService Operations { get; set; }
    }
}

namespace Resto.Front.Api.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginLicenseModuleIdAttribute : Attribute
    {
        public PluginLicenseModuleIdAttribute(int moduleId)
        {
        }
    }
}
