using System;
namespace StyleBuilderUI
{
    partial class SettingsInspector:System.Windows.Forms.UserControl
    {
        private ApplicationController m_appController = null;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StyleBuilderUI.SettingsInspector));
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.m_depthCueing = new System.Windows.Forms.CheckBox();
            this.m_accentedProfiles = new System.Windows.Forms.CheckBox();
            this.m_extensionLength = new System.Windows.Forms.NumericUpDown();
            this.m_useExtensions = new System.Windows.Forms.CheckBox();
            this.m_haloLength = new System.Windows.Forms.NumericUpDown();
            this.m_useHalo = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.m_ncDropOutLength = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.m_ncFadeOut = new System.Windows.Forms.NumericUpDown();
            this.m_strokeColor = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.m_toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.m_styleName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_extensionLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_haloLength)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ncDropOutLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ncFadeOut)).BeginInit();
            this.SuspendLayout();
// 
// groupBox3
// 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.m_depthCueing);
            this.groupBox3.Controls.Add(this.m_accentedProfiles);
            this.groupBox3.Controls.Add(this.m_extensionLength);
            this.groupBox3.Controls.Add(this.m_useExtensions);
            this.groupBox3.Controls.Add(this.m_haloLength);
            this.groupBox3.Controls.Add(this.m_useHalo);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
// 
// m_depthCueing
// 
            this.m_depthCueing.AutoCheck = false;
            resources.ApplyResources(this.m_depthCueing, "m_depthCueing");
            this.m_depthCueing.Name = "m_depthCueing";
            this.m_depthCueing.UseVisualStyleBackColor = true;
            this.m_depthCueing.Click += new System.EventHandler(CheckBoxClick);
// 
// m_accentedProfiles
// 
            this.m_accentedProfiles.AutoCheck = false;
            resources.ApplyResources(this.m_accentedProfiles, "m_accentedProfiles");
            this.m_accentedProfiles.Name = "m_accentedProfiles";
            this.m_accentedProfiles.UseVisualStyleBackColor = true;
            this.m_accentedProfiles.Click += new System.EventHandler(CheckBoxClick);
// 
// m_extensionLength
// 
            resources.ApplyResources(this.m_extensionLength, "m_extensionLength");
            this.m_extensionLength.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.m_extensionLength.Name = "m_extensionLength";
            this.m_extensionLength.Leave += new System.EventHandler(this.UDControl_Leave);
            this.m_extensionLength.KeyUp += new System.Windows.Forms.KeyEventHandler(this.UDControl_KeyUp);
            this.m_extensionLength.LostFocus += new System.EventHandler(this.UDControl_LostFocus);
// 
// m_useExtensions
// 
            this.m_useExtensions.AutoCheck = false;
            resources.ApplyResources(this.m_useExtensions, "m_useExtensions");
            this.m_useExtensions.Name = "m_useExtensions";
            this.m_useExtensions.UseVisualStyleBackColor = true;
            this.m_useExtensions.Click += new System.EventHandler(this.CheckBoxClick);
// 
// m_haloLength
// 
            resources.ApplyResources(this.m_haloLength, "m_haloLength");
            this.m_haloLength.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.m_haloLength.Name = "m_haloLength";
            this.m_haloLength.Leave += new System.EventHandler(this.UDControl_Leave);
            this.m_haloLength.KeyUp += new System.Windows.Forms.KeyEventHandler(this.UDControl_KeyUp);
            this.m_haloLength.LostFocus += new System.EventHandler(this.UDControl_LostFocus);
// 
// m_useHalo
// 
            this.m_useHalo.AutoCheck = false;
            resources.ApplyResources(this.m_useHalo, "m_useHalo");
            this.m_useHalo.Name = "m_useHalo";
            this.m_useHalo.UseVisualStyleBackColor = true;
            this.m_useHalo.Click += new System.EventHandler(this.CheckBoxClick);
// 
// groupBox1
// 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.m_ncDropOutLength);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.m_ncFadeOut);
            this.groupBox1.Controls.Add(this.m_strokeColor);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
// 
// label1
// 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
// 
// m_ncDropOutLength
// 
            this.m_ncDropOutLength.DecimalPlaces = 1;
            this.m_ncDropOutLength.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            resources.ApplyResources(this.m_ncDropOutLength, "m_ncDropOutLength");
            this.m_ncDropOutLength.Name = "m_ncDropOutLength";
            this.m_toolTip1.SetToolTip(this.m_ncDropOutLength, resources.GetString("m_ncDropOutLength.ToolTip"));
            this.m_ncDropOutLength.Value = new decimal(new int[] {
            30,
            0,
            0,
            65536});
            this.m_ncDropOutLength.Leave += new System.EventHandler(this.UDControl_Leave);
            this.m_ncDropOutLength.KeyUp += new System.Windows.Forms.KeyEventHandler(this.UDControl_KeyUp);
            this.m_ncDropOutLength.LostFocus += new System.EventHandler(this.UDControl_LostFocus);
// 
// label2
// 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
// 
// m_ncFadeOut
// 
            this.m_ncFadeOut.DecimalPlaces = 2;
            this.m_ncFadeOut.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            resources.ApplyResources(this.m_ncFadeOut, "m_ncFadeOut");
            this.m_ncFadeOut.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.m_ncFadeOut.Name = "m_ncFadeOut";
            this.m_toolTip1.SetToolTip(this.m_ncFadeOut, resources.GetString("m_ncFadeOut.ToolTip"));
            this.m_ncFadeOut.Value = new decimal(new int[] {
            15,
            0,
            0,
            65536});
            this.m_ncFadeOut.Leave += new System.EventHandler(this.UDControl_Leave);
            this.m_ncFadeOut.KeyUp += new System.Windows.Forms.KeyEventHandler(this.UDControl_KeyUp);
            this.m_ncFadeOut.LostFocus += new System.EventHandler(this.UDControl_LostFocus);
// 
// m_strokeColor
// 
            this.m_strokeColor.BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.m_strokeColor, "m_strokeColor");
            this.m_strokeColor.Name = "m_strokeColor";
            this.m_strokeColor.UseVisualStyleBackColor = false;
            this.m_strokeColor.Click += new System.EventHandler(this.ColorButtonClick);
// 
// label4
// 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
// 
// m_toolTip1
// 
            this.m_toolTip1.ShowAlways = true;
// 
// m_styleName
// 
            resources.ApplyResources(this.m_styleName, "m_styleName");
            this.m_styleName.Name = "m_styleName";
            this.m_styleName.LostFocus += new System.EventHandler(this.UDControl_LostFocus);
// 
// label3
// 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
// 
// SettingsInspector
// 
            this.Controls.Add(this.label3);
            this.Controls.Add(this.m_styleName);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.Name = "SettingsInspector";
            resources.ApplyResources(this, "$this");
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_extensionLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_haloLength)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_ncDropOutLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ncFadeOut)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        System.Windows.Forms.GroupBox groupBox3;
        System.Windows.Forms.CheckBox m_depthCueing;
        System.Windows.Forms.CheckBox m_accentedProfiles;
        System.Windows.Forms.NumericUpDown m_extensionLength;
        System.Windows.Forms.CheckBox m_useExtensions;
        System.Windows.Forms.NumericUpDown m_haloLength;
        System.Windows.Forms.CheckBox m_useHalo;
        System.Windows.Forms.GroupBox groupBox1;
        System.Windows.Forms.Label label1;
        System.Windows.Forms.NumericUpDown m_ncDropOutLength;
        System.Windows.Forms.Label label2;
        System.Windows.Forms.NumericUpDown m_ncFadeOut;
        System.Windows.Forms.Button m_strokeColor;
        System.Windows.Forms.Label label4;
        System.Windows.Forms.ToolTip m_toolTip1;
        System.Windows.Forms.TextBox m_styleName;
        System.Windows.Forms.Label label3;
    }
}
