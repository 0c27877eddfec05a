/*
 * Keeps one shared copy of the program's settings, read from Settings.xml in the startup folder on
 * first use of Instance, or built from the constructor's defaults when that file is missing.
 * Changes made through Instance are seen by every caller at once, but they reach the file only
 * when Save is called. Save then raises SettingsSaved so listeners can react to the stored values.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using DalviVia.CE.Xml;

namespace DalviVia.CE.App.Data
{
	/// <summary>
	/// The program's settings, kept as XML in the program's folder. The *Path values are formats
	/// whose {0} is the program's folder.
	/// </summary>
	public class Settings
	{
		private const string FileName = "Settings.xml";

		/// <summary>
		/// Null until Instance is first read; after that the same object is returned every time.
		/// </summary>
		private static Settings _instance;

		public static Settings Instance
		{
			// The first read loads from disk or uses the defaults; later reads return the cached
			// object without touching the file.
			get { return _instance ?? (_instance = Load()); }
		}

		/// <summary>
		/// Raised by Save, with the settings as sender.
		/// </summary>
		public event EventHandler SettingsSaved;

		public Settings()
		{
			// Defaults to true, so a fresh install with no settings file reports a first start.
			IsFirstStart = true;
			FirstStartTime = DateTime.Now;
			// The {0} is later replaced by the program's folder, e.g. a folder of \App turns
			// "{0}\\Data" into \App\Data.
			DataPath = "{0}\\Data";
			RawLogPath = "{0}\\RawLog";
			UnrecognizedDlRawLogPath = "{0}\\UnrecognizedRawLog";
			ExportPath = "{0}\\Export";
			SignaturePath = "{0}\\Signatures";
			PicturesPath = "{0}\\Pictures";
			ValidAge = 21; // AgeValidator.AdultAge
			CanVerifyAge = true;
			CanDisplayAge = true;
			HistoryEnabled = true;
			AlertListEnabled = true;
			AlertCriteria = "AnyCombination";
			DisplayAddress = true;
			DisplayAndSaveLicenseId = true;
			MultiScanAlertsHours = 12;
			HideScansSeconds = 30;
			ClearLogDays = 30;
			MaxExportStringsNum = 100;
			SyncServerIpAddress = "0.0.0.0";
			SyncServerPort = 80;
			// The chained assignment sets all five strings to empty, so none of them starts as
			// null.
			Emails = Subject = Customer = Password = License = string.Empty;
		}

		public bool IsFirstStart { get; set; }
		public DateTime FirstStartTime { get; set; }
		public string License { get; set; }

		public string DataPath { get; set; }
		public string RawLogPath { get; set; }
		public string UnrecognizedDlRawLogPath { get; set; }
		public string ExportPath { get; set; }
		public string SignaturePath { get; set; }
		public string PicturesPath { get; set; }

		public bool OpenOnSystemStartup { get; set; }
		public int ValidAge { get; set; }
		public bool CanVerifyAge { get; set; }
		public bool CanDisplayAge { get; set; }
		public bool HistoryEnabled { get; set; }
		public bool RawLogEnabled { get; set; }
		public bool MultiScanAlertsEnabled { get; set; }
		public int MultiScanAlertsHours { get; set; }
		public bool HideScansEnabled { get; set; }
		public int HideScansSeconds { get; set; }
		public bool HideArrows { get; set; }
		public bool ClearLog { get; set; }
		public int ClearLogDays { get; set; }
		public bool AlertListEnabled { get; set; }
		public string AlertCriteria { get; set; }
		public bool DisplayAddress { get; set; }
		public bool EnableSecurity { get; set; }
		public bool DemographicInfoOnly { get; set; }
		public bool DisplayAndSaveLicenseId { get; set; }
		public int CameraFlashMode { get; set; }
		public int MaxExportStringsNum { get; set; }

		public string SyncServerIpAddress { get; set; }
		public int SyncServerPort { get; set; }

		public string Emails { get; set; }
		public string Subject { get; set; }
		public string Customer { get; set; }
		public string Password { get; set; }

		/// <summary>
		/// The entry assembly's product tag.
		/// </summary>
		[XmlIgnore]
		public string Tag
		{
			get
			{
				var attribute = Reflection.Assembly.GetEntryAssemblyAttribute<AssemblyProductTagAttribute>();
				// An entry assembly without the attribute gives an empty tag; XmlIgnore keeps the
				// value out of the saved file.
				return attribute == null ? string.Empty : attribute.Tag;
			}
		}

		private static string FullFileName
		{
			// Recomputed on each use from the startup path and the fixed file name.
			get { return Path.Combine(Environment.GetStartupPath(), FileName); }
		}

		private static Settings Load()
		{
			// Loading never writes the file, so the defaults reach the disk only through a later
			// Save.
			return File.Exists(FullFileName) ? XmlProvider.Load<Settings>(FullFileName) : new Settings();
		}

		public void Save()
		{
			// The event is raised only after the write; if the write throws, listeners are not
			// told.
			XmlProvider.Save(this, FullFileName);

			if (SettingsSaved != null)
			{
				SettingsSaved(this, EventArgs.Empty);
			}
		}
	}
}
