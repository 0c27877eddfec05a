/*
 * Holds one identity card's fields, built from a parsed card presenter, from a stored history row,
 * or from just an ID and a name. Names, addresses and the ID are kept raw in the *Internal fields
 * and masked on first read. A security context resolved from the application's service locator can
 * replace a name or address with "N/A", or encrypt the ID and append a marker suffix. Each masked
 * value is cached after its first read, so later changes to the context do not alter it. When no
 * context resolves, values pass through unchanged.
 */
namespace DalviVia.CE.App.Core
{
    using System;
    using AG;
    using Cryptography;
    using DalviVia.CE.App.Data;
    using DalviVia.CE.Windows;

    public sealed class Card : ICard
    {
        /// <summary>
        /// Same text as CardExtension.NA, which GetFullName and GetDisplayId compare against.
        /// </summary>
        const string NA = "N/A";

        /// <summary>
        /// Copies every identity field from the presenter; Country is set only by this constructor.
        /// </summary>
        public Card(IdentityCardPresenter card)
        {
            if (card == null)
            {
                throw new ArgumentException();
            }

            this.firstNameInternal = card.FirstName;
            this.middleNameInternal = card.MiddleName;
            this.lastNameInternal = card.LastName;
            this.address1Internal = card.Address1;
            this.address2Internal = card.Address2;
            this.country = card.Country;
            this._idInternal = card.LicenseNumber;
            this.birthDate = card.Birthdate;
            this.expirationDate = card.ExpirationDate;
            this.gender = card.Gender;
            this.Time = DateTime.Now;
            this.City = card.City;
            this.JurisdictionCode = card.JurisdictionCode;
            this.PostalCode = card.PostalCode;
        }
        /// <summary>
        /// A history row has only a full name and one address line, so the full name goes into the
        /// first-name slot. Middle name, last name, second address and Country stay null, and those
        /// getters return null unless masking applies.
        /// </summary>
        public Card(LicensesDataSet.HistoryRow card)
        {
            if (card == null)
            {
                throw new ArgumentException();
            }

            this.firstNameInternal = card.FullName;
            this.address1Internal = card.Address;
            this._idInternal = card.Number;
            this.birthDate = card.BirthDate;
            this.expirationDate = card.ExpirationDate;
            this.gender = card.Gender;
            this.Time = DateTime.Now;
            this.City = card.City;
            this.JurisdictionCode = card.JurisdictionCode;
            this.PostalCode = card.PostalCode;
        }

        /// <summary>
        /// The full name again goes into the first-name slot; text fields are set to empty strings
        /// and both dates to null.
        /// </summary>
        public Card(string dlid, string fullName)
        {
            this.firstNameInternal = fullName;
            this.address1Internal = "";
            this._idInternal = dlid;
            this.birthDate = null;
            this.expirationDate = null;
            this.gender = "";
            this.Time = DateTime.Now;
            this.City = "";
            this.JurisdictionCode = "";
            this.PostalCode = "";
        }

        /// <summary>
        /// Resolved again on every access; any exception during the lookup gives null, which every
        /// caller treats as no masking.
        /// </summary>
        private ISecurityContext SecurityContext
        {
            get
            {
                try
                {
                    return DalviVia.CE.Windows.Application.Current.ServiceLocator.Resolve<ISecurityContext>();
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Encryption is off when no context resolves.
        /// </summary>
        private bool NeedEncryptID()
        {
            var securityContext = this.SecurityContext;
            if (securityContext == null)
            {
                return false;
            }

            return securityContext.EncryptLicenseId;
        }

        /// <summary>
        /// The encoder is created on first use and then reused. The suffix lets
        /// CardExtension.IsEncrypted tell an encrypted ID from a plain one.
        /// </summary>
        private string EncryptID(string id)
        {
            if (this._encoder == null)
            {
                this._encoder = new HexXor();
            }

            return this._encoder.Encrypt(id) + CardExtension.EncryptPostfix;
        }

        private HexXor _encoder;

        private string _id;
        /// <summary>
        /// Key of the history row; CardRepository.Add sets it and CardRepository.Update uses it to
        /// find the row.
        /// </summary>
        public int DbId
        {
            get;
            set;
        }
        /// <summary>
        /// Computed once: the raw ID is copied, encrypted when the context asks for it, and cached.
        /// With encryption off, a null raw ID stays uncached and is rechecked on each read.
        /// </summary>
        public string ID
        {
            get
            {
                if (this._id == null)
                {
                    this._id = this._idInternal;
                    if (NeedEncryptID())
                    {
                        this._id = EncryptID(this._id);
                    }
                }

                return this._id;
            }
        }

        private string _idInternal;

        /// <summary>
        /// Set by every constructor to the local time at which the Card object was created, not to
        /// any time stored on the card.
        /// </summary>
        public DateTime Time
        {
            get; private set;
        }

        private string _firstName;

        private string firstNameInternal;
        /// <summary>
        /// Becomes "N/A" when the context disables first names. Because the cache test is on null,
        /// a null raw name is rechecked on every read.
        /// </summary>
        public string FirstName
        {
            get
            {
                if (this._firstName == null)
                {
                    var securityContext = this.SecurityContext;
                    if (securityContext != null && securityContext.DisableFirstName)
                    {
                        this._firstName = NA;
                    }
                    else
                    {
                        this._firstName = this.firstNameInternal;
                    }
                }

                return this._firstName;
            }
        }

        private string _middleName;

        private string middleNameInternal;
        /// <summary>
        /// Same lazy masking as FirstName, driven by DisableMiddleName.
        /// </summary>
        public string MiddleName
        {
            get
            {
                if (this._middleName == null)
                {
                    var securityContext = this.SecurityContext;
                    if (securityContext != null && securityContext.DisableMiddleName)
                    {
                        this._middleName = NA;
                    }
                    else
                    {
                        this._middleName = this.middleNameInternal;
                    }
                }

                return this._middleName;
            }
        }

        private string _lastName;

        private string lastNameInternal;

        /// <summary>
        /// Same lazy masking, driven by DisableLastName.
        /// </summary>
        public string LastName
        {
            get
            {
                if (this._lastName == null)
                {
                    var securityContext = this.SecurityContext;
                    if (securityContext != null && securityContext.DisableLastName)
                    {
                        this._lastName = NA;
                    }
                    else
                    {
                        this._lastName = this.lastNameInternal;
                    }
                }

                return this._lastName;
            }
        }

        private string _address1;

        private string address1Internal;
        /// <summary>
        /// Both address lines share the DisableAddressName flag.
        /// </summary>
        public string Address1
        {
            get
            {
                if (this._address1 == null)
                {
                    var securityContext = this.SecurityContext;
                    if (securityContext != null && securityContext.DisableAddressName)
                    {
                        this._address1 = NA;
                    }
                    else
                    {
                        this._address1 = this.address1Internal;
                    }
                }

                return this._address1;
            }
            // The setter skips masking: the value is stored raw and also becomes the cached
            // display value, so setting it replaces a masked "N/A".
            set
            {
                this.address1Internal = value;
                this._address1 = value;
            }
        }

        private string _address2;

        private string address2Internal;

        /// <summary>
        /// Has no setter, so a masked second line cannot be overwritten the way Address1 can.
        /// </summary>
        public string Address2
        {
            get
            {
                if (this._address2 == null)
                {
                    var securityContext = this.SecurityContext;
                    if (securityContext != null && securityContext.DisableAddressName)
                    {
                        this._address2 = NA;
                    }
                    else
                    {
                        this._address2 = this.address2Internal;
                    }
                }

                return this._address2;
            }
        }

        /// <summary>
        /// City, postal code and jurisdiction code are never masked.
        /// </summary>
        public string City
        {
            get;
            set;
        }

        private string country;

        public string Country
        {
            get
            {
                return this.country;
            }
        }

        public string PostalCode
        {
            get;
            set;
        }

        public string JurisdictionCode
        {
            get;
            set;
        }
        /// <summary>
        /// Null for cards built from an ID and a name, which makes the age helpers return -1.
        /// </summary>
        private DateTime? birthDate;

        public DateTime? BirthDate
        {
            get
            {
                return this.birthDate;
            }
        }

        private DateTime? expirationDate;

        public DateTime? ExpirationDate
        {
            get
            {
                return this.expirationDate;
            }
        }

        private string gender;

        public string Gender
        {
            get
            {
                return this.gender;
            }
        }

        /// <summary>
        /// No constructor sets the contact, comment, interest or file-name properties; callers fill
        /// them after construction.
        /// </summary>
        public string Phone
        {
            get;
            set;
        }

        public string Email
        {
            get;
            set;
        }
        public string Comments
        {
            get;
            set;
        }

        public string InterestName
        {
            get;
            set;
        }

        public string ImageFileName
        {
            get;
            set;
        }

        public string SignFileName
        {
            get;
            set;
        }
    }
}
