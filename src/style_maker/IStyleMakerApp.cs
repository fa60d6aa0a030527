/*
 * Declares the contract through which the UI drives the style-making application, plus the value
 * types passed across it. ImageCollectionItem names one image by collection id and image name, and
 * AddStrokeRecord bundles a bitmap and such an image with an action id and a target. Several
 * members hand back results through raw pointers, so callers must use an unsafe context and pass
 * addresses of variables they own. Preferences are stored and read by name through string, int and
 * bool overloads, and every read takes a default.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace style_maker
{
	#region Structures
	public struct ImageCollectionItem
	{
		public int collectionId;
		public string imgName;
	}
	/// <summary>
	/// Only the first member has an explicit value, so the rest count on from it in order and
	/// eUIFindBestUse is 5.
	/// </summary>
	public enum AddStrokeActionId
	{
		eUIDefaultAddStrokeToDocument=  0,			// strokes added to default set
		eUIAddToSpecificSet,
		eUIAddAfterExistingStroke,
		eUIAddBeforeExistingStroke,
		eUIReplaceExistingStroke,
		eUIFindBestUse
	};
	public struct AddStrokeRecord
	{
		public Bitmap					bitmap;		// bitmap to add
		public ImageCollectionItem		img;		
		public AddStrokeActionId		actionId;
		/// <summary>
		/// Together with targetStrokeId, this uses the same stroke-length and stroke-id pair that
		/// CanEraseStroke and EraseStroke use to address a stroke.
		/// </summary>
		public int						targetSetStrokeLength;
		public int						targetStrokeId;
	}
	#endregion
	public interface IStyleMakerApp
	{
		void	ShutDown();
		void	DoIdleTasks();
		void	RefreshStylePreview();
		void	OpenUrl( string helpTopic);
		string	GetVersionString();
		unsafe void* GetAppCursor( uint cursorID );
		#region Binding Data Sources
		object	GetBindingDataSource();
		#endregion
		#region System Interface
		string GetSketchUpExePath();
		#endregion
		#region Image Collection
		int			GetNumImageCollections();
		/// <summary>
		/// The new id comes back through the collectionId pointer, so it must point to a writable
		/// int.
		/// </summary>
		unsafe bool LoadImageCollection(string folderPath, string name, bool create, bool canRemove, bool canModify, bool mustLocalizeName, int *collectionId);
		void		RemoveImageCollection(int collectionId);
		void		DisassociateCollectionFromDocument(int collectionId);
		void		DeleteImageFromCollection(int collectionId, string imgName);
		bool		OpenStyleAsCollection( String fileName);
		void		OpenTemplateAsCollection( String fileName);
		int			GetCollectionImageCount(int collectionId);
		void		SetCollectionTags( int collectionId, int tags);
		int			GetCollectionTags( int collectionId);
		unsafe void	GetCollectionInfo(int collectionId, bool *canRemove, bool	 *canModify);
		void		GetCollectionImageList(int collectionId, string[] imgNames);
		/// <summary>
		/// All three outputs are ref parameters, so the caller must assign them before the call and
		/// reads the results back afterwards.
		/// </summary>
		bool		GetImageInfo(int collectionId, string imgName, ref uint pixHeight, ref uint pixWidth, ref Bitmap thumbnail);
		#endregion 
		#region Style Document Management
		bool		NewDocumentFromStyleFile(string fileName);
		bool		NewDocumentFromTemplate(string fileName);
		void		NewDocumentFromCollection(int collectionId);
		bool		CanDeleteSet( int strokeLength);
		void		DeleteSet( int strokeLength);
		bool		CanEraseStroke( int strokeLength, int strokeId);
		void		EraseStroke( int strokeLength, int strokeId);
		void		AddStrokesToDocument(AddStrokeRecord[] addInfo);
		void		AddEntireCollectionToDocument(int collectionId);
		void		AddStrokeSetToDocument(int strokeLength);
		void		ChangeDocumentStrokeWidth( uint newWidth, bool scaleStrokes );
		int			GetNumberOfStrokesPerSet();
		/// <summary>
		/// StylePreviewPane passes the addresses of three locals here and copies the results into
		/// the viewer document's stroke properties.
		/// </summary>
		unsafe void	GetStrokeInfo( double *fadeOutFactor, double *dropOutPercent, int *width);
		void		ChangeNumberOfStrokesPerSet( uint numStrokes);
		unsafe void	GetCountOfStrokesInDocument( int *allStrokes, int *blankStrokes );
		#endregion
		#region Insert Strokes Statistics
		/// <summary>
		/// One call returns all four counts and the flag through pointers, so each must address
		/// writable storage.
		/// </summary>
		unsafe void	GetInsertStrokesStatistics( AddStrokeRecord[] addInfo,
						int *countStrokesTooNarrow, int *countStrokesTooWide,
						int *countStrokesTooLong, int *countStrokesTooShort,
						bool *willAcceptAtLeastOneStroke );
		#endregion
		#region Document Document State/persistence
		
		void		CreateNewBlankDocument();

		bool		GetDocumentIsDirtyState();
		void		ResetDocumentDirtyState();
	
		void		ResetDocumentFilename( String filename);
		String		GetDocumentFilename();		
		String		GetDocumentTitle();
		String		GetStyleName();
		void		SaveStyleToFile( string filename);
		/// <summary>
		/// groupStrokeLength is written through a pointer.
		/// </summary>
		unsafe bool GenerateTemplate( string imgFileName, uint strokeWidth,
									uint numStrokesPerGroup, uint numGroups, uint *groupStrokeLength);
		#region Undo Management
		bool		CanUndo();
		bool		CanRedo();
		void		Undo();
		void		Redo();

		string UndoMenuText{get;}
		string RedoMenuText{get;}
		#endregion

		#endregion

		#region Configuration Data
		/// <summary>
		/// StylePreviewPane stores PreviewWithShadow with the bool overload and reads it back with
		/// a default of false, so a preference never set reads as off.
		/// </summary>
		void SetPreference( string name, string value );
		void SetPreference( string name, int value );
		void SetPreference( string name, bool value );
		string	GetPreference( string name, string defaultValue );
		int		GetPreference( string name, int defaultValue );
		bool	GetPreference( string name, bool defaultValue );
		void SaveApplicationConfiguration();
		void	RestoreApplicationConfiguration();
		#endregion
	}
}
