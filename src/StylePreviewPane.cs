using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
#if !MAPLORIS
using SKETCHUPREADERLib;
#endif
using System.Diagnostics;
using Microsoft.Win32;
using style_maker;
using SUSkpDocument = SKETCHUPREADERLib.ISkpDocument;
using SUSketchUpViewer = SKETCHUPREADERLib.ISketchupViewer;
using SUMaterial = SKETCHUPREADERLib.ISkpMaterial;
using SUStrokeProperties = SKETCHUPREADERLib.ISkpStyleStrokeProperties;

namespace StyleBuilderUI
{
	public partial class StylePreviewPane : System.Windows.Forms.UserControl
	{
		#region Member Data
		private System.Windows.Forms.Panel previewPane;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel background;
		private System.Windows.Forms.ContextMenu m_contextMenu;
		private System.Windows.Forms.MenuItem menuItemOrbit;
		private System.Windows.Forms.MenuItem menuItemPan;
		private System.Windows.Forms.MenuItem menuItemZoom;
		private System.Windows.Forms.MenuItem menuItemZoomExtents;
		private System.Windows.Forms.Panel panel5;
		private System.Windows.Forms.CheckBox m_buttonOrbitTool;
		private System.Windows.Forms.CheckBox m_buttonPanTool;
		private System.Windows.Forms.CheckBox m_buttonZoomTool;
		private System.Windows.Forms.CheckBox m_buttonZoomExtents;
		private System.Windows.Forms.CheckBox m_buttonToggleShadows;
		private System.Windows.Forms.ToolTip m_toolTip1;

		private System.ComponentModel.IContainer components;
		protected const int kToolOrbit = 100;
		protected const int kToolPan = 101;
		protected const int kToolZoom = 102;
		protected const int kToolZoomExtent = 103;
		protected const int kToolToggleShadow = 104;

		protected SUSketchUpViewer			m_skpViewer;
		protected SUSkpDocument				m_skpDocument;
		protected ApplicationController		m_appController;
		protected int						m_currentTool;
		#endregion

		#region  Basic Methods
		#region Constructor and Destructor
		public StylePreviewPane()
		{
			m_currentTool = kToolOrbit;

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();

				ShutDown();
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Connects the pane to the application controller; call before use.
		/// </summary>
		public void Init( ApplicationController appController )
		{
			m_appController = appController;

			ViewerStandIn viewer = new ViewerStandIn();
			previewPane.Controls.Add(viewer);
			m_skpViewer = viewer;
			m_skpDocument = m_skpViewer.Document;
			DoPreviewPaneResize(previewPane, EventArgs.Empty);
			UpdateToolbar();
			UpdateViewerTool();
			UpdateViewerRenderingOptions();
		}

		/// <summary>
		/// Lets go of the viewer; the pane shows nothing more after this.
		/// </summary>
		public void ShutDown()
		{
			if (m_skpViewer != null)
			{
				((Control)m_skpViewer).Dispose();
				m_skpViewer = null;
				m_skpDocument = null;
			}
		}
		#endregion
		#endregion
		#region Properties
		protected style_maker.IStyleMakerApp AppInterface
		{
			get 
			{
				return this.m_appController.AppInterface;
			}
		}
		#endregion
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StylePreviewPane));
			this.previewPane = new System.Windows.Forms.Panel();
			this.m_contextMenu = new System.Windows.Forms.ContextMenu();
			this.menuItemOrbit = new System.Windows.Forms.MenuItem();
			this.menuItemPan = new System.Windows.Forms.MenuItem();
			this.menuItemZoom = new System.Windows.Forms.MenuItem();
			this.menuItemZoomExtents = new System.Windows.Forms.MenuItem();
			this.label1 = new System.Windows.Forms.Label();
			this.background = new System.Windows.Forms.Panel();
			this.panel5 = new System.Windows.Forms.Panel();
			this.m_buttonToggleShadows = new System.Windows.Forms.CheckBox();
			this.m_buttonZoomExtents = new System.Windows.Forms.CheckBox();
			this.m_buttonZoomTool = new System.Windows.Forms.CheckBox();
			this.m_buttonPanTool = new System.Windows.Forms.CheckBox();
			this.m_buttonOrbitTool = new System.Windows.Forms.CheckBox();
			this.m_toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.background.SuspendLayout();
			this.panel5.SuspendLayout();
			this.SuspendLayout();
			// 
			// previewPane
			// 
			resources.ApplyResources(this.previewPane, "previewPane");
			this.previewPane.BackColor = System.Drawing.SystemColors.Window;
			this.previewPane.ContextMenu = this.m_contextMenu;
			this.previewPane.Name = "previewPane";
			this.previewPane.Tag = "100";
			this.previewPane.Click += new System.EventHandler(this.OnToolbarClick);
			this.previewPane.Resize += new System.EventHandler(this.DoPreviewPaneResize);
			// 
			// m_contextMenu
			// 
			this.m_contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemOrbit,
            this.menuItemPan,
            this.menuItemZoom,
            this.menuItemZoomExtents});
			// 
			// menuItemOrbit
			// 
			this.menuItemOrbit.Index = 0;
			resources.ApplyResources(this.menuItemOrbit, "menuItemOrbit");
			this.menuItemOrbit.Click += new System.EventHandler(this.menuItemOrbit_Click);
			// 
			// menuItemPan
			// 
			this.menuItemPan.Index = 1;
			resources.ApplyResources(this.menuItemPan, "menuItemPan");
			this.menuItemPan.Click += new System.EventHandler(this.menuItemPan_Click);
			// 
			// menuItemZoom
			// 
			this.menuItemZoom.Index = 2;
			resources.ApplyResources(this.menuItemZoom, "menuItemZoom");
			this.menuItemZoom.Click += new System.EventHandler(this.menuItemZoom_Click);
			// 
			// menuItemZoomExtents
			// 
			this.menuItemZoomExtents.Index = 3;
			resources.ApplyResources(this.menuItemZoomExtents, "menuItemZoomExtents");
			this.menuItemZoomExtents.Click += new System.EventHandler(this.menuItemZoomExtents_Click);
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// background
			// 
			resources.ApplyResources(this.background, "background");
			this.background.BackColor = System.Drawing.Color.White;
			this.background.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.background.Controls.Add(this.panel5);
			this.background.Controls.Add(this.previewPane);
			this.background.Name = "background";
			// 
			// panel5
			// 
			resources.ApplyResources(this.panel5, "panel5");
			this.panel5.BackColor = System.Drawing.Color.White;
			this.panel5.Controls.Add(this.m_buttonToggleShadows);
			this.panel5.Controls.Add(this.m_buttonZoomExtents);
			this.panel5.Controls.Add(this.m_buttonZoomTool);
			this.panel5.Controls.Add(this.m_buttonPanTool);
			this.panel5.Controls.Add(this.label1);
			this.panel5.Controls.Add(this.m_buttonOrbitTool);
			this.panel5.Name = "panel5";
			// 
			// m_buttonToggleShadows
			// 
			resources.ApplyResources(this.m_buttonToggleShadows, "m_buttonToggleShadows");
			this.m_buttonToggleShadows.AutoCheck = false;
			this.m_buttonToggleShadows.Name = "m_buttonToggleShadows";
			this.m_buttonToggleShadows.Tag = "104";
			this.m_toolTip1.SetToolTip(this.m_buttonToggleShadows, resources.GetString("m_buttonToggleShadows.ToolTip"));
			this.m_buttonToggleShadows.UseVisualStyleBackColor = true;
			this.m_buttonToggleShadows.Click += new System.EventHandler(this.OnToolbarClick);
			// 
			// m_buttonZoomExtents
			// 
			resources.ApplyResources(this.m_buttonZoomExtents, "m_buttonZoomExtents");
			this.m_buttonZoomExtents.AutoCheck = false;
			this.m_buttonZoomExtents.Name = "m_buttonZoomExtents";
			this.m_buttonZoomExtents.Tag = "103";
			this.m_toolTip1.SetToolTip(this.m_buttonZoomExtents, resources.GetString("m_buttonZoomExtents.ToolTip"));
			this.m_buttonZoomExtents.UseVisualStyleBackColor = true;
			this.m_buttonZoomExtents.Click += new System.EventHandler(this.OnToolbarClick);
			// 
			// m_buttonZoomTool
			// 
			resources.ApplyResources(this.m_buttonZoomTool, "m_buttonZoomTool");
			this.m_buttonZoomTool.AutoCheck = false;
			this.m_buttonZoomTool.Name = "m_buttonZoomTool";
			this.m_buttonZoomTool.Tag = "102";
			this.m_toolTip1.SetToolTip(this.m_buttonZoomTool, resources.GetString("m_buttonZoomTool.ToolTip"));
			this.m_buttonZoomTool.UseVisualStyleBackColor = true;
			this.m_buttonZoomTool.Click += new System.EventHandler(this.OnToolbarClick);
			// 
			// m_buttonPanTool
			// 
			resources.ApplyResources(this.m_buttonPanTool, "m_buttonPanTool");
			this.m_buttonPanTool.AutoCheck = false;
			this.m_buttonPanTool.Name = "m_buttonPanTool";
			this.m_buttonPanTool.Tag = "101";
			this.m_toolTip1.SetToolTip(this.m_buttonPanTool, resources.GetString("m_buttonPanTool.ToolTip"));
			this.m_buttonPanTool.UseVisualStyleBackColor = true;
			this.m_buttonPanTool.Click += new System.EventHandler(this.OnToolbarClick);
			// 
			// m_buttonOrbitTool
			// 
			resources.ApplyResources(this.m_buttonOrbitTool, "m_buttonOrbitTool");
			this.m_buttonOrbitTool.AutoCheck = false;
			this.m_buttonOrbitTool.Name = "m_buttonOrbitTool";
			this.m_buttonOrbitTool.Tag = "100";
			this.m_toolTip1.SetToolTip(this.m_buttonOrbitTool, resources.GetString("m_buttonOrbitTool.ToolTip"));
			this.m_buttonOrbitTool.UseVisualStyleBackColor = true;
			this.m_buttonOrbitTool.Click += new System.EventHandler(this.OnToolbarClick);
			// 
			// StylePreviewPane
			// 
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.background);
			this.Name = "StylePreviewPane";
			resources.ApplyResources(this, "$this");
			this.background.ResumeLayout(false);
			this.panel5.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#region Event Handlers
		public void DoSwitchTool( int toolId )
		{
			if (this.m_currentTool != toolId)
			{
				this.m_currentTool = toolId;
				this.UpdateToolbar();
				this.UpdateViewerTool();
			}
		}
		#region Menu and Toolbar Support
		
		public void DoToolbarClick( object sender )
		{
			Control c = (Control)sender;
			if (c.Tag != null)
			{
				int tag;
				int.TryParse((string)c.Tag, out tag);

				switch(tag)
				{
				case kToolOrbit:
					DoSwitchTool( kToolOrbit );
					break;
				case kToolPan:
					DoSwitchTool( kToolPan );
					break;
				case kToolZoom:
					DoSwitchTool( kToolZoom );
					break;
				case kToolZoomExtent:
					DoZoomExtents();
					break;
				case kToolToggleShadow:
					ToggleShadows();
					break;
				default:
					Debug.Assert(false);
					break;
				}
			}
		}
		public void ToggleShadows()
		{
			bool showingShadows = AppInterface.GetPreference("PreviewWithShadow", false);
			AppInterface.SetPreference("PreviewWithShadow", !showingShadows);
			this.UpdateToolbar();
			this.UpdateViewerRenderingOptions();
		}

		public void UpdateToolbar()
		{
			this.m_buttonOrbitTool.Checked = (this.m_currentTool == kToolOrbit);
			this.m_buttonPanTool.Checked = (this.m_currentTool == kToolPan);
			this.m_buttonZoomTool.Checked = (this.m_currentTool == kToolZoom);
			this.m_buttonToggleShadows.Checked = AppInterface.GetPreference("PreviewWithShadow", false);
		}
		#endregion
		#region pop-up menu event handlers
		private void menuItemOrbit_Click(object sender, System.EventArgs e)
		{
			DoSwitchTool( kToolOrbit );
		}

		private void menuItemPan_Click(object sender, System.EventArgs e)
		{
			DoSwitchTool( kToolPan);
		}

		private void menuItemZoom_Click(object sender, System.EventArgs e)
		{
			DoSwitchTool( kToolZoom );
		}

		private void menuItemZoomExtents_Click(object sender, System.EventArgs e)
		{
			DoZoomExtents();
		}
		#endregion
		private void OnToolbarClick(object sender, System.EventArgs e)
		{
			DoToolbarClick( sender );
		}
		#endregion
		#region Viewer
		private void DoPreviewPaneResize(object sender, System.EventArgs e)
		{
			if (m_skpViewer != null)
				m_skpViewer.SetSize(previewPane.ClientSize.Width, previewPane.ClientSize.Height);
		}

		protected void UpdateViewerTool()
		{
			if (m_skpViewer != null)
				m_skpViewer.Tool = m_currentTool;
		}

		public void DoZoomExtents()
		{
			if (m_skpViewer != null)
				m_skpViewer.ZoomExtents();
		}

		/// <summary>
		/// Hands the shadow preference and the style's stroke settings to the viewer.
		/// </summary>
		public void UpdateViewerRenderingOptions()
		{
			if (m_skpDocument == null)
				return;

			double fadeOutFactor, dropOutPercent;
			int width;
			unsafe
			{
				AppInterface.GetStrokeInfo(&fadeOutFactor, &dropOutPercent, &width);
			}
			SUStrokeProperties strokes = m_skpDocument.StrokeProperties;
			strokes.FadeOutFactor = fadeOutFactor;
			strokes.DropOutPercent = dropOutPercent;
			strokes.StrokeWidth = width;
			m_skpDocument.ShowShadows = AppInterface.GetPreference("PreviewWithShadow", false);
			m_skpViewer.Refresh();
		}
		#endregion
	}
}
