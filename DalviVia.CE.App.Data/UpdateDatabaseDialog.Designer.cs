using System.Drawing;
using System.Windows.Forms;

namespace DalviVia.CE.App.Data
{
	partial class UpdateDatabaseDialog
	{
		private Label RebuildingLabel;

		private void InitializeComponent()
		{
			RebuildingLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();

			this.RebuildingLabel.Location = new Point( 72, 109 );
			this.RebuildingLabel.Name = "RebuildingLabel";
			this.RebuildingLabel.Size = new System.Drawing.Size( 103, 36 );
			this.RebuildingLabel.Text = "Rebuilding...\r\nPlease wait.";
			this.RebuildingLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			
			//
			// UpdateDatabaseDialog
			//
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size( 245, 338 );
			this.Controls.Add( RebuildingLabel );
			this.Name = "UpdateDatabaseDialog";
			this.ResumeLayout( false );
		}
	}
}
