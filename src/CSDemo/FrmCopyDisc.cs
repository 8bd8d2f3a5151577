using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Text;

namespace CSDemo
{
	/// <summary>
	/// Copies the disc of a source recorder, picked from Form1's list, onto the disc of the
	/// current recorder (the target that Form1 hands in).
	/// </summary>
	public class FrmCopyDisc : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cbSourceList;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtTarget;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtTempFile;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Label lbCopyProgress;
		private System.Windows.Forms.Button btnCopy;
		private System.Windows.Forms.Button btnStop;
		private System.Windows.Forms.Timer timer1;
		private System.ComponentModel.IContainer components;
		public string m_sTargetMachineName = "";
		public string m_sTargetRecorderDriver = "";
		public string m_sTargetSocketPort = "0";
		public System.Windows.Forms.ComboBox m_cbTarDeviceList;
		private string m_sSourceName = "";
		private string m_sTempFile = "";
		private Thread MyThread;

		public FrmCopyDisc()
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
			this.cbSourceList = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtTarget = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.txtTempFile = new System.Windows.Forms.TextBox();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.lbCopyProgress = new System.Windows.Forms.Label();
			this.btnCopy = new System.Windows.Forms.Button();
			this.btnStop = new System.Windows.Forms.Button();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point( 8, 12 );
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size( 96, 16 );
			this.label1.TabIndex = 0;
			this.label1.Text = "源光驱:";
			// 
			// cbSourceList
			// 
			this.cbSourceList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSourceList.Location = new System.Drawing.Point( 112, 8 );
			this.cbSourceList.Name = "cbSourceList";
			this.cbSourceList.Size = new System.Drawing.Size( 264, 20 );
			this.cbSourceList.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point( 8, 44 );
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size( 96, 16 );
			this.label2.TabIndex = 2;
			this.label2.Text = "目标光驱:";
			// 
			// txtTarget
			// 
			this.txtTarget.Location = new System.Drawing.Point( 112, 40 );
			this.txtTarget.Name = "txtTarget";
			this.txtTarget.ReadOnly = true;
			this.txtTarget.Size = new System.Drawing.Size( 264, 21 );
			this.txtTarget.TabIndex = 3;
			this.txtTarget.Text = "";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point( 8, 76 );
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size( 96, 16 );
			this.label3.TabIndex = 4;
			this.label3.Text = "临时镜像文件:";
			// 
			// txtTempFile
			// 
			this.txtTempFile.Location = new System.Drawing.Point( 112, 72 );
			this.txtTempFile.Name = "txtTempFile";
			this.txtTempFile.Size = new System.Drawing.Size( 264, 21 );
			this.txtTempFile.TabIndex = 5;
			this.txtTempFile.Text = "";
			// 
			// lbCopyProgress
			// 
			this.lbCopyProgress.Location = new System.Drawing.Point( 8, 108 );
			this.lbCopyProgress.Name = "lbCopyProgress";
			this.lbCopyProgress.Size = new System.Drawing.Size( 96, 16 );
			this.lbCopyProgress.TabIndex = 6;
			this.lbCopyProgress.Text = "复制进度";
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point( 112, 108 );
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size( 264, 13 );
			this.progressBar1.Step = 1;
			this.progressBar1.TabIndex = 7;
			// 
			// btnCopy
			// 
			this.btnCopy.Location = new System.Drawing.Point( 40, 140 );
			this.btnCopy.Name = "btnCopy";
			this.btnCopy.Size = new System.Drawing.Size( 128, 29 );
			this.btnCopy.TabIndex = 8;
			this.btnCopy.Text = "复制盘片";
			this.btnCopy.Click += new System.EventHandler( this.btnCopy_Click );
			// 
			// btnStop
			// 
			this.btnStop.Location = new System.Drawing.Point( 216, 140 );
			this.btnStop.Name = "btnStop";
			this.btnStop.Size = new System.Drawing.Size( 128, 29 );
			this.btnStop.TabIndex = 9;
			this.btnStop.Text = "停止复制";
			this.btnStop.Click += new System.EventHandler( this.btnStop_Click );
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			this.timer1.Tick += new System.EventHandler( this.timer1_Tick );
			// 
			// FrmCopyDisc
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size( 6, 14 );
			this.ClientSize = new System.Drawing.Size( 386, 185 );
			this.Controls.Add( this.btnStop );
			this.Controls.Add( this.btnCopy );
			this.Controls.Add( this.progressBar1 );
			this.Controls.Add( this.lbCopyProgress );
			this.Controls.Add( this.txtTempFile );
			this.Controls.Add( this.label3 );
			this.Controls.Add( this.txtTarget );
			this.Controls.Add( this.label2 );
			this.Controls.Add( this.cbSourceList );
			this.Controls.Add( this.label1 );
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmCopyDisc";
			this.Text = "Copy Disc";
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler( this.FrmCopyDisc_Load );
			this.ResumeLayout( false );

		}
		#endregion

		private void FrmCopyDisc_Load( object sender, System.EventArgs e )
		{
			foreach( object item in m_cbTarDeviceList.Items )
				cbSourceList.Items.Add( item );
			if( cbSourceList.Items.Count > 0 )
				cbSourceList.SelectedIndex = 0;
			txtTarget.Text = m_cbTarDeviceList.Text;
		}

		private void btnCopy_Click( object sender, System.EventArgs e )
		{
			// A copy still running keeps both drives; a second click starts no other one.
			if( cbSourceList.SelectedIndex < 0 || (MyThread != null && MyThread.IsAlive) )
				return;
			m_sSourceName = cbSourceList.Text;
			m_sTempFile = txtTempFile.Text.Trim();
			MyThread = new Thread( new ThreadStart(CopyThread) );
			MyThread.IsBackground = true;
			MyThread.Start();
		}

		private void CopyThread()
		{
			// The timer is started and stopped on the UI thread, whose messages make it tick.
			this.Invoke( new MethodInvoker( timer1.Start ) );
			// The temporary image file goes to the library as NUL-terminated bytes, or null.
			byte[] byTempFile = null;
			if( m_sTempFile != "" )
				byTempFile = Encoding.Default.GetBytes( m_sTempFile + "\0" );
			int iResult;
			if( m_sSourceName.IndexOf("[") < 0 && m_sTargetMachineName == "" )//both local
			{
				byte bySourceID = (byte)(m_sSourceName.ToUpper()[0] - 'A');
				byte byTargetID = (byte)(m_sTargetRecorderDriver.ToUpper()[0] - 'A');
				iResult = Interface.Rec_CopyDisc( bySourceID, byTargetID, byTempFile );
			}
			else
			{
				string sSourceMachineName = "", sSourceRecorderDriver, sSourceSocketPort = "0";
				if( m_sSourceName.IndexOf("[") < 0 )//local source
					sSourceRecorderDriver = m_sSourceName.ToUpper().Substring(0, 1);
				else
				{
					// Parsed as Form1 parses its network entries: "[machine] E: product {port}".
					int iIndex1 = m_sSourceName.IndexOf("[");
					int iIndex2 = m_sSourceName.IndexOf("]");
					sSourceMachineName = m_sSourceName.Substring(iIndex1+1, iIndex2-iIndex1-1);
					iIndex1 = m_sSourceName.IndexOf("]");
					iIndex2 = m_sSourceName.IndexOf(":");
					sSourceRecorderDriver = m_sSourceName.Substring(iIndex1+1, iIndex2-iIndex1-1).Trim();
					iIndex1 = m_sSourceName.IndexOf("{");
					iIndex2 = m_sSourceName.IndexOf("}");
					sSourceSocketPort = m_sSourceName.Substring(iIndex1+1, iIndex2-iIndex1-1);
				}
				iResult = Interface.Rec_CopyDiscNet( sSourceMachineName, sSourceRecorderDriver, Int64.Parse(sSourceSocketPort),
					m_sTargetMachineName, m_sTargetRecorderDriver, long.Parse(m_sTargetSocketPort), byTempFile );
			}
			// A dialog closed meanwhile has nothing left to show.
			if( !IsHandleCreated )
				return;
			this.Invoke( new MethodInvoker(delegate
			{
				timer1.Stop();
				progressBar1.Value = Interface.Rec_CopyDiscGetProgress();
				if( iResult == 0 )
					MessageBox.Show( "Copy disc over!", "Info" );
				else
					MessageBox.Show( "Copy disc failed, error code " + iResult, "Info" );
			}) );
		}

		private void timer1_Tick( object sender, System.EventArgs e )
		{
			progressBar1.Value = Interface.Rec_CopyDiscGetProgress();
		}

		private void btnStop_Click( object sender, System.EventArgs e )
		{
			Interface.Rec_CopyStop();
		}
	}
}
