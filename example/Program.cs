// The host's part and no more: it sets the host log and operations, creates the plugin and unloads it
// at the end of standard input. The host checks the licence of module 21016318 before it creates the
// plugin; this example starts behind that check and grants no licence.
// Usage: dotnet run --project example -- TERMINAL RESTAURANT DEPARTMENT_CODE
using System;
using Plugin;
using Resto.Front.Api;

PluginContext.Log = new ConsoleLog();
PluginContext.Operations = new Host(args[0], args[1], args[2]);
var plugin = new EntryPoint();
Console.In.ReadToEnd();
plugin.Dispose();

sealed class ConsoleLog : ILog
{
    public void Info(string message) => Console.WriteLine("INFO  " + message);
    public void Warn(string message) => Console.WriteLine("WARN  " + message);
    public void Error(string message) => Console.WriteLine("ERROR " + message);
    public void Error(string message, Exception exception) => Console.WriteLine("ERROR " + message + "\n" + exception);
}

sealed class Host(string terminal, string restaurant, string departmentCode) : IOperationService, ITerminal, IRestaurant
{
    public ITerminal GetHostTerminal() => this;
    public IRestaurant GetHostRestaurant() => this;
    public Guid Id { get; } = Guid.NewGuid();
    string ITerminal.Name => terminal;
    string IRestaurant.Name => restaurant;
    public string DepartmentCode => departmentCode;
}
