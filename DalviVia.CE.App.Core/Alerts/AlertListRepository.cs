/*
 * Links alert lists to the alerts table adapter. Load turns table rows into Alert objects. Save
 * writes the matching mode to settings and then updates or inserts each alert. Check runs the
 * query that the current mode selects. Check rereads the mode from settings on every call, so a
 * Save changes the behaviour of later checks.
 */
namespace DalviVia.CE.App.Core.Alerts
{
    using System;
    using DalviVia.CE.App.Data;
    using DalviVia.CE.App.Data.GroupsDataSetTableAdapters;    
    
    class AlertListRepository : IAlertListRepository
    {
        public AlertsTableAdapter Adapter
        {
            get { return Database.AlertsListAdapter;  }
        }

        public string Check(string firstName, string lastName)
        {
            AlertCriteria criteria;
            try
            {
                // A missing or unparsable setting gives AnyCombination rather than failing the
                // check.
                criteria = (AlertCriteria)Enum.Parse(typeof(AlertCriteria), Settings.Instance.AlertCriteria, false);
            }
            catch
            {
                criteria = AlertCriteria.AnyCombination;
            } 

            switch (criteria)
            {
                case AlertCriteria.AnyCombination :
                    return Adapter.AnyCombinationCheck(firstName, lastName);

                case AlertCriteria.Strict:
                    return Adapter.StrictCheck(firstName, lastName); 

                case AlertCriteria.FirstName:
                    return Adapter.FirstNameCheck(firstName); 

                case AlertCriteria.LastName:
                    return Adapter.LastNameCheck(lastName); 
            }

            // Reached only when Enum.Parse accepts a numeric string that names no member, e.g.
            // "7".
            return null;


        }

        public AlertList Load()
        {           
            var list = new AlertList();
            var table = Adapter.GetData();
            foreach(var row in table)
            {
                // Type names are compared ignoring case; any name other than VIP loads as Banned.
                list.Alerts.Add(new Alert() { FirstName = row.FirstName, LastName = row.LastName, Type = (row.TypeName.Equals(AlertType.VIP.ToString(), StringComparison.InvariantCultureIgnoreCase)) ? AlertType.VIP : AlertType.Banned, ID = row.ID }); 
            }

            return list;
        }

        public void Save(AlertList alerts)
        {
            if (alerts == null)
            {
                return;
            }

            // Settings are saved before any row is written, so the mode persists even if a later
            // row write throws.
            Settings.Instance.AlertCriteria = alerts.Criteria.ToString();
            Settings.Instance.Save();

            foreach (var alert in alerts.Alerts)
            {
                // An alert whose type name has no database ID is skipped without error.
                int? typeId = Adapter.GetAlertTypeID(alert.Type.ToString()); 
                if (typeId != null)
                {
                    // A null ID marks an alert that has not been stored yet, so it is inserted; an
                    // alert with an ID is updated by that ID.
                    if (alert.ID != null)
                    {
                        Adapter.Update(alert.FirstName, alert.LastName, typeId.Value, alert.ID.Value);
                    }
                    else
                    {
                        Adapter.Add(alert.FirstName, alert.LastName, typeId.Value);
                    }
                }
            }

        }

    }
}
