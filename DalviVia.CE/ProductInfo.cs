using System.Reflection;
using DalviVia.CE.Reflection;
using Assembly = DalviVia.CE.Reflection.Assembly;

namespace DalviVia.CE
{
    public class ProductInfo
    {
        public static string ProductName
        {
            get
            {
                var productAttribute = Assembly.GetEntryAssemblyAttribute<AssemblyProductAttribute>();
                return productAttribute == null ? string.Empty : productAttribute.Product;
            }
        }

        public static string ProductShortName
        {
            get
            {
                var shortNameAttribute = Assembly.GetEntryAssemblyAttribute<AssemblyProductShortNameAttribute>();
                return shortNameAttribute == null ? string.Empty : shortNameAttribute.Name;
            }
        }

        public static string ProductVersion
        {
            get
            {
                var assembly = Assembly.GetEntryAssembly();
                // The version comes from the assembly name, not from an attribute, so an assembly
                // without a version attribute still gives a string such as 0.0.0.0.
                return assembly == null ? string.Empty : assembly.GetName().Version.ToString();
            }
        }

        public static string ProductFamily
        {
            get
            {
                var productAttribute = Assembly.GetEntryAssemblyAttribute<AssemblyProductFamilyAttribute>();
                return productAttribute == null ? string.Empty : productAttribute.Family;
            }
        }

        public static string Manufacturer
        {
            get
            {
                var manufacturerAttribute = Assembly.GetEntryAssemblyAttribute<AssemblyManufacturerAttribute>();
                // Manufacturer comes from a custom attribute and is separate from the framework's
                // company attribute, which is not read here.
                return manufacturerAttribute == null ? string.Empty : manufacturerAttribute.Name;
            }
        }

        public static string Copyright
        {
            get
            {
                var copyrightAttribute = Assembly.GetEntryAssemblyAttribute<AssemblyCopyrightAttribute>();
                return copyrightAttribute == null ? string.Empty : copyrightAttribute.Copyright;
            }
        }

        public static string CompanyWebsite
        {
            get
            {
                var attr = Assembly.GetEntryAssemblyAttribute<AssemblyCompanyWebsiteAttribute>();
                // Website, email and phone come from separate custom attributes, so any one can be
                // missing on its own and give an empty string.
                return attr == null ? string.Empty : attr.Website;
            }
        }

        public static string CompanyEmail
        {
            get
            {
                var attr = Assembly.GetEntryAssemblyAttribute<AssemblyCompanyEmailAttribute>();
                return attr == null ? string.Empty : attr.Email;
            }
        }

        public static string CompanyPhone
        {
            get
            {
                var attr = Assembly.GetEntryAssemblyAttribute<AssemblyCompanyPhoneAttribute>();
                return attr == null ? string.Empty : attr.Phone;
            }
        }

        public static string FeedbackEmail
        {
            get
            {
                var attr = Assembly.GetEntryAssemblyAttribute<AssemblyFeedbackEmailAttribute>();
                // Feedback email has its own attribute, independent of CompanyEmail, even though
                // both expose a property named Email.
                return attr == null ? string.Empty : attr.Email;
            }
        }
    }
}
