using System;
using System.Collections.Generic;

using Serilog;

namespace Plugin.Ixtano
{
	/// <summary>
	/// Главный модуль плагина: запускается из конструктора EntryPoint и останавливается в его Dispose().
	/// </summary>
	public static class Main
	{
		public static void Run(Stack<IDisposable> subscriptions)
		{
			Log.Information("Main module started.");
		}

		public static void Stop()
		{
			Log.Information("Main module stopped.");
		}
	}
}
