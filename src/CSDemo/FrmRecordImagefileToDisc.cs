/*
 * Burns one chosen .iso image file to disc on a background thread. The disc is checked on the UI
 * thread before the thread starts, and the trimmed path is passed to the thread in m_sImageFile.
 * The thread starts timer1, writes the image through Interface, closes the write, stops the timer
 * if the form still has a handle, and unloads. Each timer tick reads the write progress into the
 * bar, and the stop button calls Interface.Rec_StopWrite.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
namespace CSDemo
{
	public class FrmRecordImagefileToDisc : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtFile;
		private System.Windows.Forms.Button btnSel;
		private System.Windows.Forms.Button btnWrite;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Label lbRecordProgress;
		private System.Windows.Forms.Button btnStopWrite;
		private System.Windows.Forms.Timer timer1;
		private System.ComponentModel.IContainer components;
		private Thread MyThread;
		/// <summary>
		/// Written on the UI thread just before the burn thread starts, and read only by that
		/// thread.
		/// </summary>
		private string m_sImageFile = "";
	
		public FrmRecordImagefileToDisc()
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
			this.label1 = new System.Windows.Forms.Label();
			this.txtFile = new System.Windows.Forms.TextBox();
			this.btnSel = new System.Windows.Forms.Button();
			this.btnWrite = new System.Windows.Forms.Button();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.lbRecordProgress = new System.Windows.Forms.Label();
			this.btnStopWrite = new System.Windows.Forms.Button();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point( 8, 8 );
			this.label1.Name = "label1";
			this.label1.TabIndex = 0;
			this.label1.Text = "镜像文件名";
			this.label1.Size = new System.Drawing.Size( 184, 16 );
			// 
			// txtFile
			// 
			this.txtFile.Location = new System.Drawing.Point( 8, 32 );
			this.txtFile.Name = "txtFile";
			this.txtFile.Size = new System.Drawing.Size( 336, 21 );
			this.txtFile.TabIndex = 1;
			this.txtFile.Text = "";
			// 
			// btnSel
			// 
			this.btnSel.Location = new System.Drawing.Point( 349, 32 );
			this.btnSel.Name = "btnSel";
			this.btnSel.TabIndex = 2;
			this.btnSel.Text = "...";
			this.btnSel.Size = new System.Drawing.Size( 29, 24 );
			this.btnSel.Click += new System.EventHandler( this.btnSel_Click );
			// 
			// btnWrite
			// 
			this.btnWrite.Location = new System.Drawing.Point( 24, 112 );
			this.btnWrite.Name = "btnWrite";
			this.btnWrite.TabIndex = 31;
			this.btnWrite.Text = "刻录镜像文件";
			this.btnWrite.Size = new System.Drawing.Size( 128, 29 );
			this.btnWrite.Click += new System.EventHandler( this.btnWrite_Click );
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point( 136, 64 );
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size( 240, 13 );
			this.progressBar1.Step = 1;
			this.progressBar1.TabIndex = 30;
			// 
			// lbRecordProgress
			// 
			this.lbRecordProgress.Location = new System.Drawing.Point( 8, 64 );
			this.lbRecordProgress.Name = "lbRecordProgress";
			this.lbRecordProgress.Text = "刻录进度";
			this.lbRecordProgress.Size = new System.Drawing.Size( 120, 16 );
			this.lbRecordProgress.TabIndex = 29;
			// 
			// btnStopWrite
			// 
			this.btnStopWrite.Location = new System.Drawing.Point( 224, 112 );
			this.btnStopWrite.Name = "btnStopWrite";
			this.btnStopWrite.TabIndex = 32;
			this.btnStopWrite.Text = "停止刻录";
			this.btnStopWrite.Size = new System.Drawing.Size( 128, 29 );
			this.btnStopWrite.Click += new System.EventHandler( this.btnStopWrite_Click );
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			this.timer1.Tick += new System.EventHandler( this.timer1_Tick );
			// 
			// FrmRecordImagefileToDisc
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size( 6, 14 );
			this.ClientSize = new System.Drawing.Size( 386, 183 );
			this.Controls.Add( this.progressBar1 );
			this.Controls.Add( this.lbRecordProgress );
			this.Controls.Add( this.btnStopWrite );
			this.Controls.Add( this.btnSel );
			this.Controls.Add( this.txtFile );
			this.Controls.Add( this.label1 );
			this.Controls.Add( this.btnWrite );
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmRecordImagefileToDisc";
			this.Text = "Record Image file to Disc";
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ShowInTaskbar = false;
			this.ResumeLayout( false );

		}
		#endregion

		private void btnSel_Click( object sender, System.EventArgs e )
		{
			System.Windows.Forms.OpenFileDialog fileDlg = new System.Windows.Forms.OpenFileDialog();
			fileDlg.Filter = "image files(*.iso)|*.iso";
			if( fileDlg.ShowDialog() == DialogResult.Cancel )
				return;

			// This only fills the text box; the path is trimmed and checked when Write is clicked.
			txtFile.Text = fileDlg.FileName;
		}

		private void timer1_Tick( object sender, System.EventArgs e )
		{
			byte[] szFileName = new byte[260];			
			Interface.Rec_WriteGetCurrBurnFileName(szFileName);
			
			string s = System.Text.Encoding.Default.GetString( szFileName );
			s = s.Substring( 0, s.IndexOf("\0") );
			// The bar has no Minimum or Maximum set, so it keeps the default range of 0 to 100.
			progressBar1.Value = Interface.Rec_WriteGetProgress();        
		}
  
		private void btnWrite_Click( object sender, System.EventArgs e )
		{
			// The trimmed path is written back, and that text is checked and handed to the burn
			// thread.
			txtFile.Text = txtFile.Text.Trim();
			// A burn still running keeps the drive; a second click starts no other one.
			if( txtFile.Text.Length == 0 || (MyThread != null && MyThread.IsAlive) )
				return;

			// Unlike the list forms, the disc is checked here before any thread exists; on failure
			// nothing starts and Rec_Unload is not called.
			if(!Interface.JudgeDisc())
				return;
			// The text box belongs to the UI thread; the burn thread takes the name from here.
			m_sImageFile = txtFile.Text;
			MyThread = new Thread( new ThreadStart(BurningThread) );
			// A background thread lets the process exit without waiting for the burn.
			MyThread.IsBackground = true;
			MyThread.Start();
		}
		private void BurningThread()
		{
			// The timer is started and stopped on the UI thread, whose messages make it tick.
			Invoke( new MethodInvoker( timer1.Start ) );
			// The second argument is passed as the literal false.
			Interface.Rec_WriteImageToCD( m_sImageFile, false );
			Interface.Rec_WriteClose();
			// Invoke needs a window handle, so the timer stop is skipped once the form is gone.
			if( IsHandleCreated )
				Invoke( new MethodInvoker( timer1.Stop ) );
			// Runs after the write is closed, whether or not the form is still open.
			Interface.Rec_Unload();
		}

		private void btnStopWrite_Click( object sender, System.EventArgs e )
		{
			// Requests the stop and returns at once, without waiting for the burn thread.
			Interface.Rec_StopWrite();
		}

	}
}
