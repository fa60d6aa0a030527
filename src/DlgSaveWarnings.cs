/*
 * Shows the save warnings that apply (blank strokes, no style name) and lets the user turn each
 * one off. The constructor builds the controls, sets the system exclamation icon, and then hides
 * the panels that do not apply, moving the buttons up to close the gap. After the dialog closes,
 * the caller reads the two check boxes and stores them as preferences.
 */
namespace StyleBuilderUI
{
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class DlgSaveWarnings : System.Windows.Forms.Form
	{
		/// <summary>
		/// InitializeComponent must run first, because the other two calls use the controls it
		/// creates.
		/// </summary>
		public DlgSaveWarnings(bool show_blank_strokes_warning, bool show_no_name_warning)
		{
			InitializeComponent();
			SetupIcon();
			ConfigureDialog(show_blank_strokes_warning,
							show_no_name_warning);
		}

		/// <summary>
		/// Starts checked, so leaving it alone keeps the warning turned on.
		/// </summary>
		public bool ShowNoNameWarning
		{
			get { return no_name_warning_checkbox_.Checked; }
		}

		public bool ShowBlankStrokesWarning
		{
			get { return blank_strokes_warning_checkbox_.Checked; }
		}

		protected void SetupIcon()
		{
			icon_box_.Image = SystemIcons.Exclamation.ToBitmap();
		}

		/// <summary>
		/// Keeps the designer's gap between the last visible panel and the buttons. For example,
		/// with the blank panel bottom at 200 and the buttons at 212, the gap is 12. Hiding the
		/// no-name panel moves the blank panel up to the no-name panel's top, and the buttons
		/// follow 12 below its new bottom.
		/// </summary>
		protected void ConfigureDialog(bool show_blank_strokes_warning, bool show_no_name_warning)
		{
			int last_control_bottom = blank_strokes_panel_.Bottom;
			int separator = save_button_.Top - last_control_bottom;
			int new_button_top;

			// Adjust layout based on which types of warnings the user
			// has selected.
			if (!show_blank_strokes_warning)
			{
				last_control_bottom = style_name_panel_.Bottom;
				blank_strokes_panel_.Visible = false;
			}

			if (!show_no_name_warning)
			{
				// The blank panel moves into the hidden panel's slot before its bottom is read, so
				// last_control_bottom reflects the new position.
				blank_strokes_panel_.Top = style_name_panel_.Top;
				last_control_bottom = blank_strokes_panel_.Bottom;
				style_name_panel_.Visible = false;
			};

			new_button_top = last_control_bottom + separator;
			save_button_.Top = new_button_top;
			cancel_button_.Top = new_button_top;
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


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgSaveWarnings));
			this.icon_box_ = new System.Windows.Forms.PictureBox();
			this.style_name_panel_ = new System.Windows.Forms.Panel();
			this.style_name_text_ = new System.Windows.Forms.Label();
			this.no_name_warning_checkbox_ = new System.Windows.Forms.CheckBox();
			this.no_name_heading_ = new System.Windows.Forms.Label();
			this.blank_strokes_panel_ = new System.Windows.Forms.Panel();
			this.blank_strokes_warning_checkbox_ = new System.Windows.Forms.CheckBox();
			this.blank_strokes_text_ = new System.Windows.Forms.Label();
			this.blank_strokes_heading_ = new System.Windows.Forms.Label();
			this.cancel_button_ = new System.Windows.Forms.Button();
			this.save_button_ = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.icon_box_)).BeginInit();
			this.style_name_panel_.SuspendLayout();
			this.blank_strokes_panel_.SuspendLayout();
			this.SuspendLayout();
			// 
			// icon_box_
			// 
			resources.ApplyResources(this.icon_box_, "icon_box_");
			this.icon_box_.Name = "icon_box_";
			this.icon_box_.TabStop = false;
			// 
			// style_name_panel_
			// 
			resources.ApplyResources(this.style_name_panel_, "style_name_panel_");
			this.style_name_panel_.Controls.Add(this.style_name_text_);
			this.style_name_panel_.Controls.Add(this.no_name_warning_checkbox_);
			this.style_name_panel_.Controls.Add(this.no_name_heading_);
			this.style_name_panel_.Name = "style_name_panel_";
			// 
			// style_name_text_
			// 
			this.style_name_text_.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.style_name_text_, "style_name_text_");
			this.style_name_text_.Name = "style_name_text_";
			// 
			// no_name_warning_checkbox_
			// 
			resources.ApplyResources(this.no_name_warning_checkbox_, "no_name_warning_checkbox_");
			this.no_name_warning_checkbox_.Checked = true;
			this.no_name_warning_checkbox_.CheckState = System.Windows.Forms.CheckState.Checked;
			this.no_name_warning_checkbox_.Name = "no_name_warning_checkbox_";
			this.no_name_warning_checkbox_.UseVisualStyleBackColor = true;
			// 
			// no_name_heading_
			// 
			resources.ApplyResources(this.no_name_heading_, "no_name_heading_");
			this.no_name_heading_.Name = "no_name_heading_";
			// 
			// blank_strokes_panel_
			// 
			resources.ApplyResources(this.blank_strokes_panel_, "blank_strokes_panel_");
			this.blank_strokes_panel_.Controls.Add(this.blank_strokes_warning_checkbox_);
			this.blank_strokes_panel_.Controls.Add(this.blank_strokes_text_);
			this.blank_strokes_panel_.Controls.Add(this.blank_strokes_heading_);
			this.blank_strokes_panel_.Name = "blank_strokes_panel_";
			// 
			// blank_strokes_warning_checkbox_
			// 
			resources.ApplyResources(this.blank_strokes_warning_checkbox_, "blank_strokes_warning_checkbox_");
			this.blank_strokes_warning_checkbox_.Checked = true;
			this.blank_strokes_warning_checkbox_.CheckState = System.Windows.Forms.CheckState.Checked;
			this.blank_strokes_warning_checkbox_.Name = "blank_strokes_warning_checkbox_";
			// 
			// blank_strokes_text_
			// 
			this.blank_strokes_text_.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.blank_strokes_text_, "blank_strokes_text_");
			this.blank_strokes_text_.Name = "blank_strokes_text_";
			// 
			// blank_strokes_heading_
			// 
			resources.ApplyResources(this.blank_strokes_heading_, "blank_strokes_heading_");
			this.blank_strokes_heading_.Name = "blank_strokes_heading_";
			// 
			// cancel_button_
			// 
			this.cancel_button_.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.cancel_button_, "cancel_button_");
			this.cancel_button_.Name = "cancel_button_";
			this.cancel_button_.UseVisualStyleBackColor = true;
			// 
			// save_button_
			// 
			this.save_button_.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.save_button_, "save_button_");
			this.save_button_.Name = "save_button_";
			this.save_button_.UseVisualStyleBackColor = true;
			// 
			// DlgSaveWarnings
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ControlBox = false;
			this.Controls.Add(this.cancel_button_);
			this.Controls.Add(this.save_button_);
			this.Controls.Add(this.blank_strokes_panel_);
			this.Controls.Add(this.style_name_panel_);
			this.Controls.Add(this.icon_box_);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DlgSaveWarnings";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			((System.ComponentModel.ISupportInitialize)(this.icon_box_)).EndInit();
			this.style_name_panel_.ResumeLayout(false);
			this.style_name_panel_.PerformLayout();
			this.blank_strokes_panel_.ResumeLayout(false);
			this.blank_strokes_panel_.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.PictureBox icon_box_;
		private System.Windows.Forms.Panel style_name_panel_;
		private System.Windows.Forms.Label style_name_text_;
		private System.Windows.Forms.Label no_name_heading_;
		private System.Windows.Forms.CheckBox no_name_warning_checkbox_;
		private System.Windows.Forms.Panel blank_strokes_panel_;
		private System.Windows.Forms.Label blank_strokes_heading_;
		private System.Windows.Forms.Label blank_strokes_text_;
		private System.Windows.Forms.CheckBox blank_strokes_warning_checkbox_;
		private System.Windows.Forms.Button cancel_button_;
		private System.Windows.Forms.Button save_button_;
	}
}
