/*
 * Shows the data of the scan's card as labels, and UpdateState recomputes all of them from the
 * Scan and Repository properties. The owner sets both properties before calling it. Every card
 * label is blanked unless a card is present and the scan reports it valid. A click on the edit
 * link is passed on through EditAddressClick.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DalviVia.CE.App.Core;
using DalviVia.CE.App.Core.Globalization;
using Settings = DalviVia.CE.App.Data.Settings;

namespace DalviVia.CE.App.Scan
{
    /// <summary>
    /// Shows the current card: name, birth date and age, expiry, address and the group of the
    /// card's member; empty when there is no scan.
    /// </summary>
    public class CardBox : UserControl
    {
        /// <summary>
        /// A single formatter shared by every CardBox, used for both the birth date and the expiry
        /// date.
        /// </summary>
        private static readonly IDateTimeFormatter Formatter = new DateFormatter();

        private readonly Label _name;
        private readonly Label _birthDate;
        private readonly Label _expiry;
        private readonly Label _address;
        private readonly Label _group;
        private readonly LinkLabel _editAddress;

        public CardBox()
        {
            _group = this.AddField(null, new Label { Height = 18, ForeColor = Color.DarkRed });
            _name = this.AddField(null, new Label { Height = 22, Font = new Font(Font.Name, 11F, FontStyle.Bold) });
            _birthDate = this.AddField(null, new Label { Height = 18 });
            _expiry = this.AddField(null, new Label { Height = 18 });
            _address = this.AddField(null, new Label { Height = 34 });
            _editAddress = this.AddField(null, new LinkLabel { Text = "Edit address", Height = 18 });
            // Handlers receive this CardBox as sender, not the inner link label. Nothing is raised
            // when no one subscribes.
            _editAddress.Click += (sender, e) => { if (EditAddressClick != null) EditAddressClick(this, e); };
        }

        public event EventHandler EditAddressClick;

        public IScan Scan { get; set; }

        public IGroupRepository Repository { get; set; }

        /// <summary>
        /// The group of the shown card's member, empty when it is in none.
        /// </summary>
        public string Groups { get; private set; }

        public void UpdateState()
        {
            var card = Scan != null ? Scan.Card : null;
            bool valid = card != null && Scan.IsValid;
            // For an invalid scan, or when no repository is set, Groups becomes empty, which also
            // leaves the group label blank below.
            Groups = valid && Repository != null ? Repository.GetGroupNameByLicenceId(card.ID) : string.Empty;

            _name.Text = valid ? card.GetFullName() : string.Empty;
            string birthDate = card.GetDOB(Formatter);
            if (valid && Settings.Instance.CanDisplayAge && card.BirthDate.HasValue)
            {
                // Example: for a valid card with a birth date and age display on, if GetAge
                // returns 34 for the scan's time stamp, the formatted date gets "  (age 34)"
                // appended. The age is taken at the scan's time stamp, not at the current time.
                birthDate += string.Format("  (age {0})", card.GetAge(Scan.TimeStamp));
            }
            // An empty formatted date leaves the label blank instead of showing a bare "DOB: "
            // prefix.
            _birthDate.Text = valid && birthDate.Length > 0 ? "DOB: " + birthDate : string.Empty;
            _expiry.Text = valid && card.ExpirationDate.HasValue ? "Expires: " + card.GetExpireDate(Formatter) : string.Empty;
            _address.Text = valid && Settings.Instance.DisplayAddress ? card.GetFullAddress() : string.Empty;
            _editAddress.Visible = valid;
            _group.Text = string.IsNullOrEmpty(Groups) ? string.Empty : "Group: " + Groups;
        }
    }
}
