using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Forms;

namespace PeltaVik.Tests
{
	/// <summary>
	/// The settings (PeltaVik.Configuration.SettingsDirectory) name their folder after the entry assembly, which the
	/// test runner's AppDomain lacks: this runs an empty program in the domain so that it has one, with the settings
	/// under a temporary folder.
	/// </summary>
	internal static class TestHost
	{
		private static readonly object sync = new object();

		public static void Ensure()
		{
			lock (sync)
			{
				if (null != Assembly.GetEntryAssembly())
					return;
				string dir = Path.Combine(Path.GetTempPath(), "peltavik-host-" + Guid.NewGuid().ToString("N"));
				Directory.CreateDirectory(dir);
				System.Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(dir, "config"));
				var name = new AssemblyName("PeltaVikTestHost") { Version = new Version(1, 0) };
				var assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Save, dir);
				var module = assembly.DefineDynamicModule("PeltaVikTestHost.exe", "PeltaVikTestHost.exe");
				var type = module.DefineType("Program", TypeAttributes.Public);
				var main = type.DefineMethod("Main", MethodAttributes.Public | MethodAttributes.Static, typeof(void), Type.EmptyTypes);
				main.GetILGenerator().Emit(OpCodes.Ret);
				type.CreateType();
				assembly.SetEntryPoint(main);
				assembly.Save("PeltaVikTestHost.exe");
				AppDomain.CurrentDomain.ExecuteAssembly(Path.Combine(dir, "PeltaVikTestHost.exe"));
			}
		}

		/// <summary>The control's children, theirs, and so on.</summary>
		public static IEnumerable<Control> Descendants(Control control)
		{
			foreach (Control child in control.Controls)
			{
				yield return child;
				foreach (Control descendant in Descendants(child))
					yield return descendant;
			}
		}
	}
}
