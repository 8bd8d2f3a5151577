/*
 * Builds a data CD by registering each chosen file or folder with the Interface library at once,
 * under the disc root "\\". The list view mirrors the library's file set. Deleting and clearing
 * call the library first and change the list only when the call returns 1, so the two stay in
 * step. Burning runs on a background thread that checks the disc, writes the library's set, closes
 * the write and then closes the form. Closing in turn clears the set, and a 500 ms timer shows the
 * current file and progress throughout.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;
using System.Text;

namespace CSDemo
{
	/// <summary>
	/// Summary description for FrmRecordDataCD.
	/// </summary>
	public class FrmRecordDataCD : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ListView listFile;
		private System.Windows.Forms.Button btnAddFile;
		private System.Windows.Forms.Button btnAddfolder;
		private System.Windows.Forms.Button btnDeletefile;
		private System.Windows.Forms.Button btnClearFile;
		private System.Windows.Forms.Label lbCurrentFile;
		private System.Windows.Forms.Label lbRecordProgress;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Button btnWriteDataCD;
		private System.Windows.Forms.Button btnStopWrite;
		private System.Windows.Forms.Timer timer1;
		private System.ComponentModel.IContainer components;
		private Thread r_Thread;
		[DllImport("kernel32", EntryPoint="DeleteFile")] public static extern uint DeleteFile(string name);

		public FrmRecordDataCD()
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
			this.listFile = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.btnAddFile = new System.Windows.Forms.Button();
			this.btnAddfolder = new System.Windows.Forms.Button();
			this.btnDeletefile = new System.Windows.Forms.Button();
			this.btnClearFile = new System.Windows.Forms.Button();
			this.lbCurrentFile = new System.Windows.Forms.Label();
			this.lbRecordProgress = new System.Windows.Forms.Label();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.btnWriteDataCD = new System.Windows.Forms.Button();
			this.btnStopWrite = new System.Windows.Forms.Button();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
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
			this.listFile.TabIndex = 0;
			this.listFile.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "源文件/文件夹";
			this.columnHeader1.Width = 180;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "光盘中的父目录";
			this.columnHeader2.Width = 120;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "是否文件夹";
			this.columnHeader3.Width = 150;
			// 
			// btnAddFile
			// 
			this.btnAddFile.Location = new System.Drawing.Point(392, 16);
			this.btnAddFile.Name = "btnAddFile";
			this.btnAddFile.Size = new System.Drawing.Size(104, 24);
			this.btnAddFile.TabIndex = 1;
			this.btnAddFile.Text = "添加文件";
			this.btnAddFile.Click += new System.EventHandler(this.btnAddFile_Click);
			// 
			// btnAddfolder
			// 
			this.btnAddfolder.Location = new System.Drawing.Point(392, 56);
			this.btnAddfolder.Name = "btnAddfolder";
			this.btnAddfolder.Size = new System.Drawing.Size(104, 24);
			this.btnAddfolder.TabIndex = 2;
			this.btnAddfolder.Text = "添加文件夹";
			this.btnAddfolder.Click += new System.EventHandler(this.btnAddfolder_Click);
			// 
			// btnDeletefile
			// 
			this.btnDeletefile.Location = new System.Drawing.Point(392, 152);
			this.btnDeletefile.Name = "btnDeletefile";
			this.btnDeletefile.Size = new System.Drawing.Size(104, 24);
			this.btnDeletefile.TabIndex = 3;
			this.btnDeletefile.Text = "删除文件";
			this.btnDeletefile.Click += new System.EventHandler(this.btnDeletefile_Click);
			// 
			// btnClearFile
			// 
			this.btnClearFile.Location = new System.Drawing.Point(392, 192);
			this.btnClearFile.Name = "btnClearFile";
			this.btnClearFile.Size = new System.Drawing.Size(104, 24);
			this.btnClearFile.TabIndex = 4;
			this.btnClearFile.Text = "清除所有文件";
			this.btnClearFile.Click += new System.EventHandler(this.btnClearFile_Click);
			// 
			// lbCurrentFile
			// 
			this.lbCurrentFile.Location = new System.Drawing.Point(8, 232);
			this.lbCurrentFile.Name = "lbCurrentFile";
			this.lbCurrentFile.Size = new System.Drawing.Size(480, 16);
			this.lbCurrentFile.TabIndex = 5;
			this.lbCurrentFile.Text = "当前刻录的文件:";
			// 
			// lbRecordProgress
			// 
			this.lbRecordProgress.Location = new System.Drawing.Point(8, 256);
			this.lbRecordProgress.Name = "lbRecordProgress";
			this.lbRecordProgress.Size = new System.Drawing.Size(120, 16);
			this.lbRecordProgress.TabIndex = 6;
			this.lbRecordProgress.Text = "刻录进度";
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(136, 256);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(352, 13);
			this.progressBar1.Step = 1;
			this.progressBar1.TabIndex = 7;
			// 
			// btnWriteDataCD
			// 
			this.btnWriteDataCD.Location = new System.Drawing.Point(80, 304);
			this.btnWriteDataCD.Name = "btnWriteDataCD";
			this.btnWriteDataCD.Size = new System.Drawing.Size(128, 29);
			this.btnWriteDataCD.TabIndex = 8;
			this.btnWriteDataCD.Text = "刻录数据光盘";
			this.btnWriteDataCD.Click += new System.EventHandler(this.btnWriteDataCD_Click);
			// 
			// btnStopWrite
			// 
			this.btnStopWrite.Location = new System.Drawing.Point(288, 304);
			this.btnStopWrite.Name = "btnStopWrite";
			this.btnStopWrite.Size = new System.Drawing.Size(128, 29);
			this.btnStopWrite.TabIndex = 9;
			this.btnStopWrite.Text = "停止刻录";
			this.btnStopWrite.Click += new System.EventHandler(this.btnStopWrite_Click);
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			this.timer1.Interval = 500;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// FrmRecordDataCD
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(504, 357);
			this.Controls.Add(this.btnStopWrite);
			this.Controls.Add(this.btnWriteDataCD);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.lbRecordProgress);
			this.Controls.Add(this.lbCurrentFile);
			this.Controls.Add(this.btnClearFile);
			this.Controls.Add(this.btnDeletefile);
			this.Controls.Add(this.btnAddfolder);
			this.Controls.Add(this.btnAddFile);
			this.Controls.Add(this.listFile);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmRecordDataCD";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Record Data CD";
			this.Closed += new System.EventHandler(this.FrmRecordDataCD_Closed);
			this.ResumeLayout(false);

		}
		#endregion

		//添加文件
		private void btnAddFile_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "All files (*.*)|*.*";
			if ( dlg.ShowDialog() == DialogResult.Cancel ) 
				return; 

			// The file joins the library's set under the root directory; if the call does not
			// return 1, the list is left unchanged.
			if (Interface.Rec_AddFiles(dlg.FileName, "\\", false) != 1)  return;
				
			//将添加的文件加入List中
			ListViewItem viewItem = new ListViewItem();
			viewItem.Text = dlg.FileName;
			viewItem.SubItems.Add("\\");
			// An empty third column marks a file; btnDeletefile_Click reads this column to choose
			// the folder flag.
			viewItem.SubItems.Add("");
			listFile.Items.Add(viewItem);

		}

		//添加文件夹
		private void btnAddfolder_Click(object sender, System.EventArgs e)
		{
			SelectFolder Dlg = new SelectFolder();		
			if (Dlg.ShowDlg() == DialogResult.Cancel) 
				return;

			// The folder path from the dialog is registered the same way as a file, under the
			// root.
			if (Interface.Rec_AddFiles(Dlg.GetPath(), "\\", false) != 1)  return;
				
			//将添加的文件加入List中
			ListViewItem viewItem = new ListViewItem();
			viewItem.Text = Dlg.GetPath();
			viewItem.SubItems.Add("\\");
			// "T" marks a folder, which btnDeletefile_Click later passes as true to
			// Rec_DeleteFiles.
			viewItem.SubItems.Add("T");
			listFile.Items.Add(viewItem);

		}

		//删除文件
		private void btnDeletefile_Click(object sender, System.EventArgs e)
		{
			if (listFile.Items.Count == 0)   return;
			if (listFile.SelectedItems.Count == 0)  return;

			string strFile = listFile.SelectedItems[0].Text;
			bool bFolder = false;
			if (listFile.SelectedItems[0].SubItems[2].Text == "T")
				bFolder = true;

			// The library entry is removed first, and if that call fails the row stays, so the
			// list still matches the set.
			if (Interface.Rec_DeleteFiles(strFile, bFolder) != 1) 
				return;

			listFile.SelectedItems[0].Remove();
		}

		//清除文
		private void btnClearFile_Click(object sender, System.EventArgs e)
		{
			if (listFile.Items.Count == 0)   return;

			// As with deleting, the list is cleared only after the library has cleared its set.
			if ( Interface.Rec_ClearFiles() != 1) 
				return;

			listFile.Items.Clear();
		}

		//刻录数据光盘
		private void btnWriteDataCD_Click(object sender, System.EventArgs e)
		{
			// A burn still running keeps the drive; a second click starts no other one.
			if (listFile.Items.Count == 0 || (r_Thread != null && r_Thread.IsAlive))   return;

			r_Thread = new Thread(new ThreadStart(BurningThread));
			r_Thread.IsBackground = true; //background thread
			r_Thread.Start();

		}

		private void BurningThread()
		{
			timer1.Start();

			// When the disc check fails, nothing is written, but the write is still closed and the
			// form still closes.
			if (Interface.JudgeDisc()) 
            {
                // Burns the set built up by the add and delete buttons inside the library; the
                // list view itself is never passed.
                Interface.Rec_WriteDataCDEx("TestCD", false, false, true, true);
            }

			Interface.Rec_WriteClose();
			
			timer1.Stop();

			// Closing fires FrmRecordDataCD_Closed, which clears the library's file set. The form
			// is closed on its own thread, unless it was closed already.
			if (IsHandleCreated)
				Invoke(new MethodInvoker(Close));
		}

		//停止刻录
		private void btnStopWrite_Click(object sender, System.EventArgs e)
		{
			Interface.Rec_StopWrite();
		}



		private void FrmRecordDataCD_Closed(object sender, System.EventArgs e)
		{
			// Empties the library's set so that a later form starts with no files. This runs
			// whether the user or BurningThread closes the form.
			Interface.Rec_ClearFiles();
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// The 260-byte buffer receives the name; the text is cut at the first zero byte before
			// it is shown.
			byte[] FileName = new byte[260];
			Interface.Rec_WriteGetCurrBurnFileName(FileName);
			string strFileName = Encoding.Default.GetString(FileName);
			strFileName = strFileName.Substring(0, strFileName.IndexOf("\0"));
			lbCurrentFile.Text = strFileName;
			
			// The value is assigned as-is, so it must lie in the bar's default range of 0 to 100.
			progressBar1.Value = Interface.Rec_WriteGetProgress(); 
		}

	}
}
