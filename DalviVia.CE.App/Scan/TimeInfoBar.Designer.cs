namespace DalviVia.CE.App.Scan
{
    partial class TimeInfoBar
    {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelTimerLabel = new System.Windows.Forms.Panel();
            this.labelTimer = new System.Windows.Forms.Label();
            this.panelTimer = new System.Windows.Forms.Panel();
            this.labelElapsedTime = new System.Windows.Forms.Label();
            this.panelTime = new System.Windows.Forms.Panel();
            this.labelCurrentTime = new System.Windows.Forms.Label();
            this.panelTimerLabel.SuspendLayout();
            this.panelTimer.SuspendLayout();
            this.panelTime.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTimerLabel
            // 
            this.panelTimerLabel.Controls.Add(this.labelTimer);
            this.panelTimerLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelTimerLabel.Location = new System.Drawing.Point(0, 0);
            this.panelTimerLabel.Name = "panelTimerLabel";
            this.panelTimerLabel.Size = new System.Drawing.Size(45, 37);
            // 
            // labelTimer
            // 
            this.labelTimer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelTimer.Location = new System.Drawing.Point(0, 0);
            this.labelTimer.Name = "labelTimer";
            this.labelTimer.Size = new System.Drawing.Size(45, 37);
            this.labelTimer.Text = "Timer:";
            // 
            // panelTimer
            // 
            this.panelTimer.Controls.Add(this.labelElapsedTime);
            this.panelTimer.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelTimer.Location = new System.Drawing.Point(45, 0);
            this.panelTimer.Name = "panelTimer";
            this.panelTimer.Size = new System.Drawing.Size(110, 37);
            // 
            // labelElapsedTime
            // 
            this.labelElapsedTime.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelElapsedTime.Location = new System.Drawing.Point(0, 0);
            this.labelElapsedTime.Name = "labelElapsedTime";
            this.labelElapsedTime.Size = new System.Drawing.Size(110, 37);
            // 
            // panelTime
            // 
            this.panelTime.Controls.Add(this.labelCurrentTime);
            this.panelTime.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelTime.Location = new System.Drawing.Point(155, 0);
            this.panelTime.Name = "panelTime";
            this.panelTime.Size = new System.Drawing.Size(128, 37);
            // 
            // labelCurrentTime
            // 
            this.labelCurrentTime.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelCurrentTime.Location = new System.Drawing.Point(0, 0);
            this.labelCurrentTime.Name = "labelCurrentTime";
            this.labelCurrentTime.Size = new System.Drawing.Size(128, 37);
            this.labelCurrentTime.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // TimeInfoBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panelTime);
            this.Controls.Add(this.panelTimer);
            this.Controls.Add(this.panelTimerLabel);
            this.Name = "TimeInfoBar";
            this.Size = new System.Drawing.Size(283, 37);
            this.panelTimerLabel.ResumeLayout(false);
            this.panelTimer.ResumeLayout(false);
            this.panelTime.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelTimerLabel;
        private System.Windows.Forms.Panel panelTimer;
        private System.Windows.Forms.Panel panelTime;
        private System.Windows.Forms.Label labelTimer;
        private System.Windows.Forms.Label labelElapsedTime;
        private System.Windows.Forms.Label labelCurrentTime;



    }
}
