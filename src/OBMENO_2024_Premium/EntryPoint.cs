/*
 * Starts and stops a Front API plugin. The constructor configures the Serilog logger, initializes
 * the plugin context and view session, then runs the plugin. The plugin receives the subscription
 * stack so it can push its disposables onto it. Dispose stops the plugin, pops and disposes every
 * subscription, shuts down the view session and flushes the log. A startup exception is logged
 * through PluginContext.Log instead of being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Awesome.Iiko.ViewSession;
using Plugin.Extension;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Serilog;

namespace Plugin
{
	[PluginLicenseModuleId(21016318)]
	public sealed class EntryPoint : IFrontPlugin
	{
		/// <summary>
		/// Last-in-first-out, so Dispose releases subscriptions in the reverse of the order they
		/// were pushed.
		/// </summary>
		private readonly Stack<IDisposable> subscriptions;

		public EntryPoint()
		{
			subscriptions = new Stack<IDisposable>();

			try
			{
				// The Serilog logger is set up here first, so the later Log calls, including the
				// start warning, reach its sinks.
				InitializeComponents();

				ViewSession.Initialize();
				Plugin.ObneDex.Plugin.Run(subscriptions);

				Log.Warning("Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}",
					"%plugin_project_name%", "0.3.2.3", "dev");
			}
			catch (Exception exception)
			{
				PluginContext.Log.Error(exception.Message, exception);
			}
		}

		private void InitializeComponents()
		{
			InitializeLogger();
			Plugin.ObneDex.PluginContext.Initialize();
		}

		private static void InitializeLogger()
		{
			Log.Logger = new LoggerConfiguration()
				.Enrich.WithProperty("ProjectName", "%plugin_project_name%")
				.Enrich.WithProperty("SourceName", "plugin")
				.Enrich.WithProperty("ReleaseVersion", "0.3.2.3")
				.Enrich.WithProperty("ReleaseType", "dev")
				.WriteTo.Sentry(item =>
				{
					item.Dsn = "%sentry_dsn%";
					item.SendDefaultPii = true;
					item.StackTraceMode = Sentry.StackTraceMode.Enhanced;
					item.MaxBreadcrumbs = 300;
					item.Environment = "dev";
					item.Release = "0.3.2.3";
					item.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Information;
					// Information and above become breadcrumbs, and only Warning and above go out
					// as events. The start message, logged at Warning, is therefore sent.
					item.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;
					item.DefaultTags.Add("ProjectName", "%plugin_project_name%");
					item.DefaultTags.Add("SourceName", "plugin");
					item.DefaultTags.Add("ReleaseVersion", "0.3.2.3");
					item.DefaultTags.Add("ReleaseType", "dev");
					AddIikoTags(item);
				})
				.WriteTo.IikoSink()
				.CreateLogger();
		}

		private static void AddIikoTags(Sentry.Serilog.SentrySerilogOptions item)
		{
			// This runs while the logger is being built. If it throws, the exception leaves the
			// constructor's try and only PluginContext.Log records it.
			var terminal = PluginContext.Operations.GetHostTerminal();
			item.DefaultTags.Add("TerminalId", terminal.Id.ToString());
			item.DefaultTags.Add("TerminalName", terminal.Name);

			var restaurant = PluginContext.Operations.GetHostRestaurant();
			item.DefaultTags.Add("RestaurantName", restaurant.Name);
			item.DefaultTags.Add("DepartmentCode", restaurant.DepartmentCode);
		}

		public void Dispose()
		{
			try
			{
				Plugin.ObneDex.Plugin.Stop();
			}
			catch (InvalidComObjectException)
			{
				// Do nothing
			}
			catch (Exception e)
			{
				PluginContext.Log.Error(e.Message, e);
			}

			// Each Dispose call has its own try, so one failing subscription does not keep the
			// rest from being released.
			while (subscriptions.Any())
			{
				try
				{
					subscriptions.Pop()?.Dispose();
				}
				catch (InvalidComObjectException)
				{
					// Do nothing
				}
				catch (Exception e)
				{
					PluginContext.Log.Error(e.Message, e);
				}
			}

			try
			{
				ViewSession.Shutdown();
			}
			catch (Exception e)
			{
				PluginContext.Log.Error(e.Message, e);
			}

			Log.CloseAndFlush();
			PluginContext.Log.Info("Plugin stopped.");
		}
	}
}
