/*
 * Sets up and runs the main-window application. The static constructor creates a hidden message
 * window and registers Enter as a hotkey on it. Each Enter press then arrives as WM_HOTKEY and
 * goes to the newest handler on a stack managed by LockEnterKeyPress and UnlockEnterKeyPress. Run
 * attaches the unhandled-exception handler, registers the configuration and then starts the base
 * loop. Before the loop, AddServices maps service interfaces to Factory methods.
 * BeforeApplicationRun shows a splash, prepares settings, directories and the database, and hooks
 * the close and exit events. Each settings save rewrites a registry launch entry.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DalviVia.CE.App.Core;
using DalviVia.CE.App.Core.Alerts;
using DalviVia.CE.App.Core.Providers;
using Factory = DalviVia.CE.App.Core.Factory;
using DalviVia.CE.App.Data;
using DalviVia.CE.Camera;
using DalviVia.CE.Windows;
using DalviVia.CE.Windows.Forms;
using LicenseManager = DalviVia.CE.App.LicenseManager;
using System.ComponentModel;
using Microsoft.Win32;
using DalviVia.CE.App.Configuration;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DalviVia.CE.App.Services;
using DalviVia.CE.Net;
using System.Threading;
using Application = System.Windows.Forms.Application;
using System.IO;
using Microsoft.WindowsCE.Forms;

namespace DalviVia.CE.App
{
	/// <summary>
	/// Providing some program specific additionals for default Application class.
	/// </summary>
	public class Application: Windows.Application<MainWindow>
	{
		public Application()
		{
		}

		#region Enter Key press handling

		/// <summary>
		/// Runs before the first use of the Application type. It registers Enter with no modifiers,
		/// using its key code as the hotkey id.
		/// </summary>
		static Application()
		{
			_hotKeyMessageWindow = new HotKeyMessageWindow();
			Register(Keys.Enter);
		}

		/// <summary>
		/// Used as a stack with index 0 as the top. Only the top handler runs on Enter; the ones
		/// beneath wait until it is popped.
		/// </summary>
		private static List<Action> _enterKeyPressHandlers = new List<Action>();
		private static HotKeyMessageWindow _hotKeyMessageWindow;
		private const int WM_HOTKEY = 0x0312;

		[DllImport("coredll.dll")]
		private static extern bool RegisterHotKey(IntPtr hWnd, int id, int fsModifiers, int vlc);

		[DllImport("coredll.dll")]
		private static extern bool UnregisterHotKey(IntPtr hWnd, int id);

		/// <summary>
		/// Pushes the handler on top. A null handler is not pushed, so each Lock should be paired
		/// with one Unlock only when a handler was given, or the Unlock pops the previous handler.
		/// </summary>
		public static void LockEnterKeyPress(Action handler)
		{
			if(handler != null)
			{
				_enterKeyPressHandlers.Insert(0, handler);
			}
		}

		/// <summary>
		/// Pops the top handler and does nothing when the stack is empty.
		/// </summary>
		public static void UnlockEnterKeyPress()
		{
			if(_enterKeyPressHandlers.Count > 0)
			{
				_enterKeyPressHandlers.RemoveAt(0);
			}
		}

		private static void Register(Keys key)
		{
			// The id equals the key code, which lets UnRegister and the WM_HOTKEY handler map
			// between the id and the key.
			RegisterHotKey(_hotKeyMessageWindow.Hwnd, (int)key, 0, (int)key);
		}

		public static void UnRegister(Keys key)
		{
			UnregisterHotKey(_hotKeyMessageWindow.Hwnd, (int)key);
		}

		private sealed class HotKeyMessageWindow : MessageWindow
		{
			protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message msg)
			{
				switch(msg.Msg)
				{
					case WM_HOTKEY:
						// WParam holds the hotkey id, which is the key code because Register used
						// the key code as the id.
						int key = msg.WParam.ToInt32();
						Keys keys = (Keys)key;
						OnKeyPressed(keys);
						break;

					default:
						base.WndProc(ref msg);
						break;
				}
			}
		}

		private static void OnKeyPressed(Keys key)
		{
			switch(key)
			{
				case Keys.Enter:
					// With an empty stack, an Enter press is swallowed with no action.
					if(_enterKeyPressHandlers.Count > 0)
					{
						_enterKeyPressHandlers[0]();
					}
					break;
			}
		}
		#endregion

		#region Unhandled Exception Handling  
		
		private static void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			// Null event args pass null on, which takes the "no exception object" branch.
			HandleUnhandledException(e?.ExceptionObject);
		}

		/// <summary>
		/// Handles three cases: a null object, an Exception (logged with its stack trace), or any
		/// other thrown object (described by its type and ToString). Each case logs a fatal entry,
		/// shows the text in a modal form and then exits. If that path throws in turn, a plain
		/// message box is tried, and Exit still runs from the finally block.
		/// </summary>
		private static void HandleUnhandledException(object obj)
		{
			try
			{
				string errorText;
				string message = "Unhandled exception was thrown.";

				//// Maybe the application received an exception that is not an 'Exception' object.
				if(obj == null)
				{
					errorText = message;

					Log.Fatal(message);
				}
				else if(obj is Exception)
				{
					Exception ex = (Exception)obj;

					errorText = ex.ToString();

					Log.Fatal(message, ex);
				}
				else
				{
					StringBuilder sb = new StringBuilder();
					sb.AppendLine("Exception = " + obj.GetType());
					sb.AppendLine("FullText = " + obj.ToString());

					errorText = sb.ToString();

					Log.Fatal(message + Environment.NewLine + sb);
				}

				using(var form = new UnhandledExceptionForm())
				{
					form.ErrorText = errorText;
					form.ShowDialog();
				}

				// Runs only after the modal error form has been closed.
				System.Windows.Forms.Application.Exit();
			}
			catch(Exception exp)
			{
				try
				{
					MessageBox.Show("Trying to catch an unhandled exception the program was crashed." + Environment.NewLine + exp.ToString(),
						Title + " - Fatal error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				}
				finally
				{
					System.Windows.Forms.Application.Exit();
				}
			}
		}
		#endregion

		public void Run()
		{
			this.Run(null);
		}

		public void Run(IConfiguration configuration)
		{
			try
			{
				// Attached before the configuration is registered and before base.Run, so failures
				// during start-up also reach the handler.
				AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;
			}
			catch(Exception exp)
			{
				HandleUnhandledException(exp);
			}

			ConfigurationManager.Register(configuration);

			base.Run();
		}
		#region Setup application

		/// <summary>
		/// Base services are added first. Each interface here resolves through the named static
		/// method on Factory, given as a string, except ISecurityContext, which is registered by
		/// its type.
		/// </summary>
		protected override void AddServices(Windows.IoC.IServiceRegister serviceRegister)
		{
			base.AddServices(serviceRegister);

			// Register 'alert list' repository
			serviceRegister.RegisterFactoryMethod<IAlertListRepository>(typeof(Factory), "CreateAlertListRepository");

			// Register card repository
			serviceRegister.RegisterFactoryMethod<ICardRepository>(typeof(Factory), "CreateCardRepository");
			// Register raw logging service
			serviceRegister.RegisterFactoryMethod<IRawLogger>(typeof(Factory), "CreateRawLogger");
			// Register unrecognized raw logging service
			serviceRegister.RegisterFactoryMethod<IUnrecognizedRawLogger>(typeof(Factory), "CreateUnrecognizedRawLogger");

			// Register scan provider services
			serviceRegister.RegisterFactoryMethod<IScanProvider>(typeof(Factory), "CreateScanProvider");

			// Register group service
			serviceRegister.RegisterFactoryMethod<IGroupRepository>(typeof(Factory), "CreateGroupRepository");
			// Register security context
			serviceRegister.Register<ISecurityContext>(typeof(SecurityContext));
			// Register 'interest list' repository
			serviceRegister.RegisterFactoryMethod<IInterestListRepository>(typeof(Factory), "CreateInterestListRepository");
			serviceRegister.RegisterFactoryMethod<ICamera>(typeof(Factory), "CreateCamera");
		}

		protected override void BeforeApplicationRun()
		{
			base.BeforeApplicationRun();

			// DoEvents lets the splash paint before the blocking start-up work below.
			SplashForm splash = new SplashForm();
			splash.Show();
			DoEvents();

			// Attached before the first-start Save, so that Save can already reach
			// OnSettingsSaved.
			Settings.Instance.SettingsSaved += OnSettingsSaved;

			// The first-start time is recorded only once: the flag is cleared and saved at once,
			// so later starts skip this block.
			if(Settings.Instance.IsFirstStart)
			{
				Settings.Instance.FirstStartTime = DateTime.Now;
				Settings.Instance.IsFirstStart = false;
				Settings.Instance.Save();
			}

			// Directories and registry keys are made sure of before the database update runs.
			CheckDirectoryStructure();

			new UpdateDatabaseDialog().DoUpdate();

			var windowManager = base.WindowManager;
			if(windowManager != null)
			{
				windowManager.ApplicationClosing += OnApplicationClosing;
				windowManager.ApplicationExiting += OnApplicationExiting;
			}

			if(splash != null)
			{
				// Keeps the splash up for 3000 ms in total. With ShowTime 1200 the code sleeps
				// 1800 ms; with 3000 or more it does not sleep.
				double wait = 3000 - splash.ShowTime;
				if(wait > 0)
				{
					Thread.Sleep((int)wait);
				}

				splash.Close();

				DoEvents();
			}
		}

		private void OnApplicationClosing(object sender, CancelEventArgs e)
		{
			DialogResult dialogResult = MessageBox.Show("Are you sure you want to exit the program ?",
				Title, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
			// Answering No cancels the close, and No is the default button.
			e.Cancel = dialogResult == DialogResult.No;
		}

		private void OnApplicationExiting(object sender, EventArgs e)
		{
			// Log.Terminate runs last, after the scan provider (if one resolves) has been closed.
			var scanProvider = ServiceLocator.Resolve<IScanProvider>();
			if(scanProvider != null)
			{
				scanProvider.Close();
			}

			Log.Terminate();
		}

		private void OnSettingsSaved(object sender, EventArgs e)
		{
			if(sender == null)
				return;

			// Senders that are not Settings are ignored.
			var settings = sender as Settings;
			if(settings == null)
				return;

			HandleStartupSetting(settings);
		}

		private void HandleStartupSetting(Settings settings)
		{
			// Opens HKLM\init for writing and does nothing when the key is missing. Launch105 gets
			// this program's path when OpenOnSystemStartup is set, otherwise
			// \Windows\Startup1.exe, and it is rewritten on every save.
			using(RegistryKey initKey = Registry.LocalMachine.OpenSubKey("init", true))
			{
				if(initKey != null)
				{
					string exePath = settings.OpenOnSystemStartup ? Data.Application.GetExePath() : @"\Windows\Startup1.exe";
					initKey.SetValue("Launch105", exePath);
				}
			}
		}

		private void CheckDirectoryStructure()
		{
			// Check directory structure
			string[] paths =
				{
				Data.Application.GetDataPath(),
				Data.Application.GetRawLogPath(),
				Data.Application.GetUnrecognizedRawLogPath(),
				Data.Application.GetExportPath(),
				Data.Application.GetSignaturePath(),
				Data.Application.GetPicturesPath()
				};

			// Creates each missing data directory. Errors here are not caught and propagate out of
			// BeforeApplicationRun.
			foreach(var path in paths)
			{
				if(Directory.Exists(path) == false)
				{
					Directory.CreateDirectory(path);
				}
			}

			paths = new string[]{
				Data.Application.GetRegistryCompanyPath(),
				Data.Application.GetRegistryProductPath()
			};

			RegistryKey key;
			// Makes sure the company and product keys exist under HKCU. A failure is logged for
			// that path and the loop goes on to the next one.
			foreach(var path in paths)
			{
				key = null;

				try
				{
					key = Registry.CurrentUser.OpenSubKey(path);
					if(key == null)
					{
						key = Registry.CurrentUser.CreateSubKey(path);
					}
				}
				catch(Exception exp)
				{
					Log.Error("Registry entry checking error (" + path + ")", exp);
				}
				finally
				{
					// Closes the key in every case, whether it was opened or created.
					if(key != null)
						key.Close();
				}
			}
		}
		#endregion
	}
}
