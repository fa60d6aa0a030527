/*
 * When shown with ShowDialog, this dialog closes as OK through the upgrade button, which Enter
 * also triggers, or as Cancel through snooze, which Escape also triggers. It has no control box
 * and no taskbar entry, and its text and layout come from resources.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace StyleBuilderUI
{
	public class UpdateNotification : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button upgrade;
		private System.Windows.Forms.Button snooze;
		/// <summary>
		/// Holds the main menu, so Dispose(true) frees it.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public UpdateNotification()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateNotification));
			this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
			this.label1 = new System.Windows.Forms.Label();
			this.upgrade = new System.Windows.Forms.Button();
			this.snooze = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// upgrade
			// 
			this.upgrade.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.upgrade, "upgrade");
			this.upgrade.Name = "upgrade";
			this.upgrade.UseVisualStyleBackColor = true;
			// 
			// snooze
			// 
			this.snooze.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.snooze, "snooze");
			this.snooze.Name = "snooze";
			this.snooze.UseVisualStyleBackColor = true;
			// 
			// UpdateNotification
			// 
			this.AcceptButton = this.upgrade;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.snooze;
			this.ControlBox = false;
			this.Controls.Add(this.snooze);
			this.Controls.Add(this.upgrade);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UpdateNotification";
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);

		}
		#endregion
	}
}
