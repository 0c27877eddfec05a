/*
 * Shows a form sized to the primary screen's working area with one label centred in it, whose text
 * callers read or replace through LoadingText.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DalviVia.CE.App.Groups
{
	class LoadGroupDialog : Form
	{
		private System.Windows.Forms.Label RebuildingLabel;

        public string LoadingText
        {
            get
            {
                return RebuildingLabel.Text;
            }
            set
            {
                RebuildingLabel.Text = value;
            }
        }

        public LoadGroupDialog()
		{
			InitializeComponent();

			Rectangle rt =  Screen.PrimaryScreen.WorkingArea;
			this.Width = rt.Width;
			this.Height = rt.Height;

			// Centres the label from its designer size of 103x36; for example, a 240x294 working
			// area places it at (69, 129).
			RebuildingLabel.Location = new System.Drawing.Point(this.Width / 2 - RebuildingLabel.Width / 2, this.Height / 2 - RebuildingLabel.Height / 2);	
		}

		private void InitializeComponent()
		{
            this.RebuildingLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// RebuildingLabel
			// 
            this.RebuildingLabel.Location = new System.Drawing.Point(72, 109);
            this.RebuildingLabel.Name = "RebuildingLabel";
            this.RebuildingLabel.Size = new System.Drawing.Size(103, 36);
            this.RebuildingLabel.Text = "Loading records";
            this.RebuildingLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// LoadGroupDialog
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(245, 338);
            this.Controls.Add(this.RebuildingLabel);
			this.Name = "LoadGroupDialog";
			this.ResumeLayout(false);

		}
	}
}
