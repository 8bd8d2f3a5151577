/*
 * Builds a list of up to 99 mpeg files and burns them as a Video CD on a background thread. The
 * burn thread copies the names from the list into a 99-slot byte table through Invoke. It then
 * checks the disc, writes through Interface, closes the write and unloads. timer1 fetches the
 * current file name and progress for the label and bar, and the stop button asks Interface to end
 * the write.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
namespace CSDemo
{
	public class FrmRecordVideoCD : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnStopWrite;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.Button btnWrite;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Label lbRecordProgress;
		private System.Windows.Forms.Label lbCurrentFile;
		private System.Windows.Forms.Button btnClearFile;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Button btnDeletefile;
		private System.Windows.Forms.Button btnAddFile;
		private System.Windows.Forms.ListView listFile;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Holds the burn thread; btnWrite_Click starts no second burn while it is alive.
		/// </summary>
		private Thread MyThread;
	
		public FrmRecordVideoCD()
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
			this.btnStopWrite = new System.Windows.Forms.Button();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.btnWrite = new System.Windows.Forms.Button();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.lbRecordProgress = new System.Windows.Forms.Label();
			this.lbCurrentFile = new System.Windows.Forms.Label();
			this.btnClearFile = new System.Windows.Forms.Button();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.btnDeletefile = new System.Windows.Forms.Button();
			this.btnAddFile = new System.Windows.Forms.Button();
			this.listFile = new System.Windows.Forms.ListView();
			this.SuspendLayout();
			// 
			// btnStopWrite
			// 
			this.btnStopWrite.Location = new System.Drawing.Point( 288, 308 );
			this.btnStopWrite.Name = "btnStopWrite";
			this.btnStopWrite.TabIndex = 28;
			this.btnStopWrite.Text = "停止刻录";
			this.btnStopWrite.Size = new System.Drawing.Size( 128, 29 );
			this.btnStopWrite.Click += new System.EventHandler( this.btnStopWrite_Click );
			// 
			// columnHeader1
			// 
			this.columnHeader1.Width = 300;
			this.columnHeader1.Text = "mpeg文件名";
			// 
			// btnWrite
			// 
			this.btnWrite.Location = new System.Drawing.Point( 80, 308 );
			this.btnWrite.Name = "btnWrite";
			this.btnWrite.TabIndex = 27;
			this.btnWrite.Text = "刻录VCD光盘";
			this.btnWrite.Size = new System.Drawing.Size( 128, 29 );
			this.btnWrite.Click += new System.EventHandler( this.btnWrite_Click );
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point( 136, 260 );
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size( 352, 13 );
			this.progressBar1.Step = 1;
			this.progressBar1.TabIndex = 26;
			// 
			// lbRecordProgress
			// 
			this.lbRecordProgress.Location = new System.Drawing.Point( 8, 260 );
			this.lbRecordProgress.Name = "lbRecordProgress";
			this.lbRecordProgress.Text = "刻录进度";
			this.lbRecordProgress.Size = new System.Drawing.Size( 120, 16 );
			this.lbRecordProgress.TabIndex = 25;
			// 
			// lbCurrentFile
			// 
			this.lbCurrentFile.Location = new System.Drawing.Point( 8, 236 );
			this.lbCurrentFile.Name = "lbCurrentFile";
			this.lbCurrentFile.Text = "当前刻录的文件:";
			this.lbCurrentFile.Size = new System.Drawing.Size( 480, 16 );
			this.lbCurrentFile.TabIndex = 24;
			// 
			// btnClearFile
			// 
			this.btnClearFile.Location = new System.Drawing.Point( 392, 196 );
			this.btnClearFile.Name = "btnClearFile";
			this.btnClearFile.TabIndex = 23;
			this.btnClearFile.Text = "清除所有文件";
			this.btnClearFile.Size = new System.Drawing.Size( 104, 24 );
			this.btnClearFile.Click += new System.EventHandler( this.btnClearFile_Click );
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			this.timer1.Tick += new System.EventHandler( this.timer1_Tick );
			// 
			// btnDeletefile
			// 
			this.btnDeletefile.Location = new System.Drawing.Point( 392, 156 );
			this.btnDeletefile.Name = "btnDeletefile";
			this.btnDeletefile.TabIndex = 22;
			this.btnDeletefile.Text = "删除文件";
			this.btnDeletefile.Size = new System.Drawing.Size( 104, 24 );
			this.btnDeletefile.Click += new System.EventHandler( this.btnDeletefile_Click );
			// 
			// btnAddFile
			// 
			this.btnAddFile.Location = new System.Drawing.Point( 392, 20 );
			this.btnAddFile.Name = "btnAddFile";
			this.btnAddFile.TabIndex = 21;
			this.btnAddFile.Text = "添加文件";
			this.btnAddFile.Size = new System.Drawing.Size( 104, 24 );
			this.btnAddFile.Click += new System.EventHandler( this.btnAddFile_Click );
			// 
			// listFile
			// 
			this.listFile.Columns.AddRange( new System.Windows.Forms.ColumnHeader[] {
																						this.columnHeader1} );
			this.listFile.FullRowSelect = true;
			this.listFile.Location = new System.Drawing.Point( 8, 12 );
			this.listFile.MultiSelect = false;
			this.listFile.Name = "listFile";
			this.listFile.TabIndex = 20;
			this.listFile.Size = new System.Drawing.Size( 368, 208 );
			this.listFile.View = System.Windows.Forms.View.Details;
			// 
			// FrmRecordVideoCD
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size( 6, 14 );
			this.ClientSize = new System.Drawing.Size( 504, 349 );
			this.Controls.Add( this.btnWrite );
			this.Controls.Add( this.progressBar1 );
			this.Controls.Add( this.lbRecordProgress );
			this.Controls.Add( this.lbCurrentFile );
			this.Controls.Add( this.btnClearFile );
			this.Controls.Add( this.btnDeletefile );
			this.Controls.Add( this.btnAddFile );
			this.Controls.Add( this.listFile );
			this.Controls.Add( this.btnStopWrite );
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmRecordVideoCD";
			this.Text = "Record Video CD";
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ShowInTaskbar = false;
			this.ResumeLayout( false );

		}
		#endregion

		private void btnAddFile_Click( object sender, System.EventArgs e )
		{
			System.Windows.Forms.OpenFileDialog fileDlg = new System.Windows.Forms.OpenFileDialog();
			fileDlg.Filter = "mpeg files (*.mpeg)|*.mpeg";
			// Cancel adds nothing; otherwise the count and byte-length limits are checked.
			if( fileDlg.ShowDialog() == DialogResult.Cancel )
				return;
			// The burn's name table has 99 slots of 260 bytes, each name ending with a zero byte.
			if( listFile.Items.Count >= 99 || System.Text.Encoding.Default.GetByteCount( fileDlg.FileName ) >= 260 )
			{
				MessageBox.Show( "At most 99 files, each name under 260 bytes, can be recorded!", "Info" );
				return;
			}

			// The full path goes into the item text, and this text is what BurningThread encodes.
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

			// With MultiSelect off there is at most one selected row, and this removes it.
			listFile.SelectedItems[0].Remove();
		}

		private void btnClearFile_Click( object sender, System.EventArgs e )
		{
			listFile.Items.Clear();
		}

		private void BurningThread()
		{
			// Fixed table of 99 slots of 260 bytes each. File i is copied to
			// offset 260*i, so the second file starts at byte 260.
			byte[] ptr = new byte[99*260];

			// Any byte not covered by a name stays zero, which ends each name inside its slot.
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
					// Names were limited to under 260 bytes when added, so none spills into the
					// next slot; a 30-byte name in slot 0 leaves byte 30 zero.
					System.Text.Encoding.Default.GetBytes( s, 0, s.Length, ptr, 260*i );
				}
			} ) );
			
			// On failure the thread ends before the timer starts, so neither the write nor
			// Rec_Unload runs.
			if(!Interface.JudgeDisc())
				return;

			// The timer is started and stopped on the UI thread, whose messages make it tick.
			Invoke( new MethodInvoker( timer1.Start ) );
			// iCount tells the call how many slots of ptr are filled.
			Interface.Rec_WriteVideoCD( "TestVCD", iCount, ptr );
			Interface.Rec_WriteClose();
			// Invoke needs a live handle, so the timer stop is skipped if the form closed during
			// the burn.
			if( IsHandleCreated )
				Invoke( new MethodInvoker( timer1.Stop ) );

			// Runs last on every path that passed JudgeDisc, whether or not the form is still
			// open.
			Interface.Rec_Unload();
		}

		private void btnWrite_Click( object sender, System.EventArgs e )
		{
			// A burn still running keeps the drive; a second click starts no other one.
			if( listFile.Items.Count == 0 || (MyThread != null && MyThread.IsAlive) )
				return;
			MyThread = new Thread( new ThreadStart(BurningThread) );
			// A background thread does not hold the process open after the main window closes.
			MyThread.IsBackground = true;
			MyThread.Start();
		}

		private void btnStopWrite_Click( object sender, System.EventArgs e )
		{
			// Only requests the stop; it does not wait for the burn thread to end.
			Interface.Rec_StopWrite();
		}

		private void timer1_Tick( object sender, System.EventArgs e )
		{
			byte[] szFileName = new byte[260];
			Interface.Rec_WriteGetCurrBurnFileName( szFileName ) ;
			
			string s = System.Text.Encoding.Default.GetString( szFileName );
			// Keeps the text before the first zero byte in the 260-byte buffer.
			s = s.Substring( 0, s.IndexOf("\0") );

			lbCurrentFile.Text = s; 
			// The bar keeps its default range of 0 to 100, since the designer sets no limits.
			progressBar1.Value = Interface.Rec_WriteGetProgress();
		}
	}
}
