/*
 * Storage contract for scan history rows and per-license client records. History is queried by
 * time range and by license number, while client rows are keyed by number together with
 * jurisdiction code.
 */
namespace DalviVia.CE.App.Core
{
    using System;
    using DalviVia.CE.App.Data;

    public interface ICardRepository
    {
        void Add(ICard card);

        LicensesDataSet.HistoryDataTable GetAll();

        LicensesDataSet.HistoryDataTable Get(DateTime from, DateTime to);

        void Clear();

        void ClearBefore(DateTime to);

        LicensesDataSet.HistoryDataTable Get(string cardID, DateTime from, DateTime to);

        LicensesDataSet.HistoryDataTable GetLast(string cardID, DateTime from, DateTime to);
        LicensesDataSet.HistoryDataTable GetLast(string cardID);

        LicensesDataSet.LicensesDataTable GetClientInfo(string cardNumber, string code);

        void UpdateClientContact(string number, string code, string phone, string email);

        void UpdateClientLastVisitDate(string number, string code, System.DateTime date);

        void InsertNewClientInfo(string number, string code, System.DateTime date);

        /// <summary>
        /// CardRepository locates the history row for Update through the card's DbId.
        /// </summary>
        void Update(ICard card);

        int Count();

        int Count(string cardId);

    }
}
