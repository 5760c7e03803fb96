using mivarex;
using cmdatahandler;
using pelvozo;
using WindowMessagingHandler;
using System.Windows.Forms;

namespace customermanagement
{
	#region Using Directives

	#endregion

	/// <summary>
	/// Settings service
	/// </summary>
	internal class SettingsMode : ServiceBase
	{
		#region ServiceBase overrides

		/// <summary>
		/// Service name
		/// </summary>
		public override string Name
		{
			get
			{
				return "Settings";
			}
		}

		/// <summary>
		/// Prelminary checks
		/// </summary>
		/// <param name="cmdLine"></param>
		/// <returns></returns>
		public override bool CheckArgs(CommandLineParser cmdLine)
		{
			CmdLine = cmdLine;
			// Only the presence of the "settings" key is checked; its value is ignored, so any
			// value selects this mode.
			return (CmdLine.ContainsKey("settings"));
		}
		public override void Run()
		{
			// In background mode the request runs on the UI thread of FormMain's message loop, so
			// the settings window is shown there; otherwise this blocks until it closes. This mode
			// runs no database update or migration first.
			if (Program.BackgroundModeActivated)
			{
				Program.SafeRun(new System.Action(() => new FormSettings().Show()));
				return;
			}

			Application.Run(new FormSettings());
		}

		#endregion
	}


} // namespace customermanagement
