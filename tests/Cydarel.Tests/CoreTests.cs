/*
 * Exercises several Core helpers: the XML read/write helpers, a text stored as a comment in a GIF,
 * the ping wrapper, a remoting server and client on a loopback port, two web helpers, the theme
 * presets, the rounded-rectangle path and the base exception. Each fact builds its own inputs. The
 * facts that change a temp file or a kernel setting undo the change in a finally block. The XML,
 * GIF and ping calls run inside Behind.Licence, while the other facts call the library directly.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using Cydarel.Core.Crypto;
using Cydarel.Core.Drawing;
using Cydarel.Core.Drawing.Themes;
using Cydarel.Core.Exceptions;
using Cydarel.Core.Network;
using Cydarel.Core.Network.Remote;
using Cydarel.Core.Xml;
using Xunit;

namespace Cydarel.Tests
{
    public class CoreTests
    {
        [Fact]
        public void XmlHelperWritesAndReads()
        {
            Behind.Licence(() =>
            {
                XmlDocument doc = new XmlDocument();
                // Passing the document itself as the parent makes "root" the document element, and
                // the node that is returned becomes the parent for the items.
                XmlNode root = XmlHelper.WriteValue(doc, doc, "root");
                XmlNode item = XmlHelper.WriteValue(doc, root, "item", "eins");
                // Writing the same element name again adds a second sibling instead of replacing
                // the first, which is why two "item" nodes are counted further down.
                XmlHelper.WriteValue(doc, root, "item", "zwei");
                XmlHelper.WriteAttribute(doc, item, "id", "1");
                // Writing an attribute that already exists overwrites its value, so the node ends
                // with a single "id" whose value is "2".
                XmlHelper.WriteAttribute(doc, item, "id", "2");

                // When a path matches several nodes, ReadValue takes the first match in document
                // order, so it returns "eins" and not "zwei".
                Assert.Equal("eins", XmlHelper.ReadValue(doc, "/root/item"));
                Assert.Equal("2", XmlHelper.ReadAttribute(doc, "/root/item", "id"));
                Assert.Single(item.Attributes);
                Assert.Same(item, XmlHelper.SelectSingleNode(doc, "/root/item[@id='2']"));
                Assert.Equal(2, XmlHelper.SelectNodes(doc, "/root/item").Count);
                // A path that matches nothing reads as an empty string rather than null. A text
                // node has no attributes, so asking it for "id" also gives "".
                Assert.Equal("", XmlHelper.ReadValue(doc, "/root/none"));
                Assert.Equal("", XmlHelper.ReadAttribute(doc, "/root/none", "id"));
                Assert.Equal("", XmlHelper.ReadAttribute(doc, "/root/item/text()", "id"));
                // The select methods report a miss with null or with an empty list, unlike the
                // read methods, which return "".
                Assert.Null(XmlHelper.SelectSingleNode(doc, "/root/none"));
                Assert.Empty(XmlHelper.SelectNodes(doc, "/root/none"));
            });
        }

        /// <summary>
        /// Copies the embedded logo.gif into a new temp file, so writes change only the copy. The
        /// caller must delete the file.
        /// </summary>
        private static string CopyLogo()
        {
            string file = Path.GetTempFileName();
            // The resource name is the assembly's default namespace followed by the file name. If
            // no resource has that name, the stream is null and CopyTo throws.
            using (Stream logo = typeof(Secret).Assembly.GetManifestResourceStream("Cydarel.Core.logo.gif"))
            using (Stream copy = File.Create(file))
            {
                logo.CopyTo(copy);
            }
            return file;
        }

        [Fact]
        public void SecretReadsAndWritesGifComment()
        {
            string file = CopyLogo();
            try
            {
                // The parameterless Read returns null here, so no text is found before anything
                // has been written.
                Assert.Null(Behind.Licence(() => new Secret().Read()));

                Behind.Licence(() => new Secret().Write(new FileInfo(file), "geheim"));
                Assert.Equal("geheim", Behind.Licence(() => new Secret().Read(new FileInfo(file))));
                // 0x3B is the GIF trailer byte, so the stored comment must sit before it and leave
                // it as the last byte of the file.
                Assert.Equal(0x3B, File.ReadAllBytes(file)[new FileInfo(file).Length - 1]);

                // A second write replaces the earlier comment, so reading gives "neu" alone and
                // not "geheim".
                Behind.Licence(() => new Secret().Write(new FileInfo(file), "neu"));
                Assert.Equal("neu", Behind.Licence(() => new Secret().Read(new FileInfo(file))));

                // A GIF data sub-block carries at most 255 bytes. Write rejects a 256-character
                // text with FormatException instead of splitting it.
                Assert.Throws<FormatException>(() => Behind.Licence(() => new Secret().Write(new FileInfo(file), new string('x', 256))));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void PingAnswersForLoopbackAndUnknownHost()
        {
            Assert.Equal(PingResult.PING_SUCCESS, Behind.Licence(() => Ping.PingServer("127.0.0.1")));
            // The .invalid top-level domain is reserved and never resolves, so the lookup must
            // fail before any echo request is sent.
            Assert.Equal(PingResult.HOST_NOT_FOUND, Behind.Licence(() => Ping.PingServer("no-such-host.invalid")));

            // With echo answers off the host is down, though the raw socket still sees the request.
            string ignoreEcho = "/proc/sys/net/ipv4/icmp_echo_ignore_all";
            // The old value is kept so that it can be put back, and writing to /proc needs root
            // rights on Linux.
            string before = File.ReadAllText(ignoreEcho);
            File.WriteAllText(ignoreEcho, "1");
            try
            {
                Assert.Equal(PingResult.PING_TIMEOUT, Behind.Licence(() => Ping.PingServer("127.0.0.1")));
            }
            finally
            {
                // Restored even when the assertion fails, so the machine does not stay silent to
                // pings.
                File.WriteAllText(ignoreEcho, before);
            }

            // Every PingResult value, including any that PingServer did not produce above, must
            // map to a non-empty text.
            Array values = Enum.GetValues(typeof(PingResult));
            foreach (PingResult result in values)
            {
                Assert.False(string.IsNullOrEmpty(Behind.Licence(() => Ping.ResultToString(result))));
            }
        }

        [Fact]
        public void RemoteServerAnswersRemoteClient()
        {
            // Port 0 makes the operating system pick a free port. The listener is stopped straight
            // away so that the remoting servers can bind that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            // Both servers use the same channel name and port, so registering the second one takes
            // over from the first.
            RemoteServer replaced = new RemoteServer("test_channel", port, typeof(RemoteObject), "test");
            replaced.RegisterChannel();
            RemoteServer server = new RemoteServer("test_channel", port, typeof(RemoteObject), "test");
            server.RegisterChannel();
            // What the replaced server's finaliser does; the newer server's channel stays open.
            replaced.Dispose();
            try
            {
                // The client reaches the object by host, port and the URI "test". ConnectionTest
                // succeeds only if the remaining server still serves the channel.
                RemoteObject remote = new RemoteClient("test_client", "localhost", port).Call(typeof(RemoteObject), "test") as RemoteObject;
                remote.ConnectionTest();
            }
            finally
            {
                server.Dispose();
            }
        }

        [Fact]
        public void WebHelperRegistersRedirectAndReadsBoundLabel()
        {
            System.Web.UI.Page page = new System.Web.UI.Page();
            Cydarel.Core.Web.Helper.FrameRedirect(page, "redirect", "a.aspx", "main");
            // Registering the same key a second time does not throw, and the key stays registered.
            Cydarel.Core.Web.Helper.FrameRedirect(page, "redirect", "b.aspx", "main");
            Assert.True(page.IsStartupScriptRegistered("redirect"));

            System.Web.UI.WebControls.Label label = new System.Web.UI.WebControls.Label();
            // The literal gets one static-string slot and no data-bound slots. SetStaticString
            // fills slot 0, and that is the text ReadLabelText returns.
            System.Web.UI.DataBoundLiteralControl literal = new System.Web.UI.DataBoundLiteralControl(1, 0);
            literal.SetStaticString(0, "gebunden");
            label.Controls.Add(literal);
            Assert.Equal("gebunden", Cydarel.Core.Web.Helper.ReadLabelText(label));

            System.Web.UI.WebControls.Label plain = new System.Web.UI.WebControls.Label();
            plain.Text = "nur Text";
            // A label whose text is set only through Text and has no bound literal child gives
            // null, not its Text.
            Assert.Null(Cydarel.Core.Web.Helper.ReadLabelText(plain));
        }

        [Fact]
        public void ThemeManagerLoadsPresetsAndCachesLast()
        {
            Theme blue = ThemeManager.LoadTheme(ThemeStyle.BLUE);
            Assert.Equal(Color.CornflowerBlue, blue.Background);
            Assert.Equal(Color.DarkBlue, blue.Border);
            // Loading the same style again returns the very same instance.
            Assert.Same(blue, ThemeManager.LoadTheme(ThemeStyle.BLUE));

            Assert.Equal(Color.DarkRed, ThemeManager.LoadTheme(ThemeStyle.RED).Border);
            // After RED has been loaded, BLUE comes back as a new instance, so only the most
            // recently loaded theme is cached.
            Assert.NotSame(blue, ThemeManager.LoadTheme(ThemeStyle.BLUE));
            Assert.Equal(Color.DarkGreen, ThemeManager.LoadTheme(ThemeStyle.GREEN).Border);
            // The CUSTOM style carries no preset colour, so its background is Color.Empty.
            Assert.Equal(Color.Empty, ThemeManager.LoadTheme(ThemeStyle.CUSTOM).Background);
        }

        [Fact]
        public void RoundRectPathFillsItsRectangle()
        {
            // With a corner radius of 4, the path's bounds must still equal the full box (x 10, y
            // 20, width 100, height 40), so the edges reach every side.
            RectangleF bounds = PaintHelper.CreateRoundRectPath(10, 20, 100, 40, 4).GetBounds();

            Assert.Equal(new RectangleF(10, 20, 100, 40), bounds);
        }

        [Fact]
        public void BaseSystemExceptionKeepsNumberAndCapture()
        {
            // The second constructor argument becomes ErrorNumber, both with and without an inner
            // exception. Without that argument ErrorNumber stays null.
            Assert.Equal("JC 1", new BaseSystemException("m", "JC 1").ErrorNumber);
            Assert.Equal("JC 2", new BaseSystemException("m", "JC 2", new Exception()).ErrorNumber);
            Assert.Null(new BaseSystemException("m").ErrorNumber);

            BaseSystemException ex = new BaseSystemException("m");
            // The location is where the exception was created, not inside the exception.
            Assert.Equal("BaseSystemExceptionKeepsNumberAndCapture", ex.Method.Name);
        }
    }
}
