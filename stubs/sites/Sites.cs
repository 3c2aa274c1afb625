// Stand-in for the two search sites that the program opens, the movie site (www.themoviedb.org)
// and the TV site (thetvdb.com), which can't be reached here. It is an HTTP proxy on 127.0.0.1
// (the program is started with http_proxy pointing at it) that answers for those two hosts from
// the titles in catalogue.txt, and with 404 for anything else.
// Usage: mono Sites.exe PORT
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Sites
{
    static class Program
    {
        // Host, the kind of title it lists, and the query parameter that holds its search text.
        static readonly Dictionary<string, string[]> sites = new Dictionary<string, string[]>
        {
            { "www.themoviedb.org", new[] { "movie", "search" } },
            { "thetvdb.com", new[] { "tv", "string" } },
        };

        static string[][] catalogue;

        static void Main(string[] args)
        {
            catalogue = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "catalogue.txt"))
                .Where(line => line.Trim() != "")
                .Select(line => line.Split(new[] { ' ' }, 3))
                .ToArray();
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    try
                    {
                        Serve(client.GetStream());
                    }
                    catch (Exception ex)
                    {
                        Console.Error.WriteLine(ex);
                    }
                }
            }
        }

        static void Serve(NetworkStream stream)
        {
            // Only the request line and headers are read, and the response always closes the
            // connection, whereas a real proxy keeps connections alive and passes request bodies
            // on.
            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
            string target = reader.ReadLine().Split(' ')[1];
            string host = null;
            for (string header = reader.ReadLine(); !string.IsNullOrEmpty(header); header = reader.ReadLine())
            {
                if (header.StartsWith("Host:", StringComparison.OrdinalIgnoreCase))
                {
                    host = header.Substring(5).Trim();
                }
            }
            Uri url = new Uri(new Uri("http://" + host), target);

            string type = "text/html";
            byte[] body = null;
            string[] site;
            if (sites.TryGetValue(url.Host, out site))
            {
                string[][] titles = catalogue.Where(entry => entry[0] == site[0]).ToArray();
                string[] path = url.AbsolutePath.Split('/');
                string[] title = titles.FirstOrDefault(entry => path.Length == 3 && (path[2] == entry[1] || path[2] == entry[1] + ".jpg"));
                string search = Query(url, site[1]);
                if (title != null && (path[1] == "poster" || path[1] == "backdrop"))
                {
                    type = "image/jpeg";
                    body = Picture(title[2], path[1] == "poster" ? new Size(200, 300) : new Size(480, 270));
                }
                else if (title != null && path[1] == "title")
                {
                    body = Page(title[2], Result(title, false));
                }
                else if (search != null)
                {
                    string[] results = titles
                        .Where(t => t[2].IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0)
                        .Select(t => Result(t, true))
                        .ToArray();
                    body = results.Length > 0
                        ? Page("Search results for " + search, string.Join("\n", results))
                        : Page("No results for " + search, "<p>Nothing was found for " + WebUtility.HtmlEncode(search) + ".</p>");
                }
            }

            // Any host other than the two sites gets a 404 page, whereas a real HTTP proxy would
            // forward the request to that host.
            string status = body == null ? "404 Not Found" : "200 OK";
            if (body == null)
            {
                body = Page("Not found", "<p>Not found.</p>");
            }
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: " + type
                + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(body, 0, body.Length);
        }

        // The value of one query parameter, '+' read as a space; null when the query lacks it.
        static string Query(Uri url, string name)
        {
            foreach (string pair in url.Query.TrimStart('?').Split('&'))
            {
                string[] parts = pair.Split(new[] { '=' }, 2);
                if (parts.Length == 2 && parts[0] == name)
                {
                    return Uri.UnescapeDataString(parts[1].Replace('+', ' ')).Trim();
                }
            }
            return null;
        }

        // A title's poster linked to its backdrop, then, in a search, a link to its own page.
        static string Result(string[] title, bool linkToPage)
        {
            string html = "<p><a href=\"/backdrop/" + title[1] + ".jpg\"><img src=\"/poster/" + title[1] + ".jpg\"></a>";
            if (linkToPage)
            {
                html += " <a href=\"/title/" + title[1] + "\">" + WebUtility.HtmlEncode(title[2]) + "</a>";
            }
            return html + "</p>";
        }

        static byte[] Page(string title, string body)
        {
            title = WebUtility.HtmlEncode(title);
            return Encoding.UTF8.GetBytes("<html><head><title>" + title + "</title></head><body>\n<h1>" + title
                + "</h1>\n" + body + "\n</body></html>\n");
        }

        /// <summary>
        /// Posters and backdrops are drawn here as the title in white on a colour from its hash,
        /// with each channel kept within 0 to 127 and full alpha, instead of the real sites'
        /// pictures.
        /// </summary>
        static byte[] Picture(string title, Size size)
        {
            using (Bitmap bitmap = new Bitmap(size.Width, size.Height))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (Font font = new Font(FontFamily.GenericSansSerif, 20, FontStyle.Bold))
            using (MemoryStream jpeg = new MemoryStream())
            {
                graphics.Clear(Color.FromArgb(title.GetHashCode() & 0x7F7F7F | unchecked((int)0xFF000000)));
                graphics.DrawString(title, font, Brushes.White, new RectangleF(10, 10, size.Width - 20, size.Height - 20));
                bitmap.Save(jpeg, ImageFormat.Jpeg);
                return jpeg.ToArray();
            }
        }
    }
}
