// Stand-in for the "mono-webkit" browser engine that Mono's WebBrowser control loads when
// MONO_BROWSER_ENGINE=webkit (Debian ships no engine for it). A plain one: it fetches a page
// through WebRequest (so through http_proxy), parses it with HtmlAgilityPack and shows its title,
// its text links and each picture inside a link, in the WebBrowser control itself. A left click
// follows a link; a right click makes it the document's active element and raises
// ContextMenuShown. Members that the program does not reach do nothing and return null.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Mono.WebBrowser;
using Mono.WebBrowser.DOM;

#pragma warning disable 67 // events that this engine never raises

namespace Mono.WebKit
{
    public class WebBrowser : IWebBrowser, INavigation
    {
        Control control;
        FlowLayoutPanel view;
        Document document;
        readonly List<string> history = new List<string>();
        int current = -1;

        public bool Load(IntPtr handle, int width, int height)
        {
            control = Control.FromHandle(handle);
            view = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = Color.White };
            control.Controls.Add(view);
            return true;
        }

        public bool Initialized { get { return control != null; } }
        public IDocument Document { get { return document; } }
        public INavigation Navigation { get { return this; } }
        public bool CanGoBack { get { return current > 0; } }

        public void Go(string url)
        {
            history.RemoveRange(current + 1, history.Count - current - 1);
            history.Add(url);
            current++;
            // Open runs synchronously, so Go returns only after the page has been fetched and
            // shown and both load events have been raised, whereas a real browser engine loads in
            // the background and returns at once.
            Open(url);
        }

        public bool Back()
        {
            if (!CanGoBack)
            {
                return false;
            }
            current--;
            Open(history[current]);
            return true;
        }

        // Mono's control reloads the page each time the form is enabled or disabled, as around a
        // message box, and hands out no Document until the page is in place again.
        public void Reload(ReloadOption option)
        {
            if (current >= 0)
            {
                Open(history[current]);
            }
        }

        public void Reload()
        {
            Reload(ReloadOption.None);
        }

        // Mono's control hands out its Document after LoadFinished and raises Navigated on
        // LoadCommited, so both come after the page is in place.
        void Open(string url)
        {
            if (LoadStarted != null) LoadStarted(this, new LoadStartedEventArgs(url, null));
            Uri address = new Uri(url);
            HtmlAgilityPack.HtmlDocument page = new HtmlAgilityPack.HtmlDocument();
            try
            {
                page.LoadHtml(new WebClient().DownloadString(address));
            }
            catch (WebException ex)
            {
                page.LoadHtml("<title>" + WebUtility.HtmlEncode(ex.Message) + "</title>");
            }
            document = new Document(address, page);
            Show(address, page);
            if (LoadFinished != null) LoadFinished(this, new LoadFinishedEventArgs(url));
            if (LoadCommited != null) LoadCommited(this, new LoadCommitedEventArgs(url));
        }

        void Show(Uri address, HtmlAgilityPack.HtmlDocument page)
        {
            view.Controls.Clear();
            Label title = new Label { AutoSize = true, UseMnemonic = false, Text = document.Title, Font = new Font(view.Font.FontFamily, 14, FontStyle.Bold) };
            view.Controls.Add(title);
            view.SetFlowBreak(title, true);
            foreach (HtmlAgilityPack.HtmlNode anchor in page.DocumentNode.Descendants("a"))
            {
                string href = anchor.GetAttributeValue("href", null);
                if (href == null)
                {
                    continue;
                }
                Uri target = new Uri(address, WebUtility.HtmlDecode(href));
                HtmlAgilityPack.HtmlNode img = anchor.SelectSingleNode(".//img[@src]");
                Control item;
                if (img != null)
                {
                    Uri source = new Uri(address, WebUtility.HtmlDecode(img.GetAttributeValue("src", "")));
                    item = new PictureBox { Size = new Size(100, 150), SizeMode = PictureBoxSizeMode.Zoom, Cursor = Cursors.Hand };
                    try
                    {
                        ((PictureBox)item).Image = Image.FromStream(new MemoryStream(new WebClient().DownloadData(source)));
                    }
                    catch (WebException)
                    {
                        // A picture that can't be had leaves its box empty, as a browser would.
                    }
                }
                else
                {
                    item = new LinkLabel { AutoSize = true, Text = WebUtility.HtmlDecode(anchor.InnerText) };
                    view.SetFlowBreak(item, true);
                }
                item.MouseUp += (sender, e) => Click(anchor, target, e);
                view.Controls.Add(item);
            }
        }

        void Click(HtmlAgilityPack.HtmlNode anchor, Uri target, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // After this handler, as the clicked link goes with the page it is on.
                control.BeginInvoke(new Action(() => Go(target.AbsoluteUri)));
            }
            else if (e.Button == MouseButtons.Right)
            {
                document.Active = new Element(anchor);
                if (ContextMenuShown != null) ContextMenuShown(this, new ContextMenuEventArgs(e.X, e.Y));
            }
        }

        public event LoadStartedEventHandler LoadStarted;
        public event LoadFinishedEventHandler LoadFinished;
        public event LoadCommitedEventHandler LoadCommited;
        public event ContextMenuEventHandler ContextMenuShown;

        // What this engine leaves undone.
        public void Activate() { }
        public void Deactivate() { }
        public void ExecuteScript(string script) { }
        public void FocusIn(FocusOption focus) { }
        public void FocusOut() { }
        public void Render(byte[] data) { }
        public void Render(string html) { }
        public void Render(string html, string uri, string contentType) { }
        public void Resize(int width, int height) { }
        public void Shutdown() { }
        public bool Offline { get; set; }
        public IWindow Window { get { return null; } }
        public event AlertEventHandler Alert;
        public event CreateNewWindowEventHandler CreateNewWindow;
        public event EventHandler Focus;
        public event NodeEventHandler KeyDown, KeyPress, KeyUp, MouseClick, MouseDoubleClick, MouseDown, MouseEnter, MouseLeave, MouseMove, MouseUp;
        public event NavigationRequestedEventHandler NavigationRequested;
        public event ProgressChangedEventHandler ProgressChanged;
        public event SecurityChangedEventHandler SecurityChanged;
        public event StatusChangedEventHandler StatusChanged;
        /// <summary>
        /// Forward always fails and CanGoForward below is always false, even when Back has left
        /// later entries in history, unlike a browser engine, which steps forward through them.
        /// </summary>
        public bool Forward() { return false; }
        public void Go(int index) { }
        public void Go(int index, bool relative) { }
        public void Go(string url, LoadFlags flags) { }
        public void Home() { }
        public void Stop() { }
        public bool CanGoForward { get { return false; } }
        /// <summary>
        /// Always 0 here, though history holds every visited address, whereas a real engine reports
        /// how long its history is.
        /// </summary>
        public int HistoryCount { get { return 0; } }
    }

    public class Document : Node, IDocument
    {
        readonly Uri url;
        readonly HtmlAgilityPack.HtmlDocument page;

        public Document(Uri url, HtmlAgilityPack.HtmlDocument page)
        {
            this.url = url;
            this.page = page;
        }

        public IElement Active { get; set; }
        public string Domain { get { return url.Host; } }
        public string Url { get { return url.AbsoluteUri; } }

        public string Title
        {
            get
            {
                HtmlAgilityPack.HtmlNode title = page.DocumentNode.SelectSingleNode("//title");
                return title == null ? "" : WebUtility.HtmlDecode(title.InnerText);
            }
            // Setting the title is ignored, unlike the DOM, where setting it replaces the
            // document's title.
            set { }
        }

        // What this engine leaves undone.
        public IAttribute CreateAttribute(string name) { return null; }
        public IElement CreateElement(string tagName) { return null; }
        public IElement GetElement(int x, int y) { return null; }
        public IElement GetElementById(string id) { return null; }
        public IElementCollection GetElementsByTagName(string id) { return null; }
        public string InvokeScript(string script) { return null; }
        public void Write(string text) { }
        public string ActiveLinkColor { get; set; }
        public IElementCollection Anchors { get { return null; } }
        public IElementCollection Applets { get { return null; } }
        public string BackColor { get; set; }
        public string Background { get; set; }
        public IElement Body { get { return null; } }
        public string Charset { get; set; }
        public string Cookie { get; set; }
        public IDocumentType DocType { get { return null; } }
        public IElement DocumentElement { get { return null; } }
        public string ForeColor { get; set; }
        public IElementCollection Forms { get { return null; } }
        public IElementCollection Images { get { return null; } }
        public IDOMImplementation Implementation { get { return null; } }
        public string LinkColor { get; set; }
        public IElementCollection Links { get { return null; } }
        public IStylesheetList Stylesheets { get { return null; } }
        public string VisitedLinkColor { get; set; }
        public IWindow Window { get { return null; } }
        public event EventHandler LoadStopped;
    }

    public class Element : Node, IElement
    {
        readonly HtmlAgilityPack.HtmlNode node;

        public Element(HtmlAgilityPack.HtmlNode node)
        {
            this.node = node;
        }

        // As the page has them.
        public string InnerHTML { get { return node.InnerHtml; } set { } }
        /// <summary>
        /// Setting this or InnerHTML above is ignored, unlike the DOM, where setting it replaces
        /// the element's markup.
        /// </summary>
        public string OuterHTML { get { return node.OuterHtml; } set { } }
        public string TagName { get { return node.Name.ToUpperInvariant(); } }

        // What this engine leaves undone.
        public IElement AppendChild(IElement child) { return null; }
        public void Blur() { }
        public void Focus() { }
        public string GetAttribute(string name) { return null; }
        public IElementCollection GetElementsByTagName(string id) { return null; }
        public bool HasAttribute(string name) { return false; }
        public void ScrollIntoView(bool alignWithTop) { }
        public void SetAttribute(string name, string value) { }
        public IElementCollection All { get { return null; } }
        public IElementCollection Children { get { return null; } }
        public int ClientHeight { get { return 0; } }
        public int ClientWidth { get { return 0; } }
        public Stream ContentStream { get { return null; } }
        public bool Disabled { get; set; }
        /// <summary>
        /// Not read from the page: it is null until set, and setting it changes nothing shown,
        /// unlike the DOM, where it gives and replaces the element's text.
        /// </summary>
        public string InnerText { get; set; }
        public int OffsetHeight { get { return 0; } }
        public int OffsetLeft { get { return 0; } }
        public IElement OffsetParent { get { return null; } }
        public int OffsetTop { get { return 0; } }
        public int OffsetWidth { get { return 0; } }
        public string OuterText { get; set; }
        public int ScrollHeight { get { return 0; } }
        public int ScrollLeft { get; set; }
        public int ScrollTop { get; set; }
        public int ScrollWidth { get { return 0; } }
        public string Style { get; set; }
        public int TabIndex { get; set; }
    }

    // What this engine leaves undone of a node, a document's or an element's.
    public abstract class Node : INode
    {
        public INode AppendChild(INode child) { return null; }
        public void AttachEventHandler(string eventName, Delegate handler) { }
        public void AttachEventHandler(string eventName, EventHandler handler) { }
        public void DetachEventHandler(string eventName, Delegate handler) { }
        public void DetachEventHandler(string eventName, EventHandler handler) { }
        public void FireEvent(string eventName) { }
        public INode InsertBefore(INode newChild, INode refChild) { return null; }
        public INode RemoveChild(INode child) { return null; }
        public INode ReplaceChild(INode newChild, INode oldChild) { return null; }
        public IntPtr AccessibleObject { get { return IntPtr.Zero; } }
        public IAttributeCollection Attributes { get { return null; } }
        public INodeList ChildNodes { get { return null; } }
        public INode FirstChild { get { return null; } }
        public INode LastChild { get { return null; } }
        public string LocalName { get { return null; } }
        public INode Next { get { return null; } }
        public IDocument Owner { get { return null; } }
        public INode Parent { get { return null; } }
        public INode Previous { get { return null; } }
        public NodeType Type { get { return default(NodeType); } }
        public string Value { get; set; }
        public event NodeEventHandler Click, DoubleClick, KeyDown, KeyPress, KeyUp, MouseDown, MouseEnter, MouseLeave, MouseMove, MouseOver, MouseUp, OnBlur, OnFocus;
    }
}
