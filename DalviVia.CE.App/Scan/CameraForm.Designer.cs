namespace DalviVia.CE.App.Scan
{
    partial class CameraForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Application.UnlockEnterKeyPress();
            }

            if (disposing && (components != null))
            {
                components.Dispose();                    
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelWait = new System.Windows.Forms.Label();
            this.panelCamera = new System.Windows.Forms.Panel();
            this.panelControl = new System.Windows.Forms.Panel();
            this.buttonCamOK = new System.Windows.Forms.Button();
            this.buttonCamClose = new System.Windows.Forms.Button();
            this.radioButtonFlashAuto = new System.Windows.Forms.RadioButton();
            this.radioButtonFlashOff = new System.Windows.Forms.RadioButton();
            this.radioButtonFlashOn = new System.Windows.Forms.RadioButton();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.buttonPreviewCapture = new System.Windows.Forms.Button();
            this.labelFlash = new System.Windows.Forms.Label();
            this.panelContent.SuspendLayout();
            this.panelCamera.SuspendLayout();
            this.panelControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.panelCamera);
            this.panelContent.Controls.Add(this.panelControl);
            this.panelContent.Size = new System.Drawing.Size(234, 232);
            // 
            // buttonOK
            // 
            this.buttonOK.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.buttonOK.Location = new System.Drawing.Point(173, 0);
            // 
            // buttonClose
            // 
            this.buttonClose.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.buttonClose.Location = new System.Drawing.Point(206, 0);
            // 
            // labelWait
            // 
            this.labelWait.Location = new System.Drawing.Point(73, 73);
            this.labelWait.Name = "labelWait";
            this.labelWait.Size = new System.Drawing.Size(128, 17);
            this.labelWait.Text = "Please, wait ...";
            // 
            // panelCamera
            // 
            this.panelCamera.Controls.Add(this.labelWait);
            this.panelCamera.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCamera.Location = new System.Drawing.Point(0, 0);
            this.panelCamera.Name = "panelCamera";
            this.panelCamera.Size = new System.Drawing.Size(234, 162);
            // 
            // panelControl
            // 
            this.panelControl.Controls.Add(this.buttonCamOK);
            this.panelControl.Controls.Add(this.buttonCamClose);
            this.panelControl.Controls.Add(this.radioButtonFlashAuto);
            this.panelControl.Controls.Add(this.radioButtonFlashOff);
            this.panelControl.Controls.Add(this.radioButtonFlashOn);
            this.panelControl.Controls.Add(this.button2);
            this.panelControl.Controls.Add(this.button1);
            this.panelControl.Controls.Add(this.buttonPreviewCapture);
            this.panelControl.Controls.Add(this.labelFlash);
            this.panelControl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelControl.Enabled = false;
            this.panelControl.Location = new System.Drawing.Point(0, 162);
            this.panelControl.Name = "panelControl";
            this.panelControl.Size = new System.Drawing.Size(234, 70);
            // 
            // buttonCamOK
            // 
            this.buttonCamOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCamOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonCamOK.Location = new System.Drawing.Point(81, 29);
            this.buttonCamOK.Name = "buttonCamOK";
            this.buttonCamOK.Size = new System.Drawing.Size(72, 30);
            this.buttonCamOK.TabIndex = 7;
            this.buttonCamOK.Text = "OK";
            // 
            // buttonCamClose
            // 
            this.buttonCamClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCamClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCamClose.Location = new System.Drawing.Point(159, 29);
            this.buttonCamClose.Name = "buttonCamClose";
            this.buttonCamClose.Size = new System.Drawing.Size(72, 30);
            this.buttonCamClose.TabIndex = 8;
            this.buttonCamClose.Text = "Cancel";
            // 
            // radioButtonFlashAuto
            // 
            this.radioButtonFlashAuto.Location = new System.Drawing.Point(121, 4);
            this.radioButtonFlashAuto.Name = "radioButtonFlashAuto";
            this.radioButtonFlashAuto.Size = new System.Drawing.Size(52, 20);
            this.radioButtonFlashAuto.TabIndex = 5;
            this.radioButtonFlashAuto.Text = "Auto";
            this.radioButtonFlashAuto.CheckedChanged += new System.EventHandler(this.radioButtonFlash_CheckedChanged);
            // 
            // radioButtonFlashOff
            // 
            this.radioButtonFlashOff.Location = new System.Drawing.Point(81, 4);
            this.radioButtonFlashOff.Name = "radioButtonFlashOff";
            this.radioButtonFlashOff.Size = new System.Drawing.Size(42, 20);
            this.radioButtonFlashOff.TabIndex = 4;
            this.radioButtonFlashOff.Text = "Off";
            this.radioButtonFlashOff.CheckedChanged += new System.EventHandler(this.radioButtonFlash_CheckedChanged);
            // 
            // radioButtonFlashOn
            // 
            this.radioButtonFlashOn.Checked = true;
            this.radioButtonFlashOn.Location = new System.Drawing.Point(41, 4);
            this.radioButtonFlashOn.Name = "radioButtonFlashOn";
            this.radioButtonFlashOn.Size = new System.Drawing.Size(41, 20);
            this.radioButtonFlashOn.TabIndex = 3;
            this.radioButtonFlashOn.Text = "On";
            this.radioButtonFlashOn.CheckedChanged += new System.EventHandler(this.radioButtonFlash_CheckedChanged);
            // 
            // button2
            // 
            this.button2.Dock = System.Windows.Forms.DockStyle.Top;
            this.button2.Location = new System.Drawing.Point(0, 0);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(234, 2);
            this.button2.TabIndex = 2;
            // 
            // button1
            // 
            this.button1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.button1.Location = new System.Drawing.Point(0, 68);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(234, 2);
            this.button1.TabIndex = 1;
            // 
            // buttonPreviewCapture
            // 
            this.buttonPreviewCapture.Location = new System.Drawing.Point(3, 29);
            this.buttonPreviewCapture.Name = "buttonPreviewCapture";
            this.buttonPreviewCapture.Size = new System.Drawing.Size(72, 30);
            this.buttonPreviewCapture.TabIndex = 0;
            this.buttonPreviewCapture.Text = "Capture";
            this.buttonPreviewCapture.Click += new System.EventHandler(this.buttonPreviewCapture_Click);
            // 
            // labelFlash
            // 
            this.labelFlash.Location = new System.Drawing.Point(3, 5);
            this.labelFlash.Name = "labelFlash";
            this.labelFlash.Size = new System.Drawing.Size(41, 20);
            this.labelFlash.Text = "Flash:";
            // 
            // CameraForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(234, 256);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "CameraForm";
            this.Title = "Camera";
            this.panelContent.ResumeLayout(false);
            this.panelCamera.ResumeLayout(false);
            this.panelControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label labelWait;
        private System.Windows.Forms.Panel panelCamera;
        private System.Windows.Forms.Panel panelControl;
        private System.Windows.Forms.Button buttonPreviewCapture;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.RadioButton radioButtonFlashAuto;
        private System.Windows.Forms.RadioButton radioButtonFlashOff;
        private System.Windows.Forms.RadioButton radioButtonFlashOn;
        private System.Windows.Forms.Label labelFlash;
        private System.Windows.Forms.Button buttonCamOK;
        private System.Windows.Forms.Button buttonCamClose;
        
    }
}
