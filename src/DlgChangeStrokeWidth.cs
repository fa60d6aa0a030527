/*
 * Asks whether a stroke width change should scale or crop, and whether to stop asking. Callers can
 * preset the choice through ResizeByScaling, show the dialog, and then read ResizeByScaling and
 * DontAsk. Both are read straight from the radio buttons and the check box, with no other state.
 */
namespace StyleBuilderUI
{
	using System.ComponentModel;
	using System.Windows.Forms;

	public class DlgChangeStrokeWidth : System.Windows.Forms.Form
	{
		public DlgChangeStrokeWidth()
		{
			InitializeComponent();
		}

		/// <summary>
		/// True when the scale radio button is chosen, false for crop; setting it chooses one.
		/// </summary>
		public bool ResizeByScaling
		{
			get
			{
				return m_radioButtonScale.Checked;
			}
			set
			{
				// Both buttons are set explicitly rather than relying on radio-button grouping, so
				// the two can never both be checked.
				m_radioButtonScale.Checked = value;
				m_radioButtonCrop.Checked = !value;
			}
		}

		/// <summary>
		/// True when the user ticked the box to stop being asked.
		/// </summary>
		public bool DontAsk
		{
			get
			{
				return m_cbDontAsk.Checked;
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgChangeStrokeWidth));
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.m_radioButtonScale = new System.Windows.Forms.RadioButton();
			this.m_radioButtonCrop = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.m_cbDontAsk = new System.Windows.Forms.CheckBox();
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
			// m_radioButtonScale
			// 
			this.m_radioButtonScale.Checked = true;
			resources.ApplyResources(this.m_radioButtonScale, "m_radioButtonScale");
			this.m_radioButtonScale.Name = "m_radioButtonScale";
			this.m_radioButtonScale.TabStop = true;
			this.m_radioButtonScale.UseVisualStyleBackColor = true;
			// 
			// m_radioButtonCrop
			// 
			resources.ApplyResources(this.m_radioButtonCrop, "m_radioButtonCrop");
			this.m_radioButtonCrop.Name = "m_radioButtonCrop";
			this.m_radioButtonCrop.TabStop = true;
			this.m_radioButtonCrop.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// m_cbDontAsk
			// 
			resources.ApplyResources(this.m_cbDontAsk, "m_cbDontAsk");
			this.m_cbDontAsk.Name = "m_cbDontAsk";
			this.m_cbDontAsk.UseVisualStyleBackColor = true;
			// 
			// DlgChangeStrokeWidth
			// 
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.buttonCancel;
			this.ControlBox = false;
			this.Controls.Add(this.m_cbDontAsk);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.m_radioButtonCrop);
			this.Controls.Add(this.m_radioButtonScale);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "DlgChangeStrokeWidth";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.TopMost = true;
			this.ResumeLayout(false);
		}
		#endregion

		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.RadioButton m_radioButtonScale;
		private System.Windows.Forms.RadioButton m_radioButtonCrop;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox m_cbDontAsk;

		private System.ComponentModel.Container components = null;
	}
}
