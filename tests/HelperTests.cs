/*
 * Calls Module's helpers directly with raw pointers: safe-buffer chaining, temporary heap buffers,
 * HRESULT exceptions and critical-section setup.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

// Module's buffer, error and lock helpers, as the native engine calls them.
public unsafe class HelperTests
{
    [Fact]
    public void SafeBuffersChainOntoTheManagersList()
    {
        void* head = null;
        // Each buffer is preceded by an 8-byte node that links to the previous node, and head
        // holds the newest node.
        ATL._ATL_SAFE_ALLOCA_IMPL.CAtlSafeAllocBufferManager* manager = (ATL._ATL_SAFE_ALLOCA_IMPL.CAtlSafeAllocBufferManager*)&head;
        byte* first = (byte*)Module.AllocateSafeBuffer(manager, 100);
        byte* second = (byte*)Module.AllocateSafeBuffer(manager, 100);
        Assert.True(head == second - 8);
        Assert.True(*(void**)(second - 8) == first - 8);
        Assert.True(*(void**)(first - 8) == null);
        Module.free(second - 8);
        Module.free(first - 8);
    }

    [Fact]
    public void HeapBufferIsFreedAndInlineBufferIsNot()
    {
        void*[] buffer = new void*[2];
        fixed (void** start = buffer)
        {
            ATL.CTempBuffer* temp = (ATL.CTempBuffer*)start;
            Module.AllocateHeapBuffer(temp, 200);
            void* data = *start;
            Assert.True(data != null && data != start + 1);
            Module.FreeTempBuffer(temp);
            // A same-size malloc returning the same address shows that the freed block went back
            // to the heap.
            void* again = Module.malloc(200);
            Module.free(again);
            Assert.True(again == data);

            *start = start + 1;
            // With the data slot pointing at the slot just after it, the buffer counts as inline,
            // and FreeTempBuffer must not free it.
            Module.FreeTempBuffer(temp);
        }
    }

    [Fact]
    public void ThrowHResultRaisesMemoryOrOleException()
    {
        Assert.Throws<OutOfMemoryException>(() => Module.ThrowHResult(-2147024882));
        COMException exception = Assert.Throws<COMException>(() => Module.ThrowHResult(-2147467259));
        Assert.Equal(-2147467259, exception.HResult);
    }

    [Fact]
    public void InitCriticalSectionInitialisesAFreeSection()
    {
        ATL.CComCriticalSection section;
        section.m_sec.LockCount = 5;
        Assert.Equal(0, Module.InitCriticalSection(&section));
        // -1 is the LockCount of an unowned critical section, so initialisation overwrote the 5.
        Assert.Equal(-1, section.m_sec.LockCount);
    }
}
