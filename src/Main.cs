/*
 * Lets the user browse for a media folder, list its subfolders and, for the chosen one, show its
 * local folder.jpg and backdrop.jpg beside a web search for its name on a TV or movie site.
 * Process fills the list, and selecting an entry loads the images and navigates the browser. After
 * each navigation a custom context menu replaces the page's own; its set-image items pull an image
 * URL out of the focused element's HTML, download it over the local file and reload the picture
 * box. The handlers share m_processFolder and the list's selected item, so Browse must pick a
 * folder before Process does anything.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Net;

namespace MediaMetaMaster
{
    public partial class Main : Form
    {
        public Main()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set only by browseBut_Click; the path box is only written, never read. Every image path
        /// joins this with "\\" and the bare entry name, so it must stay the folder whose
        /// subfolders are listed.
        /// </summary>
        string m_processFolder = string.Empty;

        #region Main Form Related
        private void browseBut_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folderDlg = new FolderBrowserDialog();
            folderDlg.Description = "Select folder";
            folderDlg.RootFolder = Environment.SpecialFolder.MyComputer;

            // On Cancel the previous folder and path text are kept.
            if (folderDlg.ShowDialog() == DialogResult.OK)
            {
                m_processFolder = folderDlg.SelectedPath;
                folderPathText.Text = m_processFolder;
            }
        }

        private void processBut_Click(object sender, EventArgs e)
        {
            bool hasImg = false;

            // Empty means Browse has not yet picked a folder.
            if (m_processFolder == "")
            {
                statusLab.Text = "Error: no folder selected";
                MessageBox.Show("Error: no folder selected");
                return;
            }

            if (Directory.Exists(m_processFolder))
            {
                // Cleared first so processing again does not append duplicate entries.
                mediaList.Items.Clear();
                // Only immediate subfolders are listed; deeper folders are never searched.
                string[] subFolderSearch = Directory.GetDirectories(m_processFolder);

                foreach (string subFolder in subFolderSearch)
                {
                    hasImg = checkFolderImg(subFolder);

                    if (hasImg == true)
                    {
                        mediaList.Items.Add(getFolderName(subFolder));
                    }
                    else
                    {
                        // Marks a subfolder with no folder.jpg; both selection handlers strip this
                        // two-character suffix before building paths.
                        mediaList.Items.Add(getFolderName(subFolder) + " *");
                    }
                }
                statusLab.Text = "Folder processed";
            }
            else
            {
                statusLab.Text = "Error: folder does not exist";
                MessageBox.Show("Error: folder does not exist");
            }
        }

        private void mediaList_SelectedIndexChanged(object sender, EventArgs e)
        {
            string myURL = string.Empty;
            string selectedMedia = (string)mediaList.SelectedItem;
            // Null when nothing is selected.
            if (selectedMedia == null)
            {
                return;
            }
            // Both boxes are emptied because loadImage does nothing for a missing file, and the
            // previous entry's pictures would otherwise stay on screen.
            if (coverImg.Image != null)
            {
                coverImg.Image = null;
            }
            if (backgroundImg.Image != null)
            {
                backgroundImg.Image = null;
            }

            // Entries for folders without folder.jpg end in " *". Dropping the last two characters
            // gives the bare name, e.g. "Alien *" becomes "Alien", which is then used for the
            // image paths and the search text.
            if (selectedMedia.IndexOf("*") == (selectedMedia.Length - 1))
            {
                selectedMedia = selectedMedia.Substring(0, selectedMedia.Length - 2);
            }
            string folderImgPath = m_processFolder + "\\" + selectedMedia + "\\folder.jpg";
            string backdropImgPath = m_processFolder + "\\" + selectedMedia + "\\backdrop.jpg";

            loadImage("folder", folderImgPath);
            loadImage("backdrop", backdropImgPath);

            // Encoded for the query string: spaces become "+", and "&", "#" and "+" stay part of
            // the search text.
            selectedMedia = WebUtility.UrlEncode(selectedMedia);

            // The site is chosen when an entry is selected, so changing the radio button affects
            // only the next selection.
            if (tvRad.Checked == true)
            {
                myURL = "http://thetvdb.com/?searchseriesid=&tab=listseries&function=Search&string=" + selectedMedia;
            }
            else
            {
                myURL = "http://www.themoviedb.org/search?search=" + selectedMedia;
            }

            try
            {
                // Navigate only starts loading, so the status is set before the page has arrived.
                browserWindow.Navigate(new Uri(myURL));
                statusLab.Text = "Page displayed";
            }
            catch (UriFormatException ex)
            {
                statusLab.Text = "Error: URL invalid " + ex.ToString();
                MessageBox.Show("Error: URL invalid " + ex.ToString());
            }
        }

        #endregion

        #region Media Related
        /// <summary>
        /// Only folder.jpg directly inside folderPath counts; backdrop.jpg plays no part in the
        /// marker.
        /// </summary>
        private bool checkFolderImg(string folderPath)
        {
            bool imgExists = false;
            if (File.Exists(folderPath + "\\folder.jpg"))
            {
                imgExists = true;
            }

            return imgExists;
        }

        /// <summary>
        /// A path ending in a separator, such as "C:\Films\", gives an empty name.
        /// </summary>
        private string getFolderName(string folderPath)
        {
            string folderName = string.Empty;

            if (folderPath.LastIndexOf(Path.DirectorySeparatorChar) >= 0)
            {
                // Returns the text after the last separator, e.g. "C:\Films\Alien" gives "Alien".
                // A path with no separator gives an empty string.
                folderName = folderPath.Substring(folderPath.LastIndexOf(Path.DirectorySeparatorChar) + 1, folderPath.Length - (folderPath.LastIndexOf(Path.DirectorySeparatorChar) + 1));
            }

            return folderName;
        }

        /// <summary>
        /// imageType picks the box: "folder" for the cover, "backdrop" for the background. Any
        /// other value opens and closes the file without showing anything, and a missing file is
        /// skipped silently.
        /// </summary>
        private void loadImage(string imageType, string imagePath)
        {
            if (File.Exists(imagePath))
            {
                FileStream fs = new FileStream(imagePath, FileMode.Open, FileAccess.Read);

                // The boxes get copies, as an image read from a stream needs the stream for as
                // long as it lives.
                try
                {
                    if (imageType == "folder")
                    {
                        coverImg.SizeMode = PictureBoxSizeMode.StretchImage;
                        using (Image image = Image.FromStream(fs))
                        {
                            coverImg.Image = new Bitmap(image);
                        }
                    }
                    else if (imageType == "backdrop")
                    {
                        backgroundImg.SizeMode = PictureBoxSizeMode.StretchImage;
                        using (Image image = Image.FromStream(fs))
                        {
                            backgroundImg.Image = new Bitmap(image);
                        }
                    }
                }
                catch (ArgumentException)
                {
                    MessageBox.Show("Error: image invalid " + imagePath);
                }
                finally
                {
                    // Closing the stream here releases the file, which setImage_Click later
                    // overwrites.
                    fs.Close();
                }
            }
        }
        #endregion

        #region Html Browser Related
        /// <summary>
        /// Each navigation brings a new Document, so the context-menu handler has to be attached
        /// again every time.
        /// </summary>
        private void browserWindow_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            if (browserWindow.Document != null)
            {
                browserWindow.Document.ContextMenuShowing += new HtmlElementEventHandler(Document_ContextMenuShowing);
                // The menu is rebuilt on every navigation and the old one disposed.
                // Document_ContextMenuShowing relies on it existing, and it can only fire after
                // this subscription.
                if (menuStrip != null)
                {
                    menuStrip.Dispose();
                }
                menuStrip = new ContextMenuStrip();
                // Both set-image items share one handler, which tells them apart by their text.
                menuStrip.Items.Add("Set as folder image", null, this.setImage_Click);
                menuStrip.Items.Add("Set as background image", null, this.setImage_Click);
                menuStrip.Items.Add("-");
                menuStrip.Items.Add("Back", null, this.goBack_Click);
            }
        }

        private void Document_ContextMenuShowing(object sender, HtmlElementEventArgs e)
        {
            menuStrip.Show(browserWindow, e.ClientMousePosition);
            // Setting ReturnValue to false stops the browser from showing its own menu over this
            // one.
            e.ReturnValue = false;
        }

        private void setImage_Click(object sender, EventArgs e)
        {
            string selectedMedia = (string)mediaList.SelectedItem;
            if (selectedMedia == null)
            {
                return;
            }
            if (selectedMedia.IndexOf("*") == (selectedMedia.Length - 1))
            {
                selectedMedia = selectedMedia.Substring(0, selectedMedia.Length - 2);
            }

            string htmlTxt = string.Empty;
            string imgURL = string.Empty;
            string destinationPath = m_processFolder + "\\" + selectedMedia;

            // A menu item's ToString gives its Text, so this only matches while the label added in
            // browserWindow_Navigated stays exactly the same.
            if (sender.ToString() == "Set as folder image")
            {
                destinationPath += "\\folder.jpg";
                htmlTxt = browserWindow.Document.ActiveElement.InnerHtml;
                if (htmlTxt.IndexOf("src=") < 0)
                {
                    statusLab.Text = "Error: no image selected";
                    MessageBox.Show("Error: no image selected");
                    return;
                }
                // Skips the five characters of src=" and drops the last two characters of the
                // HTML. For example, <IMG src="/p.jpg"> has src= at 5, so the start is 10 and the
                // end is 18-2=16, which gives "/p.jpg". This expects the quoted src value to close
                // the element's inner HTML.
                imgURL = htmlTxt.Substring(htmlTxt.IndexOf("src=") + 5, (htmlTxt.Length - 2) - (htmlTxt.IndexOf("src=") + 5));
            }
            else
            {
                destinationPath += "\\backdrop.jpg";
                htmlTxt = browserWindow.Document.ActiveElement.OuterHtml;
                // IndexOf(".jpg") is -1 when absent, which is below any found href index, so this
                // also rejects links with no .jpg after href.
                if (htmlTxt.IndexOf("href=") < 0 || htmlTxt.IndexOf(".jpg") < htmlTxt.IndexOf("href="))
                {
                    statusLab.Text = "Error: no image link selected";
                    MessageBox.Show("Error: no image link selected");
                    return;
                }
                // Takes from after href=" up to the end of the first ".jpg". For <A
                // href="/b/back.jpg">, href= is at 3, so the start is 9, and .jpg is at 16, so the
                // length is 20-9=11, which gives "/b/back.jpg".
                imgURL = htmlTxt.Substring(htmlTxt.IndexOf("href=") + 6, (htmlTxt.IndexOf(".jpg")+4) - (htmlTxt.IndexOf("href=") + 6));
            }

            if (!imgURL.StartsWith("http:") && !imgURL.StartsWith("https:"))
            {
                if (imgURL.StartsWith("/"))
                {
                    imgURL = "http://" + browserWindow.Document.Domain + imgURL;
                }
                else
                {
                    imgURL = "http://" + browserWindow.Document.Domain + "/" + imgURL;
                }
            }

            WebClient webclient = new WebClient();

            // The image is written only once it has all arrived, so a failed download leaves the
            // old file in place.
            try
            {
                if (sender.ToString() == "Set as folder image")
                {
                    // The box is emptied before the download starts, so it stays empty if
                    // DownloadData throws.
                    if (coverImg.Image != null)
                    {
                        coverImg.Image = null;
                    }
                    File.WriteAllBytes(destinationPath, webclient.DownloadData(imgURL));
                    // Reloading through loadImage shows the new file and leaves it unlocked, as
                    // loadImage keeps only a copy.
                    loadImage("folder", destinationPath);
                    statusLab.Text = "Set as folder image";
                }
                else
                {
                    if (backgroundImg.Image != null)
                    {
                        backgroundImg.Image = null;
                    }
                    File.WriteAllBytes(destinationPath, webclient.DownloadData(imgURL));
                    loadImage("backdrop", destinationPath);
                    statusLab.Text = "Set as backdrop";
                }
            }
            catch (WebException ex)
            {
                MessageBox.Show("Error downloading image: " + ex.ToString());
            }
            finally
            {
                webclient.Dispose();
            }
        }

        private void goBack_Click(object sender, EventArgs e)
        {
            // With no earlier page in the history, GoBack does nothing.
            browserWindow.GoBack();
        }
        #endregion
    }
}
