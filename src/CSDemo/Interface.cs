using System;
using System.Runtime.InteropServices;

namespace CSDemo
{
    //*********************************************************************
    //
    // This is a C# interface to the RecLib.dll
    // VC6's character style is Ansi, VC2003.Net's is Unicode, VB6's is Ansi
    // 
    //*********************************************************************
    public class Interface
    {
        //*********************************************************************
        //
        // Rec_SetDriver   set the current recorder speficied by IDX_RecorderDriver
        // The function fails if the specified recorder driver name is
        // not found or if the driver name is empty. 
        // input:CharArray DriverName       the recorder driver name
        // output:int      1 if OK,otherwise false
        // The Rec_SetDriver function disables all previous device settings. 
        // Therefore, your application must set the device ID and mode pages 
        // for the last driver passed to it by using the Rec_SetDevice and 
        // Rec_SetModePage functions.
        //
        //*********************************************************************
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_SetDriver(string DriverName);
        //*********************************************************************
        //
        // Rec_SetDevice	Selects the specified SCSI device ID from the selected 
        // recorder driver. 
        // input:byte DeviceID      Specifies the device ID of the SCSI device. 
        //                          This value must be the device number of a 
        //                          device available on the driver selected by 
        //                          the Rec_SetDriver function.
        // output:int     1 if OK,otherwise false
        // You must call Rec_SetDevice before calling any other Rec_ function. 
        // This sets up the environment for the recorder device. Calling 
        // Rec_SetDriver enables all devices under the driver. Therefore, 
        // you must call Rec_SetDevice after each call to Rec_SetDriver.
        // To close this device, use the Rec_SetDevice with a value of 0xFF.
        //
        //*********************************************************************
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_SetDevice(byte DeviceID);
        //*********************************************************************
        //
        // Rec_GetSupportedWriteModes gets the supported write mode.
        // input:None
        // output:bool IsTaoSupported,      TAO write mode if return true
        //          bool IsDaoSupported,    DAO write mode if return true
        //          bool IsSaoSupported     SAO write mode if return true
        // output int   1 if OK,otherwise false
        //
        //*********************************************************************
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_GetSupportedWriteModes(ref bool IsTaoSupported, ref bool IsDaoSupported, ref bool IsSaoSupported);
        //*********************************************************************
        //
        // Rec_GetVendorProduct         get the vendor name and product name.
        // input:None
        // output:CharArray matVendorName
        //          CharArray matProductName
        // output int      1 if OK,otherwise false
        //*********************************************************************
        [DllImport("RecLibNet.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int Rec_GetVendorProductStrings(byte[] VendorNamePtr, byte[] ProductNamePtr);
        //*********************************************************************
        // 
        // Rec_Load   begin working for the selected Driver & device.
        // Loads the driver and the burner information.
        // The Rec_Load function fails if the recorder driver has not been 
        // loaded.
        // input:none
        // output:int     1 if OK,otherwise false
        //*********************************************************************
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_Load();
        //*********************************************************************
        //
        // Rec_Unload  stop working for the selected device & driver.
        // Unloads the selected driver and device. 
        // Call this function to finish your driver and device tasks.
        // input:none
        // output:int     1 if OK,otherwise false
        //
        //*********************************************************************
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_Unload();
        //*********************************************************************
        //
        // Rec_EraseDisc  erase the disc in the selected device
        // input:none
        //
        //*********************************************************************
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_EraseDisc();
        //*********************************************************************
        //
        // Rec_IsDeviceReady 
        // Checks the device is ready.
        // input: none
        // output:1 if device is ready,otherwise false
        //
        //*********************************************************************
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_IsDeviceReady();
        //*********************************************************************
        //
        // Rec_GetDiscInfo  Get the disc infomation.
        // input: none
        // output:bool: IsDiscBlank   blank disc if it is true
        //      bool: IsDiscWriteable recordable disc if it is true
        //      int :DiskType         CD-R=1,CD-RW=2,DVD-R=3,DVD+R=4,
        //                            DVD+RW=5,DVD-RW=6
        // Can't get the remain capability of the disc
        //
        //*********************************************************************
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_GetDiscInfo(ref bool IsDiscBlank, ref bool IsDiscWriteable, ref int DiscType);
        //*********************************************************************
        //
        // Rec_GetDiscInfoEx  Get the disc infomation.
        // input: none
        // output:
        // bool: IsDiscBlank   blank disc if it is true
        // bool: IsDiscWriteable recordable disc if it is true
        // int :DiskType         CD-R=1,CD-RW=2,DVD-R=3,DVD+R=4,
        //                            DVD+RW=5,DVD-RW=6
        // ulong :DiscRemainCapability disc remain capability (unit:KB)
        //
        //*********************************************************************
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_GetDiscInfoEx(ref bool IsDiscBlank, ref bool IsDiscWriteable, ref int DiscType, ref UInt64 DiscRemainCapability);
        //*********************************************************************
        //
        // Rec_GetCdSpeeds  get current and maximum speed of the burner.
        // input:  None
        // output:uint   CurrentReadSpeed  
        //          uint   CurrentWriteSpeed 
        //          uint   MaximumReadSpeed 
        //          uint   MaximumWriteSpeed 
        // output:int  1 if OK,otherwise false
        // the unit is kB/s, 176400kB/s==CD1x,353600kB/s==DVD1x ,so you should  
        // calculate the actual rate.
        //
        //*********************************************************************
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_GetCdSpeeds(ref uint CurrentReadSpeed,
                                                 ref uint CurrentWriteSpeed,
                                                 ref uint MaximumReadSpeed,
                                                 ref uint MaximumWriteSpeed);
        /// <summary>
        /// Same four outputs as Rec_GetCdSpeeds with the minimum write speed added, in the same
        /// units. The caller owns every variable passed by ref, so each must be initialised before
        /// the call.
        /// </summary>
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_GetCdSpeedsEx(ref uint CurrentReadSpeed,
                                                  ref uint CurrentWriteSpeed,
                                                  ref uint MaximumReadSpeed,
                                                  ref uint MaximumWriteSpeed,
                                                  ref uint MinimunWriteSpeed);
        /// <summary>
        /// Extends Rec_GetCdSpeedsEx with a best write speed as a sixth output. The outputs keep
        /// the Ex order, so positional callers of the shorter form line up.
        /// </summary>
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_GetCdSpeedsEx2(ref uint CurrentReadSpeed,
                                                ref uint CurrentWriteSpeed,
                                                ref uint MaximumReadSpeed,
                                                ref uint MaximumWriteSpeed,
                                                ref uint MinimunWriteSpeed,
                                                ref uint BestWriteSpeed);
        //*********************************************************************
        //
        // Rec_AddFiles   add a folder or a file for recording
        // input: CharArray SourName   the path to the folder or file for recording
        //          CharArray TarParentFolder   record to the specified folder, NULL to root.
        //          bool isMp3CD    for Mp3CD,every folder should be singlely recorded.
        // output:int   1 if OK,otherwise false
        // Caution: only disc is Mp3 could use this function to record isMp3CD= true, 
        // else use isMp3CD =false.
        //
        //*********************************************************************
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_AddFiles(string SourName, string TarParentFolder, bool isMp3CD);
        /// <summary>
        /// Same as Rec_AddFiles with a TarFileName parameter added after isMp3CD. The first three
        /// arguments follow the same rules as Rec_AddFiles, including the Mp3 restriction.
        /// </summary>
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_AddFilesEx(string SourName, string TarParentFolder, bool isMp3CD, string TarFileName);
        //*********************************************************************
        //
        // Rec_DeleteFiles   delete a file or a folder from the file list
        // ready to record into the disc.
        // input: CharArray TargetName  the name of the target to delete
        //		  bool isFolder  True if the target is a folder
        // output:int     1 if OK,otherwise false
        //
        //*********************************************************************
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_DeleteFiles(string TargetName, bool isFolder);
        //*********************************************************************
        //
        // Rec_ClearFiles  remove all the files or folders from the file list
        // input: none
        // output:int     1 if OK,otherwise false
        //
        //*********************************************************************
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_ClearFiles();
        //*********************************************************************
        //
        // Rec_WriteDataCD   Burn the files in the file list to a disc
        // input: CharArray VolumeName  the volume name of the disc
        // input: bool IsMp3CD   whether it is a Mp3CD or data CD
        // input: bool IsTestWrite   test pass if the value is true
        // output: ErrorCode   0 if OK,otherwise an error code for diagnose         
        //
        //*********************************************************************
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_WriteDataCD(string VolumeName, bool IsMp3CD, bool IsTestWrite);
        /// <summary>
        /// Same as Rec_WriteDataCD with multi-session and eject-after-record switches. The
        /// parameter order is fixed by the native export, so the five bools must stay in this
        /// sequence.
        /// </summary>
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_WriteDataCDEx(string VolumeName, bool IsMp3CD, bool IsTestWrite, bool IsMultiSession, bool IsEjectDiscAfterRecord);
        /// <summary>
        /// Writes the queued file list as a UDF volume. Unlike Rec_WriteDataCD there is no Mp3
        /// flag, only a volume name and a test-write switch.
        /// </summary>
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_WriteUDFDataCD(string VolumeName, bool IsTestWrite);
        /// <summary>
        /// Declared with no arguments and returns an int like the other Rec_ calls. Each burn
        /// thread calls it after its write call returns.
        /// </summary>
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_WriteClose();

        //*********************************************************************
        // 
        // Rec_WriteImageToCD   Write the specified image file to a disc
        // input: CharArray ImageFileName  the file name of the image need burned
        // input: bool IsTestWrite   test pass if the value is true
        // output: ErrorCode   0 if OK,otherwise an error code for diagnose        
        //
        //*********************************************************************
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_WriteImageToCD(string ImageFileName, bool IsTestWrite);
        //*********************************************************************
        //
        // Rec_WriteGetProgress    Get the progress of burning 
        // input: None
        // output: ulong: Percent
        //
        //*********************************************************************
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_WriteGetProgress();
        //*********************************************************************
        //
        // Rec_WriteGetCurrBurnFileName   Get the current burned file 
        // input: None
        // output:    CharArray  CurrBurnFile
        //
        //*********************************************************************
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_WriteGetCurrBurnFileName(byte[] CurrBurnFile);
        //*********************************************************************
        //
        // Rec_StopWrite  stop writing a track image
        // input: None
        // output: int     1 if OK,otherwise false
        //
        //*********************************************************************
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_StopWrite();
        //*********************************************************************
        //
        // Rec_GetAudioFileInfo  Get information about selected Audio file 
        // input: CharArray FileName   Audio file name      
        // output : ulong TrackLength       How much Track Length long the file is
        //          ulong SectorLength      How much Sector Length long the file is
        //          ulong TimeLength        How much Time that total the file Contains
        // 
        //*********************************************************************
        [DllImport("RecLibNet.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int Rec_GetAudioFileInfo(string FileName, ref uint TrackLength, ref uint SectorLength, byte[] TimeLength);
        //*********************************************************************
        //
        // Rec_SetImageFile    store the image file name,it will AutoRun the image exe file.
        // input: CharArray ImageFileName   the name of the image file
        // output:int     1 if OK,otherwise false
        //
        //*********************************************************************
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_SetImageFile(string ImageFileName);
        //*********************************************************************
        //
        // Rec_WriteAudioCD    Add the audio files to the file list and burn to the disc 
        // input: CharArray AudioFileNames	   The names of all audio files to be burned
        //        eg, "c:\\123.wav;c:\\music.mp3"
        //      bool 0:not test write;other:test write ref 
        // output:int     0 if OK,otherwise an error code for diagnose
        //
        //*********************************************************************
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_WriteAudioCD(bool IsTestWrite, byte[] AudioFileNames);
        //*********************************************************************
        //
        // Rec_SetAutoRunDisc   Set the autorun infomation to the disc
        // input: CharArray pAutoRunExeFileName
        //                  The autoRun exe file name in your local hard disc for autorun file.
        //                  null will use the default AutoRun.exe
        //        CharArray pAutoRunIconFileName
        //                  The autoRun icon file name in your local hard disc for autorun file.
        //                   null will use the default icon
        //
        //*********************************************************************
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_SetAutoRunDisc(string pAutoRunExeFileNameOfDisc, string pAutoRunIconFileNameOfDisc);
        //*********************************************************************
        //
        // Rec_GetTrackInfo    Get the track information
        // input: byte DeviceId,the device ID of burner
        //        CharArray pImageFileName
        //          The disc need to Get the track from
        // Output: DISCTRACK_INFO DiscTrackInfo
        //
        //*********************************************************************
        [DllImport("RecLibNet.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int Rec_GetTrackInfo(byte DeviceId, string ImageFileName, [MarshalAs(UnmanagedType.LPArray), In, Out] DISCTRACK_INFO[] pDiscTrack_Info);
        //*********************************************************************
        //
        // Rec_SaveAudioTrack   Save an Audio Track to Disc in the computer
        // input: byte DeviceId,the device ID of burner
        //        int  TrackIndex, the index of the track that to be saved
        //        CharArray SaveFileName,the filename you want to save to.
        //
        //*********************************************************************
        [DllImport("RecLibNet.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int Rec_SaveAudioTrack(byte DeviceId, int TrackIndex, string SaveFileName);
        //*********************************************************************
        //
        // Rec_CopyDisc     Copy the source disc to the target disc.
        // input:  byte SourceDeviceId,The source device ID
        //         byte TargetDeviceId,The target device ID
        //         CharArray CopyTempFile,Need a buffer for that pass the disc image file name in your harddisk
        //         The CopyTempFile buf need greater than 700M to succeed.null if not use disc image file.
        //
        //*******************************************************************
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_CopyDisc(byte SourceDeviceId, byte TargetDeviceId, byte[] CopyTempFile);
        /// <summary>
        /// The source port is declared Int64 and the target port as C# long, which are the same
        /// 64-bit type. Both must match the native width, or every argument after them would be
        /// read from the wrong place on the stack.
        /// </summary>
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_CopyDiscNet(
			string  pSourceMachineName,
			string pSourceRecorderDriver,
			Int64       SourceSocketPort,
			string  pTargetMachineName,
			string pTargetRecorderDriver,
			long        TargetSocketPort, 
			byte[]      CopyTempFile);       
        /// <summary>
        /// Takes no arguments and returns an int, in the same way as Rec_WriteGetProgress does for
        /// writes.
        /// </summary>
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_CopyDiscGetProgress();
        /// <summary>
        /// Declared with no arguments. It is the copy counterpart of Rec_StopWrite.
        /// </summary>
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_CopyStop();
       
        //*********************************************************************
        //
        // Rec_WriteVideoCD    write the VideoCD
        // input: CharArray VolumeName  //the volume name of the disc
        //          uint VCDSourceMpegFileNumber    //the number of the Mpeg1 source file
        //          ByteArray VCDSourceMpegFileNames     //the file names of the source mpeg1 file
        // outpu: 0 ok,otherwise express the error codes.               
        //
        //*********************************************************************
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_WriteVideoCD(string VolumeName, int VCDSourceMpegFileNumber, byte[] VCDSourceMpegFileNames);
        //*********************************************************************
        // 	
        // Rec_WriteDVD       write the DVD Video disc
        // input: CharArray VolumeName, the volume name of the DVD disc
        //          uint DVDSourceMpegFileNumber   the number of the source Mpeg2 files
        //          ByteArray DVDSourceMpegFileNames        the file names of the source Mpeg2 files
        // output:0 if ok,an error code for diagnose
        //
        //*********************************************************************
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_WriteDVDVideo(string VolumeName, int DVDSourceMpegFileNumber, byte[] DVDSourceMpegFileNames);
        // Net
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_InitNetServer(Int64 SocketPort);
        /// <summary>
        /// Takes the same 64-bit socket port as Rec_InitNetServer. The returned int is the count
        /// used to bound the index for Rec_GetNetRecorderInfo.
        /// </summary>
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_GetNetRecorderNum(Int64 SocketPort);
        /// <summary>
        /// The caller allocates the three byte arrays, and the library fills them with Ansi text.
        /// Each buffer must be large enough for its string, and the bytes are decoded back to text
        /// with an Ansi encoding.
        /// </summary>
        [DllImport("RecLibNet.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int Rec_GetNetRecorderInfo(int NetRecorderIndex, byte[] pServerMachineName, byte[] pRecorderDriver, byte[] pRecorderVendor);
        /// <summary>
        /// Takes no arguments and returns an int.
        /// </summary>
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_GetNetClientConnectNum();
        /// <summary>
        /// The argument order is machine name, port, driver. Rec_SetNetDriverEx takes the same
        /// values with the port last, so the two calls cannot be swapped without reordering the
        /// arguments.
        /// </summary>
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_SetNetDriver(string ServerMachineName, Int64 SocketPort, string RecorderDriver);
        /// <summary>
        /// Takes the same values as Rec_SetNetDriver, but the driver name comes before the 64-bit
        /// port.
        /// </summary>
        [DllImport("RecLibNet.dll")]
        public static extern int Rec_SetNetDriverEx(string ServerMachineName, string RecorderDriver, Int64 SocketPort);

        /// <summary>
        /// Every failure path shows its own message box before returning false. Callers therefore
        /// only need to stop when this returns false, and should not show a second warning. A true
        /// result means the device reported ready, disc info was read, the disc is writable and the
        /// remaining capacity is above zero.
        /// </summary>
        static public bool JudgeDisc()
        {
            // This checks for exactly 1, not for any non-zero value, because success is reported
            // as 1.
            if (Interface.Rec_IsDeviceReady() != 1)
            {
                System.Windows.Forms.MessageBox.Show("Recorder is not ready, please retry!", "Info");
                return false;
            }

            // These are zeroed first because they are passed by ref and C# requires them to be
            // assigned before the call.
            bool IsDiscBlank = false;
            bool IsDiscWriteable = false;
            int DiscType = 0;

            UInt64 IsDiscDiscRemainCapability = 0;
            // The Ex call is used because only it returns the remaining capacity. The plain
            // Rec_GetDiscInfo cannot report that value.
            if (Interface.Rec_GetDiscInfoEx(ref IsDiscBlank, ref IsDiscWriteable, ref DiscType, ref IsDiscDiscRemainCapability) != 1)
            {
                System.Windows.Forms.MessageBox.Show("Get disc information failed, please retry!", "Info");
                return false;
            }

            // Both conditions must hold. A writable disc with 0 KB remaining, or a disc that is
            // not writable, both take the else branch and are rejected.
            if (true == IsDiscWriteable && IsDiscDiscRemainCapability > 0)
            {
                // This empty statement is the pass branch, so control falls through to the final
                // return true.
                ;
            }
            else
            {
                // This message covers both causes, either a disc that is not writable or one with
                // no space left, without saying which one applied.
                System.Windows.Forms.MessageBox.Show("The disc can't be to record, please retry!", "Info");
                return false;
            }

            return true;
        }
    }
}
