/// <summary>
/// Lets a native library (loaded as SCSkin), the C runtime and Win32 work against Windows Forms
/// controls in the same process. Native code passes raw window, tree-item and device-context
/// handles, and every window-query helper resolves the window with Control.FromHandle and returns
/// what it finds in native form: 0/1 integers, colours packed with red in the low byte, fixed style
/// numbers or a filled font structure. Other helpers work on raw memory through malloc and free: a
/// header-linked list for a safe-alloca manager, a temporary buffer with inline storage, and a
/// critical section. ThrowHResult turns an HRESULT into one of the two AFX throw calls.
/// __crt_dll_initialize and __crt_dll_terminate call the library's startup entry with attach and
/// detach reasons, and NorbeRel.SkinCrafter.Init and Terminate wrap those calls so a caught managed
/// exception comes back as 1 instead of escaping.
/// </summary>
unsafe internal class Module
{
    /// <summary>
    /// AllocateSafeBuffer and AllocateHeapBuffer get their blocks from this malloc, and
    /// FreeHeapBuffer returns them through the matching free, so both sides of each allocation use
    /// the same runtime heap.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("msvcrt")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public unsafe static extern void* malloc(uint size);
    
    [System.Runtime.InteropServices.DllImport("msvcrt")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public unsafe static extern void free(void* memory);
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public unsafe static extern int _resetstkoflw();
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public unsafe static extern int InterlockedExchange(int* p0, int p1);
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public unsafe static extern uint GetACP();
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public unsafe static extern int GetLocaleInfoA(uint p0, uint p1, sbyte* p2, int p3);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public unsafe static extern uint GetThreadLocale();
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public unsafe static extern int GetVersionExA(_OSVERSIONINFOA* p0);
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public unsafe static extern int MultiByteToWideChar(uint p0, uint p1, sbyte* p2, int p3, ushort* p4, int p5);
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public unsafe static extern int WideCharToMultiByte(uint p0, uint p1, ushort* p2, int p3, sbyte* p4, int p5, sbyte* p6, int* p7);

    /// <summary>
    /// ThrowHResult reaches this for every HRESULT except the one it sends to
    /// AfxThrowMemoryException.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("SCSkin")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern void AfxThrowOleException(int hr);
    
    [System.Runtime.InteropServices.DllImport("SCSkin")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public unsafe static extern void AfxThrowMemoryException();
    
    [System.Runtime.InteropServices.DllImport("kernel32")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public unsafe static extern void InitializeCriticalSection(_RTL_CRITICAL_SECTION* section);
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public unsafe static extern ushort* wcscpy(ushort* p0, ushort* p1);
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern void SysFreeString(ushort* p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public unsafe static extern void delete(void* p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public unsafe static extern void DeleteArray(void* p0);
    
    /// <summary>
    /// The native startup entry that __crt_dll_initialize and __crt_dll_terminate call with the
    /// instance handle of this assembly's module, a reason of 1 or 0, and a null reserved pointer.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("SCSkin")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public unsafe static extern int _DllMainCRTStartup(void* instance, uint reason, void* reserved);
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public unsafe static extern void Sleep(uint p0);
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public unsafe static extern uint GetCurrentThreadId();

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public unsafe static extern void* @new(uint p0);

    [System.Runtime.InteropServices.DllImport("user32")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public unsafe static extern uint GetSysColor(int index);

    /// <summary>
    /// MGetLVItemColor sends message 4096 through this, with zero wParam and lParam, to get its
    /// starting colour before it looks at any item.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("user32")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public unsafe static extern int SendMessageA(HWND__* window, uint message, uint wParam, int lParam);
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public unsafe static extern int SystemTimeToVariantTime(_SYSTEMTIME* p0, double* p1);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public unsafe static extern ATL.IAtlStringMgr* AfxGetStringManager();
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public unsafe static extern ushort* SysAllocString(ushort* p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public unsafe static extern void* NewArray(uint p0);
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public unsafe static extern ATL.CComBSTR* ConstructBstr(ATL.CComBSTR* p0, ushort* p1);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Runtime.CompilerServices.SpecialName()]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public unsafe static extern ATL.CStringT* ConstructString(ATL.CStringT* p0, ATL.IAtlStringMgr* p1);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public unsafe static extern void DestroyBstr(ATL.CComBSTR* p0);
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public unsafe static extern sbyte* GetStringData(ATL.CStringT* p0);
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public unsafe static extern int strcmp(sbyte* p0, sbyte* p1);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Runtime.CompilerServices.SpecialName()]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public unsafe static extern ATL.CComBSTR* AssignBstr(ATL.CComBSTR* p0, sbyte* p1);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Runtime.CompilerServices.SpecialName()]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public unsafe static extern ATL.CComBSTR* AssignBstr(ATL.CComBSTR* p0, ATL.CComBSTR* p1);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public unsafe static extern int strnicmp(sbyte* p0, sbyte* p1, uint p2);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public unsafe static extern uint strlen(sbyte* p0);
    
    /// <summary>
    /// Starts the native half: process attach (reason 1) for this assembly's module.
    /// </summary>
    public unsafe static int __crt_dll_initialize()
    {
        // The instance handle comes from Marshal.GetHINSTANCE on the module that holds Module. The
        // int that the native entry returns is passed straight back to the caller.
        return (Module._DllMainCRTStartup(System.Runtime.InteropServices.Marshal.GetHINSTANCE(typeof(Module).Module).ToPointer(), 1u, null));
    }
    
    /// <summary>
    /// Stops the native half: process detach (reason 0).
    /// </summary>
    public unsafe static int __crt_dll_terminate()
    {
        return (Module._DllMainCRTStartup(System.Runtime.InteropServices.Marshal.GetHINSTANCE(typeof(Module).Module).ToPointer(), 0u, null));
    }
    
    /// <summary>
    /// Always returns 3. It never consults GetACP or GetThreadLocale, so the result does not depend
    /// on the system or thread locale.
    /// </summary>
    public static uint GetConversionCodePage()
    {
        return (3u);
    }
    
    /// <summary>
    /// There is no else branch, so for -2147024882 AfxThrowOleException is reached only if
    /// AfxThrowMemoryException returns. Every other code goes straight to AfxThrowOleException with
    /// hr unchanged.
    /// </summary>
    public static void ThrowHResult(int hr)
    {
        if (hr == -2147024882)
        {
            Module.AfxThrowMemoryException();
        }
        Module.AfxThrowOleException(hr);
        return;
    }
    
    /// <summary>
    /// Returns 0 when InitializeCriticalSection completes. A structured exception during
    /// initialization is caught and turned into an HRESULT instead of being passed to the caller.
    /// </summary>
    public unsafe static int InitCriticalSection(ATL.CComCriticalSection* section)
    {
        int result = 0;
        try
        {
            // Only the embedded m_sec field is initialized, and its address inside the caller's
            // CComCriticalSection is passed as is, so the wrapper object must stay at a fixed
            // address while in use.
            Module.InitializeCriticalSection(&section->m_sec);
        }
        catch
        {
            // Exception code -1073741801 becomes -2147024882, the value ThrowHResult routes to
            // AfxThrowMemoryException. Any other exception code becomes -2147467259.
            if (-1073741801 != System.Runtime.InteropServices.Marshal.GetExceptionCode())
            {
                result = -2147467259;
            }
            else
            {
                result = -2147024882;
            }
        }
        return (result);
    }
    
    /// <summary>
    /// Allocates nRequestedSize plus an 8-byte header and pushes the block onto the manager's list.
    /// The header's first pointer stores the previous head. For example, a request for 100 bytes
    /// mallocs 108 and returns the block address plus 8. Returns null on allocation failure, and
    /// the list is unchanged in that case.
    /// </summary>
    public unsafe static void* AllocateSafeBuffer(ATL._ATL_SAFE_ALLOCA_IMPL.CAtlSafeAllocBufferManager* manager, uint nRequestedSize)
    {
        ATL._ATL_SAFE_ALLOCA_IMPL.CAtlSafeAllocBufferManager.CAtlSafeAllocBufferNode* node = (ATL._ATL_SAFE_ALLOCA_IMPL.CAtlSafeAllocBufferManager.CAtlSafeAllocBufferNode*)Module.malloc(nRequestedSize + 8u);
        if (node == null)
        {
            return (null);
        }
        *(void**)node = *(void**)manager;
        *(void**)manager = node;
        // The caller gets an address 8 bytes past the malloc result. Any code that frees such a
        // block has to step back over the header to reach the pointer malloc returned.
        return (byte*)node + 8;
    }
    
    /// <summary>
    /// The buffer's first pointer points to its data. When it points to the inline storage just
    /// past that pointer (4 bytes further on in a 32-bit process, 8 in a 64-bit one), nothing was
    /// heap-allocated, and freeing it would corrupt the heap.
    /// </summary>
    public unsafe static void FreeTempBuffer(ATL.CTempBuffer* buffer)
    {
        if (!(*(byte**)buffer == (byte*)buffer + sizeof(void*)))
        {
            Module.FreeHeapBuffer(buffer);
        }
        return;
    }
    
    /// <summary>
    /// Frees the block that the buffer's first pointer holds, with no check of its own. Callers
    /// must first rule out the inline-storage case, as FreeTempBuffer does.
    /// </summary>
    public unsafe static void FreeHeapBuffer(ATL.CTempBuffer* buffer)
    {
        Module.free(*(void**)buffer);
        return;
    }
    
    /// <summary>
    /// Counterpart of FreeHeapBuffer. On a null result, ThrowHResult is called with the code it
    /// sends to AfxThrowMemoryException, and that happens before the buffer's data pointer is
    /// written.
    /// </summary>
    public unsafe static void AllocateHeapBuffer(ATL.CTempBuffer* buffer, uint nBytes)
    {
        sbyte* data = (sbyte*)Module.malloc(nBytes);
        if (data == null)
        {
            Module.ThrowHResult(-2147024882);
        }
        *(sbyte**)buffer = data;
        return;
    }
    
    /// <summary>
    /// Returns null when the window is not a Windows Forms control in this process. A control that
    /// is not a TreeView makes the direct cast throw InvalidCastException. Otherwise
    /// TreeNode.FromHandle maps the native item handle to its node.
    /// </summary>
    public unsafe static System.Windows.Forms.TreeNode MGetTreeItem(HWND__* hwnd, _TREEITEM* hItem)
    {
        System.Windows.Forms.Control control;
        System.IntPtr itemHandle;
        System.IntPtr treeHandle;
        treeHandle = new System.IntPtr(hwnd);
        control = System.Windows.Forms.Control.FromHandle(treeHandle);
        if (control != null)
        {
            System.Windows.Forms.TreeView treeView = (System.Windows.Forms.TreeView)control;
            itemHandle = new System.IntPtr(hItem);
            return (System.Windows.Forms.TreeNode.FromHandle(treeView, itemHandle));
        }
        return (null);
    }
    
    /// <summary>
    /// All three outputs are written before the lookup, so the caller receives defined values even
    /// when 0 (no node) is returned. A colour left at -16777216 (top byte set, low 24 bits zero)
    /// means the node has no colour of its own, because every packed colour written below has a
    /// zero top byte.
    /// </summary>
    public unsafe static int MGetTreeItemInfo(HWND__* hwnd, _TREEITEM* hItem, uint* pBackColor, 
                                              uint* pForeColor, HFONT__** phFont)
    {
        System.Windows.Forms.TreeNode node = Module.MGetTreeItem(hwnd, hItem);
        *(int*)pBackColor = -16777216;
        *(int*)pForeColor = -16777216;
        *phFont = null;
        if (node != null)
        {
            int foreRgb;
            int backRgb;
            System.Drawing.Font font = node.NodeFont;
            if (font != null)
            {
                // ToHfont creates a new GDI font handle that is handed to the caller through
                // phFont. Nothing in this method releases it.
                System.IntPtr hFont = font.ToHfont();
                *phFont = (HFONT__*)hFont.ToPointer();
            }
            if ((node.BackColor != System.Drawing.Color.Empty))
            {
                // ToArgb gives 0xAARRGGBB, and the mask drops alpha. The next line keeps green in
                // place and swaps red and blue. For example, pure red 0xFFFF0000 masks to
                // 0x00FF0000 and is written as 0x000000FF.
                backRgb = (node.BackColor.ToArgb() & 16777215);
                *(int*)pBackColor = ((backRgb & 0xFF00) | (byte)backRgb << 16 | backRgb >> 16);
            }
            if ((node.ForeColor != System.Drawing.Color.Empty))
            {
                foreRgb = (node.ForeColor.ToArgb() & 16777215);
                *(int*)pForeColor = ((foreRgb & 0xFF00) | (byte)foreRgb << 16 | foreRgb >> 16);
            }
            return (1);
        }
        return (0);
    }
    
    /// <summary>
    /// Returns 1 when the form's menu has RightToLeft set to anything other than No, including
    /// Inherit, and 0 in every other case. *cnt receives the number of top-level menu items, but
    /// only when the form has a menu; otherwise it is left untouched.
    /// </summary>
    public unsafe static int isMenuRightToLeft(HWND__* hwnd, int* cnt)
    {
        System.Windows.Forms.Form form;
        System.Windows.Forms.MainMenu menu;
        System.IntPtr handle;
        handle = new System.IntPtr(hwnd);
        System.Windows.Forms.Control control = System.Windows.Forms.Control.FromHandle(handle);
        if (control != null)
        {
            // This is a direct cast, so a control that is not a Form throws InvalidCastException
            // instead of returning 0.
            form = (System.Windows.Forms.Form)control;
            if (form != null)
            {
                menu = form.Menu;
                if (menu == null)
                {
                    return (0);
                }
                *cnt = menu.MenuItems.Count;
                int rightToLeft;
                if (form.Menu.RightToLeft == System.Windows.Forms.RightToLeft.No)
                {
                    rightToLeft = 0;
                }
                else
                {
                    rightToLeft = 1;
                }
                return (rightToLeft);
            }
        }
        return (0);
    }
    
    /// <summary>
    /// If HSBwnd is itself a Windows Forms control, the position goes to its Value, and
    /// ScrollBar.Value rejects values outside Minimum to Maximum with an exception. Otherwise the
    /// form behind hFormWnd is scrolled through AutoScrollPosition.
    /// </summary>
    public unsafe static void MSetVScrollBarPos(HWND__* HSBwnd, HWND__* hFormWnd, int nNewPos)
    {
        System.Windows.Forms.ScrollableControl scrollable;
        System.Windows.Forms.Control scrollBar;
        System.IntPtr formHandle;
        System.IntPtr scrollBarHandle;
        scrollBarHandle = new System.IntPtr(HSBwnd);
        scrollBar = System.Windows.Forms.Control.FromHandle(scrollBarHandle);
        if (scrollBar != null)
        {
            ((System.Windows.Forms.VScrollBar)scrollBar).Value = nNewPos;
        }
        else
        {
            formHandle = new System.IntPtr(hFormWnd);
            scrollable = (System.Windows.Forms.ScrollableControl)System.Windows.Forms.Control.FromHandle(formHandle);
            if (scrollable != null)
            {
                // AutoScrollPosition reads back as negative offsets but is set with positive ones.
                // X is flipped so the horizontal position stays where it was. For example, a read
                // of (-40, -10) with nNewPos 25 is written back as (40, 25).
                System.Drawing.Point position = scrollable.AutoScrollPosition;
                position.Y = nNewPos;
                if ((position.X < 0))
                {
                    position.X = (-position.X);
                }
                scrollable.AutoScrollPosition = position;
            }
        }
        return;
    }
    
    /// <summary>
    /// Mirror of MSetVScrollBarPos for the horizontal axis. Here nNewPos replaces X, and Y is the
    /// coordinate that is flipped to keep the vertical scroll unchanged.
    /// </summary>
    public unsafe static void MSetHScrollBarPos(HWND__* HSBwnd, HWND__* hFormWnd, int nNewPos)
    {
        System.Windows.Forms.Control control;
        System.Windows.Forms.ScrollableControl scrollable;
        System.IntPtr formHandle;
        System.IntPtr scrollBarHandle;
        scrollBarHandle = new System.IntPtr(HSBwnd);
        control = System.Windows.Forms.Control.FromHandle(scrollBarHandle);
        if (control != null)
        {
            ((System.Windows.Forms.HScrollBar)control).Value = nNewPos;
        }
        else
        {
            formHandle = new System.IntPtr(hFormWnd);
            control = System.Windows.Forms.Control.FromHandle(formHandle);
            scrollable = (System.Windows.Forms.ScrollableControl)control;
            if (scrollable != null)
            {
                System.Drawing.Point position = scrollable.AutoScrollPosition;
                position.X = nNewPos;
                if ((position.Y < 0))
                {
                    position.Y = (-position.Y);
                }
                scrollable.AutoScrollPosition = position;
            }
        }
        return;
    }
    
    /// <summary>
    /// Repaints a PictureBox's image onto a device context that the caller supplies. It returns 1
    /// only when it drew something. A window that is not a PictureBox (the as cast yields null) or
    /// one with no image returns 0.
    /// </summary>
    public unsafe static int MDrawPictureBoxImage(HWND__* hWnd, HDC__* hDC)
    {
        System.Windows.Forms.PictureBox pictureBox;
        System.Drawing.Image image;
        System.IntPtr dcHandle;
        System.IntPtr handle;
        handle = new System.IntPtr(hWnd);
        pictureBox = System.Windows.Forms.Control.FromHandle(handle) as System.Windows.Forms.PictureBox;
        if ((pictureBox != null))
        {
            image = pictureBox.Image;
            if (image != null)
            {
                dcHandle = new System.IntPtr(hDC);
                System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHdc(dcHandle);
                // The whole image is always the source rectangle. Only the destination changes
                // with SizeMode, and modes other than the two handled here draw at the origin at
                // the image's own size.
                System.Drawing.Rectangle source = new System.Drawing.Rectangle(0, 0, image.Width, image.Height);
                System.Drawing.Rectangle destination = source;
                switch (pictureBox.SizeMode)
                {
                    case System.Windows.Forms.PictureBoxSizeMode.StretchImage:
                        destination.Location = new System.Drawing.Point(0, 0);
                        destination.Size = new System.Drawing.Size(pictureBox.ClientSize.Width, pictureBox.ClientSize.Height);
                        break;
                    case System.Windows.Forms.PictureBoxSizeMode.CenterImage:
                        // Offsets by half the spare room on each axis. For example, a 200x100
                        // client area with a 50x40 image moves the destination to (75, 30). With
                        // an image larger than the client area the offsets go negative, so the
                        // centre of the image stays in view.
                        destination.Offset(((pictureBox.ClientSize.Width - source.Width) / 2), 
                                           ((pictureBox.ClientSize.Height - source.Height) / 2));
                        break;
                }
                graphics.DrawImage(image, destination, source, System.Drawing.GraphicsUnit.Pixel);
                // The Graphics made from the caller's DC is disposed here on the drawing path. The
                // DC itself belongs to the caller.
                graphics.Dispose();
                return (1);
            }
        }
        return (0);
    }
    
    /// <summary>
    /// Maps a ButtonBase's TextAlign to one of nine fixed style numbers. It returns 8192 when the
    /// window is not a Windows Forms control or the alignment matches none of the cases. A control
    /// that is not a ButtonBase makes the cast throw.
    /// </summary>
    public unsafe static uint MGetButtonBaseTextAlign(HWND__* HBtnWnd)
    {
        uint style = 8192u;
        System.IntPtr handle;
        handle = new System.IntPtr(HBtnWnd);
        System.Windows.Forms.Control control = System.Windows.Forms.Control.FromHandle(handle);
        if (control != null)
        {
            switch (((System.Windows.Forms.ButtonBase)control).TextAlign)
            {
                case System.Drawing.ContentAlignment.TopLeft:
                    style = 9472u;
                    break;
                case System.Drawing.ContentAlignment.TopCenter:
                    style = 9984u;
                    break;
                case System.Drawing.ContentAlignment.TopRight:
                    style = 9728u;
                    break;
                case System.Drawing.ContentAlignment.MiddleLeft:
                    style = 11520u;
                    break;
                case System.Drawing.ContentAlignment.MiddleCenter:
                    style = 12032u;
                    break;
                case System.Drawing.ContentAlignment.MiddleRight:
                    style = 11776u;
                    break;
                case System.Drawing.ContentAlignment.BottomLeft:
                    style = 10496u;
                    break;
                case System.Drawing.ContentAlignment.BottomCenter:
                    style = 11008u;
                    break;
                case System.Drawing.ContentAlignment.BottomRight:
                    style = 10752u;
                    break;
            }
        }
        return (style);
    }
    
    /// <summary>
    /// The starting value is the list view's reply to message 4096, or system colour 8 when
    /// bForeColor is nonzero. That value is returned whenever the window is not a Windows Forms
    /// control, iItem is at or beyond Items.Count, or iSubItem is at or beyond the item's
    /// SubItems.Count.
    /// </summary>
    public unsafe static uint MGetLVItemColor(HWND__* hWndLV, int iItem, int iSubItem, int bForeColor)
    {
        System.Windows.Forms.ListView listView;
        uint color = (uint)Module.SendMessageA(hWndLV, 4096u, 0u, 0);
        if (bForeColor != 0)
        {
            color = Module.GetSysColor(8);
        }
        System.Drawing.Color itemColor;
        System.IntPtr handle;
        handle = new System.IntPtr(hWndLV);
        System.Windows.Forms.Control control = System.Windows.Forms.Control.FromHandle(handle);
        listView = (System.Windows.Forms.ListView)control;
        if (((listView != null) 
                    && (iItem < listView.Items.Count)))
        {
            itemColor = default(System.Drawing.Color);
            // Subitem index 0 uses the item-level colour, and any other index reads that subitem's
            // own colour.
            if ((iSubItem != 0))
            {
                if ((iSubItem < listView.Items[iItem].SubItems.Count))
                {
                    if ((bForeColor != 0))
                    {
                        itemColor = listView.Items[iItem].SubItems[iSubItem].ForeColor;
                    }
                    else
                    {
                        itemColor = listView.Items[iItem].SubItems[iSubItem].BackColor;
                    }
                    // Packs the colour with red in the low byte, as in MGetTreeItemInfo. For
                    // example, R=0x12, G=0x34, B=0x56 gives 0x563412.
                    color = (((uint)itemColor.B << 8 | itemColor.G) << 8 | itemColor.R);
                }
            }
            else
            {
                if ((bForeColor != 0))
                {
                    itemColor = listView.Items[iItem].ForeColor;
                }
                else
                {
                    itemColor = listView.Items[iItem].BackColor;
                }
                color = (((uint)itemColor.B << 8 | itemColor.G) << 8 | itemColor.R);
            }
        }
        return (color);
    }
    
    /// <summary>
    /// Returns 1 when the window is not a ListView control or iItem is past the end of the items,
    /// so an unknown item is treated as using item style for all its subitems.
    /// </summary>
    public unsafe static int MLVUseItemStyleForSubitems(HWND__* hWndLV, int iItem)
    {
        System.Windows.Forms.ListView listView;
        System.IntPtr handle;
        handle = new System.IntPtr(hWndLV);
        System.Windows.Forms.Control control = System.Windows.Forms.Control.FromHandle(handle);
        listView = (System.Windows.Forms.ListView)control;
        if (((listView != null) 
                    && (iItem < listView.Items.Count)))
        {
            return ((listView.Items[iItem].UseItemStyleForSubItems ? 1 : 0));
        }
        return (1);
    }
    
    /// <summary>
    /// Fills the caller's LOGFONTW from the item's Font and returns 1, or returns 0 without
    /// touching plf when the control or item is not found.
    /// </summary>
    public unsafe static int MGetLVItemLogFont(HWND__* hwnd, tagLOGFONTW* plf, int iItem)
    {
        System.Windows.Forms.ListView listView;
        SCLOGFONT logFont;
        System.IntPtr handle;
        handle = new System.IntPtr(hwnd);
        System.Windows.Forms.Control control = System.Windows.Forms.Control.FromHandle(handle);
        listView = (System.Windows.Forms.ListView)control;
        if (((listView != null) 
                    && (iItem < listView.Items.Count)))
        {
            logFont = new SCLOGFONT(true);
            // Font.ToLogFont fills the SCLOGFONT fields. The face name is then set explicitly from
            // Font.Name before GetLogFontW copies the result into plf.
            listView.Items[iItem].Font.ToLogFont(logFont);
            logFont.lfFaceName = listView.Items[iItem].Font.Name;
            logFont.GetLogFontW(plf);
            return (1);
        }
        return (0);
    }
    
    /// <summary>
    /// Returns 1 only for a CheckBox whose Appearance is Button. A window that is not a Windows
    /// Forms control returns 0, and one that is not a CheckBox throws on the cast.
    /// </summary>
    public unsafe static int MIsCheckButtonLike(HWND__* hWndCheck)
    {
        System.Windows.Forms.Control control;
        System.IntPtr handle;
        handle = new System.IntPtr(hWndCheck);
        control = System.Windows.Forms.Control.FromHandle(handle);
        if ((control == null))
        {
            return (0);
        }
        return ((((System.Windows.Forms.CheckBox)control).Appearance == System.Windows.Forms.Appearance.Button ? 1 : 0));
    }
    
    /// <summary>
    /// Same test as MIsCheckButtonLike, applied to a RadioButton's Appearance.
    /// </summary>
    public unsafe static int MIsRadioButtonLike(HWND__* hWndRadio)
    {
        System.Windows.Forms.Control control;
        System.IntPtr handle;
        handle = new System.IntPtr(hWndRadio);
        control = System.Windows.Forms.Control.FromHandle(handle);
        if ((control == null))
        {
            return (0);
        }
        return ((((System.Windows.Forms.RadioButton)control).Appearance == System.Windows.Forms.Appearance.Button ? 1 : 0));
    }
    
    /// <summary>
    /// Uses an as cast, so unlike isMenuRightToLeft a control that is not a Form returns 0 instead
    /// of throwing. The result is 1 only when the form has a MainMenu assigned.
    /// </summary>
    public unsafe static int MIsMenu(HWND__* hwnd)
    {
        System.Windows.Forms.Form form;
        System.Windows.Forms.Control control;
        System.IntPtr handle;
        handle = new System.IntPtr(hwnd);
        control = System.Windows.Forms.Control.FromHandle(handle);
        if ((control != null))
        {
            form = control as System.Windows.Forms.Form;
            if (((form != null) 
                        && (form.Menu != null)))
            {
                return (1);
            }
        }
        return (0);
    }
    
    /// <summary>
    /// Returns 0 for left, 1 for centre and 2 for right. The switch lists Right before Center, so
    /// the returned numbers do not follow the case order. Any control other than a StatusBar, or a
    /// StatusBar with ShowPanels off or no panels, also gives 0.
    /// </summary>
    public unsafe static uint MGetStatusBarItemAlignment(HWND__* Hwnd, int nIndex)
    {
        System.Windows.Forms.StatusBar statusBar;
        System.Windows.Forms.StatusBarPanel panel;
        System.Windows.Forms.Control control;
        System.IntPtr handle;
        handle = new System.IntPtr(Hwnd);
        control = System.Windows.Forms.Control.FromHandle(handle);
        if ((control != null))
        {
            statusBar = control as System.Windows.Forms.StatusBar;
            if ((statusBar != null))
            {
                if ((statusBar.ShowPanels 
                            && (statusBar.Panels.Count != 0)))
                {
                    // The only check before indexing is that the panel list is not empty, so
                    // nIndex must be below Panels.Count or the collection indexer throws.
                    panel = statusBar.Panels[nIndex];
                    if ((panel != null))
                    {
                        switch (panel.Alignment)
                        {
                            case System.Windows.Forms.HorizontalAlignment.Left:
                                return (0u);
                            case System.Windows.Forms.HorizontalAlignment.Right:
                                return (2u);
                            case System.Windows.Forms.HorizontalAlignment.Center:
                                return (1u);
                        }
                    }
                }
            }
        }
        return (0u);
    }
    
    /// <summary>
    /// Returns 1 when the handle belongs to a Windows Forms control that Control.FromHandle can
    /// find in this process, and 0 for any other window, including one that no such control owns.
    /// </summary>
    public unsafe static int MIsDotNetControl(HWND__* Hwnd)
    {
        System.IntPtr handle;
        handle = new System.IntPtr(Hwnd);
        int result;
        if ((System.Windows.Forms.Control.FromHandle(handle) == null))
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return (result);
    }
    
    /// <summary>
    /// Returns 1 for a Form with any FormBorderStyle except None, and 0 for borderless forms, other
    /// controls and unknown windows.
    /// </summary>
    public unsafe static int MIsWindowFrame(HWND__* hwnd)
    {
        System.Windows.Forms.Form form;
        System.Windows.Forms.Control control;
        System.IntPtr handle;
        handle = new System.IntPtr(hwnd);
        control = System.Windows.Forms.Control.FromHandle(handle);
        if ((control != null))
        {
            form = control as System.Windows.Forms.Form;
            if (((form != null) 
                        && (form.FormBorderStyle != System.Windows.Forms.FormBorderStyle.None)))
            {
                return (1);
            }
        }
        return (0);
    }
}
namespace NorbeRel
{
    /// <summary>
    /// Managed entry point for starting and stopping the native library. Init calls the attach path
    /// and Terminate calls the detach path, and each reports only whether a managed exception was
    /// caught.
    /// </summary>
    public class SkinCrafter
    {
        private unsafe CSCSkin* scSkin;
        
        /// <summary>
        /// Returns 0 when the attach call completes and 1 when it throws a managed exception. The
        /// native entry's own int result is discarded, so a nonzero return from it is not reported
        /// here.
        /// </summary>
        public unsafe static int Init()
        {
            int result = 0;
            try
            {
                Module.__crt_dll_initialize();
            }
            catch (System.Exception)
            {
                result = 1;
            }
            return (result);
        }
        
        /// <summary>
        /// Counterpart of Init for the detach path (reason 0). It reports failure the same way, 1
        /// for a caught exception, and also discards the native return value.
        /// </summary>
        public unsafe static int Terminate()
        {
            int result = 0;
            try
            {
                Module.__crt_dll_terminate();
            }
            catch (System.Exception)
            {
                result = 1;
            }
            return (result);
        }
    }
}
