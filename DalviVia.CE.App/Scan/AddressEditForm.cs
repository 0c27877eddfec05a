/*
 * A dialog with four labeled text boxes for address, city, state and zip. Its properties read and
 * write the boxes' text directly, so a caller sets them before showing the dialog and reads them
 * back afterwards.
 */
using System.Windows.Forms;
using DalviVia.CE.Windows.Forms;

namespace DalviVia.CE.App.Scan
{
    /// <summary>
    /// Edits the card holder's address.
    /// </summary>
    public class AddressEditForm : DialogForm
    {
        private readonly TextBox _address;
        private readonly TextBox _city;
        private readonly TextBox _state;
        private readonly TextBox _zip;

        public AddressEditForm()
        {
            Title = "Address";
            // The field keeps the box that AddField placed on panelContent, and the properties
            // below work only through these boxes.
            _address = panelContent.AddField("Address", new TextBox());
            _city = panelContent.AddField("City", new TextBox());
            // MaxLength 2 caps what the user can type into State.
            _state = panelContent.AddField("State", new TextBox { MaxLength = 2 });
            _zip = panelContent.AddField("Zip", new TextBox());
        }

        public string Address { get { return _address.Text; } set { _address.Text = value; } }
        public string City { get { return _city.Text; } set { _city.Text = value; } }
        public string State { get { return _state.Text; } set { _state.Text = value; } }
        public string Zip { get { return _zip.Text; } set { _zip.Text = value; } }
    }
}
