using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MediaMetaMaster.Tests
{
    // Drives the real Main form through its own controls, on a folder tree made in the home
    // folder for each test, since Mono's folder dialog shows it ("Personal"). The page jobs
    // need the stand-ins of stubs/ in place: run these tests through start.sh.
    public class MainTests : IDisposable
    {
        /// <summary>
        /// A random name keeps each test's folder apart; Browse later finds the folder by this
        /// exact name under Personal.
        /// </summary>
        readonly string name = "MainTests-" + Path.GetRandomFileName();
        readonly string root;
        readonly Main main = new Main();

        public MainTests()
        {
            // Alien gets both a folder.jpg and a backdrop.jpg, while the matrix gets only a
            // backdrop. Each image has its own size (20x30, 40x20, 60x25), so later assertions can
            // tell which file was loaded.
            root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), name);
            Directory.CreateDirectory(Path.Combine(root, "the matrix"));
            Directory.CreateDirectory(Path.Combine(root, "Alien"));
            SaveJpeg(Path.Combine(root, "Alien", "folder.jpg"), 20, 30);
            SaveJpeg(Path.Combine(root, "Alien", "backdrop.jpg"), 40, 20);
            SaveJpeg(Path.Combine(root, "the matrix", "backdrop.jpg"), 60, 25);
            main.Show();
        }

        public void Dispose()
        {
            main.Close();
            if (Directory.Exists(root))
            {
                Directory.Delete(root, true);
            }
        }

        static void SaveJpeg(string path, int width, int height)
        {
            using (Bitmap bitmap = new Bitmap(width, height))
            {
                bitmap.Save(path, ImageFormat.Jpeg);
            }
        }

        T Control<T>(string field)
        {
            // GetField gives null for a field name Main lacks, so a renamed control fails here
            // with a NullReferenceException rather than an assertion.
            return (T)typeof(Main).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);
        }

        // Does the action and answers each window that opens over the main form while it runs;
        // returns how many opened.
        int Answer(Action action, Action<Form> answer)
        {
            int shown = 0;
            // This is a WinForms timer, so it ticks on the UI thread only while messages are
            // pumped, which the modal loop of a dialog opened by the action does. If the action
            // opens nothing modal, no tick runs before Stop and the count is 0.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form != main);
                if (dialog != null)
                {
                    shown++;
                    answer(dialog);
                }
            };
            timer.Start();
            action();
            timer.Stop();
            return shown;
        }

        int Process()
        {
            // Each message box is closed unread, so 0 means processing finished without any
            // message.
            return Answer(Control<Button>("processBut").PerformClick, messageBox => messageBox.Close());
        }

        // Browse, then pick the test's folder under "Personal" in the dialog's tree and press OK.
        void Browse()
        {
            Answer(Control<Button>("browseBut").PerformClick, dialog =>
            {
                // Single throws unless the dialog has exactly one tree and exactly one Personal
                // node and one node with this test's name, so a changed dialog layout fails here.
                TreeView tree = dialog.Controls.OfType<TreeView>().Single();
                TreeNode personal = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(node => node.Text == "Personal");
                personal.Expand();
                tree.SelectedNode = personal.Nodes.Cast<TreeNode>().Single(node => node.Text == name);
                dialog.Controls.OfType<Button>().Single(button => button.Text == "OK").PerformClick();
            });
        }

        [Fact]
        public void BrowseShowsTheChosenFolderThatProcessLists()
        {
            Browse();
            Assert.Equal(root, Control<TextBox>("folderPathText").Text);
            // A successful run shows no message box; the folder without a folder.jpg is listed as
            // "the matrix *".
            Assert.Equal(0, Process());
            Assert.Equal(new[] { "Alien", "the matrix *" }, Control<ListBox>("mediaList").Items.Cast<string>().OrderBy(item => item).ToArray());
            Assert.Equal("Folder processed", Control<ToolStripStatusLabel>("statusLab").Text);
        }

        [Fact]
        public void ProcessWithNoFolderOrAGoneFolderShowsTheError()
        {
            Assert.Equal(1, Process());
            Assert.Equal("Error: no folder selected", Control<ToolStripStatusLabel>("statusLab").Text);

            Browse();
            // The folder is deleted after being chosen, so the text box still names it when
            // Process checks it.
            Directory.Delete(root, true);
            Assert.Equal(1, Process());
            Assert.Equal("Error: folder does not exist", Control<ToolStripStatusLabel>("statusLab").Text);
        }

        [Fact]
        public void SelectingAnItemLoadsItsCoverAndBackdrop()
        {
            Browse();
            Process();
            ListBox mediaList = Control<ListBox>("mediaList");
            PictureBox coverImg = Control<PictureBox>("coverImg");
            PictureBox backgroundImg = Control<PictureBox>("backgroundImg");

            mediaList.SelectedItem = "Alien";
            Assert.Equal(new Size(20, 30), coverImg.Image.Size);
            Assert.Equal(new Size(40, 20), backgroundImg.Image.Size);

            mediaList.SelectedItem = "the matrix *";
            Assert.Null(coverImg.Image);
            Assert.Equal(new Size(60, 25), backgroundImg.Image.Size);

            // A folder.jpg that is no image shows the error, and the backdrop still loads.
            File.WriteAllText(Path.Combine(root, "Alien", "folder.jpg"), "not an image");
            // Setting SelectedItem runs the form's selection handler inside the property set, so
            // its message box opens while Answer's timer is running.
            Assert.Equal(1, Answer(() => mediaList.SelectedItem = "Alien", messageBox => messageBox.Close()));
            Assert.Null(coverImg.Image);
            Assert.Equal(new Size(40, 20), backgroundImg.Image.Size);
        }

        // The controls that the browser engine shows the page with.
        IEnumerable<Control> Page(Control parent = null)
        {
            // Flattens the tree depth first: each child, then all of its descendants, before the
            // next child. This finds the engine's panel and the title label, link labels and
            // picture boxes inside it.
            return (parent ?? Control<WebBrowser>("browserWindow")).Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(Page(child)));
        }

        static void MouseUp(Control control, MouseButtons button)
        {
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { new MouseEventArgs(button, 1, 5, 5, 0) });
            Application.DoEvents();
        }

        // Right-clicks the control of the page (by default its first picture) and picks an item of
        // the program's menu; returns how many messages opened.
        int Pick(string item, Control target = null)
        {
            // The right click sets the document's active element and raises ContextMenuShown; the
            // menu item is then clicked directly instead of through a shown menu.
            MouseUp(target ?? Page().OfType<PictureBox>().First(), MouseButtons.Right);
            ToolStripItem picked = Control<ContextMenuStrip>("menuStrip").Items.Cast<ToolStripItem>().Single(menuItem => menuItem.Text == item);
            return Answer(picked.PerformClick, messageBox => messageBox.Close());
        }

        void SelectTheMatrix()
        {
            Browse();
            Process();
            Control<ListBox>("mediaList").SelectedItem = "the matrix *";
        }

        [Fact]
        public void SelectingAnItemShowsTheSearchPageOfTheCheckedSite()
        {
            SelectTheMatrix();
            HtmlDocument page = Control<WebBrowser>("browserWindow").Document;
            Assert.Equal("www.themoviedb.org", page.Url.Host);
            Assert.Equal("Search results for the matrix", page.Title);
            Assert.Equal(new[] { "The Matrix", "The Matrix Reloaded" }, Page().OfType<LinkLabel>().Select(link => link.Text));
            Assert.Equal("Page displayed", Control<ToolStripStatusLabel>("statusLab").Text);

            // Checking the TV radio makes the next selection search the TV site instead of the
            // movie site.
            Control<RadioButton>("tvRad").Checked = true;
            Control<ListBox>("mediaList").SelectedItem = "Alien";
            Assert.Equal("thetvdb.com", Control<WebBrowser>("browserWindow").Document.Url.Host);
        }

        // The poster is the picture itself, the backdrop the image that it links to.
        [Theory]
        [InlineData("Set as folder image", "folder.jpg", "coverImg", 200, 300)]
        [InlineData("Set as background image", "backdrop.jpg", "backgroundImg", 480, 270)]
        public void SetSavesThePickedImageAndShowsIt(string item, string file, string box, int width, int height)
        {
            SelectTheMatrix();
            Pick(item);
            using (Image saved = Image.FromFile(Path.Combine(root, "the matrix", file)))
            {
                Assert.Equal(new Size(width, height), saved.Size);
            }
            Assert.Equal(new Size(width, height), Control<PictureBox>(box).Image.Size);

            // A link with no image, or an image that can't be fetched, shows the error and keeps
            // the saved file.
            Assert.Equal(1, Pick(item, Page().OfType<LinkLabel>().First()));
            Assert.StartsWith("Error: no image", Control<ToolStripStatusLabel>("statusLab").Text);
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            // With the default proxy pointed at this loopback port, fetching the picture fails,
            // and the test expects one error message and the earlier file left unchanged.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1");
            try
            {
                Assert.Equal(1, Pick(item));
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
            }
            using (Image saved = Image.FromFile(Path.Combine(root, "the matrix", file)))
            {
                Assert.Equal(new Size(width, height), saved.Size);
            }
        }

        [Fact]
        public void BackReturnsToThePageBeforeTheFollowedLink()
        {
            SelectTheMatrix();
            // A left click follows the link; MouseUp's DoEvents runs the queued Go, so Document is
            // already the followed page.
            MouseUp(Page().OfType<LinkLabel>().Single(link => link.Text == "The Matrix Reloaded"), MouseButtons.Left);
            Assert.Equal("The Matrix Reloaded", Control<WebBrowser>("browserWindow").Document.Title);
            Pick("Back");
            Assert.Equal("Search results for the matrix", Control<WebBrowser>("browserWindow").Document.Title);
        }
    }
}
