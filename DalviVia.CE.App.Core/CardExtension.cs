/*
 * Extension helpers that turn an ICard into display strings and age checks. Most of them return an
 * empty string, or -1 for age, when the card or the needed value is null. The display of an ID
 * depends on the suffix that Card appends when it encrypts one.
 */
namespace DalviVia.CE.App.Core
{
    using System;
    using DalviVia.CE.App.Core.Globalization;

    public static class CardExtension
    {
        public const string NA = "N/A";
        public const string EncryptPostfix = "$00";

        /// <summary>
        /// Gives "N/A" only when all three names are masked. Otherwise the format is "First M.
        /// Last", leaving out empty parts and a masked middle name.
        /// </summary>
        public static string GetFullName(this ICard card)
        {
            if (card == null)
            {
                return string.Empty;
            }

            string fullName = string.Empty;
            if (card.FirstName==NA && card.MiddleName==NA && card.LastName==NA)
            {
                fullName= NA;
            }
            else
            {
                // A masked first or last name still prints as "N/A" unless all three names are
                // masked.
                if (!string.IsNullOrEmpty(card.FirstName))
                {
                    fullName += card.FirstName + " ";
                }
                if (!string.IsNullOrEmpty(card.MiddleName) && card.MiddleName != NA)
                {
                    // Only the middle initial is used, e.g. "Ann", "Marie", "Lee" gives "Ann M.
                    // Lee".
                    fullName += card.MiddleName[0] + ". ";
                }
                if (!string.IsNullOrEmpty(card.LastName))
                {
                    fullName += card.LastName;
                }
            }

            return fullName;
        }

        /// <summary>
        /// Uses Address1, or Address2 when Address1 is empty, then a second line of city,
        /// jurisdiction code and reformatted postal code. PostalCode is trimmed before any check,
        /// so it must not be null.
        /// </summary>
        public static string GetFullAddress(this ICard card)
        {
            if (card == null)
                return string.Empty;
            string address = string.Empty;
            string postalCode = card.PostalCode.Trim();

            // e.g. "123456789" becomes "12345-6789".
            if (postalCode.Length == 9)// US postal codes can have 5 or 9 digits
            {
                postalCode = postalCode.Insert(5, "-");
            }
            // e.g. "K1A0B1" becomes "K1A 0B1". A 9-character code is already 10 characters by this
            // point, so it cannot also match here.
            if (postalCode.Length == 6)//CA
            {
                postalCode = postalCode.Insert(3, " ");
            }
            address = string.IsNullOrEmpty(card.Address1) ? card.Address2 : card.Address1;
            address += Environment.NewLine;
            address += card.City + ", " + card.JurisdictionCode + ", " + postalCode;

            return address;
        }

        /// <summary>
        /// The formatter is not null-checked; it is called only when a birth date exists.
        /// </summary>
        public static string GetDOB(this ICard card, IDateTimeFormatter formatter)
        {
            if (card == null || card.BirthDate == null)
            {
                return string.Empty;
            }

            return formatter.Format(card.BirthDate.Value);
        }

        public static string GetExpireDate(this ICard card, IDateTimeFormatter formatter)
        {
            if (card == null || card.ExpirationDate == null)
            {
                return string.Empty;
            }

            return formatter.Format(card.ExpirationDate.Value);
        }

        public static string GetID(this ICard card)
        {
            if (card == null)
            {
                return string.Empty;
            }

            return card.ID;
        }

        /// <summary>
        /// An encrypted ID displays as "N/A", so its encoded form is never shown.
        /// </summary>
        public static string GetDisplayId(this ICard card)
        {
            if (card == null)
            {
                return string.Empty;
            }

            if (!card.IsEncrypted())
            {
                return card.ID;
            }

            return NA;
        }

        public static bool IsEncrypted(this ICard card)
        {
            if (card == null || card.ID == null)
            {
                return false;
            }

            // Detection uses the suffix alone, so a plain ID that happens to end in "$00" also
            // counts as encrypted.
            return card.ID.EndsWith(CardExtension.EncryptPostfix);
        }

        /// <summary>
        /// Counts whole years at refTime: with a birthday one day later in the year than refTime,
        /// 24 calendar years earlier, the year difference is 24 but the birthday is still ahead, so
        /// the result is 23.
        /// </summary>
        public static int GetAge(this ICard card, DateTime refTime)
        {
            if (card == null || card.BirthDate == null)
            {
                return -1;
            }

            DateTime birthDate = card.BirthDate.Value;
            int age = refTime.Year - birthDate.Year;
            if (birthDate.AddYears(age) > refTime) age--;
            return age;
       }

        /// <summary>
        /// Passes the age to AgeValidator, including -1 when the birth date is unknown.
        /// </summary>
        public static bool IsAgeOK(this ICard card, DateTime refTime)
        {
            int age = GetAge(card, refTime);
            return AgeValidator.IsAgeOK(age);
        }
    }

    
}
