/*
 * Saves one audio track to an mp3 or wave file: the typed track number, the chosen file name and
 * m_DeviceID are passed to Interface.Rec_SaveAudioTrack.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CSDemo
{
	public class FrmSaveAudioTrackToMp3 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtIndex;
		private System.Windows.Forms.Button btnSave;
		/// <summary>
		/// Public so the caller can set it before showing the form; if it is never set, 0 is
		/// passed.
		/// </summary>
		public byte m_DeviceID = 0;
		private System.ComponentModel.Container components = null;

		public FrmSaveAudioTrackToMp3()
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
			this.label1 = new System.Windows.Forms.Label();
			this.txtIndex = new System.Windows.Forms.TextBox();
			this.btnSave = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point( 36, 20 );
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size( 48, 16 );
			this.label1.TabIndex = 0;
			this.label1.Text = "轨道号:";
			// 
			// txtIndex
			// 
			this.txtIndex.Location = new System.Drawing.Point( 96, 16 );
			this.txtIndex.Name = "txtIndex";
			this.txtIndex.Size = new System.Drawing.Size( 144, 21 );
			this.txtIndex.TabIndex = 1;
			this.txtIndex.Text = "";
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point( 88, 72 );
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size( 120, 26 );
			this.btnSave.TabIndex = 2;
			this.btnSave.Text = "保存音乐光盘轨道";
			this.btnSave.Click += new System.EventHandler( this.btnSave_Click );
			// 
			// FrmSaveAudioTrackToMp3
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size( 6, 14 );
			this.ClientSize = new System.Drawing.Size( 290, 135 );
			this.Controls.Add( this.btnSave );
			this.Controls.Add( this.txtIndex );
			this.Controls.Add( this.label1 );
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmSaveAudioTrackToMp3";
			this.Text = "Save Audio Track to Mp3 or wave file";
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ShowInTaskbar = false;
			this.ResumeLayout( false );

		}
		#endregion

		private void btnSave_Click( object sender, System.EventArgs e )
		{
			// An empty box, or text that is not a whole number, is rejected here.
			int iTrack;
			// Any whole number passes on, including 0 and negative values, because no range check
			// is made here.
			if( !int.TryParse(txtIndex.Text, out iTrack) )
			{
				System.Windows.Forms.MessageBox.Show("Please input the track number!","Info");
				return;
			}
			// The using block disposes the dialog on both the cancel path and the save path.
			using( System.Windows.Forms.SaveFileDialog fileDlg = 
				new System.Windows.Forms.SaveFileDialog() )
			{
				fileDlg.Filter = "mp3 or wave file (*.mp3, *.wav)|*.mp3;*.wav";
				if( fileDlg.ShowDialog() == DialogResult.Cancel )
					return;

				string strFile = fileDlg.FileName;
				// Runs on the UI thread, so the form does not respond until this call returns.
				Interface.Rec_SaveAudioTrack(m_DeviceID, iTrack, strFile); 
			}
		}
	}
}
