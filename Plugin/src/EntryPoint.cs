/*
 * Sets up the plugin when the host loads it and tears it down when the host unloads it. Setup
 * configures Serilog with a Sentry sink and a host-log sink, initializes shared context and the
 * view session, then starts the main logic, which pushes its subscriptions onto a shared stack.
 * Dispose reverses this: it stops the main logic, disposes the subscriptions, shuts down the view
 * session and flushes the logger. Each teardown step is guarded separately, so one failure does
 * not skip the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using Plugin.Ixtano;
using Plugin.Extension;

using Resto.Front.Api;
using Resto.Front.Api.Attributes;

using Serilog;

using Sentry;
using Sentry.Serilog;

using PluginContext = Resto.Front.Api.PluginContext;
using ViewSession = Awesome.Iiko.ViewSession;

namespace Plugin
{
	[PluginLicenseModuleId(21016318)]
	public sealed class EntryPoint : IFrontPlugin
	{
		/// <summary>
		/// Коллекция отслеживаемых плагином событий. Подписки будут инициализированы, когда плагин будет готов к работе
		/// в конструкторе плагина и деинициализированы в методе Dispose(), перед тем как выгрузить плагин.
		/// </summary>
		private readonly Stack<IDisposable> subscriptions;

		/// <summary>
		/// Инициализировать экземпляр типа <see cref = "EntryPoint"/>.
		/// </summary>
		public EntryPoint()
		{
			// Created before the try so Dispose can still drain it if startup throws partway.
			subscriptions = new Stack<IDisposable>();
			try
			{
				// Logging is configured first so later startup steps can use Serilog.
				InitializeComponents();

				ViewSession.ViewSession.Initialize();
				// Dispose pops the stack, so subscriptions are released in reverse order of
				// registration.
				Main.Run(subscriptions);

				// Logged at Warning so it passes the Sentry event threshold and becomes an event,
				// not just a breadcrumb.
				Log.Warning(
					"Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}",
					Consts.ProjectName,
					Consts.ReleaseVersion,
					Consts.ReleaseType);
			}
			catch (Exception e)
			{
				// The host log is used here because the Serilog logger may not have been
				// configured when the failure happened.
				PluginContext.Log.Error(e.Message, e);
			}
		}

		private void InitializeComponents()
		{
			InitializeLogger();
			Ixtano.PluginContext.Initialize();
		}

		private static void InitializeLogger()
		{
			Log.Logger = new LoggerConfiguration()
				.Enrich.WithProperty("ProjectName", Consts.ProjectName)
				.Enrich.WithProperty("SourceName", Consts.SourceName)
				.Enrich.WithProperty("ReleaseVersion", Consts.ReleaseVersion)
				.Enrich.WithProperty("ReleaseType", Consts.ReleaseType)
				.WriteTo.Sentry(
					item =>
					{
						item.Dsn = "https://publickey@sentry.example/0";
						item.SendDefaultPii = true;
						item.StackTraceMode = StackTraceMode.Enhanced;
						item.MaxBreadcrumbs = 300;
						item.Environment = Consts.ReleaseType;
						item.Release = Consts.ReleaseVersion;
						item.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Information;
						item.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;
						item.DefaultTags.Add("ProjectName", Consts.ProjectName);
						item.DefaultTags.Add("SourceName", Consts.SourceName);
						item.DefaultTags.Add("ReleaseVersion", Consts.ReleaseVersion);
						item.DefaultTags.Add("ReleaseType", Consts.ReleaseType);
						AddIikoTags(item);
					})
				.WriteTo.IikoSink()
				.CreateLogger();
		}

		/// <summary>
		/// These tags come from host operations, so they are only available once the host has
		/// loaded the plugin.
		/// </summary>
		private static void AddIikoTags(SentrySerilogOptions item)
		{
			var terminal = PluginContext.Operations.GetHostTerminal();
			item.DefaultTags.Add("TerminalId", terminal.Id.ToString());
			item.DefaultTags.Add("TerminalName", terminal.Name);
			var restaurant = PluginContext.Operations.GetHostRestaurant();
			item.DefaultTags.Add("RestaurantName", restaurant.Name);
			item.DefaultTags.Add("DepartmentCode", restaurant.DepartmentCode);
		}

		/// <summary>
		/// Выполнять деинициализации плагина, например, отменять подписки на события FrontAPI.
		/// </summary>
		public void Dispose()
		{
			try
			{
				Main.Stop();
			}
			catch (InvalidComObjectException)
			{
			}
			catch (Exception e)
			{
				PluginContext.Log.Error(e.Message, e);
			}

			while (subscriptions.Any())
			{
				try
				{
					subscriptions.Pop().Dispose();
				}
				catch (InvalidComObjectException)
				{
				}
				catch (Exception e)
				{
					PluginContext.Log.Error(e.Message, e);
				}
			}

			try
			{
				ViewSession.ViewSession.Shutdown();
			}
			catch (Exception e)
			{
				PluginContext.Log.Error(e.Message, e);
			}

			// Flushing comes last so errors logged by the earlier teardown steps still reach the
			// sinks.
			Log.CloseAndFlush();
			PluginContext.Log.Info("Plugin stopped.");
		}
	}
}
