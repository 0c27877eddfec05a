using System.Drawing;
using System.Windows.Forms;

namespace DalviVia.CE.App.Data
{
	/// <summary>
	/// Dialog box displayed while the database is rebuilding
	/// </summary>
	public partial class UpdateDatabaseDialog : Form
	{
		public UpdateDatabaseDialog()
		{
			InitializeComponent();

			// Move form contents 
			Rectangle rWork = Screen.PrimaryScreen.WorkingArea;
			this.Width = rWork.Width;
			this.Height = rWork.Height;
			// Centres the label after the form is resized to the full working area.
			this.RebuildingLabel.Location = new Point( this.Width / 2 - this.RebuildingLabel.Width / 2,
			                                       this.Height / 2 - this.RebuildingLabel.Height / 2 );
		}

		/// <summary>
		/// Runs the rebuild on the UI thread; the form is refreshed first because it cannot repaint
		/// until UpdateDatabase returns.
		/// </summary>
		public void DoUpdate()
		{
			// Do show thyself...
			Show();
			// ... and then perform a refresh to show it
			Refresh();

			Database.UpdateDatabase();

			Close();
		}
	}
}
