/*
 * Track record whose sequential Ansi layout lets Rec_GetTrackInfo fill arrays of it natively.
 */
using System.Runtime.InteropServices;

namespace CSDemo
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]  //《指定类成员在内存中的布局》
    public struct DISCTRACK_INFO
    {
        public bool bAudioTrack;
        public uint ulongStartSector;
        public uint ulongEndSector;
    }
}
