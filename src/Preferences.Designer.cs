using System.Windows.Forms;

namespace StyleBuilderUI
{
    public class Preferences : Form
    {
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox warn_before_scaling_length_;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox apply_auto_contrast;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton scale_stroke_width_;
        private System.Windows.Forms.RadioButton ask_how_to_adjust_stroke_width_;
        private System.Windows.Forms.RadioButton crop_or_pad_stroke_width_;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox warn_about_style_name_;
        private System.Windows.Forms.CheckBox warn_about_blank_strokes_;
        private System.Windows.Forms.Button button_ok_;
        private System.Windows.Forms.Button button_cancel_;
        private System.ComponentModel.IContainer components;

        public void Setup(style_maker.IStyleMakerApp app_interface)
        {
            warn_about_blank_strokes_.Checked = app_interface.GetPreference("WarnWhenSaveWithBlanks", true);
            warn_about_style_name_.Checked = app_interface.GetPreference("WarnWhenSaveNoNameStyle", true);
            apply_auto_contrast.Checked = app_interface.GetPreference("AutoContrast", false);

            if (app_interface.GetPreference("AskHowToAdjustStrokeWidth", true))
                ask_how_to_adjust_stroke_width_.Checked = true;
            else if (app_interface.GetPreference("ScaleToAdjustStrokeWidth", true))
                scale_stroke_width_.Checked = true;
            else
                crop_or_pad_stroke_width_.Checked = true;

            warn_before_scaling_length_.Checked = app_interface.GetPreference(
                                                        "ShowAdjustStrokeLengthWarning", true);
        }

        public void ReadOut(style_maker.IStyleMakerApp app_interface)
        {
            app_interface.SetPreference("WarnWhenSaveWithBlanks"  , warn_about_blank_strokes_.Checked);
            app_interface.SetPreference("WarnWhenSaveNoNameStyle" , warn_about_style_name_.Checked);
            app_interface.SetPreference("AutoContrast"            , apply_auto_contrast.Checked);

            if (ask_how_to_adjust_stroke_width_.Checked)
            {
                app_interface.SetPreference("AskHowToAdjustStrokeWidth" , true);
            }
            else
            {
                app_interface.SetPreference("AskHowToAdjustStrokeWidth" , false);
                app_interface.SetPreference("ScaleToAdjustStrokeWidth"  , scale_stroke_width_.Checked);
            }
            app_interface.SetPreference("ShowAdjustStrokeLengthWarning" , 
                                        warn_before_scaling_length_.Checked);
        }

        public Preferences()
        {
            InitializeComponent();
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(Preferences));
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.warn_before_scaling_length_ = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.apply_auto_contrast = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.scale_stroke_width_ = new System.Windows.Forms.RadioButton();
            this.ask_how_to_adjust_stroke_width_ = new System.Windows.Forms.RadioButton();
            this.crop_or_pad_stroke_width_ = new System.Windows.Forms.RadioButton();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.warn_about_style_name_ = new System.Windows.Forms.CheckBox();
            this.warn_about_blank_strokes_ = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.button_ok_ = new System.Windows.Forms.Button();
            this.button_cancel_ = new System.Windows.Forms.Button();
            this.groupBox2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.warn_before_scaling_length_);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.apply_auto_contrast);
            this.groupBox2.Controls.Add(this.panel1);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // warn_before_scaling_length_
            // 
            resources.ApplyResources(this.warn_before_scaling_length_, "warn_before_scaling_length_");
            this.warn_before_scaling_length_.Name = "warn_before_scaling_length_";
            this.warn_before_scaling_length_.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // apply_auto_contrast
            // 
            resources.ApplyResources(this.apply_auto_contrast, "apply_auto_contrast");
            this.apply_auto_contrast.Name = "apply_auto_contrast";
            this.apply_auto_contrast.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.scale_stroke_width_);
            this.panel1.Controls.Add(this.ask_how_to_adjust_stroke_width_);
            this.panel1.Controls.Add(this.crop_or_pad_stroke_width_);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // scale_stroke_width_
            // 
            resources.ApplyResources(this.scale_stroke_width_, "scale_stroke_width_");
            this.scale_stroke_width_.Name = "scale_stroke_width_";
            this.scale_stroke_width_.UseVisualStyleBackColor = true;
            // 
            // ask_how_to_adjust_stroke_width_
            // 
            resources.ApplyResources(this.ask_how_to_adjust_stroke_width_, "ask_how_to_adjust_stroke_width_");
            this.ask_how_to_adjust_stroke_width_.Name = "ask_how_to_adjust_stroke_width_";
            this.ask_how_to_adjust_stroke_width_.UseVisualStyleBackColor = true;
            // 
            // crop_or_pad_stroke_width_
            // 
            resources.ApplyResources(this.crop_or_pad_stroke_width_, "crop_or_pad_stroke_width_");
            this.crop_or_pad_stroke_width_.Name = "crop_or_pad_stroke_width_";
            this.crop_or_pad_stroke_width_.UseVisualStyleBackColor = true;
            // 
            // warn_about_style_name_
            // 
            resources.ApplyResources(this.warn_about_style_name_, "warn_about_style_name_");
            this.warn_about_style_name_.Name = "warn_about_style_name_";
            this.toolTip.SetToolTip(this.warn_about_style_name_, resources.GetString("warn_about_style_name_.ToolTip"));
            this.warn_about_style_name_.UseVisualStyleBackColor = true;
            // 
            // warn_about_blank_strokes_
            // 
            resources.ApplyResources(this.warn_about_blank_strokes_, "warn_about_blank_strokes_");
            this.warn_about_blank_strokes_.Name = "warn_about_blank_strokes_";
            this.toolTip.SetToolTip(this.warn_about_blank_strokes_, resources.GetString("warn_about_blank_strokes_.ToolTip"));
            this.warn_about_blank_strokes_.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.warn_about_style_name_);
            this.groupBox1.Controls.Add(this.warn_about_blank_strokes_);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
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
            this.button_cancel_.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.button_cancel_, "button_cancel_");
            this.button_cancel_.Name = "button_cancel_";
            this.button_cancel_.UseVisualStyleBackColor = true;
            // 
            // Preferences
            // 
            this.AcceptButton = this.button_ok_;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.button_cancel_;
            this.ControlBox = false;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.button_ok_);
            this.Controls.Add(this.button_cancel_);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "Preferences";
            this.groupBox2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
