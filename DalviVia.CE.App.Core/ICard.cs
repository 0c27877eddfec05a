namespace DalviVia.CE.App.Core
{
    using System;

    /// <summary>
    /// The card interface.
    /// </summary>
    public interface ICard
    {
        /// <summary>
        /// The database row id, set after the card is added to history.
        /// </summary>
        int DbId { get; set; }
        /// <summary>
        /// Gets the ID.
        /// </summary>
        string ID { get; }

        /// <summary>
        /// Gets the time.
        /// </summary>
        DateTime Time { get; }

        /// <summary>
        /// Gets the first name.
        /// </summary>
        string FirstName { get; }

        /// <summary>
        /// Gets the middle name.
        /// </summary>
        string MiddleName { get; }

        /// <summary>
        /// Gets the last name.
        /// </summary>
        string LastName { get; }

        /// <summary>
        /// Gets the address 1.
        /// </summary>
        string Address1 { get; set; }

        /// <summary>
        /// Gets the address 2.
        /// </summary>
        string Address2 { get; }

        string City { get; set; }

        /// <summary>
        /// Gets the country.
        /// </summary>
        string Country { get; }

        string PostalCode { get; set; }

        /// <summary>
        /// Gets the date of birth.
        /// </summary>
        DateTime? BirthDate { get; }

        /// <summary>
        /// Gets the expiration date.
        /// </summary>
        DateTime? ExpirationDate { get; }

        /// <summary>
        /// Together with ID, this is the key for client contact data.
        /// </summary>
        string JurisdictionCode { get; set; }
        /// <summary>
        /// Gets the gender.
        /// </summary>
        string Gender { get; }

        string Phone { get;set; }
        string Email { get; set; }
         string Comments { get; set; }
         string InterestName { get; set; }
         string ImageFileName { get; set; }
         string SignFileName { get; set; }
    }
}
