using System;

namespace DalviVia.CE.App.Data
{
	/// <summary>
	/// Settings for the application
	/// </summary>
	public static class Application
	{
		private static string _dataPath; 

		/// <summary>
		/// Gets the full path of the executable assembly
		/// </summary>
		/// <returns> a path </returns>
		public static string GetExePath()
		{
			return Environment.GetExePath();
		}

		/// <summary>
		/// Gets the value of <see cref="Environment.GetStartupPath"/>
		/// </summary>
		/// <returns> a path </returns>
		public static string GetStartupPath()
		{
			return Environment.GetStartupPath();
		}

		/// <summary>
		/// Gets the application data path. 
		/// </summary>
		/// <returns> a path to the application data path </returns>
		public static string GetDataPath()
		{
			// Computed once and cached; later changes to Settings.Instance.DataPath are not seen.
			if ( _dataPath == null )
			{
				string startupPath = GetStartupPath();
				// DataPath is a format string where {0} is the startup path, e.g. "{0}\\Data" with
				// "\\App" gives "\\App\\Data".
				_dataPath = String.Format( Settings.Instance.DataPath, startupPath );
			}

			return _dataPath;
		}

		/// <summary>
		/// Unlike the data path, these are rebuilt on every call from the current settings.
		/// </summary>
		public static string GetRawLogPath()
		{
			return String.Format( Settings.Instance.RawLogPath, GetStartupPath() );
		}

		public static string GetUnrecognizedRawLogPath()
		{
			return String.Format( Settings.Instance.UnrecognizedDlRawLogPath, GetStartupPath() );
		}

		public static string GetExportPath()
		{
			return String.Format( Settings.Instance.ExportPath, GetStartupPath() );
		}

		public static string GetSignaturePath()
		{
			return String.Format( Settings.Instance.SignaturePath, GetStartupPath() );
		}

		public static string GetRegistryCompanyPath()
		{
			return "Software\\" + ProductInfo.Manufacturer;
		}

		/// <summary>
		/// E.g. manufacturer "M" and short name "P" give "Software\\M\\P".
		/// </summary>
		public static string GetRegistryProductPath()
		{
			return String.Format( "{0}\\{1}", GetRegistryCompanyPath(), ProductInfo.ProductShortName );
		}

		public static string GetPicturesPath()
		{
			return String.Format( Settings.Instance.PicturesPath, GetStartupPath() );
		}
	}
}
