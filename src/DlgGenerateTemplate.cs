/*
 * Collects the settings for a template image and writes it to a PNG file chosen by the user.
 * Stroke width and strokes per group come from drop-down lists. The stroke lengths are typed as a
 * list, and ValidateGroupLengthText parses them into group_length_. On Save As, DoSaveTemplate
 * validates again, asks for a file name, and passes a pinned pointer to the lengths to the app's
 * GenerateTemplate. The dialog returns OK only when that call reports success.
 */
namespace StyleBuilderUI
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using MLocalizer = Microsoft.StylusInternational.Localization.Localizer;


	/// <summary>
	/// Used to generate and display a new template.
	/// </summary>
	public partial class DlgGenerateTemplate : System.Windows.Forms.Form
	{
		public DlgGenerateTemplate(ApplicationController appController)
		{
			InitializeComponent();

			// Index 2 selects the third entry of each resource-loaded list as the default.
			combobox_stroke_width_.SelectedIndex = 2;
			combobox_stroke_per_group_.SelectedIndex = 2;

			app_controller_ = appController;
		}

		protected uint StrokeWidth
		{
			get
			{
				// UInt32.Parse throws if the selected item's text is not a plain unsigned number.
				return UInt32.Parse(combobox_stroke_width_.Text);
			}
		}

		protected uint NumStrokesPerGroup
		{
			get
			{
				return UInt32.Parse(combobox_stroke_per_group_.Text);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Clearing Cancel lets the dialog close even while the length box is failing validation.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			e.Cancel = false;
			base.OnClosing(e);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgGenerateTemplate));
			this.button_cancel_ = new System.Windows.Forms.Button();
			this.button_save_as_ = new System.Windows.Forms.Button();
			this.error_provider_ = new System.Windows.Forms.ErrorProvider(this.components);
			this.combobox_stroke_per_group_ = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.combobox_stroke_width_ = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.combobox_stroke_length_ = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.error_provider_)).BeginInit();
			this.SuspendLayout();
			// 
			// button_cancel_
			// 
			this.button_cancel_.CausesValidation = false;
			this.button_cancel_.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.button_cancel_, "button_cancel_");
			this.button_cancel_.Name = "button_cancel_";
			this.button_cancel_.UseVisualStyleBackColor = true;
			// 
			// button_save_as_
			// 
			resources.ApplyResources(this.button_save_as_, "button_save_as_");
			this.button_save_as_.Name = "button_save_as_";
			this.button_save_as_.UseVisualStyleBackColor = true;
			this.button_save_as_.Click += new System.EventHandler(this.button_save_as__Click);
			// 
			// error_provider_
			// 
			this.error_provider_.ContainerControl = this;
			resources.ApplyResources(this.error_provider_, "error_provider_");
			// 
			// combobox_stroke_per_group_
			// 
			this.combobox_stroke_per_group_.DisplayMember = "3";
			this.combobox_stroke_per_group_.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.combobox_stroke_per_group_, "combobox_stroke_per_group_");
			this.combobox_stroke_per_group_.Items.AddRange(new object[] {
            resources.GetString("combobox_stroke_per_group_.Items"),
            resources.GetString("combobox_stroke_per_group_.Items1"),
            resources.GetString("combobox_stroke_per_group_.Items2"),
            resources.GetString("combobox_stroke_per_group_.Items3"),
            resources.GetString("combobox_stroke_per_group_.Items4"),
            resources.GetString("combobox_stroke_per_group_.Items5"),
            resources.GetString("combobox_stroke_per_group_.Items6"),
            resources.GetString("combobox_stroke_per_group_.Items7"),
            resources.GetString("combobox_stroke_per_group_.Items8"),
            resources.GetString("combobox_stroke_per_group_.Items9")});
			this.combobox_stroke_per_group_.Name = "combobox_stroke_per_group_";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// combobox_stroke_width_
			// 
			this.combobox_stroke_width_.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.combobox_stroke_width_, "combobox_stroke_width_");
			this.combobox_stroke_width_.Items.AddRange(new object[] {
            resources.GetString("combobox_stroke_width_.Items"),
            resources.GetString("combobox_stroke_width_.Items1"),
            resources.GetString("combobox_stroke_width_.Items2"),
            resources.GetString("combobox_stroke_width_.Items3")});
			this.combobox_stroke_width_.Name = "combobox_stroke_width_";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// combobox_stroke_length_
			// 
			resources.ApplyResources(this.combobox_stroke_length_, "combobox_stroke_length_");
			this.combobox_stroke_length_.Items.AddRange(new object[] {
            resources.GetString("combobox_stroke_length_.Items"),
            resources.GetString("combobox_stroke_length_.Items1"),
            resources.GetString("combobox_stroke_length_.Items2"),
            resources.GetString("combobox_stroke_length_.Items3"),
            resources.GetString("combobox_stroke_length_.Items4"),
            resources.GetString("combobox_stroke_length_.Items5")});
			this.combobox_stroke_length_.Name = "combobox_stroke_length_";
			this.combobox_stroke_length_.Validating += new System.ComponentModel.CancelEventHandler(this.OnValidateGroupLength);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// DlgGenerateTemplate
			// 
			this.AcceptButton = this.button_save_as_;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.button_cancel_;
			this.Controls.Add(this.combobox_stroke_length_);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.combobox_stroke_width_);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.combobox_stroke_per_group_);
			this.Controls.Add(this.button_save_as_);
			this.Controls.Add(this.button_cancel_);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DlgGenerateTemplate";
			((System.ComponentModel.ISupportInitialize)(this.error_provider_)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button button_cancel_;
		private System.Windows.Forms.Button button_save_as_;
		private System.Windows.Forms.ComboBox combobox_stroke_per_group_;
		private System.Windows.Forms.ComboBox combobox_stroke_width_;
		private System.Windows.Forms.ComboBox combobox_stroke_length_;
		private System.Windows.Forms.ErrorProvider error_provider_;

		private System.ComponentModel.IContainer components = null;

		#region Event Handlers

		private void OnValidateGroupLength(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ValidateGroupLengthText(e);
		}

		private void button_save_as__Click(object sender, System.EventArgs e)
		{
			DoSaveTemplate();
		}

		#endregion

		/// <summary>
		/// Parses the group lengths: numbers separated by commas or spaces, each a multiple of 4
		/// from 4 to 8192, at least one.
		/// </summary>
		protected void ValidateGroupLengthText(CancelEventArgs e)
		{
			// Commas and spaces both separate entries and empty pieces are dropped, so "4, 8  16"
			// becomes "4", "8" and "16".
			string[] parts = combobox_stroke_length_.Text.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
			uint[] lengths = new uint[parts.Length];
			// Blank text gives no parts and is rejected.
			bool valid = parts.Length > 0;
			for (int i = 0; valid && i < parts.Length; i++)
			{
				// TryParse rejects negatives and non-numbers; the unsigned wrap makes 0 - 4 huge,
				// so one comparison covers 4..8192.
				valid = UInt32.TryParse(parts[i], out lengths[i]) && lengths[i] - 4 <= (8192 - 4) && (lengths[i] & 3) == 0;
			}

			if (valid)
			{
				// Only a fully valid list replaces group_length_, so a failed check leaves the
				// previous lengths in place.
				group_length_ = lengths;
				error_provider_.SetError(combobox_stroke_length_, "");
			}
			else
			{
				e.Cancel = true;
				error_provider_.SetError(combobox_stroke_length_, MLocalizer.TheLocalizer.LocalizedString("Each stroke length must be between 4 and 8192 and must be a multiple of 4."));
			}
		}

		/// <summary>
		/// Asks for the file and writes the template; the dialog closes only when it was written.
		/// </summary>
		protected void DoSaveTemplate()
		{
			// group_length_ is filled only by this check, so running it here ensures it matches
			// the current text before it is pinned.
			CancelEventArgs validation = new CancelEventArgs();
			ValidateGroupLengthText(validation);
			if (validation.Cancel)
				return;

			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = MLocalizer.TheLocalizer.LocalizedString("PNG images (*.png)|*.png");
			dlg.DefaultExt = "png";
			dlg.FileName = s_template_file_name_;
			if (dlg.ShowDialog() != DialogResult.OK)
				return;

			bool saved;
			unsafe
			{
				// fixed pins the array, so the pointer stays valid for the whole native call.
				fixed (uint* lengths = group_length_)
				{
					saved = app_controller_.AppInterface.GenerateTemplate(dlg.FileName, StrokeWidth, NumStrokesPerGroup,
																		  (uint)group_length_.Length, lengths);
				}
			}
			if (saved)
			{
				// Setting DialogResult closes the modal dialog with OK; on failure the dialog
				// stays open.
				DialogResult = DialogResult.OK;
			}
			else
			{
				MessageBox.Show(String.Format(MLocalizer.TheLocalizer.LocalizedString("Could not write the template {0}."), dlg.FileName),
								"", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		/// <summary>
		/// Create the name of the saved file.
		/// </summary>
		static DlgGenerateTemplate()
		{
			// Runs once per process, so the localized default file name is looked up a single
			// time.
			s_template_file_name_ = MLocalizer.TheLocalizer.LocalizedString("Style template.png");
		}

		#region fields
		static private string s_template_file_name_;

		private ApplicationController app_controller_ = null;
		private uint[] group_length_ = null;
		#endregion
	}
}
