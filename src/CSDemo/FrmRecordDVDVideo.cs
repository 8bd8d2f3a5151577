/*
 * Collects up to 99 mpeg or vob paths in a list and burns them as DVD video on a background
 * thread. BurningThread reads the list on the UI thread and packs the names into a fixed byte
 * table. It then checks the disc and runs the write through Interface, closes the write and
 * unloads. While the burn runs, timer1 polls Interface for the current file name and progress, and
 * the stop button calls Interface.Rec_StopWrite from the UI thread.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
namespace CSDemo
{
	public class FrmRecordDVDVideo : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnWrite;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Label lbRecordProgress;
		private System.Windows.Forms.Label lbCurrentFile;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.Button btnClearFile;
		private System.Windows.Forms.Button btnDeletefile;
		private System.Windows.Forms.Button btnAddFile;
		private System.Windows.Forms.ListView listFile;
		private System.Windows.Forms.Button btnStopWrite;
		private System.Windows.Forms.Timer timer1;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The running burn thread; btnWrite_Click reads it so that only one burn is alive at a
		/// time.
		/// </summary>
		private Thread MyThread;
	
		public FrmRecordDVDVideo()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.btnWrite = new System.Windows.Forms.Button();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.lbRecordProgress = new System.Windows.Forms.Label();
			this.lbCurrentFile = new System.Windows.Forms.Label();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.btnClearFile = new System.Windows.Forms.Button();
			this.btnDeletefile = new System.Windows.Forms.Button();
			this.btnAddFile = new System.Windows.Forms.Button();
			this.listFile = new System.Windows.Forms.ListView();
			this.btnStopWrite = new System.Windows.Forms.Button();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// btnWrite
			// 
			this.btnWrite.Location = new System.Drawing.Point( 79, 307 );
			this.btnWrite.Name = "btnWrite";
			this.btnWrite.TabIndex = 36;
			this.btnWrite.Text = "刻录DVD影碟";
			this.btnWrite.Size = new System.Drawing.Size( 128, 29 );
			this.btnWrite.Click += new System.EventHandler( this.btnWrite_Click );
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point( 135, 259 );
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size( 352, 13 );
			this.progressBar1.Step = 1;
			this.progressBar1.TabIndex = 35;
			// 
			// lbRecordProgress
			// 
			this.lbRecordProgress.Location = new System.Drawing.Point( 7, 259 );
			this.lbRecordProgress.Name = "lbRecordProgress";
			this.lbRecordProgress.Text = "刻录进度";
			this.lbRecordProgress.Size = new System.Drawing.Size( 120, 16 );
			this.lbRecordProgress.TabIndex = 34;
			// 
			// lbCurrentFile
			// 
			this.lbCurrentFile.Location = new System.Drawing.Point( 7, 235 );
			this.lbCurrentFile.Name = "lbCurrentFile";
			this.lbCurrentFile.Text = "当前刻录的文件:";
			this.lbCurrentFile.Size = new System.Drawing.Size( 480, 16 );
			this.lbCurrentFile.TabIndex = 33;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Width = 300;
			this.columnHeader1.Text = "mpeg/vob 文件名";
			// 
			// btnClearFile
			// 
			this.btnClearFile.Location = new System.Drawing.Point( 391, 195 );
			this.btnClearFile.Name = "btnClearFile";
			this.btnClearFile.TabIndex = 32;
			this.btnClearFile.Text = "清除所有文件";
			this.btnClearFile.Size = new System.Drawing.Size( 104, 24 );
			this.btnClearFile.Click += new System.EventHandler( this.btnClearFile_Click );
			// 
			// btnDeletefile
			// 
			this.btnDeletefile.Location = new System.Drawing.Point( 391, 155 );
			this.btnDeletefile.Name = "btnDeletefile";
			this.btnDeletefile.TabIndex = 31;
			this.btnDeletefile.Text = "删除文件";
			this.btnDeletefile.Size = new System.Drawing.Size( 104, 24 );
			this.btnDeletefile.Click += new System.EventHandler( this.btnDeletefile_Click );
			// 
			// btnAddFile
			// 
			this.btnAddFile.Location = new System.Drawing.Point( 391, 19 );
			this.btnAddFile.Name = "btnAddFile";
			this.btnAddFile.TabIndex = 30;
			this.btnAddFile.Text = "添加文件";
			this.btnAddFile.Size = new System.Drawing.Size( 104, 24 );
			this.btnAddFile.Click += new System.EventHandler( this.btnAddFile_Click );
			// 
			// listFile
			// 
			this.listFile.Columns.AddRange( new System.Windows.Forms.ColumnHeader[] {
																						this.columnHeader1} );
			this.listFile.FullRowSelect = true;
			this.listFile.Location = new System.Drawing.Point( 7, 11 );
			this.listFile.MultiSelect = false;
			this.listFile.Name = "listFile";
			this.listFile.TabIndex = 29;
			this.listFile.Size = new System.Drawing.Size( 368, 208 );
			this.listFile.View = System.Windows.Forms.View.Details;
			// 
			// btnStopWrite
			// 
			this.btnStopWrite.Location = new System.Drawing.Point( 287, 307 );
			this.btnStopWrite.Name = "btnStopWrite";
			this.btnStopWrite.TabIndex = 37;
			this.btnStopWrite.Text = "停止刻录";
			this.btnStopWrite.Size = new System.Drawing.Size( 128, 29 );
			this.btnStopWrite.Click += new System.EventHandler( this.btnStopWrite_Click );
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			this.timer1.Tick += new System.EventHandler( this.timer1_Tick );
			// 
			// FrmRecordDVDVideo
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size( 6, 14 );
			this.ClientSize = new System.Drawing.Size( 502, 347 );
			this.Controls.Add( this.progressBar1 );
			this.Controls.Add( this.lbRecordProgress );
			this.Controls.Add( this.lbCurrentFile );
			this.Controls.Add( this.btnClearFile );
			this.Controls.Add( this.btnDeletefile );
			this.Controls.Add( this.btnAddFile );
			this.Controls.Add( this.listFile );
			this.Controls.Add( this.btnStopWrite );
			this.Controls.Add( this.btnWrite );
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmRecordDVDVideo";
			this.Text = "Record DVDVideo";
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ShowInTaskbar = false;
			this.ResumeLayout( false );

		}
		#endregion
		private void btnAddFile_Click( object sender, System.EventArgs e )
		{
			System.Windows.Forms.OpenFileDialog fileDlg = new System.Windows.Forms.OpenFileDialog();
			fileDlg.Filter = "mpeg and vob files (*.mpeg, *.vob)|*.mpeg; *.vob";
			// Cancel leaves the list as it was; any other result goes on to the size checks.
			if( fileDlg.ShowDialog() == DialogResult.Cancel )
				return;
			// The burn's name table has 99 slots of 260 bytes, each name ending with a zero byte.
			if( listFile.Items.Count >= 99 || System.Text.Encoding.Default.GetByteCount( fileDlg.FileName ) >= 260 )
			{
				MessageBox.Show( "At most 99 files, each name under 260 bytes, can be recorded!", "Info" );
				return;
			}

			// The item text is the full path, and BurningThread encodes exactly this text into the
			// table.
			System.Windows.Forms.ListViewItem item = new ListViewItem();
			item.Text = fileDlg.FileName;
			listFile.Items.Add( item );
		}

		private void btnDeletefile_Click( object sender, System.EventArgs e )
		{
			if( listFile.Items.Count == 0 )
				return;
			if( listFile.SelectedItems.Count == 0 )
				return;

			// MultiSelect is off, so at most one row is selected and this removes it.
			listFile.SelectedItems[0].Remove();
		}

		private void btnClearFile_Click( object sender, System.EventArgs e )
		{
			listFile.Items.Clear();
		}

		private void BurningThread()
		{
			// Holds up to 99 file names in fixed 260-byte slots. The file at list index i starts
			// at byte 260*i, so the third file starts at byte 520.
			byte[] ptr = new byte[99*260];

			// Every byte after a name's encoded length stays zero, and that zero byte ends the
			// name inside its slot.
			for( int i=0; i<99*260; i++ )
				ptr[i]=0;

			// The list belongs to the UI thread, so the names and their count are read there.
			int iCount = 0;
			Invoke( new MethodInvoker( delegate
			{
				iCount = listFile.Items.Count;
				for( int i=0; i<iCount; i++ )
				{
					string s = listFile.Items[i].Text;
					// The check in btnAddFile keeps each name under 260 bytes, so it stays in its
					// slot; a 20-byte name in slot 3 fills bytes 780 to 799, and byte 800 stays
					// zero.
					System.Text.Encoding.Default.GetBytes( s, 0, s.Length, ptr, 260*i );
				}
			} ) );
			
			// When this check fails the thread ends before the timer starts, so nothing is written
			// and Rec_Unload is not called.
			if(!Interface.JudgeDisc())
				return;

			// The timer is started and stopped on the UI thread, whose messages make it tick.
			Invoke( new MethodInvoker( timer1.Start ) );
			// iCount tells the call how many leading slots of ptr hold names.
			Interface.Rec_WriteDVDVideo( "TestDVD", iCount, ptr );
			Interface.Rec_WriteClose();
			// Invoke needs a window handle; if the form has been closed during the burn, the timer
			// stop is skipped.
			if( IsHandleCreated )
				Invoke( new MethodInvoker( timer1.Stop ) );

			// Runs last on every path that got past JudgeDisc, whether or not the form is still
			// open.
			Interface.Rec_Unload();
		}

		private void btnWrite_Click( object sender, System.EventArgs e )
		{
			// A burn still running keeps the drive; a second click starts no other one.
			if( listFile.Items.Count == 0 || (MyThread != null && MyThread.IsAlive) )
				return;
			MyThread = new Thread( new ThreadStart(BurningThread) );
			// A background thread does not keep the process alive after the main window closes.
			MyThread.IsBackground = true;
			MyThread.Start();
		}

		private void btnStopWrite_Click( object sender, System.EventArgs e )
		{
			// Only asks Interface to stop and does not wait for the burn thread to finish.
			Interface.Rec_StopWrite();
		}

		private void timer1_Tick( object sender, System.EventArgs e )
		{
			// Matches the 260-byte slot size used for the names in the table.
			byte[] szFileName = new byte[260];
			Interface.Rec_WriteGetCurrBurnFileName( szFileName ) ;

			string s = System.Text.Encoding.Default.GetString( szFileName );
			// Keeps the text before the first zero byte, so "D:\a.vob" followed by zeros becomes
			// "D:\a.vob".
			s = s.Substring( 0, s.IndexOf("\0") );
			lbCurrentFile.Text = s; 
			// The designer sets no Minimum or Maximum, so the bar keeps its default range of 0 to
			// 100.
			progressBar1.Value = Interface.Rec_WriteGetProgress();
		}

	}
}
