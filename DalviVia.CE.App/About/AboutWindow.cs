/*
 * Fills in the about screen and handles its links. After the designer code builds the controls,
 * the constructor sets the icon and the OK button images, and makes the heading labels bold. It
 * then writes the product name, version, license status and key, and the company contact details
 * from ProductInfo. The web and e-mail link clicks each build a link string and pass it to
 * StartProcess. StartProcess reports any launch failure in a message box, and OK closes the
 * window.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using DalviVia.CE.Drawing;
using DalviVia.CE.Windows;
using DalviVia.CE.Windows.Controls;
using DalviVia.CE.Windows.IoC;
using DalviVia.CE.Windows.Forms;
using DalviVia.CE.App.Properties;
using DalviVia.CE.Net;

namespace DalviVia.CE.App.About
{
	partial class AboutWindow : LayoutWindow
	{
		private Label labelProductName;
		private Label labelVersionLabel;
		private Label labelLicenseInformation;
		private Label labelLicenseStatusLabel;
		private Label labelLicenseKeyLabel;
		private Label labelSupportInformation;
		private Label labelSupportWebLabel;
		private Label labelSupportEmailLabel;
		private Label labelSupportTelLabel;
		private LinkLabel linkLabelSupportWeb;
		private LinkLabel linkLabelSupportEmail;
		private Label labelSupportTel;
		private Label labelCopyright;
		private Label labelVersion;
		private Label labelLicenseStatus;
		private Label labelLicenseKey;
		private PictureBox pictureBoxIcon;

		private ImageTextButton buttonOK;
		private Panel panelRight;
		private Panel panelLeft;

		public AboutWindow(IServiceLocator serviceLocator, DalviVia.CE.Windows.Window next)
			: base(serviceLocator, next)
		{
			// Must run first, because every control field below stays null until it has run.
			InitializeComponent();

			pictureBoxIcon.Image = Windows.Application.Icon.ToBitmap();

			buttonOK.Image = Resources.apply_32;
			buttonOK.DisableImage = Resources.apply_32;
			buttonOK.Text = "OK";

			InitLabels();
			labelProductName.Text = ProductInfo.ProductName;
			labelVersion.Text = ProductInfo.ProductVersion;

			// A registered license shows "Registered", or "Registered / Plus ed." when GetEdition
			// returns "Plus", together with the stored key. Otherwise the key label is cleared,
			// which replaces the designer text "Not available".
			if (LicenseManager.License.IsRegistered())
			{
				var statusText = "Registered";
				var edition = GetEdition();
				if (!String.IsNullOrEmpty(edition))
				{
					statusText += " / " + edition + " ed.";
				}

				labelLicenseStatus.Text = statusText;
				labelLicenseKey.Text = Data.Settings.Instance.License;
			}
			else
			{
				labelLicenseStatus.Text = "Unregistered";
				labelLicenseKey.Text = string.Empty;
			}

			linkLabelSupportWeb.Text = ProductInfo.CompanyWebsite;
			linkLabelSupportEmail.Text = ProductInfo.CompanyEmail;
			labelSupportTel.Text = ProductInfo.CompanyPhone;
			labelCopyright.Text = ProductInfo.Copyright;
		}

		/// <summary>
		/// Returns "Plus" only when Edition equals "Plus" exactly, case included. Any other value,
		/// or an exception while reading it, gives an empty string, so the status line shows plain
		/// "Registered".
		/// </summary>
		private string GetEdition()
		{
			try
			{
				return LicenseManager.License.Edition == "Plus" ? "Plus" : string.Empty;
			}
			catch
			{

				return string.Empty;
			}
		}

		private void InitLabels()
		{
			var labels = new[]
			{
				labelProductName,
				labelLicenseInformation,
				labelSupportInformation,
				labelCopyright
			};

			foreach (var label in labels)
			{
				label.Font = new System.Drawing.Font(label.Font.Name, label.Font.Size, System.Drawing.FontStyle.Bold);
			}
		}

		private void StartProcess(string link)
		{
			// A null link is ignored silently.
			if (link == null) return;

			string error = null;

			try
			{
				// Hands the link to the shell with empty arguments, so a URL or mail link opens in
				// whatever program handles it.
				Process.Start(link, string.Empty);
			}
			catch (System.ComponentModel.Win32Exception ex)
			{
				// A Win32Exception adds its error code and native error code to the message. Any
				// other exception adds only its message, and both kinds end in the same dialog
				// that names the link.
				error = ex.Message + Environment.NewLine
					+ "Error code: " + ex.ErrorCode.ToString() + Environment.NewLine
					+ "Native error code: " + ex.NativeErrorCode.ToString();
			}
			catch (Exception ex)
			{
				error = ex.Message;
			}

			if (error != null)
			{
				MessageBox.Show("Cannot open " + link + Environment.NewLine + error,
									"Link openning error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
		}

		#region Event Handlers

		private void buttonOK_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void linkLabelSupportWeb_Click(object sender, EventArgs e)
		{
			var link = linkLabelSupportWeb.Text;
			if (!link.StartsWith("http://"))
			{
				link = "http://" + link;
			}

			StartProcess(link);
		}

		private void linkLabelSupportEmail_Click(object sender, EventArgs e)
		{
			// Uses FeedbackEmail, not the address shown in the label. A null or empty address
			// makes the click do nothing. The subject is "name/version" from ProductInfo.
			var email = ProductInfo.FeedbackEmail;
			if (string.IsNullOrEmpty(email)) return;

			var subject = ProductInfo.ProductName + "/" + ProductInfo.ProductVersion;
			var link = Email.ComposeEmailLink(email, subject);

			StartProcess(link);
		}
		#endregion
	}
}
