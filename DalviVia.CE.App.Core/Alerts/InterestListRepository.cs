/*
 * Loads and saves the interest list as an XML file named interests.xml in the application's data
 * folder.
 */
namespace DalviVia.CE.App.Core.Alerts
{
    using System.IO;
    using Data;
    using DalviVia.CE.Xml;

    internal class InterestListRepository : IInterestListRepository
    {
        private const string FileName = "interests.xml";

        public string FullFileName
        {
            get
            {
                string folder = Application.GetDataPath();
                return Path.Combine(folder, FileName);
            }
        }

        public InterestList Load()
        {
            string path = FullFileName;

            // If the file is missing, an empty list is created and written out before it is
            // returned, so the next load reads the file.
            if (!File.Exists(path))
            {
                var interests = new InterestList(); 
                Save(interests);
                return interests;
            }

            return XmlProvider.Load<InterestList>(path);
        }

        public void Save(InterestList interests)
        {
            // Saving null does nothing and leaves any existing file as it is.
            if (interests == null)
            {
                return;
            }

            XmlProvider.Save(interests, FullFileName);
        }
    }
}
