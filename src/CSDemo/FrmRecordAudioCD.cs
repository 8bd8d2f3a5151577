/*
 * Lets the user list mp3 and wav files and burn them as an audio CD on a background thread, using
 * the Interface library. Adding a file asks the library for the file's track length and time text
 * and shows them in the list. The list is the only record of the chosen files, so deleting and
 * clearing touch nothing else. BurningThread packs the listed names into one zero-filled buffer of
 * 99 slots of 260 bytes, checks the disc and blocks in Rec_WriteAudioCD while the timer polls the
 * current file and progress. After the burn it closes the write and unloads the library.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Text;

namespace CSDemo
{
	/// <summary>
	/// Summary description for FrmRecordAudioCD.
	/// </summary>
	public class FrmRecordAudioCD : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnStopWrite;
		private System.Windows.Forms.Button btnWrite;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Label lbRecordProgress;
		private System.Windows.Forms.Label lbCurrentFile;
		private System.Windows.Forms.Button btnClearFile;
		private System.Windows.Forms.Button btnDeletefile;
		private System.Windows.Forms.Button btnAddFile;
		private System.Windows.Forms.ListView listFile;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		/// <summary>
		/// The designer enables this timer with no interval set, so it ticks at the default 100 ms
		/// from the form's creation, not only during a burn.
		/// </summary>
		private System.Windows.Forms.Timer timer1;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Worker of the latest burn; btnWrite_Click checks it so that only one burn runs at a
		/// time.
		/// </summary>
		private Thread r_Thread;

		public FrmRecordAudioCD()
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
				if(components != null)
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
			this.btnWrite = new System.Windows.Forms.Button();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.lbRecordProgress = new System.Windows.Forms.Label();
			this.lbCurrentFile = new System.Windows.Forms.Label();
			this.btnClearFile = new System.Windows.Forms.Button();
			this.btnDeletefile = new System.Windows.Forms.Button();
			this.btnAddFile = new System.Windows.Forms.Button();
			this.listFile = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// btnStopWrite
			// 
			this.btnStopWrite.Location = new System.Drawing.Point(288, 304);
			this.btnStopWrite.Name = "btnStopWrite";
			this.btnStopWrite.Size = new System.Drawing.Size(128, 29);
			this.btnStopWrite.TabIndex = 19;
			this.btnStopWrite.Text = "停止刻录";
			this.btnStopWrite.Click += new System.EventHandler(this.btnStopWrite_Click);
			// 
			// btnWrite
			// 
			this.btnWrite.Location = new System.Drawing.Point(80, 304);
			this.btnWrite.Name = "btnWrite";
			this.btnWrite.Size = new System.Drawing.Size(128, 29);
			this.btnWrite.TabIndex = 18;
			this.btnWrite.Text = "刻录音乐光盘";
			this.btnWrite.Click += new System.EventHandler(this.btnWrite_Click);
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(136, 256);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(352, 13);
			this.progressBar1.Step = 1;
			this.progressBar1.TabIndex = 17;
			// 
			// lbRecordProgress
			// 
			this.lbRecordProgress.Location = new System.Drawing.Point(8, 256);
			this.lbRecordProgress.Name = "lbRecordProgress";
			this.lbRecordProgress.Size = new System.Drawing.Size(120, 16);
			this.lbRecordProgress.TabIndex = 16;
			this.lbRecordProgress.Text = "刻录进度";
			// 
			// lbCurrentFile
			// 
			this.lbCurrentFile.Location = new System.Drawing.Point(8, 232);
			this.lbCurrentFile.Name = "lbCurrentFile";
			this.lbCurrentFile.Size = new System.Drawing.Size(480, 16);
			this.lbCurrentFile.TabIndex = 15;
			this.lbCurrentFile.Text = "当前刻录的文件:";
			// 
			// btnClearFile
			// 
			this.btnClearFile.Location = new System.Drawing.Point(392, 192);
			this.btnClearFile.Name = "btnClearFile";
			this.btnClearFile.Size = new System.Drawing.Size(104, 24);
			this.btnClearFile.TabIndex = 14;
			this.btnClearFile.Text = "清除所有文件";
			this.btnClearFile.Click += new System.EventHandler(this.btnClearFile_Click);
			// 
			// btnDeletefile
			// 
			this.btnDeletefile.Location = new System.Drawing.Point(392, 152);
			this.btnDeletefile.Name = "btnDeletefile";
			this.btnDeletefile.Size = new System.Drawing.Size(104, 24);
			this.btnDeletefile.TabIndex = 13;
			this.btnDeletefile.Text = "删除文件";
			this.btnDeletefile.Click += new System.EventHandler(this.btnDeletefile_Click);
			// 
			// btnAddFile
			// 
			this.btnAddFile.Location = new System.Drawing.Point(392, 16);
			this.btnAddFile.Name = "btnAddFile";
			this.btnAddFile.Size = new System.Drawing.Size(104, 24);
			this.btnAddFile.TabIndex = 11;
			this.btnAddFile.Text = "添加文件";
			this.btnAddFile.Click += new System.EventHandler(this.btnAddFile_Click);
			// 
			// listFile
			// 
			this.listFile.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					   this.columnHeader1,
																					   this.columnHeader2,
																					   this.columnHeader3});
			this.listFile.FullRowSelect = true;
			this.listFile.Location = new System.Drawing.Point(8, 8);
			this.listFile.MultiSelect = false;
			this.listFile.Name = "listFile";
			this.listFile.Size = new System.Drawing.Size(368, 208);
			this.listFile.TabIndex = 10;
			this.listFile.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "mp3/wave文件名";
			this.columnHeader1.Width = 180;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "时间";
			this.columnHeader2.Width = 120;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "数据长度";
			this.columnHeader3.Width = 80;
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// FrmRecordAudioCD
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(506, 351);
			this.Controls.Add(this.btnStopWrite);
			this.Controls.Add(this.btnWrite);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.lbRecordProgress);
			this.Controls.Add(this.lbCurrentFile);
			this.Controls.Add(this.btnClearFile);
			this.Controls.Add(this.btnDeletefile);
			this.Controls.Add(this.btnAddFile);
			this.Controls.Add(this.listFile);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmRecordAudioCD";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Record Audio  CD";
			this.ResumeLayout(false);

		}
		#endregion

		//添加文件
		private void btnAddFile_Click(object sender, System.EventArgs e)
		{
			//添加mp3或wav文件
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "mp3 and wave files (*.mp3,*.wav)|*.mp3;*.wav";
			if ( dlg.ShowDialog() == DialogResult.Cancel ) 
				return; 

			// The burn's name table has 99 slots of 260 bytes, each name ending with a zero byte.
			if (listFile.Items.Count >= 99 || Encoding.Default.GetByteCount(dlg.FileName) >= 260)
			{
				MessageBox.Show("At most 99 files, each name under 260 bytes, can be recorded!","Info");
				return;
			}

			string path = dlg.FileName;
			uint trackLength = 0, sectorLength = 0;
			// The library writes the time text ("mm:ss") into this buffer; only the bytes before
			// the first zero are shown.
			byte[] timeLength = new byte[64];
			// Any return other than 1 leaves the file out of the list, and no message is shown.
			if (Interface.Rec_GetAudioFileInfo(path, ref trackLength, ref sectorLength, timeLength) != 1)  
				return;
			
			string strTimeLength = Encoding.Default.GetString(timeLength);
			// Cuts the decoded text at the first zero byte, so "03:25" followed by zeros gives
			// "03:25".
			strTimeLength = strTimeLength.Substring(0, strTimeLength.IndexOf("\0"));

			ListViewItem viewItem = new ListViewItem();
			viewItem.Text = dlg.FileName;
			viewItem.SubItems.Add(strTimeLength);
			// The third column shows the trackLength the library returned, as decimal text.
			viewItem.SubItems.Add(trackLength.ToString());

			listFile.Items.Add(viewItem);	
		}

		//删除文件
		private void btnDeletefile_Click(object sender, System.EventArgs e)
		{
			if (listFile.Items.Count == 0)   return;
			if (listFile.SelectedItems.Count == 0)  return;

			// MultiSelect is off, so at most one item is selected and index 0 is that item.
			listFile.SelectedItems[0].Remove();
		}

		//清除文
		private void btnClearFile_Click(object sender, System.EventArgs e)
		{
			// Only the list is emptied, because the audio burn reads its file names from the list
			// when the burn starts.
			listFile.Items.Clear();
		}

		//刻录音乐光盘
		private void btnWrite_Click(object sender, System.EventArgs e)
		{
			// A burn still running keeps the drive; a second click starts no other one.
			if (listFile.Items.Count == 0 || (r_Thread != null && r_Thread.IsAlive))  return;

			r_Thread = new Thread(new ThreadStart(BurningThread));
			r_Thread.IsBackground = true; //background thread
			r_Thread.Start();

		}

		private void BurningThread()
		{
			//为音乐光盘的每一个文件准备260个字节的空间(其它的字节置为0)
			byte[] data = new byte[99*260];
			// Slot i spans bytes 260*i to 260*i+259, so the third file starts at byte 520. Zeros
			// left after each name end it, and unused slots stay empty.
			for(int i=0;i<99*260;i++)
				data[i] = 0;

			// The list belongs to the UI thread, so the names are read there.
			Invoke(new MethodInvoker(delegate
			{
				for(int i=0; i<listFile.Items.Count; i++)
				{
					string strFile = listFile.Items[i].Text;
					// The byte-count check in btnAddFile_Click keeps each name to at most 259
					// bytes, so at least one zero always follows it within its slot.
					Encoding.Default.GetBytes(strFile, 0, strFile.Length, data, 260*i);
				}
			}));


			// Without a usable disc the thread ends here, before the timer starts and before the
			// library is unloaded.
			if (!Interface.JudgeDisc())  return;
			
			// Rec_WriteAudioCD blocks this thread until the burn ends, while the timer polls the
			// current file and progress. The timer is started and stopped on the UI thread, whose
			// messages make it tick.
			Invoke(new MethodInvoker(timer1.Start));
			Interface.Rec_WriteAudioCD(false, data);
			Interface.Rec_WriteClose();
			if (IsHandleCreated)
				Invoke(new MethodInvoker(timer1.Stop));

			//unload library
			Interface.Rec_Unload();
		}

		//停止刻录
		private void btnStopWrite_Click(object sender, System.EventArgs e)
		{
			// This runs on the UI thread while the worker is still inside Rec_WriteAudioCD, so the
			// stop request reaches the running burn through the library.
			Interface.Rec_StopWrite();
		}

		//得到当前刻录的文件
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// The 260-byte buffer matches the slot size used for names in BurningThread.
			byte[] FileName = new byte[260];
			Interface.Rec_WriteGetCurrBurnFileName(FileName);
			string strFileName = Encoding.Default.GetString(FileName);
			strFileName = strFileName.Substring(0, strFileName.IndexOf("\0"));
			lbCurrentFile.Text = strFileName;
			
			// The value is assigned as-is, so it must lie within 0 to 100, the bar's default
			// range, because the designer sets no Minimum or Maximum.
			progressBar1.Value = Interface.Rec_WriteGetProgress(); 
		}


	}
}
