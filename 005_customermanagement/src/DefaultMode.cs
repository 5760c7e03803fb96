using System;
using cmdatahandler;
using pelvozo;
using CommonConfigHandler;
using mivarex;
using WindowMessagingHandler;
using System.Windows.Forms;

namespace customermanagement
{
	#region Using Directives

	#endregion

	/// <summary>
	/// Customer management service
	/// </summary>
	internal sealed class DefaultMode : ServiceBase
	{
		#region ServiceBase overrides
		
		/// <summary>
		/// Service name
		/// </summary>
		public override string Name
		{
			get
			{
				return "DefaultMode";
			}
		}

		/// <summary>
		/// Preliminary checks
		/// </summary>
		/// <param name="cmdLine"></param>
		/// <returns></returns>
		public override bool CheckArgs(CommandLineParser cmdLine)
		{
			CmdLine = cmdLine;
			// Accepts "t" set to 2 or 8 after trimming whitespace; any other value, or a missing
			// key, leaves this mode unselected.
			return (CmdLine.ContainsKey("t") && (CmdLine["t"].Trim() == "2" || CmdLine["t"].Trim() == "8"));
		}

		/// <summary>
		/// Runs the service
		/// </summary>
		public override void Run()
		{
			TraceLogger.Instance.Info("{0}::Run()", Name);

			// The update runs before initialization and migration, so a failure here stops the run
			// before any window opens.
			Startup.UpdateDb();
			TraceLogger.Instance.Info("Database update: ok");
			Startup.ForceInitialize();
			TraceLogger.Instance.Info("Database initialization: ok");
			
			var migrator = new DatabaseMigrator();
			migrator.Run();
			// When the migrator asks to close, the runner is shut down and no main window is
			// shown.
			if (migrator.CloseRequired)
			{
				TraceLogger.Instance.Info("Close required after migration process.");
				Program.RunnerShutdown();
				return;
			}

			GlobalMessages.AX4_DisableRotation();

			if (!Program.BackgroundModeActivated)
			{
				// Make the mouse cursor an hourglass
				GlobalMessages.StartHourglass();

				// Removing before adding keeps exactly one subscription, even though FormMain is a
				// shared instance that may already be wired.
				FormMain.Instance.InitializationCompleted -= FormMain_InitializationCompleted;
				FormMain.Instance.InitializationCompleted += FormMain_InitializationCompleted;

				Application.Run(FormMain.Instance);
			}
			else
			{
				GlobalMessages.StopStartHourglass();

				// In background mode the main form is reused and shown inside SafeRun instead of
				// starting a new message loop.
				Program.SafeRun(new Action(delegate
				{
					if (FormMain.Instance != null)
					{
						// we don't care if reload data request has been sent successfully!
						if (FormMain.Instance.IsHandleCreated)
						{
							GlobalMessages.SendReloadDataRequest(FormMain.Instance.Handle);
						}
					}

					// FormMain.Instance is dereferenced here even when the null check above
					// failed, so this path relies on the instance existing.
					// makes the form visible also in the task bar!
					FormMain.Instance.ShowInTaskbar = true;
					FormMain.Instance.InitDefaultMode();
					// The AX4 variant of the centering helper is used only when the embedded check
					// reports Axone4.
					FormMain.Instance.Location = GlobalTgresize4.CheckEmbedded.IsAxone4 ?
													Utility.AX4_GetFormPositionCenteredInMonitor(GlobalTgresize4.Instance.Resizer.CurrentSize) :
													Utility.GetFormPositionCenteredInMonitor(GlobalTgresize4.Instance.Resizer.CurrentSize);
					FormMain.Instance.Show();
					FormMain.Instance.BringToFront();

					Win32.SetForegroundWindow(FormMain.Instance.Handle);
					Win32.SetForegroundWindowInternal(FormMain.Instance.Handle);
				}));
			}
		}
		
		/// <summary>
		/// Runs InitDefaultMode once the form reports initialization, matching the direct call made
		/// on the background path.
		/// </summary>
		private void FormMain_InitializationCompleted(object sender, EventArgs e)
		{
			FormMain.Instance.InitDefaultMode();
		}

		#endregion
	}

} // namespace customermanagement
