/*
 * Builds the program's main form. It creates the StyleMakerApp core and restores its preferences,
 * wraps the core in an ApplicationController, and hands both to the four panes before the first
 * blank document is made. Menu commands mostly call straight into the core or the controller.
 * Anything that would replace or close the document first goes through CanReplaceDocument's save
 * prompt. Display work waits for Application.Idle, where the core's deferred preview refresh runs
 * and the title is brought up to date; on close that handler is removed and the core writes its
 * preferences.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using style_maker;

using MLocalizer = Microsoft.StylusInternational.Localization.Localizer;

namespace StyleBuilderUI
{
	/// <summary>
	/// The main window: the collections tree, the style design pane, the settings inspector and
	/// the preview pane, with the File, Edit and Help menus.
	/// </summary>
	public class MainWindow : System.Windows.Forms.Form
	{
		private StyleMakerApp m_app;
		private ApplicationController m_appController;
		private SMTreeView m_treeView;
		private StyleDesignPane m_designPane;
		private SettingsInspector m_settingsInspector;
		private StylePreviewPane m_previewPane;
		private MenuItem m_menuUndo;
		private MenuItem m_menuRedo;

		[STAThread]
		public static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new MainWindow());
		}

		public MainWindow()
		{
			m_app = new StyleMakerApp();
			// Preferences are restored before the controller and the panes are built, so they are
			// in place when those are set up.
			m_app.RestoreApplicationConfiguration();
			m_appController = new ApplicationController(m_app);

			InitializeComponent();

			m_treeView.Init(m_appController);
			m_designPane.SetAppController(m_appController);
			m_settingsInspector.Init(m_appController);
			m_previewPane.Init(m_appController);
			// SetViews must come before CreateNewBlankDocument: the core skips design-pane updates
			// while it holds no pane, so the blank document would otherwise not be drawn.
			m_app.SetViews(m_treeView, m_designPane, m_previewPane);
			m_app.CreateNewBlankDocument();

			// The user's own strokes, beside the configuration.
			int collectionId;
			unsafe
			{
				// The folder lies under the configuration folder, so a different ConfigFolder
				// setting moves it too.
				m_app.LoadImageCollection(Path.Combine(m_app.ConfigurationFolder, "My Strokes"), "My Strokes",
										  true, false, true, true, &collectionId);
			}

			Application.Idle += new EventHandler(OnIdle);
			UpdateTitle();
		}

		private static string Localized(string text)
		{
			return MLocalizer.TheLocalizer.LocalizedString(text);
		}

		/// <summary>
		/// Docked controls are laid out from the last added to the first, so each Fill control is
		/// added before its docked neighbours and takes only the space they leave. Undo and Redo
		/// are kept in fields because the Edit menu's Popup rewrites their text and enabled state.
		/// Open and Open Template show the file dialog before asking about unsaved changes, and
		/// declining the save counts as success, so no error message follows.
		/// </summary>
		private void InitializeComponent()
		{
			m_treeView = new SMTreeView();
			m_designPane = new StyleDesignPane();
			m_settingsInspector = new SettingsInspector();
			m_previewPane = new StylePreviewPane();

			Panel rightPanel = new Panel();
			rightPanel.Dock = DockStyle.Right;
			rightPanel.Width = m_settingsInspector.Width;
			m_settingsInspector.Dock = DockStyle.Top;
			m_previewPane.Dock = DockStyle.Fill;
			rightPanel.Controls.Add(m_previewPane);
			rightPanel.Controls.Add(m_settingsInspector);
			m_treeView.Dock = DockStyle.Left;
			m_designPane.Dock = DockStyle.Fill;
			Controls.Add(m_designPane);
			Controls.Add(rightPanel);
			Controls.Add(m_treeView);

			m_menuUndo = Item("&Undo", Shortcut.CtrlZ, delegate { m_app.Undo(); });
			m_menuRedo = Item("&Redo", Shortcut.CtrlY, delegate { m_app.Redo(); });
			MenuItem editMenu = new MenuItem(Localized("&Edit"), new MenuItem[] {
				m_menuUndo, m_menuRedo, new MenuItem("-"),
				Item("&Preferences...", Shortcut.None, delegate { DoPreferences(); }) });
			editMenu.Popup += delegate { UpdateUndoMenu(); };

			Menu = new MainMenu(new MenuItem[] {
				new MenuItem(Localized("&File"), new MenuItem[] {
					Item("&New", Shortcut.CtrlN, delegate { if (CanReplaceDocument()) m_app.CreateNewBlankDocument(); }),
					Item("&Open...", Shortcut.CtrlO, delegate { OpenFile(StyleFilter, delegate(string file) { return !CanReplaceDocument() || m_app.NewDocumentFromStyleFile(file); }); }),
					Item("Open &Template...", Shortcut.None, delegate { OpenFile(TemplateFilter, delegate(string file) { return !CanReplaceDocument() || m_app.NewDocumentFromTemplate(file); }); }),
					new MenuItem("-"),
					Item("Open &Collection Folder...", Shortcut.None, delegate { OpenCollectionFolder(); }),
					Item("Open Style as Co&llection...", Shortcut.None, delegate { OpenFile(StyleFilter, m_app.OpenStyleAsCollection); }),
					Item("Open Template as Colle&ction...", Shortcut.None, delegate { OpenFile(TemplateFilter, delegate(string file) { m_app.OpenTemplateAsCollection(file); return true; }); }),
					new MenuItem("-"),
					Item("&Save", Shortcut.CtrlS, delegate { m_appController.DoSave(); }),
					Item("Save &As...", Shortcut.None, delegate { m_appController.DoSaveAs(); }),
					Item("&Generate Template...", Shortcut.None, delegate { new DlgGenerateTemplate(m_appController).ShowDialog(this); }),
					new MenuItem("-"),
					Item("E&xit", Shortcut.None, delegate { Close(); }) }),
				editMenu,
				new MenuItem(Localized("&Help"), new MenuItem[] {
					Item("&Help", Shortcut.F1, delegate { m_app.OpenUrl("index"); }),
					Item("Check for &Updates", Shortcut.None, delegate { CheckForUpdates(); }) }) });

			ClientSize = new System.Drawing.Size(1100, 720);
			StartPosition = FormStartPosition.CenterScreen;
		}

		/// <summary>
		/// Every item's text goes through the localizer, so code that finds menus by their text
		/// sees the localized form.
		/// </summary>
		private static MenuItem Item(string text, Shortcut shortcut, EventHandler onClick)
		{
			return new MenuItem(Localized(text), onClick, shortcut);
		}

		private static string StyleFilter
		{
			get { return Localized("style files (*.style)|*.style|All files (*.*)|*.*"); }
		}

		private static string TemplateFilter
		{
			get { return Localized("Templates (*.png)|*.png|All files (*.*)|*.*"); }
		}

		/// <summary>
		/// Asks to save changes first; false when the user cancels.
		/// </summary>
		private bool CanReplaceDocument()
		{
			return !m_app.GetDocumentIsDirtyState() || m_appController.AskUserAndSaveChanges();
		}

		/// <summary>
		/// Asks for a file and opens it; a file that can't be opened is told to the user.
		/// </summary>
		private void OpenFile(string filter, Func<string, bool> open)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = filter;
			// open runs only after a confirmed choice, and only its false result brings the
			// message, so a cancelled dialog stays silent.
			if (dlg.ShowDialog(this) == DialogResult.OK && !open(dlg.FileName))
			{
				MessageBox.Show(this, String.Format(Localized("Could not open {0}."), dlg.FileName), "",
								MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		private void OpenCollectionFolder()
		{
			FolderBrowserDialog dlg = new FolderBrowserDialog();
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				int collectionId;
				unsafe
				{
					// The collection is named after the folder's last path part, e.g. a folder
					// ending in Pencil is listed as Pencil.
					m_app.LoadImageCollection(dlg.SelectedPath, Path.GetFileName(dlg.SelectedPath),
											  false, true, false, false, &collectionId);
				}
			}
		}

		private void DoPreferences()
		{
			Preferences dlg = new Preferences();
			dlg.Setup(m_app);
			// ReadOut runs only on OK, so Cancel leaves every preference as it was.
			if (dlg.ShowDialog(this) == DialogResult.OK)
				dlg.ReadOut(m_app);
		}

		private void UpdateUndoMenu()
		{
			m_menuUndo.Text = m_app.UndoMenuText;
			m_menuUndo.Enabled = m_app.CanUndo();
			m_menuRedo.Text = m_app.RedoMenuText;
			m_menuRedo.Enabled = m_app.CanRedo();
		}

		/// <summary>
		/// Asks the update service for the newest version and tells the user whether there is a
		/// newer one than this.
		/// </summary>
		public void CheckForUpdates()
		{
			Version newest;
			try
			{
				// The reply is trimmed and parsed as a Version; a network error and a reply that
				// is not a version both end in the catch below.
				using (WebClient client = new WebClient())
					newest = new Version(client.DownloadString(StyleMakerApp.Setting("UpdateUrl", "")).Trim());
			}
			catch (Exception e)
			{
				MessageBox.Show(this, String.Format(Localized("Could not reach the update service: {0}"), e.Message), "",
								MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			// GetVersionString gives three parts, so a reply of 99.0 beats 1.2.3, while an equal
			// reply leads to UpdateCurrent.
			if (newest > new Version(m_app.GetVersionString()))
			{
				if (new UpdateNotification().ShowDialog(this) == DialogResult.OK)
					m_app.OpenUrl("download");
			}
			else
			{
				new UpdateCurrent().ShowDialog(this);
			}
		}

		private void UpdateTitle()
		{
			string title = m_app.GetDocumentTitle() + (m_app.GetDocumentIsDirtyState() ? " *" : "") + " - " + Localized("Style Builder");
			// Only a changed title is assigned, since this runs on every idle pass.
			if (Text != title)
				Text = title;
		}

		private void OnIdle(object sender, EventArgs e)
		{
			m_app.DoIdleTasks();
			UpdateTitle();
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			e.Cancel = !CanReplaceDocument();
			base.OnFormClosing(e);
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// Application.Idle is static and would keep calling the closed form; a new delegate
			// for the same method removes the one added in the constructor.
			Application.Idle -= new EventHandler(OnIdle);
			m_app.ShutDown();
			base.OnFormClosed(e);
		}
	}
}
