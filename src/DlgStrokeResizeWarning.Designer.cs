using System.Drawing;
using System.Windows.Forms;

namespace StyleBuilderUI
{
    public class DlgStrokeResizeWarning : Form
    {
        private System.Windows.Forms.Label label_one_stroke_;
        private System.Windows.Forms.GroupBox group_stroke_length_;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox cb_warn_length_scale_;
        private System.Windows.Forms.GroupBox group_stroke_width_;
        private System.Windows.Forms.RadioButton rb_scale_;
        private System.Windows.Forms.RadioButton rb_crop_or_pad_;
        private System.Windows.Forms.CheckBox cb_dont_ask_width_adjust_;
        private System.Windows.Forms.PictureBox icon_box_;
        private System.Windows.Forms.Label label_many_strokes_;
        private System.Windows.Forms.Button button_ok_;
        private System.Windows.Forms.Button button_cancel_;
        private System.ComponentModel.Container components = null;

        public DlgStrokeResizeWarning()
        {
            InitializeComponent();
            InternalSetup();
        }

        public void Setup(
            style_maker.IStyleMakerApp app_interface,
            bool must_adjust_width,
            bool must_adjust_length,
            int num_strokes)
        {
            group_stroke_width_.Enabled = must_adjust_width;
            group_stroke_length_.Enabled = must_adjust_length;
            
            if (num_strokes == 1)
                label_one_stroke_.Visible = true;
            else
                label_many_strokes_.Visible = true;

            bool scale_width = app_interface.GetPreference("ScaleToAdjustStrokeWidth", true);
            rb_scale_.Checked = scale_width;
            rb_crop_or_pad_.Checked = ( ! scale_width );
            cb_dont_ask_width_adjust_.Checked
                = ! app_interface.GetPreference("AskHowToAdjustStrokeWidth", true);
            cb_warn_length_scale_.Checked = app_interface.GetPreference(
                                                        "ShowAdjustStrokeLengthWarning", true);
        }

        public void ReadOut(style_maker.IStyleMakerApp app_interface)
        {
            app_interface.SetPreference("ScaleToAdjustStrokeWidth", rb_scale_.Checked);
            app_interface.SetPreference("AskHowToAdjustStrokeWidth",
                                        ! cb_dont_ask_width_adjust_.Checked);
            app_interface.SetPreference("ShowAdjustStrokeLengthWarning", 
                                        cb_warn_length_scale_.Checked);
        }

        protected void InternalSetup()
        {
            icon_box_.Image = SystemIcons.Exclamation.ToBitmap();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(DlgStrokeResizeWarning));
            this.label_one_stroke_ = new System.Windows.Forms.Label();
            this.group_stroke_length_ = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cb_warn_length_scale_ = new System.Windows.Forms.CheckBox();
            this.group_stroke_width_ = new System.Windows.Forms.GroupBox();
            this.rb_scale_ = new System.Windows.Forms.RadioButton();
            this.rb_crop_or_pad_ = new System.Windows.Forms.RadioButton();
            this.cb_dont_ask_width_adjust_ = new System.Windows.Forms.CheckBox();
            this.icon_box_ = new System.Windows.Forms.PictureBox();
            this.label_many_strokes_ = new System.Windows.Forms.Label();
            this.button_ok_ = new System.Windows.Forms.Button();
            this.button_cancel_ = new System.Windows.Forms.Button();
            this.group_stroke_length_.SuspendLayout();
            this.group_stroke_width_.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.icon_box_)).BeginInit();
            this.SuspendLayout();
            // 
            // label_one_stroke_
            // 
            resources.ApplyResources(this.label_one_stroke_, "label_one_stroke_");
            this.label_one_stroke_.Name = "label_one_stroke_";
            // 
            // group_stroke_length_
            // 
            this.group_stroke_length_.Controls.Add(this.label2);
            this.group_stroke_length_.Controls.Add(this.cb_warn_length_scale_);
            resources.ApplyResources(this.group_stroke_length_, "group_stroke_length_");
            this.group_stroke_length_.Name = "group_stroke_length_";
            this.group_stroke_length_.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cb_warn_length_scale_
            // 
            resources.ApplyResources(this.cb_warn_length_scale_, "cb_warn_length_scale_");
            this.cb_warn_length_scale_.Name = "cb_warn_length_scale_";
            this.cb_warn_length_scale_.UseVisualStyleBackColor = true;
            // 
            // group_stroke_width_
            // 
            this.group_stroke_width_.Controls.Add(this.rb_scale_);
            this.group_stroke_width_.Controls.Add(this.rb_crop_or_pad_);
            this.group_stroke_width_.Controls.Add(this.cb_dont_ask_width_adjust_);
            resources.ApplyResources(this.group_stroke_width_, "group_stroke_width_");
            this.group_stroke_width_.Name = "group_stroke_width_";
            this.group_stroke_width_.TabStop = false;
            // 
            // rb_scale_
            // 
            this.rb_scale_.Checked = true;
            resources.ApplyResources(this.rb_scale_, "rb_scale_");
            this.rb_scale_.Name = "rb_scale_";
            this.rb_scale_.TabStop = true;
            this.rb_scale_.UseVisualStyleBackColor = true;
            // 
            // rb_crop_or_pad_
            // 
            resources.ApplyResources(this.rb_crop_or_pad_, "rb_crop_or_pad_");
            this.rb_crop_or_pad_.Name = "rb_crop_or_pad_";
            this.rb_crop_or_pad_.UseVisualStyleBackColor = true;
            // 
            // cb_dont_ask_width_adjust_
            // 
            resources.ApplyResources(this.cb_dont_ask_width_adjust_, "cb_dont_ask_width_adjust_");
            this.cb_dont_ask_width_adjust_.Name = "cb_dont_ask_width_adjust_";
            this.cb_dont_ask_width_adjust_.UseVisualStyleBackColor = true;
            // 
            // icon_box_
            // 
            resources.ApplyResources(this.icon_box_, "icon_box_");
            this.icon_box_.Name = "icon_box_";
            this.icon_box_.TabStop = false;
            // 
            // label_many_strokes_
            // 
            resources.ApplyResources(this.label_many_strokes_, "label_many_strokes_");
            this.label_many_strokes_.Name = "label_many_strokes_";
            // 
            // button_ok_
            // 
            this.button_ok_.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.button_ok_, "button_ok_");
            this.button_ok_.Name = "button_ok_";
            this.button_ok_.UseVisualStyleBackColor = true;
            // 
            // button_cancel_
            // 
            this.button_cancel_.CausesValidation = false;
            this.button_cancel_.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.button_cancel_, "button_cancel_");
            this.button_cancel_.Name = "button_cancel_";
            this.button_cancel_.UseVisualStyleBackColor = true;
            // 
            // DlgStrokeResizeWarning
            // 
            this.AcceptButton = this.button_ok_;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.button_cancel_;
            this.ControlBox = false;
            this.Controls.Add(this.label_one_stroke_);
            this.Controls.Add(this.group_stroke_length_);
            this.Controls.Add(this.group_stroke_width_);
            this.Controls.Add(this.icon_box_);
            this.Controls.Add(this.label_many_strokes_);
            this.Controls.Add(this.button_ok_);
            this.Controls.Add(this.button_cancel_);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "DlgStrokeResizeWarning";
            this.group_stroke_length_.ResumeLayout(false);
            this.group_stroke_width_.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.icon_box_)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
