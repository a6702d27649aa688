/*
 * Runs the FTP connection against a local pyftpdlib server. FtpServer starts it on a free loopback
 * port over a temporary tree and waits until it accepts TCP connections; xUnit shares that one
 * instance across the FtpTests class and disposes it afterwards. The tests connect frmMain to the
 * server, list folders and apply a folder effect through the view, copy a file both ways and check
 * a refused login. The first test changes global AppConfig state and undoes it in finally.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GardeTia.Common;
using Xunit;

namespace GardeTia.Tests
{
    /// <summary>
    /// Debian's pyftpdlib on a free 127.0.0.1 port, serving a temp folder with two title folders to user/pass.
    /// </summary>
    public class FtpServer : IDisposable
    {
        /// <summary>
        /// A unique temp root; under Movies, Alien and "The Matrix (1999)" are folders and
        /// readme.txt is a plain file, and the listing test expects all three by name.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "ftptest_" + Guid.NewGuid().ToString("N"));
        public readonly int Port;
        private readonly Process server;

        public FtpServer()
        {
            Directory.CreateDirectory(Path.Combine(Root, "Movies", "Alien"));
            Directory.CreateDirectory(Path.Combine(Root, "Movies", "The Matrix (1999)"));
            File.WriteAllText(Path.Combine(Root, "Movies", "readme.txt"), "movies");

            // Binding to port 0 makes the system pick a free port, which is read and then released
            // for the server to take.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();

            // pyftpdlib is Debian's package, so Debian's python runs it.
            ProcessStartInfo psi = new ProcessStartInfo(File.Exists("/usr/bin/python3") ? "/usr/bin/python3" : "python3",
                "-m pyftpdlib -i 127.0.0.1 -p " + Port + " -u user -P pass -w -d \"" + Root + "\"");
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            server = Process.Start(psi);
            // Both streams are redirected and drained asynchronously into empty handlers so the
            // server does not stall on a full pipe.
            server.OutputDataReceived += delegate { };
            server.ErrorDataReceived += delegate { };
            server.BeginOutputReadLine();
            server.BeginErrorReadLine();

            // Up to 100 connect attempts 100 ms apart, about 10 seconds in all; the first
            // successful connect returns from the constructor.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", Port))
                        return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new Exception("pyftpdlib did not start");
        }

        public string Url(string password, string path)
        {
            // The path is appended directly after the port, so it must start with a slash, as
            // "/Movies" does.
            return "ftp://user:" + password + "@127.0.0.1:" + Port + path;
        }

        public void Dispose()
        {
            // Kill, then WaitForExit, so the process has ended before its tree is removed.
            server.Kill();
            server.WaitForExit();
            Directory.Delete(Root, true);
        }
    }

    public class FtpTests : IClassFixture<FtpServer>
    {
        private readonly FtpServer ftp;

        public FtpTests(FtpServer ftp)
        {
            this.ftp = ftp;
        }

        [Fact]
        public void ConnectListsTheFtpFolder()
        {
            string url = ftp.Url("pass", "/Movies");
            // Connect shows a message box when the test fails, so a failure throws here first.
            new FtpConnection().TestConnection(url);
            frmMain main = new frmMain();
            // MainView and Explorer are private fields reached by reflection; both forms are shown
            // before Connect runs.
            frmContent view = (frmContent)typeof(frmMain).GetField("MainView", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main);
            view.Show();
            ((Form)typeof(frmMain).GetField("Explorer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main)).Show();
            try
            {
                main.Connect(url);

                Assert.IsType<FtpConnection>(AppConfig.Instance.Connection);
                Assert.Equal(url, AppConfig.Instance.ConnectedDirectory);
                // Connect also records the URL first in OpenRecent, and finally removes it again.
                Assert.Equal(url, AppConfig.Instance.OpenRecent[0]);
                string[] names = new string[view.Content.Items.Count];
                for (int i = 0; i < names.Length; i++)
                    names[i] = view.Content.Items[i].Text;
                // Array.Sort uses a culture-aware comparison, which places readme.txt between
                // Alien and The Matrix; an ordinal sort would put it last.
                Array.Sort(names);
                Assert.Equal(new string[] { "Alien", "readme.txt", "The Matrix (1999)" }, names);

                ListingObject matrix = AppConfig.Instance.Connection.GetDirectoryListing(url).Find(o => o.Name == "The Matrix (1999)");
                Assert.True(matrix.IsDirectory);
                // FullName joins the listed URL and the entry name with a slash.
                Assert.Equal(url + "/The Matrix (1999)", matrix.FullName);

                // A folder's own upfolder.png is the back icon.
                string alien = Path.Combine(ftp.Root, "Movies", "Alien");
                // One 8×8 bitmap is saved as upfolder.png in PNG and as front_cover.gardetia and
                // folder.jpg in JPEG, written straight into the served tree.
                using (Bitmap bmp = new Bitmap(8, 8))
                {
                    bmp.Save(Path.Combine(alien, "upfolder.png"), ImageFormat.Png);
                    bmp.Save(Path.Combine(alien, "front_cover.gardetia"), ImageFormat.Jpeg);
                    bmp.Save(Path.Combine(alien, "folder.jpg"), ImageFormat.Jpeg);
                }
                view.ShowContent(url + "/Alien");
                Assert.Equal("..", view.Content.Items[0].Text);

                // A folder effect replaces folder.jpg by folder.png.
                view.ShowContent(url);
                // Only Alien is selected, so the effect applies to that one folder.
                foreach (ListViewItem lvi in view.Content.Items)
                    lvi.Selected = lvi.Text == "Alien";
                // The handler receives, as its sender, a menu item whose text is the effect's
                // name.
                view.GetType().GetMethod("folderEffectOnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new object[] { new ToolStripMenuItem("Rounded Reflection"), EventArgs.Empty });
                Assert.True(File.Exists(Path.Combine(alien, "folder.png")));
                Assert.False(File.Exists(Path.Combine(alien, "folder.jpg")));
            }
            finally
            {
                view.StopCoverWorker();
                main.Dispose();
                AppConfig.Instance.OpenRecent.Remove(url);
                AppConfig.Instance.Connection = null;
                AppConfig.Instance.ConnectedDirectory = string.Empty;
            }
        }

        [Fact]
        public void CopyFileWritesToTheServerAndReadsBack()
        {
            FtpConnection connection = new FtpConnection();
            // The file name holds a space and a #, which must reach the server unchanged, as the
            // read from the served tree below checks.
            string remote = Helper.PathCombine(ftp.Url("pass", "/Movies/The Matrix (1999)"), "Movie #1.txt");
            string local = Path.GetTempFileName();
            File.WriteAllText(local, "over ftp");

            Assert.False(connection.FileExists(remote));
            connection.CopyFile(local, remote);
            Assert.True(connection.FileExists(remote));
            Assert.Equal("over ftp", File.ReadAllText(Path.Combine(ftp.Root, "Movies", "The Matrix (1999)", "Movie #1.txt")));

            File.Delete(local);
            // The same CopyFile with its arguments swapped downloads the file into the local path
            // that File.Delete just freed.
            connection.CopyFile(remote, local);
            Assert.Equal("over ftp", File.ReadAllText(local));
            File.Delete(local);
            connection.DeleteFile(remote);
            Assert.False(connection.FileExists(remote));
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            WebException e = Assert.Throws<WebException>(() => new FtpConnection().TestConnection(ftp.Url("wrong", "/Movies")));
            // NotLoggedIn is the server's 530 reply, read from the WebException's response.
            Assert.Equal(FtpStatusCode.NotLoggedIn, ((FtpWebResponse)e.Response).StatusCode);
        }
    }
}
