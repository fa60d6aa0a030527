/*
 * Drives the real main window in xunit tests, through its menus and through private members
 * reached with TestSupport. ProgramTest builds the window as Main would after seeding
 * preferences.txt, and tears it down without a save prompt. Its helpers click menu items, put a
 * recording xdg-open on PATH and read back what it recorded. Dialog replies are set up with
 * TestSupport.Answer before the action that shows the dialogs, in the order the dialogs come up,
 * and the returned list is checked afterwards for the dialog's text. MainWindowTests covers
 * start-up, the save prompt, saving and opening, undo and redo, closing and the update check.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using style_maker;
using Xunit;

namespace StyleBuilderUI.Tests
{
	/// <summary>
	/// The program as Main builds it, in the tests' own configuration folder.
	/// </summary>
	public abstract class ProgramTest : IDisposable
	{
		protected readonly MainWindow m_window;
		protected readonly StyleMakerApp m_app;
		private readonly string m_path = Environment.GetEnvironmentVariable("PATH");

		protected ProgramTest()
		{
			TestSupport.Watch();
			TestSupport.NewFolder("test-home");
			// The file is seeded before the window exists because the window's constructor
			// restores preferences; the first test sees the value as a checked shadow toggle.
			File.WriteAllText("test-home/preferences.txt", "PreviewWithShadow=True\n");
			m_window = new MainWindow();
			// The core is taken from the window's private field so tests can change the document
			// directly.
			m_app = TestSupport.Get<StyleMakerApp>(m_window, "m_app");
			m_window.Show();
			// Showing the window and pumping messages lets the controls be created and become
			// visible.
			Application.DoEvents();
		}

		public void Dispose()
		{
			// Clearing the dirty flag first keeps OnFormClosing from raising a save prompt that no
			// test has answered.
			m_app.ResetDocumentDirtyState();
			m_window.Close();
			m_window.Dispose();
			// Browser rewrites PATH, so it is put back for the next test.
			Environment.SetEnvironmentVariable("PATH", m_path);
			TestSupport.AssertAllAnswered();
		}

		protected void Click(string menu, string item)
		{
			foreach (MenuItem top in m_window.Menu.MenuItems)
			{
				foreach (MenuItem entry in top.MenuItems)
				{
					// The menu must match exactly and the item only by its start, so &Preferences
					// finds &Preferences....
					if (top.Text == menu && entry.Text.StartsWith(item))
					{
						// Raising Popup first does what opening the menu does, and that is when
						// the Edit menu refreshes Undo and Redo.
						TestSupport.Call(top, "OnPopup", EventArgs.Empty);
						entry.PerformClick();
						return;
					}
				}
			}
			Assert.Fail(menu + " " + item);
		}

		/// <summary>
		/// Puts a browser (xdg-open) that writes down the addresses it is given first on PATH, or
		/// with present false leaves none on it; returns the file of the addresses.
		/// </summary>
		protected string Browser(bool present)
		{
			string folder = TestSupport.NewFolder("test-browser");
			string script = Path.Combine(folder, "xdg-open");
			if (present)
			{
				// The script appends its arguments, one call per line, to the opened file in the
				// same folder.
				File.WriteAllText(script, "#!/bin/sh\necho \"$@\" >> " + folder + "/opened\n");
				System.Diagnostics.Process.Start("chmod", "+x " + script).WaitForExit();
			}
			// Without a browser, PATH holds only the new folder, so xdg-open cannot be found and
			// Process.Start fails.
			Environment.SetEnvironmentVariable("PATH", present ? folder + ":" + m_path : folder);
			return Path.Combine(folder, "opened");
		}

		/// <summary>
		/// What the browser was given, once it has written it down.
		/// </summary>
		protected static string Opened(string file)
		{
			// The script runs as its own process, so the file is polled for up to 100 × 50 ms,
			// five seconds; if it never appears, reading it throws.
			for (int i = 0; i < 100 && !File.Exists(file); i++)
				Thread.Sleep(50);
			return File.ReadAllText(file);
		}

		protected T Pane<T>(string field)
		{
			return TestSupport.Get<T>(m_window, field);
		}
	}

	/// <summary>
	/// What the main window does.
	/// </summary>
	public class MainWindowTests : ProgramTest
	{
		[Fact]
		public void StartOpensTheFourPanesPreferencesAndABlankStyle()
		{
			Assert.True(Pane<SMTreeView>("m_treeView").Visible && Pane<StyleDesignPane>("m_designPane").Visible &&
						Pane<SettingsInspector>("m_settingsInspector").Visible && Pane<StylePreviewPane>("m_previewPane").Visible);
			Assert.True(TestSupport.Get<CheckBox>(Pane<StylePreviewPane>("m_previewPane"), "m_buttonToggleShadows").Checked);
			Assert.Equal(3, TestSupport.Get<ListBox>(Pane<StyleDesignPane>("m_designPane"), "m_strokeListBox").Items.Count);
			Assert.Equal("My Strokes", TestSupport.Get<ListView>(Pane<SMTreeView>("m_treeView"), "m_listView").Items[0].Text);
			Assert.True(Directory.Exists("test-home/My Strokes"));
			Assert.Equal("Untitled - Style Builder", m_window.Text);
		}

		[Fact]
		public void NewAsksToSaveChangesFirst()
		{
			m_app.AddStrokeSetToDocument(64);
			TestSupport.Answer(DialogResult.Cancel);
			Click("&File", "&New");
			Assert.True(m_app.Document.Sets.ContainsKey(64));

			var asked = TestSupport.Answer(DialogResult.No);
			Click("&File", "&New");
			// No discards the change without saving, so the set is gone and the document is clean.
			Assert.Contains("Save changes to Untitled?", asked[0]);
			Assert.False(m_app.Document.Sets.ContainsKey(64));
			Assert.False(m_app.GetDocumentIsDirtyState());
		}

		[Fact]
		public void SaveWarnsThenSavesAndOpenReadsTheStyleBack()
		{
			string folder = TestSupport.NewFolder("documents");
			string readOnly = Path.Combine(folder, "locked.style"), file = Path.Combine(folder, "saved.style");
			File.WriteAllText(readOnly, "");
			File.SetAttributes(readOnly, FileAttributes.ReadOnly);
			m_app.AddStrokeSetToDocument(64);

			// The answers follow the save's dialogs in order: the blank-strokes warning with its
			// checkbox cleared, the read-only file and then the writable one, Yes, and OK to the
			// refusal of the read-only file.
			var warning = TestSupport.Answer(DialogResult.OK, delegate(Form dlg) {
				TestSupport.Get<CheckBox>(dlg, "blank_strokes_warning_checkbox_").Checked = false; });
			TestSupport.AnswerFile(readOnly, file);
			TestSupport.Answer(DialogResult.Yes);
			var refused = TestSupport.Answer(DialogResult.OK);
			Click("&File", "&Save");
			// The title changes only at idle time, so OnIdle is called before the title is
			// checked.
			TestSupport.Call(m_window, "OnIdle", null, EventArgs.Empty);

			Assert.Contains("DlgSaveWarnings", warning[0]);
			Assert.Contains("is read-only", refused[0]);
			Assert.False(m_app.GetPreference("WarnWhenSaveWithBlanks", true));
			Assert.True(m_app.GetPreference("WarnWhenSaveNoNameStyle", false));
			Assert.Equal("saved.style - Style Builder", m_window.Text);

			Click("&File", "&New");
			TestSupport.AnswerFile(file);
			Click("&File", "&Open...");
			Assert.True(m_app.Document.Sets.ContainsKey(64));
			Assert.Equal(file, m_app.GetDocumentFilename());
		}

		[Fact]
		public void EditMenuUndoesAndRedoesNamingTheChangeAndSetsPreferences()
		{
			m_app.AddStrokeSetToDocument(64);
			m_app.DeleteSet(512);
			// Two undos take back both changes. The redo stack then has Add Stroke Set on top, and
			// Undo is disabled.
			Click("&Edit", "&Undo");
			Click("&Edit", "&Undo");
			TestSupport.Answer(DialogResult.OK, delegate(Form dlg) {
				TestSupport.Get<RadioButton>(dlg, "crop_or_pad_stroke_width_").Checked = true;
				TestSupport.Get<CheckBox>(dlg, "apply_auto_contrast").Checked = true; });
			Click("&Edit", "&Preferences");
			MenuItem undo = TestSupport.Get<MenuItem>(m_window, "m_menuUndo"), redo = TestSupport.Get<MenuItem>(m_window, "m_menuRedo");
			Assert.Equal("&Redo Add Stroke Set", redo.Text);
			Assert.False(undo.Enabled);
			Assert.False(m_app.GetPreference("AskHowToAdjustStrokeWidth", true) || m_app.GetPreference("ScaleToAdjustStrokeWidth", true));
			Assert.True(m_app.GetPreference("AutoContrast", false));

			// Click raises Popup before the redo, so the new texts are read only after a second
			// Edit click, here on Preferences answered with Cancel.
			Click("&Edit", "&Redo");
			TestSupport.Answer(DialogResult.Cancel);
			Click("&Edit", "&Preferences");
			Assert.Equal("&Undo Add Stroke Set", undo.Text);
			Assert.Equal("&Redo Delete Set", redo.Text);
		}

		[Fact]
		public void ClosingWithUnsavedChangesAsksFirst()
		{
			m_app.AddStrokeSetToDocument(64);
			TestSupport.Answer(DialogResult.Cancel);
			m_window.Close();
			Assert.True(m_window.Visible);

			TestSupport.Answer(DialogResult.No);
			m_window.Close();
			Assert.False(m_window.Visible);
			// Closing saves the preferences, so the seeded entry is written back.
			Assert.Contains("PreviewWithShadow=True", File.ReadAllText("test-home/preferences.txt"));
		}

		/// <summary>
		/// Serves the version to one request on the update service's test address.
		/// </summary>
		private static void ServeVersion(string version)
		{
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:18765/");
			listener.Start();
			// The reply is sent from another thread because CheckForUpdates blocks the UI thread
			// in DownloadString.
			new Thread(delegate()
			{
				HttpListenerContext context = listener.GetContext();
				byte[] body = Encoding.ASCII.GetBytes(version);
				context.Response.KeepAlive = false;
				context.Response.ContentLength64 = body.Length;
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
				// The listener serves one request and then closes, so a later check without a new
				// ServeVersion finds no service.
				listener.Close();
			}).Start();
		}

		[Fact]
		public void CheckForUpdatesTellsOfANewerVersionOrThatThisIsCurrent()
		{
			string opened = Browser(true);
			ServeVersion("99.0");
			var newer = TestSupport.Answer(DialogResult.OK);
			Click("&Help", "Check for &Updates");
			Assert.Contains("UpdateNotification", newer[0]);
			Assert.Equal("file:///nonexistent/download\n", Opened(opened));

			ServeVersion(m_app.GetVersionString());
			var current = TestSupport.Answer(DialogResult.Cancel);
			Click("&Help", "Check for &Updates");
			Assert.Contains("UpdateCurrent", current[0]);

			// No ServeVersion here: the request fails and the error message is shown.
			var unreachable = TestSupport.Answer(DialogResult.OK);
			Click("&Help", "Check for &Updates");
			Assert.Contains("Could not reach the update service", unreachable[0]);
		}
	}
}
