using DalviVia.CE.Camera;
using DalviVia.CE.ESeekM310;
using DalviVia.CE.Scanner;

namespace DalviVia.CE.App.Data
{
	/// <summary>
	/// Provides methods for the application to create instances
	/// of hardware control objects
	/// </summary>
	public static class Factory
	{
		/// <summary>
		/// Creates an instance of <see cref="IScanner"/>
		/// </summary>
		/// <returns> an instance of <see cref="IScanner"/> </returns>
		public static IScanner CreateScanner()
		{
			// The only hardware binding point; the app gets devices through the interfaces, so
			// changing device models means changing these two calls.
			return new ESeekM310.Scanner();
		}

		/// <summary>
		/// Creates an instance of <see cref="ICamera"/>
		/// </summary>
		/// <returns> an instance of <see cref="ICamera"/> </returns>
		public static ICamera CreateCamera()
		{
			return new ESeekM310.Camera();
		}
	}
}
