namespace StyleBuilderUI
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Diagnostics;
	using System.IO;

	using style_maker;
	using MLocalizer = Microsoft.StylusInternational.Localization.Localizer;

	public partial class ApplicationController
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public ApplicationController(IStyleMakerApp style_maker_app)
		{
			Debug.Assert(style_maker_app != null);

			// Store off our the application interface we are to use.
			style_maker_app_ = style_maker_app;
		}

		public IStyleMakerApp AppInterface
		{
			get
			{
				return style_maker_app_;
			}
		}

		/// <summary>
		/// Display a dialog asking the user if the want to save changes made to the
		/// current document.
		/// </summary>
		/// <returns>true  - User made a decision to save or not.</returns>
		/// <returns>false - User cancelled the operation.</returns>
		public bool AskUserAndSaveChanges()
		{
			DialogResult result;

			// Ask the user if they want to save all the changes in the current style.
			// The format string keeps a {0} slot after localization for the document title.
			string save_q_fmt = MLocalizer.TheLocalizer.LocalizedString("Save changes to {0}?");
			string title_caption = MLocalizer.TheLocalizer.LocalizedString("Save Style");

			result = MessageBox.Show(String.Format(save_q_fmt, style_maker_app_.GetDocumentTitle()),
									 title_caption,
									 MessageBoxButtons.YesNoCancel,
									 MessageBoxIcon.Warning);

			// Yes returns the result of DoSave, so a declined check or a cancelled Save As dialog
			// reports a cancel as well.
			if (result == DialogResult.Yes)
			{
				// Save the style.
				return DoSave();
			}
			else if (result == DialogResult.No)
			{
				// Continuing on without saving.
				return true;
			}
			else
			{
				// User cancelled.
				return false;
			}
		}

		/// <summary>
		/// Save the current style under a new name (using the "Save As..." dialog box
		/// to ask the user about the filename).
		/// </summary>
		public bool DoSaveAs()
		{
			// The warning check runs before the dialog opens, so a declined warning never shows
			// the file picker.
			if (!CheckDocumentBeforeSave())
			{
				// Don't save if there is a warning and the user doesn't want to.
				return false;
			}

			// Pick a good value for the default extension.
			String dfltExt = MLocalizer.TheLocalizer.LocalizedString("style");

			// Pick a good value for the dialog file filter.
			String filter = MLocalizer.TheLocalizer.LocalizedString("style files (*.style)|*.style|All files (*.*)|*.*");

			// Create a dialog box for entering the save filename.
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = filter;
			dlg.FilterIndex = 1;
			dlg.RestoreDirectory = false;
			dlg.DefaultExt = dfltExt;
			// The FileOk handler keeps the dialog open while a read-only file is chosen.
			dlg.FileOk += new System.ComponentModel.CancelEventHandler(SaveAsDialogCancelEventHandler);

			// Look-up the current filename in the app object.
			String last_filename = style_maker_app_.GetDocumentFilename();

			// With no file name yet, the style name seeds the dialog; an empty style name leaves
			// the dialog's own default.
			if (last_filename == null || last_filename.Length == 0)
				last_filename = style_maker_app_.GetStyleName();

			if (last_filename.Length > 0)
				dlg.FileName = last_filename;

			DialogResult res = dlg.ShowDialog();
			String fileName = dlg.FileName;
			dlg.Dispose();

			// Save file if the user pressed ok
			if (res == DialogResult.OK)
			{
				// Go save style in the chosen file
				SaveStyleAs(fileName);
				// True only means a file name was chosen; SaveStyleAs reports nothing back here.
				return true;
			}
			else
			{
				// Don't save
				return false;
			}
		}

		//
		// Save the current style.
		//
		public bool DoSave()
		{
			String current_filename = style_maker_app_.GetDocumentFilename();

			// Assumes GetDocumentFilename never returns null here, unlike DoSaveAs which checks
			// for null.
			if (current_filename.Length != 0)
			{
				// OK, we know we have a filename.
				bool doesFileExist = File.Exists(current_filename);

				// A missing file or one without the read-only attribute is written in place; a
				// read-only file falls through to Save As.
				if (!doesFileExist ||
					(File.GetAttributes(current_filename) & FileAttributes.ReadOnly) != FileAttributes.ReadOnly)
				{
					// The file is new or has write permissions.
					// Save the file quick-n-dirty like.
                    if (!CheckDocumentBeforeSave())
                    {
						// Don't save if there is a warning and the user doesn't want to.
						return false;
                    }

					SaveStyleAs(current_filename);
					return true;
				}
			}

			// If we get to here, then we know we don't have a filename or else
			// we have a filename that is a readonly file, in either case, we will want
			// to do a "Save As...".
			return DoSaveAs();
		}


		/// <summary>
		/// Creates a New style document with the given collection ID.
		/// </summary>
		/// <param name="collectionId">Collection id of the collection to add to the new document.</param>
		public void CreateNewDocumentFromCollection(int collectionId)
		{
			// When the document is dirty, the prompt must return true (saved or declined) before
			// the current document is replaced.
			if (style_maker_app_.GetDocumentIsDirtyState() && !AskUserAndSaveChanges())
			{
				// User cancelled, so don't create a new document.
			}
			else
			{
				// Disassociate the collection from the current document.
				style_maker_app_.DisassociateCollectionFromDocument(collectionId);
				
				// Create a new document with the given collection ID.
				style_maker_app_.NewDocumentFromCollection(collectionId);
			}
		}


		/// <summary>
		/// Runs when the Save As dialog's OK is pressed; setting Cancel keeps it open so the user
		/// picks another name.
		/// </summary>
		protected void SaveAsDialogCancelEventHandler(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Don't let the user save to a readonly file.
			SaveFileDialog save_as_dlg = (SaveFileDialog) sender;

			if (File.Exists(save_as_dlg.FileName) &&
				(File.GetAttributes(save_as_dlg.FileName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
			{
				// The file is read-only, keep the dialog open.
				String error_fmt = MLocalizer.TheLocalizer.LocalizedString("File {0} is read-only.");

				MessageBox.Show(String.Format(error_fmt, save_as_dlg.FileName),
					            "",
								MessageBoxButtons.OK,
								MessageBoxIcon.Exclamation);
				e.Cancel = true;
			}
			else
			{
				// The file can be written, so let the dialog close.
				e.Cancel = false;
			}
		}

		/// <summary>
		/// Shows the save warnings that apply (blank strokes, no style name) and the user has not
		/// turned off. Returns false when the user cancels the save.
		/// </summary>
		protected bool CheckDocumentBeforeSave()
		{
			bool warn_blanks = false;
			if (style_maker_app_.GetPreference("WarnWhenSaveWithBlanks", true))
			{
				int all_strokes, blank_strokes;
				unsafe
				{
					style_maker_app_.GetCountOfStrokesInDocument(&all_strokes, &blank_strokes);
				}
				warn_blanks = blank_strokes > 0;
			}
			bool warn_no_name = style_maker_app_.GetPreference("WarnWhenSaveNoNameStyle", true) &&
								String.IsNullOrEmpty(style_maker_app_.GetStyleName());

			if (!warn_blanks && !warn_no_name)
				return true;

			DlgSaveWarnings dlg = new DlgSaveWarnings(warn_blanks, warn_no_name);
			if (dlg.ShowDialog() != DialogResult.OK)
				return false;

			if (warn_blanks)
				style_maker_app_.SetPreference("WarnWhenSaveWithBlanks", dlg.ShowBlankStrokesWarning);
			if (warn_no_name)
				style_maker_app_.SetPreference("WarnWhenSaveNoNameStyle", dlg.ShowNoNameWarning);
			return true;
		}

		/// <summary>
		/// Writes the style to the file and makes it the document's file. A file that can't be
		/// written is told to the user; the document then keeps its name and dirty state.
		/// </summary>
		protected void SaveStyleAs(String filename)
		{
			try
			{
				style_maker_app_.SaveStyleToFile(filename);
			}
			catch (Exception e)
			{
				String error_fmt = MLocalizer.TheLocalizer.LocalizedString("Could not save {0}: {1}");
				MessageBox.Show(String.Format(error_fmt, filename, e.Message), "",
								MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			style_maker_app_.ResetDocumentFilename(filename);
			style_maker_app_.ResetDocumentDirtyState();
		}

		#region fields
		private IStyleMakerApp style_maker_app_ = null;
		#endregion
	}
}
