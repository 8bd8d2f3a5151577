using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace CSDemo
{
	/// <summary>
	/// This class derives from FolderNameEditor; its nested FolderBrowser dialog is not
	/// implemented on Mono (ShowDialog throws), so the Windows Forms FolderBrowserDialog is used.
	/// </summary>
	public class SelectFolder : FolderNameEditor
	{
		/// <summary>
		/// A single dialog is created per instance and reused, so GetPath reads the same dialog
		/// that ShowDlg displayed.
		/// </summary>
		FolderBrowserDialog fDialog = new FolderBrowserDialog();
		
		public SelectFolder()
		{}

		public DialogResult ShowDlg()
		{
			// The description is set again on every call, before the dialog is shown.
			fDialog.Description = "Select folder";
			
			// Callers should check for DialogResult.OK before calling GetPath.
			return fDialog.ShowDialog();
			
		}
		
		/// <summary>
		/// This returns the path from the dialog's most recent ShowDlg call.
		/// </summary>
		public string GetPath()
		{
			return fDialog.SelectedPath;
		}
	}
}
