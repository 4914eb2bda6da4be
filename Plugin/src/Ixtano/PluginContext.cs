using Serilog;

namespace Plugin.Ixtano
{
	/// <summary>
	/// Контекст плагина, инициализируется после настройки логгера.
	/// </summary>
	public static class PluginContext
	{
		public static void Initialize()
		{
			Log.Information("Plugin context is ready.");
		}
	}
}
