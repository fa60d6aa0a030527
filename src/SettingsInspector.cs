/*
 * Edits a drawing style's stroke, halo, extension, profile, depth-cueing and name settings by
 * binding each control to the data source the application controller supplies. The constructor
 * only builds the controls, so Init must follow before any binding exists. Edits reach the source
 * through Validate, which runs after a checkbox toggle, a colour pick or a lost focus. Leave and
 * Return first clamp numeric entries into range.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

namespace StyleBuilderUI
{
    public partial class SettingsInspector : UserControl
    {
        public SettingsInspector()
        {
            InitializeComponent();
        }

        public void Init(ApplicationController appController)
        {
            Debug.Assert(appController != null);
            m_appController = appController;
            // Each call fetches the data source afresh, and the property names here must match
            // properties on that source.
            m_ncDropOutLength.DataBindings.Add("Value", appController.AppInterface.GetBindingDataSource(), "StkDropOutLength");
            m_ncFadeOut.DataBindings.Add("Value",m_appController.AppInterface.GetBindingDataSource(), "StkFadeOutFactor");
            m_strokeColor.DataBindings.Add("BackColor",m_appController.AppInterface.GetBindingDataSource(),"StkColor");
            m_useHalo.DataBindings.Add("Checked",m_appController.AppInterface.GetBindingDataSource(),"UseHalo");
            m_haloLength.DataBindings.Add("Value",m_appController.AppInterface.GetBindingDataSource(),"HaloLength");
            m_useExtensions.DataBindings.Add("Checked",m_appController.AppInterface.GetBindingDataSource(),"UseExtensions");
            m_extensionLength.DataBindings.Add("Value",m_appController.AppInterface.GetBindingDataSource(),"ExtensionLength");
            m_accentedProfiles.DataBindings.Add("Checked",m_appController.AppInterface.GetBindingDataSource(),"AccentedProfiles");
            m_depthCueing.DataBindings.Add("Checked",m_appController.AppInterface.GetBindingDataSource(),"DepthCueing");
            m_styleName.DataBindings.Add("Text",m_appController.AppInterface.GetBindingDataSource(),"StyleName");
            // The fade-out box takes its Minimum from the source too, so ForceValueUpdate clamps
            // it against StkFadeOutMin rather than a fixed value.
            m_ncFadeOut.DataBindings.Add("Minimum", m_appController.AppInterface.GetBindingDataSource(), "StkFadeOutMin");
        }

        protected void ColorButtonClick(Object sender, EventArgs e)
        {
            ColorDialog cd = new ColorDialog();
            Control ctrl = (Control)sender;
            
            cd.ShowHelp = true;
            // The dialog opens at the button's current colour, which the binding ties to StkColor.
            cd.Color = ctrl.BackColor;
            if(cd.ShowDialog() == DialogResult.OK)
            {
                ctrl.BackColor = cd.Color;
                // Validation pushes the new BackColor through its binding back to StkColor;
                // cancelling leaves the source untouched.
                Validate();
            }
            cd.Dispose();
        }

        protected void CheckBoxClick(Object sender, EventArgs e)
        {
            // The designer sets AutoCheck false, so this handler alone changes the check state.
            // The exact type match means a subclass of CheckBox would not toggle.
            if(sender.GetType() ==  typeof(CheckBox))
            {
                ((CheckBox) sender).Checked = !((CheckBox) sender).Checked;
                Validate();
            }
        }

        private void UDControl_LostFocus(object sender, EventArgs e)
        {
            Validate();
        }

        private void UDControl_Leave(object sender, EventArgs e)
        {
            // Leaving clamps the typed value.
            ForceValueUpdate((NumericUpDown)sender);
        }

        private void UDControl_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                NumericUpDown numCtrl = (NumericUpDown)sender;
                ForceValueUpdate(numCtrl);
                // Note that we need to stall focus transfer until the enclosing container has finished all of its necessary
                // nudging
                numCtrl.Parent.Controls[0].Focus();
                numCtrl.Focus();
            }
        }

        /// <summary>
        /// Pushes the controls' values through their bindings. Mono's ContainerControl.Validate is
        /// not implemented, so the children are validated instead.
        /// </summary>
        private new bool Validate()
        {
            return ValidateChildren();
        }

        /// <summary>
        /// Ensures that the numeric up-down control's value is within the specified range
        /// </summary>
        private void ForceValueUpdate(NumericUpDown ctrl)
        {
            // With Maximum 50 and a value of 73, the control is set to 50; a value already within
            // range is written back unchanged.
            ctrl.Value = ctrl.Value > ctrl.Maximum ? 
                ctrl.Maximum: ctrl.Value <  ctrl.Minimum ? ctrl.Minimum: ctrl.Value;
        }
    }
}
