/*
 * Tests the engine's control callbacks on real WinForms controls, most of them checking a found
 * control alongside a not-found case. Show adds the controls to a new form and shows it so every
 * handle exists, and each test disposes that form with using. Hwnd turns a control's handle into
 * the native pointer the Module calls take. NoControl and missing indices drive the fallback
 * results: zero flags, default colours, null fonts or untouched outputs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

// The engine's callbacks, on real controls of a shown form.
public unsafe class CallbackTests
{
    /// <summary>
    /// A handle value that belongs to no control made here; the asserts that use it pin each
    /// callback's not-found result.
    /// </summary>
    static readonly HWND__* NoControl = (HWND__*)0x7777;

    static HWND__* Hwnd(Control control)
    {
        return (HWND__*)control.Handle.ToPointer();
    }

    /// <summary>
    /// Showing creates the form's handle and its children's; the caller owns the form, and
    /// disposing it disposes the controls too.
    /// </summary>
    static Form Show(params Control[] controls)
    {
        Form form = new Form();
        form.Controls.AddRange(controls);
        form.Show();
        return form;
    }

    [Fact]
    public void TreeItemInfoGivesNodeColoursAndFont()
    {
        TreeView tree = new TreeView();
        TreeNode node = tree.Nodes.Add("node");
        node.BackColor = Color.FromArgb(0x11, 0x22, 0x33);
        node.NodeFont = new Font(FontFamily.GenericSansSerif, 10);
        using (Show(tree))
        {
            uint back, fore;
            HFONT__* font;
            Assert.Equal(1, Module.MGetTreeItemInfo(Hwnd(tree), (_TREEITEM*)node.Handle.ToPointer(), &back, &fore, &font));
            // Colour 0x11,0x22,0x33 comes back as 0x332211, red in the low byte; ForeColor was
            // never set, so 0xFF000000 is the expected unset value.
            Assert.Equal(0x332211u, back);
            Assert.Equal(0xFF000000u, fore);
            Assert.True(font != null);

            // With no tree found the call still writes its outputs, back to 0xFF000000 and font to
            // null, so values from the first call do not linger.
            Assert.Equal(0, Module.MGetTreeItemInfo(NoControl, (_TREEITEM*)node.Handle.ToPointer(), &back, &fore, &font));
            Assert.Equal(0xFF000000u, back);
            Assert.True(font == null);
        }
    }

    [Fact]
    public void MainMenuIsFoundWithItsCountAndDirection()
    {
        Form form = new Form { Menu = new MainMenu(new[] { new MenuItem("File"), new MenuItem("Edit") }) };
        form.Menu.RightToLeft = RightToLeft.No;
        using (form)
        using (Form plain = Show())
        {
            form.Show();
            int count = 0;
            // Returns 0 for left-to-right and writes the main menu's item count, two here.
            Assert.Equal(0, Module.isMenuRightToLeft(Hwnd(form), &count));
            Assert.Equal(2, count);
            // Changed after Show; the next call sees the new direction, so the direction is read
            // at each call.
            form.Menu.RightToLeft = RightToLeft.Yes;
            Assert.Equal(1, Module.isMenuRightToLeft(Hwnd(form), &count));
            Assert.Equal(1, Module.MIsMenu(Hwnd(form)));

            // -1 marks count as untouched: for a form without a menu, both calls return 0 and
            // count keeps its value.
            count = -1;
            Assert.Equal(0, Module.isMenuRightToLeft(Hwnd(plain), &count));
            Assert.Equal(-1, count);
            Assert.Equal(0, Module.MIsMenu(Hwnd(plain)));
        }
    }

    [Fact]
    public void ScrollPositionGoesToTheScrollBarElseToTheForm()
    {
        VScrollBar vScroll = new VScrollBar();
        HScrollBar hScroll = new HScrollBar();
        // The panel at 900,900 makes the content larger than the client area, so turning on
        // AutoScroll gives the form scroll range.
        Panel far = new Panel { Location = new Point(900, 900) };
        using (Form form = Show(vScroll, hScroll, far))
        {
            form.AutoScroll = true;
            Module.MSetVScrollBarPos(Hwnd(vScroll), Hwnd(form), 30);
            Module.MSetHScrollBarPos(Hwnd(hScroll), Hwnd(form), 40);
            Assert.Equal(30, vScroll.Value);
            Assert.Equal(40, hScroll.Value);

            // NoControl is no scroll bar, so these calls scroll the form: horizontal 60, then
            // vertical 50 replaced by 70, read back as (-60, -70) because AutoScrollPosition
            // reports offsets as negatives.
            Module.MSetVScrollBarPos(NoControl, Hwnd(form), 50);
            Module.MSetHScrollBarPos(NoControl, Hwnd(form), 60);
            Module.MSetVScrollBarPos(NoControl, Hwnd(form), 70);
            Assert.Equal(new Point(-60, -70), form.AutoScrollPosition);
        }
    }

    [Fact]
    public void PictureBoxImageIsDrawnOntoTheDeviceContext()
    {
        Bitmap image = new Bitmap(10, 10);
        using (Graphics g = Graphics.FromImage(image))
        {
            g.Clear(Color.Red);
        }
        PictureBox picture = new PictureBox { Size = new Size(20, 20), Image = image, SizeMode = PictureBoxSizeMode.CenterImage };
        PictureBox empty = new PictureBox();
        using (Show(picture, empty))
        using (Bitmap canvas = new Bitmap(20, 20))
        {
            using (Graphics g = Graphics.FromImage(canvas))
            {
                IntPtr hdc = g.GetHdc();
                Assert.Equal(1, Module.MDrawPictureBoxImage(Hwnd(picture), (HDC__*)hdc.ToPointer()));
                // A PictureBox without an image draws nothing and returns 0.
                Assert.Equal(0, Module.MDrawPictureBoxImage(Hwnd(empty), (HDC__*)hdc.ToPointer()));
                g.ReleaseHdc(hdc);
            }
            // (5,5) and (14,14) are the image's corners, while (4,4) and (15,15) keep the new
            // bitmap's zero alpha, so the image is drawn unscaled at the centring offset.
            Assert.Equal(0, canvas.GetPixel(4, 4).A);
            Assert.Equal(Color.Red.ToArgb(), canvas.GetPixel(5, 5).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), canvas.GetPixel(14, 14).ToArgb());
            Assert.Equal(0, canvas.GetPixel(15, 15).A);
        }
    }

    [Fact]
    public void ButtonsGiveAlignmentAndPushLikeness()
    {
        Button button = new Button { TextAlign = ContentAlignment.BottomRight };
        CheckBox check = new CheckBox { Appearance = Appearance.Button };
        RadioButton radio = new RadioButton();
        using (Show(button, check, radio))
        {
            // An unknown window still gives a nonzero result, 8192, not 0.
            Assert.Equal(10752u, Module.MGetButtonBaseTextAlign(Hwnd(button)));
            Assert.Equal(8192u, Module.MGetButtonBaseTextAlign(NoControl));
            // A CheckBox drawn as a button counts as check-button-like; an ordinary RadioButton
            // does not count as radio-button-like.
            Assert.Equal(1, Module.MIsCheckButtonLike(Hwnd(check)));
            Assert.Equal(0, Module.MIsRadioButtonLike(Hwnd(radio)));
            Assert.Equal(0, Module.MIsCheckButtonLike(NoControl));
        }
    }

    [Fact]
    public void ListViewItemGivesColoursStyleAndFont()
    {
        ListView list = new ListView();
        ListViewItem item = list.Items.Add("item");
        item.ForeColor = Color.FromArgb(0x11, 0x22, 0x33);
        item.UseItemStyleForSubItems = false;
        item.SubItems.Add("sub").BackColor = Color.FromArgb(0x44, 0x55, 0x66);
        item.Font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold);
        using (Show(list))
        {
            // (0,0,1) gives the item's foreground 0x332211 and (0,1,0) the subitem's background
            // 0x665544; missing item 1 gives white and missing subitem 2 gives 0.
            Assert.Equal(0x332211u, Module.MGetLVItemColor(Hwnd(list), 0, 0, 1));
            Assert.Equal(0x665544u, Module.MGetLVItemColor(Hwnd(list), 0, 1, 0));
            Assert.Equal(0xFFFFFFu, Module.MGetLVItemColor(Hwnd(list), 1, 0, 0));
            Assert.Equal(0u, Module.MGetLVItemColor(Hwnd(list), 0, 2, 1));
            // Item 0 turned UseItemStyleForSubItems off, so it returns 0; missing item 1 returns
            // 1.
            Assert.Equal(0, Module.MLVUseItemStyleForSubitems(Hwnd(list), 0));
            Assert.Equal(1, Module.MLVUseItemStyleForSubitems(Hwnd(list), 1));

            tagLOGFONTW logFont;
            // The bold font copies as weight 700, and the face name is NUL-terminated, so new
            // string(char*) stops at its end.
            Assert.Equal(1, Module.MGetLVItemLogFont(Hwnd(list), &logFont, 0));
            Assert.Equal(700, logFont.lfWeight);
            Assert.Equal(item.Font.Name, new string((char*)logFont.lfFaceName));
            // Setting weight 1 beforehand shows that a missing item returns 0 without writing the
            // struct.
            logFont.lfWeight = 1;
            Assert.Equal(0, Module.MGetLVItemLogFont(Hwnd(list), &logFont, 1));
            Assert.Equal(1, logFont.lfWeight);
        }
    }

    [Fact]
    public void StatusBarPanelAlignmentUnlessPanelsAreHidden()
    {
        StatusBar status = new StatusBar { ShowPanels = true };
        status.Panels.Add(new StatusBarPanel { Alignment = HorizontalAlignment.Center });
        status.Panels.Add(new StatusBarPanel { Alignment = HorizontalAlignment.Right });
        using (Show(status))
        {
            // Center gives 1 and Right gives 2; once the panels are hidden, the call returns 0.
            Assert.Equal(1u, Module.MGetStatusBarItemAlignment(Hwnd(status), 0));
            Assert.Equal(2u, Module.MGetStatusBarItemAlignment(Hwnd(status), 1));
            status.ShowPanels = false;
            Assert.Equal(0u, Module.MGetStatusBarItemAlignment(Hwnd(status), 1));
        }
    }

    [Fact]
    public void WindowKindTellsManagedControlsAndFrames()
    {
        Button button = new Button();
        using (Form form = Show(button))
        using (Form borderless = new Form { FormBorderStyle = FormBorderStyle.None })
        {
            borderless.Show();
            Assert.Equal(1, Module.MIsDotNetControl(Hwnd(button)));
            Assert.Equal(0, Module.MIsDotNetControl(NoControl));
            // Only the bordered top-level form counts as a window frame; the borderless form and
            // the button both give 0.
            Assert.Equal(1, Module.MIsWindowFrame(Hwnd(form)));
            Assert.Equal(0, Module.MIsWindowFrame(Hwnd(borderless)));
            Assert.Equal(0, Module.MIsWindowFrame(Hwnd(button)));
        }
    }
}
