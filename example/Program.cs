/*
 * Runs the engine's control callbacks and Module's buffer and error helpers once against a live
 * form, printing each result. Init comes first and Terminate last. Between them Main builds one
 * control of each kind the callbacks read and shows the form so their window handles exist. It
 * then passes each handle through Hwnd to a Module call, and closes the form before the buffer and
 * error steps, which use no window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NorbeRel;

// Starts the skinning library, does the engine's part for a form's controls, and stops it.
static unsafe class Program
{
    static HWND__* Hwnd(Control control)
    {
        // Reading Control.Handle creates the native window if it does not exist yet; the IntPtr is
        // then reinterpreted as the opaque HWND__ pointer the Module calls take.
        return (HWND__*)control.Handle.ToPointer();
    }

    [STAThread]
    static void Main()
    {
        Console.WriteLine("Init: " + SkinCrafter.Init());

        Form form = new Form { Menu = new MainMenu(new[] { new MenuItem("File"), new MenuItem("Edit") }), AutoScroll = true };
        TreeView tree = new TreeView { Top = 0 };
        TreeNode node = tree.Nodes.Add("node");
        // Red 0x11, green 0x22, blue 0x33; the tests expect this back as 0x332211, with red in the
        // low byte.
        node.BackColor = Color.FromArgb(0x11, 0x22, 0x33);
        node.ForeColor = Color.Blue;
        node.NodeFont = new Font(FontFamily.GenericSansSerif, 10);
        VScrollBar vScroll = new VScrollBar { Left = 100 };
        HScrollBar hScroll = new HScrollBar { Top = 100 };
        // CenterImage puts the 10×10 image at (20 - 10) / 2 = 5 inside the 20×20 box, covering
        // (5,5) to (14,14).
        PictureBox picture = new PictureBox { Top = 120, Size = new Size(20, 20), SizeMode = PictureBoxSizeMode.CenterImage };
        Bitmap image = new Bitmap(10, 10);
        using (Graphics g = Graphics.FromImage(image))
        {
            g.Clear(Color.Red);
        }
        picture.Image = image;
        Button button = new Button { Top = 150, TextAlign = ContentAlignment.TopRight };
        CheckBox check = new CheckBox { Top = 180, Appearance = Appearance.Button };
        RadioButton radio = new RadioButton { Top = 210 };
        ListView list = new ListView { Top = 240 };
        ListViewItem item = list.Items.Add("item");
        item.ForeColor = Color.FromArgb(0x11, 0x22, 0x33);
        item.UseItemStyleForSubItems = false;
        item.SubItems.Add("sub").BackColor = Color.Green;
        StatusBar status = new StatusBar { ShowPanels = true };
        status.Panels.Add(new StatusBarPanel { Alignment = HorizontalAlignment.Right });
        // Placed well past the default form size, so AutoScroll gets a scroll range for the
        // form-scroll call below.
        Panel far = new Panel { Location = new Point(600, 600), Size = new Size(10, 10) };
        form.Controls.AddRange(new Control[] { tree, vScroll, hScroll, picture, button, check, radio, list, status, far });
        form.Show();
        // Lets pending window messages run after Show, before the engine queries the controls.
        Application.DoEvents();

        uint back, fore;
        HFONT__* font;
        // TreeNode.Handle is the native tree item handle. In the tests all three outputs are
        // written even when no tree is found.
        int found = Module.MGetTreeItemInfo(Hwnd(tree), (_TREEITEM*)node.Handle.ToPointer(), &back, &fore, &font);
        Console.WriteLine("MGetTreeItemInfo: {0} back 0x{1:X6} fore 0x{2:X6} font {3}", found, back, fore, font != null ? "set" : "none");

        int count = 0;
        // Arguments are evaluated left to right, so count is printed after isMenuRightToLeft has
        // filled it with the menu's item count, 2 here.
        Console.WriteLine("isMenuRightToLeft: {0} with {1} items", Module.isMenuRightToLeft(Hwnd(form), &count), count);
        Console.WriteLine("MIsMenu: " + Module.MIsMenu(Hwnd(form)));

        Module.MSetVScrollBarPos(Hwnd(vScroll), Hwnd(form), 30);
        Module.MSetHScrollBarPos(Hwnd(hScroll), Hwnd(form), 40);
        Console.WriteLine("MSetVScrollBarPos/MSetHScrollBarPos: scroll bars at {0} and {1}", vScroll.Value, hScroll.Value);
        // In the tests a handle that is no scroll bar sends the value to the form, where vertical
        // 70 reads back as AutoScrollPosition Y -70.
        Module.MSetVScrollBarPos(null, Hwnd(form), 50);
        Console.WriteLine("MSetVScrollBarPos on the form: AutoScrollPosition " + form.AutoScrollPosition);

        Bitmap canvas = new Bitmap(20, 20);
        using (Graphics g = Graphics.FromImage(canvas))
        {
            // The HDC goes back through ReleaseHdc before the Graphics is disposed, and the canvas
            // is read only after that.
            IntPtr hdc = g.GetHdc();
            Console.WriteLine("MDrawPictureBoxImage: " + Module.MDrawPictureBoxImage(Hwnd(picture), (HDC__*)hdc.ToPointer()));
            g.ReleaseHdc(hdc);
        }
        // (2,2) lies outside the centred image and (10,10) inside it.
        Console.WriteLine("  pixel (2,2) {0}, pixel (10,10) {1}", canvas.GetPixel(2, 2).Name, canvas.GetPixel(10, 10).Name);

        Console.WriteLine("MGetButtonBaseTextAlign: 0x{0:X}", Module.MGetButtonBaseTextAlign(Hwnd(button)));
        Console.WriteLine("MIsCheckButtonLike: " + Module.MIsCheckButtonLike(Hwnd(check)));
        Console.WriteLine("MIsRadioButtonLike: " + Module.MIsRadioButtonLike(Hwnd(radio)));

        Console.WriteLine("MGetLVItemColor: fore 0x{0:X6}, subitem back 0x{1:X6}, missing item back 0x{2:X6}",
                          Module.MGetLVItemColor(Hwnd(list), 0, 0, 1), Module.MGetLVItemColor(Hwnd(list), 0, 1, 0), Module.MGetLVItemColor(Hwnd(list), 5, 0, 0));
        Console.WriteLine("MLVUseItemStyleForSubitems: " + Module.MLVUseItemStyleForSubitems(Hwnd(list), 0));
        tagLOGFONTW logFont;
        int copied = Module.MGetLVItemLogFont(Hwnd(list), &logFont, 0);
        // new string(char*) reads the fixed face-name buffer up to its first NUL.
        Console.WriteLine("MGetLVItemLogFont: {0} height {1} weight {2} face {3}", copied, logFont.lfHeight, logFont.lfWeight, new string((char*)logFont.lfFaceName));

        Console.WriteLine("MGetStatusBarItemAlignment: " + Module.MGetStatusBarItemAlignment(Hwnd(status), 0));
        Console.WriteLine("MIsDotNetControl: " + Module.MIsDotNetControl(Hwnd(list)));
        Console.WriteLine("MIsWindowFrame: " + Module.MIsWindowFrame(Hwnd(form)));
        form.Close();

        void* head = null;
        // The manager's only state is a pointer to the newest node, so head's address serves as
        // the manager; the returned buffer sits 8 bytes past its node header.
        void* safe = Module.AllocateSafeBuffer((ATL._ATL_SAFE_ALLOCA_IMPL.CAtlSafeAllocBufferManager*)&head, 100);
        Console.WriteLine("AllocateSafeBuffer: {0}, list head is its header: {1}", safe != null ? "allocated" : "null", head == (byte*)safe - 8);
        // The block begins at the header, so the header, not safe, goes to free.
        Module.free(head);
        void* temp = null;
        Module.AllocateHeapBuffer((ATL.CTempBuffer*)&temp, 64);
        Console.WriteLine("AllocateHeapBuffer: " + (temp != null ? "allocated" : "null"));
        Module.FreeTempBuffer((ATL.CTempBuffer*)&temp);
        Console.WriteLine("FreeTempBuffer: freed");
        try
        {
            // unchecked is needed because 0x80004005 exceeds int.MaxValue; its bits become a
            // negative int.
            Module.ThrowHResult(unchecked((int)0x80004005));
        }
        catch (Exception exception)
        {
            // The tests expect a COMException whose HResult is the value passed.
            Console.WriteLine("ThrowHResult: {0} with HResult 0x{1:X8}", exception.GetType().FullName, exception.HResult);
        }

        Console.WriteLine("Terminate: " + SkinCrafter.Terminate());
    }
}
