// The native types that SkinCrafterNet.cs passes to and from the engine. Most are opaque: the
// managed side only carries pointers to them. The others have the Win32 layout that native code
// reads or fills.

public struct HWND__
{
}

public struct HDC__
{
}

public struct HFONT__
{
}

public struct _TREEITEM
{
}

public unsafe struct tagLOGFONTW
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
    public fixed ushort lfFaceName[32];
}

public struct _OSVERSIONINFOA
{
}

public struct _SYSTEMTIME
{
}

public unsafe struct _RTL_CRITICAL_SECTION
{
    public void* DebugInfo;
    public int LockCount;
    public int RecursionCount;
    public void* OwningThread;
    public void* LockSemaphore;
    public System.UIntPtr SpinCount;
}

public struct CSCSkin
{
}

namespace ATL
{
    public struct IAtlStringMgr
    {
    }

    public struct CComBSTR
    {
    }

    public struct CStringT
    {
    }

    public struct CTempBuffer
    {
    }

    public struct CComCriticalSection
    {
        public _RTL_CRITICAL_SECTION m_sec;
    }

    namespace _ATL_SAFE_ALLOCA_IMPL
    {
        public struct CAtlSafeAllocBufferManager
        {
            public struct CAtlSafeAllocBufferNode
            {
            }
        }
    }
}
