/*
 * A notes dialog. The caller fills the text properties, the interest list and the holder's names
 * and IDs, shows it, then reads the values and SignFileName back. The _signed flag records whether
 * the signature control was pressed since the last clear. ProcessOKClick uses that flag to decide
 * whether to write the drawn bitmap as a PNG named from the jurisdiction code and licence ID.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DalviVia.CE.App.Core.Alerts;
using DalviVia.CE.Windows.Controls;
using DalviVia.CE.Windows.Forms;

namespace DalviVia.CE.App.Scan
{
    /// <summary>
    /// Edits the notes on a card holder: phone, e-mail, comments, interest and a signature. A
    /// drawn signature is saved on OK as "&lt;jurisdiction&gt;_&lt;licence ID&gt;.png" in the
    /// signature folder.
    /// </summary>
    public class CommentEditForm : DialogForm
    {
        private readonly TextBox _phone;
        private readonly TextBox _email;
        private readonly TextBox _comments;
        private readonly ComboBox _interest;
        private readonly SignatureControl _signature;
        /// <summary>
        /// Set by any mouse-down on the signature control and reset by the clear button. OK writes
        /// the file only while it is true.
        /// </summary>
        private bool _signed;

        public CommentEditForm()
        {
            Title = "Notes";
            panelContent.AutoScroll = true;
            _phone = panelContent.AddField("Phone", new TextBox());
            _email = panelContent.AddField("E-mail", new TextBox());
            _comments = panelContent.AddField("Comments", new TextBox { Multiline = true, Height = 40 });
            _interest = panelContent.AddField("Interest", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
            _signature = panelContent.AddField("Signature", new SignatureControl { Height = 80 });
            _signature.MouseDown += (sender, e) => _signed = true;
            var clear = panelContent.AddField(null, new Button { Text = "Clear signature", Height = 24 });
            clear.Click += (sender, e) => { _signature.Clear(); _signed = false; };
        }

        public InterestList InterestList
        {
            set
            {
                _interest.Items.Clear();
                // The empty first item stands for no interest. InterestName treats index 0 as no
                // selection and maps null back to this item.
                _interest.Items.Add(string.Empty);
                // A null list leaves only the empty item.
                if (value != null)
                {
                    _interest.Items.AddRange(value.Interests.Select(i => (object)i.Name).ToArray());
                }
            }
        }

        public string Phone { get { return _phone.Text; } set { _phone.Text = value; } }
        public string Email { get { return _email.Text; } set { _email.Text = value; } }
        public string Comments { get { return _comments.Text; } set { _comments.Text = value; } }

        public string InterestName
        {
            // Index 0 (the empty item) and -1 (nothing selected) both give null.
            get { return _interest.SelectedIndex > 0 ? (string)_interest.SelectedItem : null; }
            set { _interest.SelectedItem = value ?? string.Empty; }
        }

        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string JurisdictionCode { get; set; }
        public string LicenseID { get; set; }

        /// <summary>
        /// The signature file: the one saved on OK, or the card's earlier one.
        /// </summary>
        public string SignFileName { get; private set; }

        protected override void OnLoad(EventArgs e)
        {
            // The title is set on load, so FirstName and LastName must be assigned before the
            // dialog is shown.
            Title = string.Format("Notes: {0} {1}", FirstName, LastName);
            base.OnLoad(e);
        }

        protected override bool ProcessOKClick()
        {
            // With JurisdictionCode "CA" and LicenseID "123" the name is CA_123.png in the
            // signature folder. A null part becomes empty text in the concatenation.
            string fileName = Path.Combine(Data.Application.GetSignaturePath(), JurisdictionCode + "_" + LicenseID + ".png");
            if (_signed)
            {
                // File.Create replaces any earlier signature saved for the same card.
                using (var file = File.Create(fileName))
                {
                    _signature.Bitmap.Save(file, ImageFormat.Png);
                }
            }
            // An unsigned OK still reports a file left by an earlier save, and null when there is
            // none.
            SignFileName = File.Exists(fileName) ? fileName : null;
            return true;
        }
    }
}
