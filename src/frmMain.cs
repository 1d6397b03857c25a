/*
 * Collects the settings for cleaning an ADI log and passes them to the processing code through
 * static fields on Global. The fields are the input file, park reference, call signs, optional
 * state or province, output folder and overwrite flags. Checkbox handlers copy each overwrite
 * choice into Global as soon as it changes. Leaving the park box decides whether a state or
 * province list is shown and required. Pressing OK runs the checks in a fixed order, returning at
 * the first failure. It then calls AdiHelperMethods to write the POTA file and, if asked, a second
 * full file, and can open the result in Notepad or ADIF Master.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;


namespace POTA_ADI_File_Cleaner
{
	public class frmMain : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		private OpenFileDialog openFileDialog1;
		private Label lblFilename;
		private TextBox tbxAdiFilename;
		private Button btnBrowse;
		private Label lblstationCallSign;
		private TextBox tbxStationCallSign;
		private Label lblParkReference;
		private TextBox tbxPotaReference;
		private Button btnOK;
		private Button btnClose;

		// Added State Dropdown
		private Label lblState;
		/// <summary>
		/// Filled by IsUS_StateReference; its Enabled state is what GetNewAdiFiles uses to decide
		/// whether a state or province must be chosen and stored.
		/// </summary>
		private ComboBox ddlState;


		// Added Operator Call Sign Box
		private Label lblOperatorCallSign;
		private TextBox tbxOperatorCallSign;
		private CheckBox cbxClubActivation;
		private CheckBox cbxFullFile;
		/// <summary>
		/// One ToolTip instance shared by both label hover handlers, so each Show call reuses it.
		/// </summary>
		private ToolTip toolTip = new ToolTip();
		private FolderBrowserDialog folderBrowserDialog1;
		private Button btnSaveInDirectory;
		private TextBox tbxSaveDirectoryPath;
		private CheckBox cbxOverwriteParkReference;
		private CheckBox cbxOverwriteStationCallSign;
		private CheckBox cbxOverwriteOperatorCallSign;
		private GroupBox grpboxPota;
		private GroupBox grpboxCallSign;
		private Label label1;
		private CheckBox cbxOpenNotepad;
		private CheckBox cbxOpenAdifMaster;


		/// <summary>
		/// The three overwrite flags are reset to false to match the unchecked boxes at startup;
		/// the save path box starts out showing the Desktop folder.
		/// </summary>
		public frmMain()
		{
			InitializeComponent();
			Global.OverWritePotaReference = false;
			Global.OverWriteOperatorCallSign = false;
			Global.OverWriteStationCallSign = false;
			tbxSaveDirectoryPath.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Windows Forms Designer generated code
		/// </summary>
		private void InitializeComponent()
		{
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.lblFilename = new System.Windows.Forms.Label();
			this.tbxAdiFilename = new System.Windows.Forms.TextBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.lblstationCallSign = new System.Windows.Forms.Label();
			this.tbxStationCallSign = new System.Windows.Forms.TextBox();
			this.lblParkReference = new System.Windows.Forms.Label();
			this.tbxPotaReference = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.lblState = new System.Windows.Forms.Label();
			this.ddlState = new System.Windows.Forms.ComboBox();
			this.lblOperatorCallSign = new System.Windows.Forms.Label();
			this.tbxOperatorCallSign = new System.Windows.Forms.TextBox();
			this.cbxClubActivation = new System.Windows.Forms.CheckBox();
			this.cbxFullFile = new System.Windows.Forms.CheckBox();
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.btnSaveInDirectory = new System.Windows.Forms.Button();
			this.tbxSaveDirectoryPath = new System.Windows.Forms.TextBox();
			this.cbxOverwriteParkReference = new System.Windows.Forms.CheckBox();
			this.cbxOverwriteStationCallSign = new System.Windows.Forms.CheckBox();
			this.cbxOverwriteOperatorCallSign = new System.Windows.Forms.CheckBox();
			this.grpboxPota = new System.Windows.Forms.GroupBox();
			this.grpboxCallSign = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.cbxOpenNotepad = new System.Windows.Forms.CheckBox();
			this.cbxOpenAdifMaster = new System.Windows.Forms.CheckBox();
			this.grpboxPota.SuspendLayout();
			this.grpboxCallSign.SuspendLayout();
			this.SuspendLayout();
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.FileName = "openFileDialog";
			// 
			// lblFilename
			// 
			this.lblFilename.AutoSize = true;
			this.lblFilename.Location = new System.Drawing.Point(10, 9);
			this.lblFilename.Name = "lblFilename";
			this.lblFilename.Size = new System.Drawing.Size(97, 13);
			this.lblFilename.TabIndex = 0;
			this.lblFilename.Text = "Input ADI Filename";
			// 
			// tbxAdiFilename
			// 
			this.tbxAdiFilename.Location = new System.Drawing.Point(12, 25);
			this.tbxAdiFilename.Name = "tbxAdiFilename";
			this.tbxAdiFilename.ReadOnly = true;
			this.tbxAdiFilename.Size = new System.Drawing.Size(324, 20);
			this.tbxAdiFilename.TabIndex = 0;
			this.tbxAdiFilename.TabStop = false;
			// 
			// btnBrowse
			// 
			this.btnBrowse.Location = new System.Drawing.Point(342, 23);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(75, 23);
			this.btnBrowse.TabIndex = 1;
			this.btnBrowse.Text = "&Browse";
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Click += new System.EventHandler(this.GetAdiFilename);
			// 
			// lblstationCallSign
			// 
			this.lblstationCallSign.AutoSize = true;
			this.lblstationCallSign.Location = new System.Drawing.Point(8, 25);
			this.lblstationCallSign.Name = "lblstationCallSign";
			this.lblstationCallSign.Size = new System.Drawing.Size(87, 13);
			this.lblstationCallSign.TabIndex = 2;
			this.lblstationCallSign.Text = "Station Call Sign:";
			this.lblstationCallSign.MouseHover += new System.EventHandler(this.StationCallSignTooltip);
			// 
			// tbxStationCallSign
			// 
			this.tbxStationCallSign.Location = new System.Drawing.Point(107, 22);
			this.tbxStationCallSign.Name = "tbxStationCallSign";
			this.tbxStationCallSign.Size = new System.Drawing.Size(100, 20);
			this.tbxStationCallSign.TabIndex = 3;
			this.tbxStationCallSign.MaxLength = 25;
			// 
			// lblParkReference
			// 
			this.lblParkReference.AutoSize = true;
			this.lblParkReference.Location = new System.Drawing.Point(8, 21);
			this.lblParkReference.Name = "lblParkReference";
			this.lblParkReference.Size = new System.Drawing.Size(72, 13);
			this.lblParkReference.TabIndex = 4;
			this.lblParkReference.Text = "Park Number:";
			this.lblParkReference.MouseHover += new System.EventHandler(this.ParkReferenceTooltip);
			// 
			// tbxPotaReference
			// 
			this.tbxPotaReference.Location = new System.Drawing.Point(107, 18);
			this.tbxPotaReference.Name = "tbxPotaReference";
			this.tbxPotaReference.Size = new System.Drawing.Size(100, 20);
			this.tbxPotaReference.TabIndex = 7;
			this.tbxPotaReference.LostFocus += new System.EventHandler(this.IsUS_StateReference);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(342, 361);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 12;
			this.btnOK.Text = "&OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.GetNewAdiFiles);
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(261, 361);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 13;
			this.btnClose.Text = "E&xit";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.CloseApplication);
			// 
			// lblState
			// 
			this.lblState.AutoSize = true;
			this.lblState.ForeColor = System.Drawing.Color.Gray;
			this.lblState.Location = new System.Drawing.Point(11, 48);
			this.lblState.Name = "lblState";
			this.lblState.Size = new System.Drawing.Size(0, 13);
			this.lblState.TabIndex = 6;
			this.lblState.Visible = false;
			// 
			// ddlState
			// 
			this.ddlState.AllowDrop = true;
			this.ddlState.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.ddlState.DropDownHeight = 150;
			this.ddlState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ddlState.DropDownWidth = 165;
			this.ddlState.Enabled = false;
			this.ddlState.FormattingEnabled = true;
			this.ddlState.IntegralHeight = false;
			this.ddlState.Location = new System.Drawing.Point(169, 45);
			this.ddlState.MaxDropDownItems = 10;
			this.ddlState.Name = "ddlState";
			this.ddlState.Size = new System.Drawing.Size(230, 21);
			this.ddlState.TabIndex = 9;
			this.ddlState.Visible = false;
			// 
			// lblOperatorCallSign
			// 
			this.lblOperatorCallSign.AutoSize = true;
			this.lblOperatorCallSign.Enabled = false;
			this.lblOperatorCallSign.Location = new System.Drawing.Point(6, 77);
			this.lblOperatorCallSign.Name = "lblOperatorCallSign";
			this.lblOperatorCallSign.Size = new System.Drawing.Size(95, 13);
			this.lblOperatorCallSign.TabIndex = 3;
			this.lblOperatorCallSign.Text = "Operator Call Sign:";
			// 
			// tbxOperatorCallSign
			// 
			this.tbxOperatorCallSign.Enabled = false;
			this.tbxOperatorCallSign.Location = new System.Drawing.Point(107, 73);
			this.tbxOperatorCallSign.Name = "tbxOperatorCallSign";
			this.tbxOperatorCallSign.Size = new System.Drawing.Size(100, 20);
			this.tbxOperatorCallSign.TabIndex = 5;
			this.tbxOperatorCallSign.MaxLength = 25;
			// 
			// cbxClubActivation
			// 
			this.cbxClubActivation.Location = new System.Drawing.Point(9, 48);
			this.cbxClubActivation.Name = "cbxClubActivation";
			this.cbxClubActivation.Size = new System.Drawing.Size(385, 20);
			this.cbxClubActivation.TabIndex = 2;
			this.cbxClubActivation.Text = "Check for club, group, or special event call signs with mulitple operators. ";
			this.cbxClubActivation.UseVisualStyleBackColor = true;
			this.cbxClubActivation.CheckedChanged += new System.EventHandler(this.ClubActivation);
			// 
			// cbxFullFile
			// 
			this.cbxFullFile.AutoSize = true;
			this.cbxFullFile.Location = new System.Drawing.Point(12, 291);
			this.cbxFullFile.Name = "cbxFullFile";
			this.cbxFullFile.Size = new System.Drawing.Size(379, 17);
			this.cbxFullFile.TabIndex = 11;
			this.cbxFullFile.Text = "Check to output second file with orginal ADI fields and POTA specific fields";
			this.cbxFullFile.UseVisualStyleBackColor = true;
			// 
			// btnSaveInDirectory
			// 
			this.btnSaveInDirectory.Location = new System.Drawing.Point(333, 262);
			this.btnSaveInDirectory.Name = "btnSaveInDirectory";
			this.btnSaveInDirectory.Size = new System.Drawing.Size(84, 23);
			this.btnSaveInDirectory.TabIndex = 10;
			this.btnSaveInDirectory.Text = "Change Dir...";
			this.btnSaveInDirectory.UseVisualStyleBackColor = true;
			this.btnSaveInDirectory.Click += new System.EventHandler(this.SetSaveDirectory);
			// 
			// tbxSaveDirectoryPath
			// 
			this.tbxSaveDirectoryPath.Location = new System.Drawing.Point(12, 264);
			this.tbxSaveDirectoryPath.Name = "tbxSaveDirectoryPath";
			this.tbxSaveDirectoryPath.ReadOnly = true;
			this.tbxSaveDirectoryPath.Size = new System.Drawing.Size(315, 20);
			this.tbxSaveDirectoryPath.TabIndex = 14;
			this.tbxSaveDirectoryPath.TabStop = false;
			// 
			// cbxOverwriteParkReference
			// 
			this.cbxOverwriteParkReference.AutoSize = true;
			this.cbxOverwriteParkReference.Location = new System.Drawing.Point(213, 20);
			this.cbxOverwriteParkReference.Name = "cbxOverwriteParkReference";
			this.cbxOverwriteParkReference.Size = new System.Drawing.Size(166, 17);
			this.cbxOverwriteParkReference.TabIndex = 8;
			this.cbxOverwriteParkReference.Text = "Force Overwrite Park Number";
			this.cbxOverwriteParkReference.UseVisualStyleBackColor = true;
			this.cbxOverwriteParkReference.CheckedChanged += new System.EventHandler(this.ParkReferenceOverwrite);
			// 
			// cbxOverwriteStationCallSign
			// 
			this.cbxOverwriteStationCallSign.AutoSize = true;
			this.cbxOverwriteStationCallSign.Location = new System.Drawing.Point(213, 24);
			this.cbxOverwriteStationCallSign.Name = "cbxOverwriteStationCallSign";
			this.cbxOverwriteStationCallSign.Size = new System.Drawing.Size(181, 17);
			this.cbxOverwriteStationCallSign.TabIndex = 4;
			this.cbxOverwriteStationCallSign.Text = "Force Overwirte Station Call Sign";
			this.cbxOverwriteStationCallSign.UseVisualStyleBackColor = true;
			this.cbxOverwriteStationCallSign.CheckedChanged += new System.EventHandler(this.StationCallSignOverwrite);
			// 
			// cbxOverwriteOperatorCallSign
			// 
			this.cbxOverwriteOperatorCallSign.AutoSize = true;
			this.cbxOverwriteOperatorCallSign.Enabled = false;
			this.cbxOverwriteOperatorCallSign.Location = new System.Drawing.Point(213, 76);
			this.cbxOverwriteOperatorCallSign.Name = "cbxOverwriteOperatorCallSign";
			this.cbxOverwriteOperatorCallSign.Size = new System.Drawing.Size(189, 17);
			this.cbxOverwriteOperatorCallSign.TabIndex = 6;
			this.cbxOverwriteOperatorCallSign.Text = "Force Overwrite Operator Call Sign";
			this.cbxOverwriteOperatorCallSign.UseVisualStyleBackColor = true;
			this.cbxOverwriteOperatorCallSign.CheckedChanged += new System.EventHandler(this.OperatorCallSignOverwrite);
			// 
			// grpboxPota
			// 
			this.grpboxPota.CausesValidation = false;
			this.grpboxPota.Controls.Add(this.tbxPotaReference);
			this.grpboxPota.Controls.Add(this.lblParkReference);
			this.grpboxPota.Controls.Add(this.lblState);
			this.grpboxPota.Controls.Add(this.cbxOverwriteParkReference);
			this.grpboxPota.Controls.Add(this.ddlState);
			this.grpboxPota.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.grpboxPota.Location = new System.Drawing.Point(12, 54);
			this.grpboxPota.Name = "grpboxPota";
			this.grpboxPota.Size = new System.Drawing.Size(405, 81);
			this.grpboxPota.TabIndex = 15;
			this.grpboxPota.TabStop = false;
			this.grpboxPota.Text = "Activator Park Information";
			// 
			// grpboxCallSign
			// 
			this.grpboxCallSign.Controls.Add(this.lblstationCallSign);
			this.grpboxCallSign.Controls.Add(this.tbxStationCallSign);
			this.grpboxCallSign.Controls.Add(this.cbxOverwriteOperatorCallSign);
			this.grpboxCallSign.Controls.Add(this.lblOperatorCallSign);
			this.grpboxCallSign.Controls.Add(this.cbxOverwriteStationCallSign);
			this.grpboxCallSign.Controls.Add(this.tbxOperatorCallSign);
			this.grpboxCallSign.Controls.Add(this.cbxClubActivation);
			this.grpboxCallSign.Location = new System.Drawing.Point(12, 141);
			this.grpboxCallSign.Name = "grpboxCallSign";
			this.grpboxCallSign.Size = new System.Drawing.Size(405, 100);
			this.grpboxCallSign.TabIndex = 16;
			this.grpboxCallSign.TabStop = false;
			this.grpboxCallSign.Text = "Activator Call Sign Information";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(13, 248);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(154, 13);
			this.label1.TabIndex = 17;
			this.label1.Text = "Output File to Upload to POTA ";
			// 
			// cbxOpenNotepad
			// 
			this.cbxOpenNotepad.AutoSize = true;
			this.cbxOpenNotepad.Location = new System.Drawing.Point(13, 314);
			this.cbxOpenNotepad.Name = "cbxOpenNotepad";
			this.cbxOpenNotepad.Size = new System.Drawing.Size(220, 17);
			this.cbxOpenNotepad.TabIndex = 18;
			this.cbxOpenNotepad.Text = "Check to open POTA ADI file in Notepad";
			this.cbxOpenNotepad.UseVisualStyleBackColor = true;
			// 
			// cbxOpenAdifMaster
			// 
			this.cbxOpenAdifMaster.AutoSize = true;
			this.cbxOpenAdifMaster.Location = new System.Drawing.Point(13, 338);
			this.cbxOpenAdifMaster.Name = "cbxOpenAdifMaster";
			this.cbxOpenAdifMaster.Size = new System.Drawing.Size(244, 17);
			this.cbxOpenAdifMaster.TabIndex = 19;
			this.cbxOpenAdifMaster.Text = "Open POTA ADI file in Adif Master (if Installed)";
			this.cbxOpenAdifMaster.UseVisualStyleBackColor = true;
			// 
			// frmMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(433, 397);
			this.Controls.Add(this.cbxOpenAdifMaster);
			this.Controls.Add(this.cbxOpenNotepad);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.grpboxCallSign);
			this.Controls.Add(this.grpboxPota);
			this.Controls.Add(this.tbxSaveDirectoryPath);
			this.Controls.Add(this.btnSaveInDirectory);
			this.Controls.Add(this.cbxFullFile);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnBrowse);
			this.Controls.Add(this.tbxAdiFilename);
			this.Controls.Add(this.lblFilename);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmMain";
			this.ShowIcon = false;
			this.Text = "POTA ADI File Cleaner 2.0";
			this.grpboxPota.ResumeLayout(false);
			this.grpboxPota.PerformLayout();
			this.grpboxCallSign.ResumeLayout(false);
			this.grpboxCallSign.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private void GetAdiFilename(object sender, EventArgs e)
		{
			OpenFileDialog fbDialog = new OpenFileDialog();
			// The resource text is appended to the Documents folder path as is, with no separator
			// added between them.
			fbDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + POTA_ADI_File_Cleaner.Properties.Resources.ObnelixDefaultPath;
			fbDialog.Title = "Browse ADI Files";
			fbDialog.CheckFileExists = true;
			fbDialog.CheckPathExists = true;
			fbDialog.DefaultExt = "adi";
			fbDialog.Filter = "adi files (*.adi)|*.adi";
			fbDialog.FilterIndex = 2;
			fbDialog.RestoreDirectory = true;
			fbDialog.ReadOnlyChecked = true;
			fbDialog.ShowReadOnly = true;

			if (fbDialog.ShowDialog() == DialogResult.OK)
			{
				tbxAdiFilename.Text = fbDialog.FileName;
				// GetNewAdiFiles sets this field again from the text box when OK is pressed, so
				// the value stored here is replaced at that point.
				Global.InputAdiFilename = tbxAdiFilename.Text.Trim();
			}
			fbDialog.Dispose();
		}

		/// <summary>
		/// The order is input file, park reference, station call sign, operator call sign, then
		/// state. Each failed check returns before any file is written.
		/// </summary>
		private void GetNewAdiFiles(object sender, EventArgs e)
		{
			// Cleared at the start of every run so values from an earlier run on the same form are
			// not left in place before processing.
			Global.FirstQsoDate = string.Empty;    // reset date
			Global.PotaAdiFilename = string.Empty; // reset output filename
			// The text box is read-only and filled only by the Browse dialog, but the file is
			// checked again here because it may have been moved or deleted since it was chosen.
			if (!string.IsNullOrEmpty(tbxAdiFilename.Text) && File.Exists(tbxAdiFilename.Text))
			{
				Global.InputAdiFilename = tbxAdiFilename.Text;
			}
			else
			{
				MessageBox.Show("Please select a valid ADI log file to process.", "ADI INPUT FILE ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
				btnBrowse.Focus();
				return;
			}

			if (!ValidateParkReference())
				return;

			// Only an empty box is rejected; text of only spaces passes and is stored as an empty
			// string after Trim.
			if (!string.IsNullOrEmpty(tbxStationCallSign.Text))
			{
				Global.StationCallSign = tbxStationCallSign.Text.ToUpper().Trim();
			}
			else
			{
				MessageBox.Show("Station call sign cannot be blank, and can only contain letters and numbers.", "STATION CALL SIGN ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
				tbxStationCallSign.Focus();
				return;
			}

			// The operator box is enabled only in club mode. Outside club mode
			// Global.OperatorCallSign keeps what ClubActivation last set, which is empty after
			// unchecking.
			if (tbxOperatorCallSign.Enabled == true)
			{
				if (!string.IsNullOrEmpty(tbxOperatorCallSign.Text))
				{
					Global.OperatorCallSign = tbxOperatorCallSign.Text.ToUpper().Trim();
				}
				else
				{
					MessageBox.Show("If this is a club or special event activation with mulitple operators " +
									"the club or special event call sign must be entered in the Station Call Sign textbox, " +
									"and the individual operator must be entered in the Operator Call Sign textbox." +
									Environment.NewLine + Environment.NewLine +
									"If there is only 1 person activating this park uncheck the checkbox to skip this optional field, or enter the activator's station call sign.",
									"Operator Call Sign", MessageBoxButtons.OK, MessageBoxIcon.Information);
					tbxOperatorCallSign.Focus();
					return;
				}
			}

			// Enabled only after IsUS_StateReference saw a reference starting with "K" or "VE".
			if (ddlState.Enabled == true)
			{
				if (String.IsNullOrEmpty(ddlState.Text))
				{
					MessageBox.Show("US and Canadian Parks must select the state/province or territory that was activated from the dropdown list.", "Select State or Territory", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}

				// The label text set by IsUS_StateReference is how the province list is told apart
				// from the US list.
				if (lblState.Text.Contains("Canadian"))
				{
					Global.IsState = false;
				}
				else
				{
					Global.IsState = true;
				}
			}

			// The code is the first two characters with spaces trimmed, so "CO- Colorado" gives
			// "CO" and "AB - Alberta" gives "AB". The blank province entry never gets here,
			// because an empty selection returned above.
			if (ddlState.Enabled == true)
				Global.US_State = ddlState.Text.Substring(0, 2).Trim();

			// Process ADI File
			AdiHelperMethods.GetPotaLogFile();
			// Written after the POTA file; both calls take every setting from the Global fields
			// filled above.
			if (cbxFullFile.Checked == true)
				AdiHelperMethods.GetFullAdiFile();

			// Finish up
			MessageBox.Show(Global.TotalQsoCount + " QSOs have been saved.", "Success", MessageBoxButtons.OK, MessageBoxIcon.None);
			// Opens the file named by whatever Global.PotaAdiFilename holds after processing,
			// inside Global.SaveDirectory.
			if (cbxOpenNotepad.Checked == true)
				Process.Start("notepad.exe", Path.Combine(Global.SaveDirectory, Global.PotaAdiFilename));

			if (cbxOpenAdifMaster.Checked == true)
			{
				// An empty or null result from the install-path lookup is treated as the program
				// not being installed, and an error is shown instead of starting it.
				string adifMasterLocation = RegistryHelper.GetApplicationInstallPath("ADIF Master");
				if (!string.IsNullOrEmpty(adifMasterLocation))
				{
					Process.Start(adifMasterLocation + @"\ADIFMaster.exe", Path.Combine(Global.SaveDirectory, Global.PotaAdiFilename));
				}
				else
				{
					MessageBox.Show("The ADIF Master application does not appeared to be installed on this system.",
						"ADIF Master Failure", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

		}

		/// <summary>
		/// Club mode enables the operator call sign fields. Leaving club mode disables them and
		/// drops the operator call sign and any forced operator overwrite.
		/// </summary>
		private void ClubActivation(object sender, EventArgs e)
		{
			if (cbxClubActivation.Checked == true)
			{
				lblOperatorCallSign.Enabled = true;
				tbxOperatorCallSign.Enabled = true;
				cbxOverwriteOperatorCallSign.Enabled = true;
			}
			else
			{
				lblOperatorCallSign.Enabled = false;
				tbxOperatorCallSign.Enabled = false;
				// Unchecking raises CheckedChanged, so OperatorCallSignOverwrite also runs. The
				// flag is still set false directly on the next line.
				cbxOverwriteOperatorCallSign.CheckState = CheckState.Unchecked;
				Global.OverWriteOperatorCallSign = false;
				Global.OperatorCallSign = String.Empty;
				cbxOverwriteOperatorCallSign.Enabled = false;
			}
		}

		private void CloseApplication(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Shown when the mouse rests on the park label; the text is anchored to that label.
		/// </summary>
		private void ParkReferenceTooltip(object sender, EventArgs e)
		{
			toolTip.Show(Environment.NewLine + " The park reference must be a country prefix " + Environment.NewLine +
						 "a dash character, and a 4 digit park number.", lblParkReference);
		}

		private void StationCallSignTooltip(object sender, EventArgs e)
		{
			toolTip.Show(Environment.NewLine + "Enter the operator call sign for individual activations, " + Environment.NewLine +
						 "or enter the Club call sign if there were multiple operators." + Environment.NewLine +
						 "For club operations ensure each QSO in the log also has an OPERATOR adi field.", lblstationCallSign);
		}
		/// <summary>
		/// Pressing Cancel leaves both Global.SaveDirectory and the path box as they were. A chosen
		/// path that does not exist falls back to the Desktop folder.
		/// </summary>
		private void SetSaveDirectory(object sender, EventArgs e)
		{
			FolderBrowserDialog fbDialog = new FolderBrowserDialog();
			fbDialog.ShowNewFolderButton = true;
			fbDialog.RootFolder = Environment.SpecialFolder.Desktop;

			if (fbDialog.ShowDialog() == DialogResult.OK)
			{
				if (Directory.Exists(fbDialog.SelectedPath))
				{
					Global.SaveDirectory = fbDialog.SelectedPath;
				}
				else
				{
					Global.SaveDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
				}

				// The box is refreshed only when a folder was chosen.
				tbxSaveDirectoryPath.Text = Global.SaveDirectory;
			}
			fbDialog.Dispose();
		}

		/// <summary>
		/// This handler and the two below it copy one checkbox's state into its Global overwrite
		/// flag, so the flag always follows the box.
		/// </summary>
		private void ParkReferenceOverwrite(object sender, EventArgs e)
		{
			if (cbxOverwriteParkReference.Checked == true)
			{
				Global.OverWritePotaReference = true;
			}
			else if (cbxOverwriteParkReference.Checked == false)
			{
				Global.OverWritePotaReference = false;
			}
		}

		private void StationCallSignOverwrite(object sender, EventArgs e)
		{
			if (cbxOverwriteStationCallSign.Checked == true)
			{
				Global.OverWriteStationCallSign = true;
			}
			else if (cbxOverwriteStationCallSign.Checked == false)
			{
				Global.OverWriteStationCallSign = false;
			}
		}

		private void OperatorCallSignOverwrite(object sender, EventArgs e)
		{
			if (cbxOverwriteOperatorCallSign.Checked == true)
			{
				Global.OverWriteOperatorCallSign = true;
			}
			else if (cbxOverwriteOperatorCallSign.Checked == false)
			{
				Global.OverWriteOperatorCallSign = false;
			}
		}

		/// <summary>
		/// On success this stores the reference upper-cased and trimmed in Global.ParkReference.
		/// Failures show a message, move focus and return false.
		/// </summary>
		private bool ValidateParkReference()
		{
			if (String.IsNullOrEmpty(tbxPotaReference.Text))
			{
				MessageBox.Show("Park reference must contain alpha/numeric characters separated by a dash character, and followed by the specific park number.", "PARK REFERENCE ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
				tbxPotaReference.Focus();
				return false;
			}

			// Always true after the empty-box return above; a reference with no dash skips the
			// inner block and falls through to the error below.
			if (!String.IsNullOrEmpty(tbxPotaReference.Text))
			{
				string countryPrefix = String.Empty;
				string potaNumber = String.Empty;

				if (tbxPotaReference.Text.Contains("-"))
				{
					// The text is split at the first dash, so "US-1234" gives prefix "US" and
					// number "1234". "K-0001-2" gives number "0001-2", which fails on its second
					// dash.
					countryPrefix = tbxPotaReference.Text.Remove(tbxPotaReference.Text.IndexOf("-"));
					potaNumber = tbxPotaReference.Text.Substring(tbxPotaReference.Text.IndexOf("-") + 1);
					// The number part must be all digits, 3 to 5 long. "K-123" and "K-12345" pass,
					// while "K-12" and "K-12a4" do not. A reference without any dash gets the
					// message below.
					if ((countryPrefix.All(char.IsLetterOrDigit) == true && potaNumber.All(char.IsNumber) == true) && (potaNumber.Length >= 3 && potaNumber.Length <= 5) )
					{
						Global.ParkReference = tbxPotaReference.Text.ToUpper().Trim();
						return true;
					}
				}
			}

			MessageBox.Show("Park reference must contain alpha/numeric characters separated by a dash character, and followed by the specific park number.", "PARK REFERENCE ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
			tbxPotaReference.Focus();
			return false;
		}

		/// <summary>
		/// Runs when the park box loses focus. Any reference whose first letter is K or k takes the
		/// US branch. Only references starting with "VE" take the Canadian branch, and its length
		/// check keeps Substring(0, 2) in range.
		/// </summary>
		private void IsUS_StateReference(object sender, EventArgs e)
		{
			// State and Canadian Reference
			if (!String.IsNullOrEmpty(tbxPotaReference.Text) && 
				tbxPotaReference.Text.Substring(0, 1).ToUpper().Equals("K") == true)
			{
				lblState.Visible = true;

				ddlState.Enabled = true;
				lblState.Enabled = true;
				lblState.ForeColor = System.Drawing.Color.Black;
				lblState.Text = "US State or Territory:";

				ddlState.Visible = true;
				// Focus moves to the list so the user is led straight to picking a state. Clearing
				// and refilling the items on every focus loss drops any earlier selection.
				ddlState.Focus();

				ddlState.Items.Clear();
				ddlState.Items.AddRange(new object[]
				{
				"AL - Alabama",
				"AK - Alaska",
				"AZ - Arizona",
				"AR - Arkansas",
				"AS - American Samoa",
				"CA - California",
				"CO- Colorado",
				"CT - Conneticut ",
				"DE - Delaware",
				"DC - Disctrict of Columbia",
				"FL - Florida",
				"GA - Georgia",
				"GU - Guam",
				"HI - Hawaii",
				"ID - Idaho",
				"IL - Illinois",
				"IN - Indiana",
				"IA - Iowa",
				"KS - Kansas",
				"KY - Kentucky",
				"LA - Louisiana",
				"ME - Maine",
				"MD - Maryland",
				"MA - Massachusetts",
				"MI - Michigan",
				"MN - Minnesota",
				"MS - Mississippi",
				"MO -Missouri",
				"MT - Montana",
				"NE - Nebraska",
				"NV - Nevada",
				"NH - New Hampshire",
				"NJ - New Jersey",
				"NM - New Mexico",
				"NY - New York",
				"NC - North Carolina",
				"ND - North Dakota",
				"MP - Northern Mariana Islands",
				"OH - Ohio",
				"OK - Oklahoma",
				"OR - Oregon",
				"PA - Pennsylvania",
				"PR -Puerto Rico",
				"RI - Rhode Island",
				"SC - South Carolina",
				"SD - South Dakota",
				"TN - Tennessee",
				"TX - Texas",
				"TT - Trust Territories",
				"UT - Utah",
				"VT - Vermont",
				"VA - virgina",
				"WA - Washington",
				"WV - West Virginia",
				"WI - Wisconsin",
				"WY- Wyoming" });
			}
			else if (!String.IsNullOrEmpty(tbxPotaReference.Text) && tbxPotaReference.Text.Length >= 2 &&
						tbxPotaReference.Text.Substring(0, 2).ToUpper().Equals("VE") == true)
			{
				// The Canadian list begins with an empty entry. Choosing it leaves the text empty,
				// which GetNewAdiFiles rejects with its state message.
				lblState.Visible = true;
				ddlState.Enabled = true;
				lblState.Enabled = true;
				lblState.ForeColor = System.Drawing.Color.Black;
				lblState.Text = "Canadian Province or Territory:"; 
				ddlState.Visible = true;
				ddlState.Focus();

				ddlState.Items.Clear();
				ddlState.Items.AddRange(new object[]
				{
				"", 
				"AB - Alberta",
				"BC - British Colombia",
				"MB - Manitoba",
				"NB - New Brunswick",
				"NL - Newfoundland & Labrador",
				"NT - Northwest Territories",
				"NU - Nunavut",
				"ON - Ontario",
				"PE - Prince Edward Island",
				"QC - Quebec City",
				"SK - Saskatchewan",
				"YT - Yukon"  });
			}
			else
			{
				// Turn off State/Site selection message when not a US State
				lblState.Visible = false;
				// The label is hidden and disabled together so the greyed "US State" prompt does
				// not linger next to a non-US reference.
				lblState.Enabled = false;
				ddlState.Visible = false;
				// Disabling the list and clearing the stored state means a reference that no
				// longer starts with "K" or "VE" carries no stale state into the output.
				ddlState.Enabled = false;
				Global.US_State = String.Empty;
			}


		}


	}
}
