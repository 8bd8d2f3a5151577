/*
 * Runs the main window of a demo for a disc recording library, reached through the Interface
 * class. On load it fills a drop-down with recorders. Local CD-ROM drives that report all three
 * write modes are named by drive, vendor and product. Network recorders found on one socket port
 * are named "[machine] letter: product {port}". Start parses the selected entry back into its
 * parts and makes it the current device, and it runs again on every selection change, so device
 * menu commands act on the last selected entry.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using System.Runtime.InteropServices;

namespace CSDemo
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem mLoad;
		private System.Windows.Forms.MenuItem mUnLoad;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem mEraseDisc;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem mGetDiscInfo;
		private System.Windows.Forms.MenuItem mIsDeviceReady;
		private System.Windows.Forms.MenuItem mGetVendorString;
		private System.Windows.Forms.MenuItem mGetCDSpeed;
		private System.Windows.Forms.MenuItem mGetSupportWriteMode;
		private System.Windows.Forms.MenuItem mGetAudioFileInfo;
		private System.Windows.Forms.MenuItem mGetTrackInfo;
		private System.Windows.Forms.MenuItem menuItem12;
		private System.Windows.Forms.MenuItem mSaveAudioTrack;
		private System.Windows.Forms.MenuItem menuItem14;
		private System.Windows.Forms.MenuItem mExit;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.MenuItem mRecordFunction;
		private System.Windows.Forms.MenuItem mRecordDataCD;
		private System.Windows.Forms.MenuItem mRecordAudioCD;
		private System.Windows.Forms.MenuItem mRecordVideoCD;
		private System.Windows.Forms.MenuItem mRecordDVDVideo;
		private System.Windows.Forms.MenuItem mRecordimagefiletodisc;
		private System.Windows.Forms.MenuItem mCopydisc;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem mHelp;
		private System.Windows.Forms.MenuItem mWWW;
		private System.Windows.Forms.MenuItem mMailTo;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem mBuy;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem mAbout;
		private System.Windows.Forms.MenuItem mConnect;
		private System.Windows.Forms.MenuItem menuItem5;
		/// <summary>
		/// Holds every recorder entry as display text, and that text is the only record of each
		/// device. Start, the track, save and copy handlers all parse it back into drive letter,
		/// machine and port. Its item count also gates most device commands.
		/// </summary>
		private System.Windows.Forms.ComboBox cbDriverList;

		//Win32 API
		[DllImport("kernel32" ,EntryPoint="GetDriveType")] 
		public static extern uint GetDriverType(string name); 
		/// <summary>
		/// Used by the help menu items to open a file, web page or mail link with the shell's
		/// registered handler.
		/// </summary>
		[DllImport("shell32.dll",EntryPoint="ShellExecute")]
			public static extern int ShellExecute(IntPtr hwnd, String lpszOp, String lpszFile, String lpszParams, String lpszDir, int FsShowCmd);

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Form1()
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
			// Child components are released only on an explicit Dispose call, following the usual
			// disposing pattern.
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.mConnect = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.mLoad = new System.Windows.Forms.MenuItem();
			this.mUnLoad = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.mEraseDisc = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.mGetDiscInfo = new System.Windows.Forms.MenuItem();
			this.mIsDeviceReady = new System.Windows.Forms.MenuItem();
			this.mGetVendorString = new System.Windows.Forms.MenuItem();
			this.mGetCDSpeed = new System.Windows.Forms.MenuItem();
			this.mGetSupportWriteMode = new System.Windows.Forms.MenuItem();
			this.mGetAudioFileInfo = new System.Windows.Forms.MenuItem();
			this.mGetTrackInfo = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.mSaveAudioTrack = new System.Windows.Forms.MenuItem();
			this.menuItem14 = new System.Windows.Forms.MenuItem();
			this.mExit = new System.Windows.Forms.MenuItem();
			this.mRecordFunction = new System.Windows.Forms.MenuItem();
			this.mRecordDataCD = new System.Windows.Forms.MenuItem();
			this.mRecordAudioCD = new System.Windows.Forms.MenuItem();
			this.mRecordVideoCD = new System.Windows.Forms.MenuItem();
			this.mRecordDVDVideo = new System.Windows.Forms.MenuItem();
			this.mRecordimagefiletodisc = new System.Windows.Forms.MenuItem();
			this.mCopydisc = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.mHelp = new System.Windows.Forms.MenuItem();
			this.mWWW = new System.Windows.Forms.MenuItem();
			this.mMailTo = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.mBuy = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.mAbout = new System.Windows.Forms.MenuItem();
			this.cbDriverList = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(8, 40);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(424, 296);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem1,
																					  this.mRecordFunction,
																					  this.menuItem3});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mConnect,
																					  this.menuItem5,
																					  this.mLoad,
																					  this.mUnLoad,
																					  this.menuItem2,
																					  this.mEraseDisc,
																					  this.menuItem4,
																					  this.mGetDiscInfo,
																					  this.mIsDeviceReady,
																					  this.mGetVendorString,
																					  this.mGetCDSpeed,
																					  this.mGetSupportWriteMode,
																					  this.mGetAudioFileInfo,
																					  this.mGetTrackInfo,
																					  this.menuItem12,
																					  this.mSaveAudioTrack,
																					  this.menuItem14,
																					  this.mExit});
			this.menuItem1.Text = "设备";
			// 
			// mConnect
			// 
			this.mConnect.Index = 0;
			this.mConnect.Text = "连接网络刻录服务器";
			this.mConnect.Click += new System.EventHandler(this.mConnect_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 1;
			this.menuItem5.Text = "-";
			// 
			// mLoad
			// 
			this.mLoad.Index = 2;
			this.mLoad.Text = "弹进光盘";
			this.mLoad.Click += new System.EventHandler(this.mLoad_Click);
			// 
			// mUnLoad
			// 
			this.mUnLoad.Index = 3;
			this.mUnLoad.Text = "弹出光盘";
			this.mUnLoad.Click += new System.EventHandler(this.mUnload_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 4;
			this.menuItem2.Text = "-";
			// 
			// mEraseDisc
			// 
			this.mEraseDisc.Index = 5;
			this.mEraseDisc.Text = "搽除可搽写盘片";
			this.mEraseDisc.Click += new System.EventHandler(this.mEraseDisc_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 6;
			this.menuItem4.Text = "-";
			// 
			// mGetDiscInfo
			// 
			this.mGetDiscInfo.Index = 7;
			this.mGetDiscInfo.Text = "得到盘片信息";
			this.mGetDiscInfo.Click += new System.EventHandler(this.mGetDiscInfo_Click);
			// 
			// mIsDeviceReady
			// 
			this.mIsDeviceReady.Index = 8;
			this.mIsDeviceReady.Text = "判断设备是否准备好";
			this.mIsDeviceReady.Click += new System.EventHandler(this.mIsDeviceReady_Click);
			// 
			// mGetVendorString
			// 
			this.mGetVendorString.Index = 9;
			this.mGetVendorString.Text = "得到设备标识";
			this.mGetVendorString.Click += new System.EventHandler(this.mGetVendorString_Click);
			// 
			// mGetCDSpeed
			// 
			this.mGetCDSpeed.Index = 10;
			this.mGetCDSpeed.Text = "得到盘片速度";
			this.mGetCDSpeed.Click += new System.EventHandler(this.mGetCDSpeed_Click);
			// 
			// mGetSupportWriteMode
			// 
			this.mGetSupportWriteMode.Index = 11;
			this.mGetSupportWriteMode.Text = "得到支持的写模式";
			this.mGetSupportWriteMode.Click += new System.EventHandler(this.mGetSupportWriteMode_Click);
			// 
			// mGetAudioFileInfo
			// 
			this.mGetAudioFileInfo.Index = 12;
			this.mGetAudioFileInfo.Text = "得到音乐文件信息";
			this.mGetAudioFileInfo.Click += new System.EventHandler(this.mGetAudioFileInfo_Click);
			// 
			// mGetTrackInfo
			// 
			this.mGetTrackInfo.Index = 13;
			this.mGetTrackInfo.Text = "得到盘片轨道信息";
			this.mGetTrackInfo.Click += new System.EventHandler(this.mGetTrackInfo_Click);
			// 
			// menuItem12
			// 
			this.menuItem12.Index = 14;
			this.menuItem12.Text = "-";
			// 
			// mSaveAudioTrack
			// 
			this.mSaveAudioTrack.Index = 15;
			this.mSaveAudioTrack.Text = "保存音乐光盘轨道为mp3文件";
			this.mSaveAudioTrack.Click += new System.EventHandler(this.mSaveAudioTrack_Click);
			// 
			// menuItem14
			// 
			this.menuItem14.Index = 16;
			this.menuItem14.Text = "-";
			// 
			// mExit
			// 
			this.mExit.Index = 17;
			this.mExit.Text = "退出";
			this.mExit.Click += new System.EventHandler(this.mExit_Click);
			// 
			// mRecordFunction
			// 
			this.mRecordFunction.Index = 1;
			this.mRecordFunction.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.mRecordDataCD,
																							this.mRecordAudioCD,
																							this.mRecordVideoCD,
																							this.mRecordDVDVideo,
																							this.mRecordimagefiletodisc,
																							this.mCopydisc});
			this.mRecordFunction.Text = "刻录操作";
			// 
			// mRecordDataCD
			// 
			this.mRecordDataCD.Index = 0;
			this.mRecordDataCD.Text = "刻录数据光盘";
			this.mRecordDataCD.Click += new System.EventHandler(this.mRecordDataCD_Click);
			// 
			// mRecordAudioCD
			// 
			this.mRecordAudioCD.Index = 1;
			this.mRecordAudioCD.Text = "刻录音乐光盘";
			this.mRecordAudioCD.Click += new System.EventHandler(this.mRecordAudioCD_Click);
			// 
			// mRecordVideoCD
			// 
			this.mRecordVideoCD.Index = 2;
			this.mRecordVideoCD.Text = "刻录VCD(vcd影碟)光盘";
			this.mRecordVideoCD.Click += new System.EventHandler(this.mRecordVideoCD_Click);
			// 
			// mRecordDVDVideo
			// 
			this.mRecordDVDVideo.Index = 3;
			this.mRecordDVDVideo.Text = "刻录DVD影碟";
			this.mRecordDVDVideo.Click += new System.EventHandler(this.mRecordDVDVideo_Click);
			// 
			// mRecordimagefiletodisc
			// 
			this.mRecordimagefiletodisc.Index = 4;
			this.mRecordimagefiletodisc.Text = "刻录镜像文件(*.iso)到光盘";
			this.mRecordimagefiletodisc.Click += new System.EventHandler(this.mRecordimagefiletodisc_Click);
			// 
			// mCopydisc
			// 
			this.mCopydisc.Index = 5;
			this.mCopydisc.Text = "盘片复制";
			this.mCopydisc.Click += new System.EventHandler(this.mCopydisc_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 2;
			this.menuItem3.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mHelp,
																					  this.mWWW,
																					  this.mMailTo,
																					  this.menuItem8,
																					  this.mBuy,
																					  this.menuItem10,
																					  this.mAbout});
			this.menuItem3.Text = "帮助";
			// 
			// mHelp
			// 
			this.mHelp.Index = 0;
			this.mHelp.Text = "帮助";
			this.mHelp.Click += new System.EventHandler(this.mHelp_Click);
			// 
			// mWWW
			// 
			this.mWWW.Index = 1;
			this.mWWW.Text = "网址 www.discburner.example";
			this.mWWW.Click += new System.EventHandler(this.mWWW_Click);
			// 
			// mMailTo
			// 
			this.mMailTo.Index = 2;
			this.mMailTo.Text = "发送邮件 support@discburner.example";
			this.mMailTo.Click += new System.EventHandler(this.mMailTo_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 3;
			this.menuItem8.Text = "-";
			// 
			// mBuy
			// 
			this.mBuy.Index = 4;
			this.mBuy.Text = "价格及购买";
			this.mBuy.Click += new System.EventHandler(this.mBuy_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 5;
			this.menuItem10.Text = "-";
			// 
			// mAbout
			// 
			this.mAbout.Index = 6;
			this.mAbout.Text = "关于";
			this.mAbout.Click += new System.EventHandler(this.mAbout_Click);
			// 
			// cbDriverList
			// 
			this.cbDriverList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbDriverList.Location = new System.Drawing.Point(128, 5);
			this.cbDriverList.Name = "cbDriverList";
			this.cbDriverList.Size = new System.Drawing.Size(296, 20);
			this.cbDriverList.TabIndex = 1;
			this.cbDriverList.SelectedIndexChanged += new System.EventHandler(this.cbDriverList_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(40, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 16);
			this.label1.TabIndex = 2;
			this.label1.Text = "光驱选择:";
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(440, 339);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cbDriverList);
			this.Controls.Add(this.pictureBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Menu = this.mainMenu1;
			this.Name = "Form1";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "DVD&CD光盘刻录SDK(网络版)演示版";
			this.Load += new System.EventHandler(this.Form1_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// The form's message loop runs on this STA thread, which Windows Forms and the shell
			// calls need.
			Application.Run(new Form1());
		}
		private void mLoad_Click(object sender, System.EventArgs e)
		{
			// Acts on whatever device Start last set. Unlike most device commands, it runs even
			// when the list is empty.
			Interface.Rec_Load();
		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
			//add local recorders
			String [] sDriveNames = System.Environment.GetLogicalDrives(); 
			for (int i=0;i<sDriveNames.Length;i++)
			{
				if(GetDriverType(sDriveNames[i])!=5)//5: CDROM
					continue;
				// Rec_SetDriver also makes this drive the current device, so the write-mode and
				// vendor queries below read from it. The scan leaves the last accepted drive
				// current until Start sets the selected one.
				if (Interface.Rec_SetDriver(sDriveNames[i])!=1)
					continue;
				bool bSupportTAO=false,bSupportDAO=false,bSupportSAO=false;
				if(Interface.Rec_GetSupportedWriteModes(ref bSupportTAO,ref bSupportDAO,ref bSupportSAO)!=1)
					continue;
				// A drive is listed only if it supports TAO, DAO and SAO. Lacking any one of them
				// skips it.
				if((bSupportTAO==false)||(bSupportDAO==false)||(bSupportSAO==false))
					continue;
				string sVendor="",sProduct="";
				GetVendorString(ref sVendor,ref sProduct);
				// The entry is the two-character root followed directly by vendor and product,
				// with no '[', so Start treats it as local. For example, "E:\" with vendor "ACME"
				// and product "DVDRW" gives "E:ACMEDVDRW".
				string sName=sDriveNames[i].Substring(0,2)+sVendor+sProduct;
				cbDriverList.Items.Add(sName);
			}
			//add net recorders
			string sSocketPort="6660";
			// The port is kept as a string so the same text can be embedded in each network entry
			// name below.
			int iNum=Interface.Rec_GetNetRecorderNum(int.Parse(sSocketPort));
			if(iNum>0)
			{
				// Network recorder indices start at 1 and run to iNum inclusive.
				for(int i=1;i<=iNum;i++)
				{
					// These fixed-size buffers come back as NUL-terminated text. Each is decoded
					// with the system default code page and cut at its first NUL.
					byte [] byMachineName=new byte[32];
					byte [] byDriverLetter=new byte[8];
					byte [] byProductName=new byte[32];
					if(Interface.Rec_GetNetRecorderInfo(i,byMachineName,byDriverLetter,byProductName)!=1)
						continue;
					string sMachineName=System.Text.Encoding.Default.GetString(byMachineName);
					sMachineName=sMachineName.Substring(0,sMachineName.IndexOf("\0"));
					string sDriverLetter=System.Text.Encoding.Default.GetString(byDriverLetter);
					sDriverLetter=sDriverLetter.Substring(0,sDriverLetter.IndexOf("\0"));
					string sProductName=System.Text.Encoding.Default.GetString(byProductName);
					sProductName=sProductName.Substring(0,sProductName.IndexOf("\0"));
					// For machine PC1, letter E and product Writer this builds "[PC1] E: Writer
					// {6660}". Start and the copy and track handlers rely on the bracket, colon
					// and brace positions.
					string sName="["+sMachineName+"] "+sDriverLetter+": "+sProductName+" {"+sSocketPort+"}";
					cbDriverList.Items.Add(sName);
				}
			}
			//select highest priority
			if(cbDriverList.Items.Count>0)
				cbDriverList.SelectedIndex=0;
			// Setting SelectedIndex to 0 above already raised SelectedIndexChanged and so ran
			// Start once; this call repeats it. It is the only path that shows the no-device
			// message when the list is empty.
			Start();
		}
		/// <summary>
		/// Makes the selected entry the current device. With an empty list it only shows a message.
		/// </summary>
		private void Start()
		{	
			if(cbDriverList.Items.Count==0)
				MessageBox.Show("There is no any recordable device !","Info");
			else
			{
				int iIndex1,iIndex2;
				string sName=cbDriverList.Text;
				// Entries without '[' are local, and the whole entry text, vendor and product
				// included, is passed to Rec_SetDriver.
				if(sName.IndexOf("[")<0)//local recorder
				{
					if(Interface.Rec_SetDriver(sName)!=1)
						MessageBox.Show("Set device error!","Info");
				}
				else//net recorders
				{
					iIndex1=sName.IndexOf("[");
					iIndex2=sName.IndexOf("]");
					// For "[PC1] E: Writer {6660}", '[' is at 0 and ']' at 4, so this takes 3
					// characters from index 1, giving "PC1".
					string sMachineName=sName.Substring(iIndex1+1,iIndex2-iIndex1-1);
					iIndex1=sName.IndexOf("]");
					iIndex2=sName.IndexOf(":");
					// From ']' at 4 to the first ':' at 7 this takes " E", which Trim reduces to
					// "E".
					string sDriverLetter=sName.Substring(iIndex1+1,iIndex2-iIndex1-1);
					sDriverLetter=sDriverLetter.Trim();
					
					iIndex1=sName.IndexOf("{");
					iIndex2=sName.IndexOf("}");
					// The text between the braces, "6660" in the example, is parsed back into the
					// port number.
					string sSocketPort=sName.Substring(iIndex1+1,iIndex2-iIndex1-1);
					if(Interface.Rec_SetNetDriverEx(sMachineName,sDriverLetter,int.Parse(sSocketPort))!=1)
						MessageBox.Show("Set net device error!","Info");
				}
			}
		}
		private void mUnload_Click(object sender, System.EventArgs e)
		{
			// This and most device commands return at once when the list is empty, since no device
			// has been set.
			if(cbDriverList.Items.Count==0)
				return;
	
			Interface.Rec_Unload();
		}

		private void mEraseDisc_Click(object sender, System.EventArgs e)
		{
			if(cbDriverList.Items.Count==0)
				return;
	
			// Erasing starts only after the device reports ready. A failed erase shows no message.
			if(Interface.Rec_IsDeviceReady()!=1)
				MessageBox.Show("Device is not ready!","Info");
			else
			{
				if(Interface.Rec_EraseDisc()==1)
					MessageBox.Show("Erase disc over!","Info");
			}
		}

		private void mGetDiscInfo_Click(object sender, System.EventArgs e)
		{		
			if(cbDriverList.Items.Count==0)
				return;

			bool bDiskBlank=false;
			bool bCanWrite=false;
			int iDiskType=0;
			UInt64 ulongRemainCapability=0;
			// The call's result is ignored. The message shows whatever the four variables hold
			// afterwards, starting from false, false, 0 and 0.
			Interface.Rec_GetDiscInfoEx(ref bDiskBlank,ref bCanWrite,ref iDiskType,ref ulongRemainCapability);
			string strDiskType="";
			// Maps the medium code to a display name. Several codes share a name; for example, 19
			// and 20 both show DVD-RW, and any unlisted code shows "Unknown disk type".
			switch(iDiskType)
			{
				case 8://CD_MEDIUM_ROM					
					strDiskType="CD-ROM";
					break;

				case 9://CD_MEDIUM_R					
					strDiskType="CD-R";
					break;

				case 10://CD_MEDIUM_RW					
					strDiskType="CD-RW";
					break;

				case 16://DVD_MEDIUM_ROM					
					strDiskType="DVD-ROM";
					break;

				case 17://DVD_MEDIUM_R					
					strDiskType="DVD-R";
					break;

				case 18://DVD_MEDIUM_RAM					
					strDiskType="DVD-RAM";
					break;

				case 19://DVD_MEDIUM_RW_SEQUENTIAL					
					strDiskType="DVD-RW";
					break;

				case 20://DVD_MEDIUM_RW_RESTRICTED					
					strDiskType="DVD-RW";
					break;

				case 21://DVD_MEDIUM_R_DL_SEQUENTIAL					
					strDiskType="DVD-R DL";
					break;

				case 22://DVD_MEDIUM_R_DL_OP					
					strDiskType="DVD-R DL";
					break;

				case 23://DVD_MEDIUM_RW_DL					
					strDiskType="DVD-RW DL";
					break;

				case 26://DVD_MEDIUM_PLUSRW					
					strDiskType="DVD+RW";
					break;

				case 27://DVD_MEDIUM_PLUSR					
					strDiskType="DVD+R";
					break;

				case 32://DVD_MEDIUM_CDROM					
					strDiskType="DDCD-ROM";
					break;

				case 33://DVD_MEDIUM_CDR					
					strDiskType="DDCD-R";
					break;

				case 34://DVD_MEDIUM_CDRW				
					strDiskType="DDCD-RW";
					break;

				case 42://DVD_MEDIUM_PLUSRW_DUAL					
					strDiskType="DVD+RW DL";
					break;

				case 43://DVD_MEDIUM_PLUSR_DUAL					
					strDiskType="DVD+R DL";
					break;
				case 4884:
					strDiskType="DVD-RW";
					break;
				case 64://BD_MEDIUM_ROM					
					strDiskType="BD-ROM";
					break;

				case 65://BD_MEDIUM_R_SRM					
					strDiskType="BD-R";
					break;

				case 66://BD_MEDIUM_R_RRM					
					strDiskType="BD-R";
					break;

				case 67://BD_MEDIUM_RE					
					strDiskType="BD-RE";
					break;

            
				case 80://HD_MEDIUM_ROM					
					strDiskType="HD-ROM";
					break;

				case 81://HD_MEDIUM_R					
					strDiskType="HD-R";
					break;

				case 82://HD_MEDIUM_RAM					
					strDiskType="HD-RAM";
					break;

				case 83://HD_MEDIUM_RW					
					strDiskType="HD-RW";
					break;

				case 88://HD_MEDIUM_R_DL					
					strDiskType="HD-R DL";
					break;

				case 90://HD_MEDIUM_RW_DL					
					strDiskType="HD-RW DL";
					break;
				default:
					strDiskType="Unknown disk type";
					break;
			}
			string sInfo="IsDiscBlank="+bDiskBlank.ToString()+" IsDiscWriteable="+bCanWrite.ToString()+" DiskType="+strDiskType+" DiscRemainCapability="+ulongRemainCapability.ToString();
			MessageBox.Show(sInfo,"Info");
		}


		private void mIsDeviceReady_Click(object sender, System.EventArgs e)
		{			
			if(cbDriverList.Items.Count==0)
				return;
	
			// Shows the raw return value. The other handlers treat 1 as ready.
			MessageBox.Show("IsDeviceReady="+Interface.Rec_IsDeviceReady().ToString(),"Info");
		}

		private void mGetVendorString_Click(object sender, System.EventArgs e)
		{
			if(cbDriverList.Items.Count==0)
				return;

			String sVendor="",sProduct="";
			GetVendorString(ref sVendor,ref sProduct);
			string sInfo=sVendor+sProduct;
			MessageBox.Show(sInfo,"Info");
		}
		/// <summary>
		/// Shared by Form1_Load and the vendor menu item. It reads the current device's vendor and
		/// product into 32-byte buffers and trims each at its first NUL.
		/// </summary>
		static public void GetVendorString(ref String sVendorName,ref String sProductName)
		{
			byte [] byVendorName=new byte[32];
			byte [] byProductName=new byte[32];
			Interface.Rec_GetVendorProductStrings(byVendorName,byProductName);
			sVendorName=System.Text.Encoding.Default.GetString(byVendorName);
			sVendorName=sVendorName.Substring(0,sVendorName.IndexOf("\0"));
			sProductName=System.Text.Encoding.Default.GetString(byProductName);
			sProductName=sProductName.Substring(0,sProductName.IndexOf("\0"));
		}

		private void mGetCDSpeed_Click(object sender, System.EventArgs e)
		{
			if(cbDriverList.Items.Count==0)
				return;
	
			uint iCurrentReadSpeed=0,iCurrentWriteSpeed=0,iMaximumReadSpeed=0,iMaximumWriteSpeed=0,iMinimumWriteSpeed=0,iBestWriteSpeed=0;
			// The six speed values are shown as returned, and the call's result is not checked.
			Interface.Rec_GetCdSpeedsEx2(ref iCurrentReadSpeed,ref iCurrentWriteSpeed,ref iMaximumReadSpeed,ref iMaximumWriteSpeed,ref iMinimumWriteSpeed,ref iBestWriteSpeed);
			MessageBox.Show("CurrentReadSpeed="+iCurrentReadSpeed.ToString()+" CurrentWriteSpeed="+iCurrentWriteSpeed.ToString()+" MaximumReadSpeed="+iMaximumReadSpeed.ToString()+" MaximumWriteSpeed="+iMaximumWriteSpeed.ToString()+" MinimunWriteSpeed="+iMinimumWriteSpeed.ToString()+" BestWriteSpeed="+iBestWriteSpeed.ToString(),"Info");
		}

		private void mGetSupportWriteMode_Click(object sender, System.EventArgs e)
		{
			if(cbDriverList.Items.Count==0)
				return;
	
			bool bSupportTAO=false,bSupportDAO=false,bSupportSAO=false;
			// This is the same query Form1_Load uses to filter drives; here it is only displayed.
			Interface.Rec_GetSupportedWriteModes(ref bSupportTAO,ref bSupportDAO,ref bSupportSAO);
			MessageBox.Show("IsTaoSupported="+bSupportTAO.ToString()+" IsDaoSupported="+bSupportDAO.ToString()+" IsSaoSupported="+bSupportSAO.ToString(),"Info");
		}

		private void mGetAudioFileInfo_Click(object sender, System.EventArgs e)
		{
			if(cbDriverList.Items.Count==0)
				return;

			OpenFileDialog OpenFile=new OpenFileDialog();
			OpenFile.Filter="mp3 and wave files (*.mp3,*.wav)|*.mp3;*.wav";
			// Cancelling returns before any call into Interface.
			if(OpenFile.ShowDialog()==DialogResult.Cancel)
				return;
			string sFileName=OpenFile.FileName;

			uint iTrackLength=0,iSectorLength=0;
			// The play time comes back as NUL-terminated text in this buffer; the two counts come
			// back through the ref parameters.
			byte [] byTimeLength=new byte[64];//time length string
			if(Interface.Rec_GetAudioFileInfo(sFileName,ref iTrackLength,ref iSectorLength,byTimeLength)!=1)
				return;
			string sTimeLength=System.Text.Encoding.Default.GetString(byTimeLength);
			sTimeLength=sTimeLength.Substring(0,sTimeLength.IndexOf("\0"));
			MessageBox.Show("TrackLength="+iTrackLength+" SectorLength="+iSectorLength+" TimeLength="+sTimeLength,"Info");
		}

		private void mGetTrackInfo_Click(object sender, System.EventArgs e)
		{
			if(cbDriverList.Items.Count==0)
				return;
	
			string sName=cbDriverList.Text;
			sName=sName.ToUpper();
			// The target ID is the drive letter's offset from 'A'; for example, "E:..." gives 4.
			// A network entry "[PC1] E: Writer {6660}" has its drive letter after the ']'.
			if(sName.IndexOf("[")>=0)
				sName=sName.Substring(sName.IndexOf("]")+1).Trim();
			byte byTargetID=(byte)(sName[0]-'A');
			// The array has room for 99 track records, all cleared to zero before the call. Slots
			// the call leaves untouched therefore have equal start and end sectors.
			DISCTRACK_INFO [] myDiscTrackInfoArray=new DISCTRACK_INFO[99];
			int i;
			for(i=0;i<99;i++)
			{
				myDiscTrackInfoArray[i].bAudioTrack =false;
				myDiscTrackInfoArray[i].ulongEndSector =0;
				myDiscTrackInfoArray[i].ulongStartSector =0;
			}
			if(Interface.Rec_GetTrackInfo(byTargetID,"",myDiscTrackInfoArray)!=1)
				return;
			string sInfo="";
			for(i=0;i<99;i++)
			{
				// The first record whose start equals its end ends the listing, so an untouched
				// zero slot stops it. Each track before that gets its own message box, numbered
				// from 0.
				if(myDiscTrackInfoArray[i].ulongStartSector ==myDiscTrackInfoArray[i].ulongEndSector )
					return;
				sInfo="Track "+i+": StartSector="+myDiscTrackInfoArray[i].ulongStartSector +" EndSector="+myDiscTrackInfoArray[i].ulongEndSector ;
				MessageBox.Show(sInfo,"Info");
			}
		}

		private void mExit_Click(object sender, System.EventArgs e)
		{
			// Closing the main form ends Application.Run in Main.
			this.Close();
		}

		private void mRecordimagefiletodisc_Click(object sender, System.EventArgs e)
		{
			// Nothing is set on the recording dialogs before they open. They are shown modally, so
			// each handler waits until its dialog closes.
			FrmRecordImagefileToDisc frmRecordImagefileToDisc=new FrmRecordImagefileToDisc();
			frmRecordImagefileToDisc.ShowDialog();
		}

		private void mRecordDataCD_Click(object sender, System.EventArgs e)
		{
			FrmRecordDataCD frmRecordDataCD=new FrmRecordDataCD();
			frmRecordDataCD.ShowDialog();
		}

		private void mRecordAudioCD_Click(object sender, System.EventArgs e)
		{
			FrmRecordAudioCD frmRecordAudioCD=new FrmRecordAudioCD();
			frmRecordAudioCD.ShowDialog();
		}

		private void mRecordVideoCD_Click(object sender, System.EventArgs e)
		{
			FrmRecordVideoCD frmRecordVideoCD=new FrmRecordVideoCD();
			frmRecordVideoCD.ShowDialog();
		}

		private void mSaveAudioTrack_Click(object sender, System.EventArgs e)
		{
			if(cbDriverList.Items.Count==0)
				return;

			string sName=cbDriverList.Text;
			sName=sName.ToUpper();
			// The device ID is derived the same way as in mGetTrackInfo_Click, from the drive
			// letter of the selected entry.
			if(sName.IndexOf("[")>=0)
				sName=sName.Substring(sName.IndexOf("]")+1).Trim();
			byte byTargetID=(byte)(sName[0]-'A');
			FrmSaveAudioTrackToMp3 frmSaveAudioTrackToMp3=new FrmSaveAudioTrackToMp3();
			// m_DeviceID must be set before ShowDialog, which blocks until the dialog closes.
			frmSaveAudioTrackToMp3.m_DeviceID=byTargetID;
			frmSaveAudioTrackToMp3.ShowDialog();
		}

		private void mRecordDVDVideo_Click(object sender, System.EventArgs e)
		{
			FrmRecordDVDVideo frmRecordDVDVideo=new FrmRecordDVDVideo();
			frmRecordDVDVideo.ShowDialog();
		}

		private void mCopydisc_Click(object sender, System.EventArgs e)
		{
			// Unlike the other device commands, this one reports an empty list instead of
			// returning silently.
			if(cbDriverList.Items.Count==0)
				MessageBox.Show("There is no any device !");
			else
			{
				int iIndex1,iIndex2;
				string sName=cbDriverList.Text;
				string sTargetMachineName,sTargetRecorderDriver,sTargetSocketPort;
				if(sName.IndexOf("[")<0)//local recorder
				{
					// For a local entry, the whole uppercased text, vendor and product included,
					// becomes the target driver, with an empty machine name and port "0".
					sName=sName.ToUpper() ;
					sTargetRecorderDriver=sName;
					sTargetMachineName="";
					sTargetSocketPort="0";
				}
				else//net recorders
				{
					iIndex1=sName.IndexOf("[");
					iIndex2=sName.IndexOf("]");
					// Uses the same bracket, colon and brace parsing as Start, but keeps the parts
					// as strings for the dialog.
					sTargetMachineName=sName.Substring(iIndex1+1,iIndex2-iIndex1-1);
					iIndex1=sName.IndexOf("]");
					iIndex2=sName.IndexOf(":");
					sTargetRecorderDriver=sName.Substring(iIndex1+1,iIndex2-iIndex1-1);
					sTargetRecorderDriver=sTargetRecorderDriver.Trim();
					
					iIndex1=sName.IndexOf("{");
					iIndex2=sName.IndexOf("}");
					sTargetSocketPort=sName.Substring(iIndex1+1,iIndex2-iIndex1-1);
				}

				FrmCopyDisc frmCopyDisc=new FrmCopyDisc();
				frmCopyDisc.m_sTargetMachineName=sTargetMachineName;
				frmCopyDisc.m_sTargetRecorderDriver=sTargetRecorderDriver;
				frmCopyDisc.m_sTargetSocketPort=sTargetSocketPort;
				// The dialog gets the drop-down itself, not a copy of its items.
				frmCopyDisc.m_cbTarDeviceList=cbDriverList;
				frmCopyDisc.ShowDialog();
			}
		}

		private void mHelp_Click(object sender, System.EventArgs e)
		{
			// The help file is looked up next to the executable. ShellExecute opens it with its
			// associated program, using show command 1 for a normal window.
			string str1 = System.Windows.Forms.Application.StartupPath + "\\刻录光盘SDK开发包使用说明.pdf";
			ShellExecute(IntPtr.Zero, "Open", str1, "", "", 1);
		}
		
		private void mWWW_Click(object sender, System.EventArgs e)
		{
			// Uses the same ShellExecute call; the shell picks the handler from the link's scheme.
			string str1 = "http://www.discburner.example";
			ShellExecute(IntPtr.Zero, "Open", str1, "", "", 1);
		}

		private void mMailTo_Click(object sender, System.EventArgs e)
		{
			// A mailto link opens the default mail program through the same shell call.
			string str1 = "mailto:support@discburner.example";
			ShellExecute(IntPtr.Zero, "Open", str1, "", "", 1);
		}

		private void mBuy_Click(object sender, System.EventArgs e)
		{
			string str1 = "http://www.discburner.example/zhweb/buynow.htm";
			ShellExecute(IntPtr.Zero, "Open", str1, "", "", 1);
		}

		private void mAbout_Click(object sender, System.EventArgs e)
		{
			        // Contact details are shown as plain text in a single message box.
			        MessageBox.Show("示例光盘软件公司\nwww.discburner.example\nsupport@discburner.example\nsales@discburner.example\nMSN:contact@discburner.example\n000-00000000","Info");
		}

		private void mConnect_Click(object sender, System.EventArgs e)
		{
			// The dialog runs modally, so its result fields are read only after it closes.
			FrmConnectServer frm=new FrmConnectServer();
			frm.ShowDialog();
			if(frm.m_sServerMachineName!="")//connected successfully
			{
				// This entry has no ": product" part. It is appended but not selected, so Start
				// runs for it only once the user picks it.
				string sName="["+frm.m_sServerMachineName+"] "+frm.m_sServerRecorderDriver+" {"+frm.m_sSocketPort+"}";
				cbDriverList.Items.Add(sName);
			}
		}

		private void cbDriverList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Every selection change, including the one made in Form1_Load, switches the current
			// device.
			Start();
		}
	}
}
