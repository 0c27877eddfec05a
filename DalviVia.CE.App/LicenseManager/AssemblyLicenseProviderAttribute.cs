using System;

namespace DalviVia.CE.App.LicenseManager
{
	/// <summary>
	/// Represents an attribute that points to an <see cref="ILicenseProvider"/>
	/// to use with the built-in <see cref="License"/> manager
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
	public sealed class AssemblyLicenseProviderAttribute : Attribute
	{
		/// <summary>
		/// Creates a new <see cref="AssemblyLicenseProviderAttribute"/>
		/// </summary>
		/// <param name="type">The type that represents an <see cref="ILicenseProvider"/> to use
		/// with the built-in <see cref="License"/>management</param>
		public AssemblyLicenseProviderAttribute(Type type)
		{
			// A null type or one that does not implement ILicenseProvider is rejected here, before
			// any instance is created.
			if (type == null ||
				typeof(ILicenseProvider).IsAssignableFrom(type) == false)
			{
				throw new ArgumentException("License provider type is not valid");
			}

			// The provider is created once, through its public parameterless constructor, when the
			// attribute is built.
			LicenseProvider = Activator.CreateInstance(type) as ILicenseProvider;
		}

		/// <summary>
		/// Used by the built-in <see cref="License"/> manager to create an <see cref="LicenseProvider"/>
		/// </summary>
		public ILicenseProvider LicenseProvider
		{
			get;
			private set;
		}
	}
}
