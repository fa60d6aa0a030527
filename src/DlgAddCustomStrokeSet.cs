/*
 * Asks the user for one custom stroke length in a numeric box. The box's validation accepts only
 * multiples of 4 from 4 to 8192; otherwise it shows an error and keeps focus in the box. Cancel
 * skips validation, so the dialog can always be dismissed. Callers read StrokeLength after the
 * dialog closes.
 */
namespace StyleBuilderUI
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using MLocalizer = Microsoft.StylusInternational.Localization.Localizer;

	public class DlgAddCustomStrokeSet : System.Windows.Forms.Form
	{
		public DlgAddCustomStrokeSet()
		{
			InitializeComponent();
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

		public uint StrokeLength
		{
			get
			{
				// Decimal.ToUInt32 drops any fraction; the box's minimum and maximum keep the
				// value within 4..8192.
				return Decimal.ToUInt32(m_numericStrokeLength.Value);
			}
		}

		private void OnValidateStrokeLength(object sender, System.ComponentModel.CancelEventArgs e)
		{
			uint stroke_length = StrokeLength;

			// The unsigned subtraction checks both bounds at once: 2048 - 4 = 2044 is at most 8188
			// and passes, while 0 - 4 wraps to 4294967292 and fails.
			if (stroke_length - 4 <= (8192-4)
				&& (stroke_length & 3) == 0)
			{
				m_errorProvider.SetError(m_numericStrokeLength, "");
			}
			else
			{
				e.Cancel = true;
				m_errorProvider.SetError(m_numericStrokeLength, MLocalizer.TheLocalizer.LocalizedString("The stroke length must be between 4 and 8192 and must be a multiple of 4."));
				// Selecting the whole text lets the user type a new value straight over the
				// rejected one.
				m_numericStrokeLength.Select(0, m_numericStrokeLength.Text.Length);
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgAddCustomStrokeSet));
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.m_numericStrokeLength = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.m_errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			((System.ComponentModel.ISupportInitialize)(this.m_numericStrokeLength)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonCancel
			// 
			this.buttonCancel.CausesValidation = false;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.UseVisualStyleBackColor = true;
			// 
			// m_numericStrokeLength
			// 
			this.m_numericStrokeLength.Increment = new decimal(new int[] {
			4,
			0,
			0,
			0});
			resources.ApplyResources(this.m_numericStrokeLength, "m_numericStrokeLength");
			this.m_numericStrokeLength.Maximum = new decimal(new int[] {
			8192,
			0,
			0,
			0});
			this.m_numericStrokeLength.Minimum = new decimal(new int[] {
			4,
			0,
			0,
			0});
			this.m_numericStrokeLength.Name = "m_numericStrokeLength";
			this.m_numericStrokeLength.Value = new decimal(new int[] {
			2048,
			0,
			0,
			0});
			this.m_numericStrokeLength.Validating += new System.ComponentModel.CancelEventHandler(this.OnValidateStrokeLength);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// m_errorProvider
			// 
			this.m_errorProvider.ContainerControl = this;
			resources.ApplyResources(this.m_errorProvider, "m_errorProvider");
			// 
			// DlgAddCustomStrokeSet
			// 
			resources.ApplyResources(this, "$this");
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ControlBox = false;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.m_numericStrokeLength);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "DlgAddCustomStrokeSet";
			this.ShowInTaskbar = false;
			this.TopMost = true;
			this.Load += new System.EventHandler(this.DlgAddCustomStrokeSet_Load);
			((System.ComponentModel.ISupportInitialize)(this.m_numericStrokeLength)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_errorProvider)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.NumericUpDown m_numericStrokeLength;
		private System.Windows.Forms.ErrorProvider m_errorProvider;
		private System.Windows.Forms.Label label1;

		private System.ComponentModel.IContainer components = null;

		private void DlgAddCustomStrokeSet_Load(object sender, System.EventArgs e)
		{
			// The text starts selected, so typing replaces the default 2048.
			m_numericStrokeLength.Select(0, m_numericStrokeLength.Text.Length);
		}
	}
}
