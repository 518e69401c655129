/// <summary>
/// The managed LOGFONT that Font.ToLogFont fills: LOGFONT's fields in order, the face name a
/// 32-character Unicode string.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public class SCLOGFONT
{
    public int lfHeight;
    public int lfWidth;
    public int lfEscapement;
    public int lfOrientation;
    public int lfWeight;
    public byte lfItalic;
    public byte lfUnderline;
    public byte lfStrikeOut;
    public byte lfCharSet;
    public byte lfOutPrecision;
    public byte lfClipPrecision;
    public byte lfQuality;
    public byte lfPitchAndFamily;
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 32)]
    public string lfFaceName;

    /// <summary>
    /// With clear set, the face name starts empty rather than null.
    /// </summary>
    public SCLOGFONT(bool clear)
    {
        if (clear)
        {
            lfFaceName = string.Empty;
        }
    }

    /// <summary>
    /// Copies every field into the native LOGFONTW, which has this class's layout. The face name
    /// is cut to 31 characters and NUL-terminated.
    /// </summary>
    public unsafe void GetLogFontW(tagLOGFONTW* plf)
    {
        System.Runtime.InteropServices.Marshal.StructureToPtr(this, new System.IntPtr(plf), false);
    }
}
