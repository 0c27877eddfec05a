using System.Reflection;
using DalviVia.CE.App.Data;
using DalviVia.CE.App.LicenseManager;
using DalviVia.CE.Reflection;
using DalviVia.CE.Windows.Forms;

[assembly: AssemblyTitle("ID Scanner")]
[assembly: AssemblyProduct("ID Scanner")]
[assembly: AssemblyProductShortName("IdScanner")]
[assembly: AssemblyProductFamily("ID Scanner")]
[assembly: AssemblyManufacturer("Door Tools")]
[assembly: AssemblyCompany("Door Tools")]
[assembly: AssemblyCopyright("Copyright (c) Door Tools")]
[assembly: AssemblyCompanyWebsite("www.example.com")]
[assembly: AssemblyCompanyEmail("support@example.com")]
[assembly: AssemblyCompanyPhone("+1 555 0100")]
[assembly: AssemblyFeedbackEmail("feedback@example.com")]
[assembly: AssemblyIcon("IdScanner.App.ico")]
[assembly: AssemblySplashImage("IdScanner.Splash.png")]
[assembly: AssemblyProductTag("idsc")]
[assembly: AssemblyLicenseProvider(typeof(VeriScanCE.App.LicenseProvider))]
[assembly: AssemblyVersion("1.50.0.0")]
[assembly: AssemblyFileVersion("1.50.0.0")]
