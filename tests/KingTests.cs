/*
 * Exercises the King helpers. Messages are turned into bytes and back and compared field by field,
 * and bytes holding another serialized type must be refused. Text sent over TCP on loopback must
 * arrive trimmed and prefixed, and JSON served by a local HttpListener must be parsed into a
 * data-contract type. Files are zipped, written, appended and read back. The network tests take a
 * free port from TestSupport and either retry or serve on a background task, so sender and
 * listener may start in either order. The zip test switches the process's working directory and
 * restores it in a finally block.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ICSharpCode.SharpZipLib.Zip;
using King;
using Xunit;

namespace Tests
{
    public class SoftingTests
    {
        [Fact]
        public void LoginAndMailMessagesComeBackEqualFromTheirBytes()
        {
            // Every field that the assertion below compares is set first, Key and sendTime
            // included, so a field lost in the byte round trip shows up as a mismatch.
            LoginMsg login = new LoginMsg("wang", "secret", MsgType.Login);
            login.Key = "k1";
            login.sendTime = new DateTime(2026, 12, 13, 8, 30, 0);
            // Assert.IsType checks that getMsgFromByte gives back the LoginMsg subtype itself, not
            // only a Msg, before its fields are read.
            LoginMsg l2 = Assert.IsType<LoginMsg>(Msg.getMsgFromByte(Msg.getByteFromMsg(login)));
            // Comparing two object arrays reports all five fields in one failure; sendTime has to
            // come back exactly equal, not only to the second.
            Assert.Equal(new object[] { "wang", "secret", MsgType.Login, "k1", login.sendTime },
                new object[] { l2.username, l2.password, l2.msgtype, l2.Key, l2.sendTime });

            MailMsg mail = new MailMsg();
            mail.msgtype = MsgType.Mail;
            mail.title = "标题";
            mail.content = "内容";
            mail.toUserName = "li";
            // An int field is included so that a non-string member must survive the round trip as
            // well as the non-ASCII strings.
            mail.attachmentCount = 2;
            MailMsg m2 = Assert.IsType<MailMsg>(Msg.getMsgFromByte(Msg.getByteFromMsg(mail)));
            Assert.Equal(new object[] { MsgType.Mail, "标题", "内容", "li", 2 },
                new object[] { m2.msgtype, m2.title, m2.content, m2.toUserName, m2.attachmentCount });
        }

        [Fact]
        public void BytesNamingAnotherTypeAreRefused()
        {
            MemoryStream ms = new MemoryStream();
            // A BinaryFormatter payload of an ArrayList is valid serialized data of a type that is
            // not a message; getMsgFromByte is expected to throw SerializationException for it
            // rather than hand it back.
            new BinaryFormatter().Serialize(ms, new ArrayList { "x" });
            Assert.Throws<SerializationException>(() => Msg.getMsgFromByte(ms.ToArray()));
        }

        [Fact]
        public void TextSentByTcpIsReceivedOnLoopback()
        {
            // Two messages on the same port, the second longer than one read.
            int port = TestSupport.FreePort();
            // The leading and trailing spaces of the first text check that the received string is
            // trimmed.
            foreach (string text in new[] { "  你好 King ", new string('长', 1500) })
            {
                // ReceivebyTcp blocks until a message arrives, so it runs on a pool thread; a new
                // Message is made for each text, so each pass listens afresh on the same port.
                Task<string> received = Task.Run(() => new Message(port).ReceivebyTcp("127.0.0.1"));
                Message sender = new Message("127.0.0.1", port, text);
                // The receiver may not be listening yet, so a failed send is retried every 100 ms;
                // the filter lets the failure at i = 50, the 51st attempt, escape and fail the
                // test after about five seconds of waiting.
                for (int i = 0; ; i++)
                {
                    try { sender.SendbyTcp(); break; }
                    catch (Exception) when (i < 50) { Thread.Sleep(100); }
                }
                // received.Result blocks until the receiving task returns its string or rethrows
                // its failure.
                Assert.Equal("[mail]" + text.Trim(), received.Result);
            }
        }
    }

    /// <summary>
    /// With DataContract, only members marked DataMember take part in data-contract serialization,
    /// by default under their field names, here name and count, the keys of the served JSON.
    /// </summary>
    [DataContract]
    public class JsonItem
    {
        [DataMember] public string name;
        [DataMember] public int count;
    }

    public class JsonOperTests
    {
        [Fact]
        public void ReadsJsonFromUrlAndFillsADataContractType()
        {
            int port = TestSupport.FreePort();
            HttpListener listener = new HttpListener();
            // HttpListener prefixes must end with a slash; the request to /data falls under this
            // root prefix.
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            try
            {
                // The listener answers exactly one request on a pool thread, so getJsonFromUrl can
                // block on this thread until the response is closed.
                Task serve = Task.Run(() =>
                {
                    HttpListenerContext ctx = listener.GetContext();
                    byte[] body = Encoding.UTF8.GetBytes("{\"name\":\"金\",\"count\":3}");
                    ctx.Response.ContentType = "application/json";
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                    ctx.Response.Close();
                });
                string json = JsonOper.getJsonFromUrl("http://127.0.0.1:" + port + "/data");
                // Waiting on serve surfaces any exception thrown while answering, wrapped in an
                // AggregateException.
                serve.Wait();
                Assert.Equal("{\"name\":\"金\",\"count\":3}", json);
                JsonItem item = (JsonItem)JsonOper.Json2Obj(json, typeof(JsonItem));
                Assert.Equal("金", item.name);
                Assert.Equal(3, item.count);
                // Truncated JSON is expected to give null rather than throw.
                Assert.Null(JsonOper.Json2Obj("{\"name\":", typeof(JsonItem)));
            }
            finally
            {
                // Closing in finally releases the prefix and port even when an assertion above
                // fails.
                listener.Close();
            }
        }
    }

    public class FileOperTests
    {
        [Fact]
        public void ZipFilesHoldsEachFileUnderItsGivenName()
        {
            string dir = TestSupport.TempDir();
            File.WriteAllText(Path.Combine(dir, "a.txt"), "first file");
            File.WriteAllBytes(Path.Combine(dir, "b.dat"), new byte[] { 1, 2, 3, 250 });
            ArrayList list = new ArrayList();
            // filename is the entry name without extension; the entries expected below show the
            // extension of filepath appended, so a.txt listed as one is read back as one.txt.
            list.Add(new FileOper.zipFile { filename = "one", filepath = Path.Combine(dir, "a.txt") });
            list.Add(new FileOper.zipFile { filename = "two", filepath = Path.Combine(dir, "b.dat") });
            // The copies go to the root of the given drive; under MONO_IOMAP "K:" is a folder of
            // the working directory. Mono maps the backslash when copying but not in FileInfo.Delete,
            // so there the copies are left in "K:" (on Windows they are removed).
            Directory.CreateDirectory(Path.Combine(dir, "K:"));
            // zipFiles is given the drive K, which under Mono resolves against the working
            // directory, so the directory is switched to dir for this call only and restored in
            // finally even if zipFiles throws.
            string old = Environment.CurrentDirectory;
            byte[] zip;
            Environment.CurrentDirectory = dir;
            try { zip = FileOper.zipFiles(list, "K"); }
            finally { Environment.CurrentDirectory = old; }

            // SharpZipLib drops the drive from an entry name only where the OS has drives; here
            // "K:" stays as the folder "K_".
            using (ZipFile z = new ZipFile(new MemoryStream(zip)))
            {
                // One entry per list item and nothing else.
                Assert.Equal(2, z.Count);
                Assert.Equal("first file", new StreamReader(z.GetInputStream(z.GetEntry("K_/one.txt"))).ReadToEnd());
                MemoryStream two = new MemoryStream();
                // The binary content, including a byte above 127, is copied out raw to show that
                // no text conversion touched it.
                z.GetInputStream(z.GetEntry("K_/two.dat")).CopyTo(two);
                Assert.Equal(new byte[] { 1, 2, 3, 250 }, two.ToArray());
            }
        }

        [Fact]
        public void WritesAppendsAndReadsFiles()
        {
            string dir = TestSupport.TempDir();
            string text = Path.Combine(dir, "log.txt");
            // Two calls on the same path append: the second text follows the first with nothing in
            // between.
            FileOper.WriteStringToFile("第一行;", text);
            FileOper.WriteStringToFile("second", text);
            Assert.Equal("第一行;second", File.ReadAllText(text));

            string bin = Path.Combine(dir, "data.bin");
            Assert.True(FileOper.writeFile(new byte[] { 9, 8, 7 }, bin));
            Assert.Equal(new byte[] { 9, 8, 7 }, FileOper.getBytesFromFile(bin));
            // writeFile overwrites: after the one-byte write the file holds only 6, not 6 followed
            // by the old 8 and 7.
            Assert.True(FileOper.writeFile(new byte[] { 6 }, bin));
            Assert.Equal(new byte[] { 6 }, FileOper.getBytesFromFile(bin));
            // A path under a directory that does not exist makes writeFile return false instead of
            // throwing.
            Assert.False(FileOper.writeFile(new byte[] { 1 }, Path.Combine(dir, "missing", "x.bin")));
        }
    }
}
