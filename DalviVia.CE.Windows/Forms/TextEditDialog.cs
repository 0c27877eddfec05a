/*
 * Asks for one line of text, with a hint label and OK and Cancel buttons. The dialog is nearly as
 * wide as the screen and is placed by hand in the middle of it. On Load it turns the soft input
 * panel on and remembers its earlier state, and on Closing it puts that state back. The result
 * stays Cancel unless OK is pressed.
 */
using System;
using System.Windows.Forms;

namespace DalviVia.CE.Windows.Forms
{
  public class TextEditDialog : System.Windows.Forms.Form
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label labelHint;
    private System.Windows.Forms.TextBox textBoxInputText;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.Button buttonOK;
    private Microsoft.WindowsCE.Forms.InputPanel inputPanel;

    private bool _inputPanelInitialEnabled;

    /// <summary>
    /// Initializes a new instance of the <see cref="TextEditDialog"/> class.
    /// </summary>
    public TextEditDialog()
    {
      InitializeComponent();
      // Closing by the Cancel button or any other way reports Cancel; only ButtonOkClick sets OK.
      DialogResult = DialogResult.Cancel;

      // Two pixels narrower than the screen; a 240-wide screen gives 238.
      this.Width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width - 2;

      // Manual placement keeps the Location that CenterOnScreen sets.
      this.StartPosition = FormStartPosition.Manual;
      this.CenterOnScreen();

      this.Load += TextEditDialogLoad;
      this.Closing += TextEditDialogClosing;
    }

    // Restore INPUTPANEL state
    private void TextEditDialogClosing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      this.inputPanel.Enabled = this._inputPanelInitialEnabled;
    }

    // Remember INPUTPANEL state and show it
    private void TextEditDialogLoad(object sender, System.EventArgs e)
    {
      // Read before the panel is turned on, so TextEditDialogClosing can restore the earlier
      // state.
      this._inputPanelInitialEnabled = this.inputPanel.Enabled;
      this.inputPanel.Enabled = true;

      // Selecting all lets typing replace any text preset through InputText.
      this.textBoxInputText.SelectAll();
    }

    private void CenterOnScreen()
    {
      System.Drawing.Rectangle workingArea = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
      // Uses no working-area offset; a 238-wide form on a 240-wide area gives x = 1.
      int x = (workingArea.Width - this.Width)/2;
      int y = (workingArea.Height - this.Height)/2;
      this.Location = new System.Drawing.Point(x, y);
    }

    public string Hint
    {
      get { return this.labelHint.Text; }
      set { this.labelHint.Text = value; }
    }

    public string InputText
    {
      get { return this.textBoxInputText.Text; }
      set { this.textBoxInputText.Text = value; }
    }

    private void ButtonOkClick(object sender, EventArgs e)
    {
      // Set before Close so the caller sees OK.
      DialogResult = DialogResult.OK;
      Close();
    }

    private void ButtonCancelClick(object sender, EventArgs e)
    {
      Close();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.labelHint = new System.Windows.Forms.Label();
      this.textBoxInputText = new System.Windows.Forms.TextBox();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.buttonOK = new System.Windows.Forms.Button();
      this.inputPanel = new Microsoft.WindowsCE.Forms.InputPanel(this.components);
      this.SuspendLayout();
      // 
      // labelHint
      // 
      this.labelHint.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.labelHint.Location = new System.Drawing.Point(4, 4);
      this.labelHint.Name = "labelHint";
      this.labelHint.Size = new System.Drawing.Size(227, 20);
      this.labelHint.Text = "Please enter ... ";
      // 
      // textBoxInputText
      // 
      this.textBoxInputText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.textBoxInputText.Location = new System.Drawing.Point(4, 28);
      this.textBoxInputText.Name = "textBoxInputText";
      this.textBoxInputText.Size = new System.Drawing.Size(227, 23);
      this.textBoxInputText.TabIndex = 1;
      // 
      // buttonCancel
      // 
      this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonCancel.Location = new System.Drawing.Point(158, 58);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Size = new System.Drawing.Size(72, 20);
      this.buttonCancel.TabIndex = 3;
      this.buttonCancel.Text = "Cancel";
      this.buttonCancel.Click += new System.EventHandler(this.ButtonCancelClick);
      // 
      // buttonOK
      // 
      this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonOK.Location = new System.Drawing.Point(80, 58);
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.Size = new System.Drawing.Size(72, 20);
      this.buttonOK.TabIndex = 4;
      this.buttonOK.Text = "OK";
      this.buttonOK.Click += new System.EventHandler(this.ButtonOkClick);
      // 
      // TextEditDialog
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.AutoScroll = true;
      this.ClientSize = new System.Drawing.Size(234, 87);
      this.Controls.Add(this.buttonOK);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.textBoxInputText);
      this.Controls.Add(this.labelHint);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "TextEditDialog";
      this.Text = "Caption";
      this.ResumeLayout(false);
    }
  }
}
