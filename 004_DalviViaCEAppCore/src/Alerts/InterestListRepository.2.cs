namespace DalviVia.CE.App.Core.Alerts
{
    using DalviVia.CE.App.Data;
    using DalviVia.CE.App.Data.LisencesDataSetTableAdapters; 

    class InterestListRepository : IInterestListRepository
    {
        public InterestsTableAdapter Adapter
        {
            get { return Database.InterestsAdapter;  }
        }

        /// <summary>
        /// Loads every interest row in table order.
        /// </summary>
        public InterestList Load()
        {
            var list = new InterestList(); 
            var table = Adapter.GetData();
            foreach(var row in table)
            {
                list.Interests.Add(new Interest() { Name = row.Name, Date = row.Date, LastEdited = row.LastEdited, IsActive = row.IsActive }); 
            }

            return list;
        }

        public void Save(InterestList interests)
        {

        }
    }
}
