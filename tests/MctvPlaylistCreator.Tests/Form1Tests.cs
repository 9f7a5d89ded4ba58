/*
 * Runs Form1's import and export paths end to end against the one static Channels table. Each test
 * gets a fresh form and its own temporary folder, fills the table either through OpenPlaylist on a
 * written file or through AddChannel, then calls ExportPlaylist with a combo box index and checks
 * substrings of the written file. Because every instance shares ChannelTable.Data, the constructor
 * clears the table and resets the three text boxes the exporters read before each test.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Threading;
using MulticastTV;
using Xunit;

// The channel table is one static table, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MctvPlaylistCreator.Tests
{
    /// <summary>
    /// xUnit makes a new instance for each test case, so the constructor and Dispose bracket every
    /// single case.
    /// </summary>
    public class Form1Tests : IDisposable
    {
        readonly Form1 form = new Form1();
        readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        /// <summary>
        /// The same static table Form1 binds and the exporters write, so rows left by one test
        /// would leak into the next without the Clear below.
        /// </summary>
        readonly DataTable channels = ChannelTable.Data.Tables["Channels"];

        public Form1Tests()
        {
            Directory.CreateDirectory(dir);
            // Must come before any Open or AddChannel, since OpenPlaylist skips an address already
            // present as the key.
            channels.Clear();
            SetText("textBoxIpPrefix", "");
            SetText("textBoxPlaylistName", "My list");
            // Playlist name and RTSP server values show up in the expected output of formats 2, 3
            // and 14.
            SetText("textBoxRtspServer", "127.0.0.1");
        }

        public void Dispose()
        {
            form.Dispose();
            Directory.Delete(dir, true);
        }

        void SetText(string textBox, string text)
        {
            // The text boxes sit inside the flow panel, not directly on the form, so the search
            // must include children.
            form.Controls.Find(textBox, true)[0].Text = text;
        }

        string Open(string name, string content)
        {
            string file = Path.Combine(dir, name);
            File.WriteAllText(file, content);
            form.OpenPlaylist(file);
            return file;
        }

        string Export(int format)
        {
            // One output file per format index, so a test can export twice (as the VLM test does)
            // without the second write touching the first file.
            string file = Path.Combine(dir, "out" + format);
            form.ExportPlaylist(format, file);
            return File.ReadAllText(file);
        }

        void AddChannel(string ip, int chan, string name, string group, string audio, string epgId, string logo, string rtp)
        {
            // Values go in by position, so the table must have exactly these ten columns in this
            // order; the two empty slots are left blank.
            channels.Rows.Add(ip, chan, name, group, audio, epgId, logo, "", "", rtp);
        }

        [Theory]
        [InlineData("list.m3u", "#EXTM3U\n#EXTINF:0,1 - One\n#EXTTV:news,info;slv;one.id\nudp://@239.1.1.1:5000\n#EXTINF:0,2 - Two\nrtp://@239.1.1.2:5000\n", "news,info")]
        [InlineData("list.xspf", "<?xml version=\"1.0\"?><playlist xmlns=\"http://xspf.org/ns/0/\" xmlns:MulticastTV=\"http://playlist-tools.example\"><trackList>"
            + "<track><location>udp://@239.1.1.1:5000</location><title>One</title><extension application=\"http://playlist-tools.example\"><MulticastTV:chan>1</MulticastTV:chan><MulticastTV:group>news,info</MulticastTV:group></extension></track>"
            + "<track><location>rtp://@239.1.1.2:5000</location><title>Two</title></track></trackList></playlist>", "news,info")]
        [InlineData("list.js", "la=[[0,\"One\",\"1\",\"239.1.1.1\",\"5000\",\"news\",\"slv\",\"one.id\",\"false\"],[1,\"Two\",\"2\",\"239.1.1.2\",\"5000\",\"\",\"\",\"\",\"false\"]];", "news")]
        [InlineData("list.csv", "Channel,Name,Locked,Group,Language,Ip\r\n1,One,0,\"news,info\",slv,239.1.1.1:5000\r\n2,Two,0,sport,eng,rtp://@239.1.1.2:5000", "news,info")]
        [InlineData("channels.xls", null, "news,info")]
        public void OpenFillsTheGridFromEachFormat(string name, string content, string group)
        {
            // No content means the xls case, which reads a workbook copied next to the test
            // assembly instead of a written file.
            if (content == null)
                form.OpenPlaylist(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name));
            else
                Open(name, content);

            Assert.Equal(2, channels.Rows.Count);
            // The key is the bare address with port; the udp, rtp and other schemes are stripped
            // on import.
            DataRow one = channels.Rows.Find("239.1.1.1:5000");
            Assert.Equal("One", one["Name"]);
            Assert.Equal(1, one["Chan"]);
            Assert.Equal(group, one["Group"]);
        }

        [Fact]
        public void OpenSplitsEachAddressFormAndSkipsARepeatedAddress()
        {
            // Six entries cover each address form the importer splits; the sixth repeats the first
            // address, so it is dropped and A keeps channel 1.
            Open("forms.m3u", "#EXTM3U\n#EXTINF:1,A\nudp://@239.1.1.1:5000\n#EXTINF:2,B\nrtp://239.1.1.2:5000\n"
                + "#EXTINF:3,C\nhttp://192.168.0.1:4022/udp/239.1.1.3:5000\n#EXTINF:4,D\nudp://10.0.0.1@239.1.1.4:5000\n"
                + "#EXTINF:5,E\n239.1.1.5:5000\n#EXTINF:6,F\nudp://@239.1.1.1:5000\n");

            Assert.Equal(5, channels.Rows.Count);
            for (int i = 1; i <= 5; i++)
                Assert.Equal(i, channels.Rows.Find("239.1.1." + i + ":5000")["Chan"]);
            Assert.Equal("Y", channels.Rows.Find("239.1.1.2:5000")["RTP"]);
            // OpenPlaylist only sets RTP for an rtp prefix; the udp row is expected to hold an
            // empty string rather than be marked.
            Assert.Equal("", channels.Rows.Find("239.1.1.1:5000")["RTP"]);
        }

        [Theory]
        [InlineData(0, "#EXTINF:1,One", "udp://@239.1.1.1:5000", "rtp://@239.1.1.2:5000")]
        [InlineData(1, "#EXTINF:0,1 - One", "udp://@239.1.1.1:5000")]
        [InlineData(2, "#EXTNAME:My list", "#EXTINF:0, 1 - One", "#EXTTV:News,Info;slv,eng;one.id;One Logo")]
        [InlineData(3, "#EXTNAME:My list", "#EXTINF:1,One", "#EXTTV:News,Info;slv,eng;one.id", "#EXTLOGO:One Logo")]
        [InlineData(4, "#EXTINF:0,Channel 2", "udp://@239.1.1.2:5000")]
        [InlineData(5, "NumberOfEntries=2", "Title1=One", "File2=rtp://@239.1.1.2:5000", "Version=2")]
        [InlineData(6, "<location>udp://@239.1.1.1:5000</location>", "<MulticastTV:group>news,info</MulticastTV:group>", "<vlc:item tid=\"1\" />")]
        [InlineData(7, "<vlc:id>2</vlc:id>", "<vlc:node title=\"info\">")]
        [InlineData(8, "<MulticastTV:chan>1</MulticastTV:chan>", "<MulticastTV:lang>slv</MulticastTV:lang>")]
        [InlineData(9, "Channel,Name,Locked,Group,Language,Ip", "1,One,0,\"news,info\",slv,239.1.1.1:5000")]
        [InlineData(10, "la=[[0,\"One\",\"1\",\"239.1.1.1\",\"5000\",\"news\",\"slv\",\"one.id\",\"false\"]")]
        [InlineData(11, "MctvRecSrvPlaylist=[[0,\"One\"")]
        [InlineData(12, "<channel number=\"2\" ams-number=\"2\" allowuserhide=\"1\" id=\"\">", "<name>one.id</name>", "one_logo.png", "<url>igmp://239.1.1.2:5000/1</url>")]
        [InlineData(13, "new One vod enabled", "setup Two input rtp://@239.1.1.2:5000")]
        [InlineData(14, "#EXTINF:-1,1 - One", "rtsp://127.0.0.1/One")]
        [InlineData(15, "<channel id=\"one.id\" logoid=\"One Logo\">")]
        [InlineData(16, "<channel logo=\"One Logo\" epgid=\"one.id\">")]
        [InlineData(17, "<en-US>", "<Name>One</Name>", "<Group>news,info</Group>")]
        [InlineData(18, "One=", "Two=")]
        public void EachExportWritesTheGridRows(int format, params string[] expected)
        {
            // The groups export names its table after the current culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            AddChannel("239.1.1.1:5000", 1, "One", "news,info", "slv,eng", "one.id", "One Logo", "");
            AddChannel("239.1.1.2:5000", 2, "Two", "sport", "eng", "", "", "Y");

            string written = Export(format);

            foreach (string s in expected)
                Assert.Contains(s, written);
        }

        [Theory]
        [InlineData(3, "news,,sport,", "#EXTTV:News,,Sport;")]
        [InlineData(10, "news", "\"Say \\\"hi\\\" \\\\o/\"")]
        public void ExportsKeepQuotesBackslashesAndEmptyGroupParts(int format, string group, string expected)
        {
            // Tano keeps the inner empty group part and drops the trailing one: "news,,sport,"
            // becomes "News,,Sport" before the ';'. The JS export must escape both the quotes and
            // the backslash in the name.
            AddChannel("239.1.1.1:5000", 1, "Say \"hi\" \\o/", group, "", "", "", "");

            Assert.Contains(expected, Export(format));
        }

        [Fact]
        public void AnIpPrefixReplacesTheSchemeInM3uPlsAndXspf()
        {
            // With a prefix set, formats 0, 5 and 6 write prefix plus address, so the rtp row
            // loses its scheme entirely.
            SetText("textBoxIpPrefix", "http://127.0.0.1:4022/udp/");
            AddChannel("239.1.1.2:5000", 2, "Two", "", "", "", "", "Y");

            foreach (int format in new int[] { 0, 5, 6 })
            {
                string written = Export(format);
                Assert.Contains("http://127.0.0.1:4022/udp/239.1.1.2:5000", written);
                Assert.DoesNotContain("rtp://", written);
            }
        }

        [Fact]
        public void ExportsRenumberRepeatedChannelNumbers()
        {
            AddChannel("239.1.1.1:5000", 0, "One", "", "", "", "", "");
            AddChannel("239.1.1.2:5000", 0, "Two", "", "", "", "", "");

            // Format 9 (CSV) is used only for its side effect: exporting renumbers repeated
            // channel numbers in the table itself.
            Export(9);

            // Read through DefaultView because that is the view the exporters write, so its order
            // is the order they numbered: 0 and 0 become 1 and 2.
            Assert.Equal(new[] { 1, 2 }, new[] { (int)channels.DefaultView[0]["Chan"], (int)channels.DefaultView[1]["Chan"] });
        }

        [Theory]
        [InlineData(6)]
        [InlineData(7)]
        public void XspfGroupsReadBackAsTheCommaList(int format)
        {
            AddChannel("239.1.1.1:5000", 1, "One", "news,info", "", "", "", "");
            string file = Path.Combine(dir, "groups.xspf");
            // Exports with the MulticastTV group extension, then imports the same file, so the
            // comma list must survive the round trip.
            form.ExportPlaylist(format, file);

            form.OpenPlaylist(file);

            Assert.Equal("news,info", channels.Rows.Find("239.1.1.1:5000")["Group"]);
        }

        [Theory]
        [InlineData("plain.m3u", "#EXTM3U\nudp://@239.1.1.1:5000\nudp://@239.1.1.2:5000\n", 2, true)]
        [InlineData("tagged.m3u", "#EXTM3U\n#EXTINF:1,One\n#EXTTV:news;slv;one.id\nudp://@239.1.1.1:5000\n", 1, false)]
        [InlineData("plain.xspf", "<playlist xmlns=\"http://xspf.org/ns/0/\"><trackList><track><location>udp://@239.1.1.1:5000</location></track>"
            + "<track><location>udp://@239.1.1.2:5000</location></track></trackList></playlist>", 2, true)]
        [InlineData("empty.m3u", "", 0, true)]
        public void ImportNumbersTheChannelsAndTellsWhetherInfoIsMissing(string name, string content, int count, bool needsInfo)
        {
            string file = Path.Combine(dir, name);
            File.WriteAllText(file, content);
            // Starts at the opposite of the expected value, so the assertion proves FromFile
            // actually set the flag.
            bool needsAdditionalInfo = !needsInfo;

            DataTable imported = Import.FromFile(file, ref needsAdditionalInfo);

            Assert.Equal(needsInfo, needsAdditionalInfo);
            Assert.Equal(count, imported.Rows.Count);
            for (int i = 0; i < count; i++)
                Assert.Equal(i + 1, imported.Rows[i]["Channel"]);
        }

        [Fact]
        public void VlmRtspPathsMatchTheVlmMediaNames()
        {
            // Spaces are removed from the name and the first audio entry, "s lv" becoming "slv",
            // is appended in parentheses.
            AddChannel("239.1.1.5:5000", 0, "N 5", "", "s lv,eng", "", "", "");

            Assert.Contains("new N5(slv) vod enabled", Export(13));
            // The RTSP path must be the same media name VLM creates, ending the line right after
            // it.
            Assert.Contains("rtsp://127.0.0.1/N5(slv)" + Environment.NewLine, Export(14));
        }
    }
}
