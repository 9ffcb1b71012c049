/*
 * Drives the SolneNo form end to end against a local FTP server. The FtpServer fixture starts
 * pyftpdlib once for the test class on a free loopback port. Before each test, the constructor
 * empties the server root, writes two source files and points the static settings at the server
 * and those files. Tests click buttons, then use WaitFor to pump Windows Forms messages until
 * labels, buttons or pictures change. They read private fields such as syncprocess and
 * runningProcesses by reflection to reach the export thread. Parallel runs are disabled, so tests
 * never overlap on the shared server, folder and settings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolneNo.Tests
{
    /// <summary>
    /// Debian's pyftpdlib on 127.0.0.1, serving a temporary folder, with the settings pointed at it.
    /// </summary>
    public class FtpServer : IDisposable
    {
        /// <summary>
        /// A fresh random folder under the temp path, created when the fixture is built; Dispose
        /// deletes it with everything uploaded into it.
        /// </summary>
        public readonly string Root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        public readonly int Port;
        readonly Process server;

        public FtpServer()
        {
            // Binding to port 0 lets the operating system pick a free port; the listener is
            // stopped at once so pyftpdlib can bind that same number.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // pyftpdlib flags: -i bind address, -p port, -w write permission, -d served directory,
            // -u and -P the only login accepted.
            server = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-m pyftpdlib -i 127.0.0.1 -p " + Port + " -w -d " + Root + " -u tester -P secret")
            {
                UseShellExecute = false,
                RedirectStandardError = true
            });
            // Standard error is redirected and read asynchronously, so the server's log output is
            // drained instead of filling the pipe.
            server.BeginErrorReadLine();
            // Readiness is polled by opening a TCP connection; a refused connection throws
            // SocketException and counts as not ready, for up to 10 seconds.
            Assert.True(SolneNoTests.WaitFor(() =>
            {
                try { using (new TcpClient("127.0.0.1", Port)) return true; }
                catch (SocketException) { return false; }
            }, 10000), "pyftpdlib did not start");
        }

        public void Dispose()
        {
            // The server is killed before its folder is removed.
            server.Kill();
            Directory.Delete(Root, true);
        }
    }

    /// <summary>
    /// xUnit builds a new instance for each test, so the constructor and Dispose act as per-test
    /// setup and teardown around the shared fixture.
    /// </summary>
    public class SolneNoTests : IClassFixture<FtpServer>, IDisposable
    {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        readonly FtpServer ftp;
        readonly string sources = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public SolneNoTests(FtpServer ftp)
        {
            this.ftp = ftp;
            // Removes uploads left by the previous test; only top-level files are deleted.
            foreach (string file in Directory.GetFiles(ftp.Root))
                File.Delete(file);
            File.WriteAllText(Path.Combine(sources, "a.mdb"), "Gecond");
            // Larger than ExportDB's 2048-byte buffer, so it goes up in several writes.
            File.WriteAllBytes(Path.Combine(sources, "b.mdb"), Enumerable.Range(0, 5000).Select(i => (byte)i).ToArray());
            Properties.Settings.Default.Endereco_FTP = "ftp://127.0.0.1:" + ftp.Port + "/";
            Properties.Settings.Default.Username_ftp = "tester";
            Properties.Settings.Default.Password_ftp = "secret";
            // With prefix "_", a.mdb is expected on the server as _a.mdb.
            Properties.Settings.Default.Prefix = "_";
            // SOURCE_FILE holds several paths separated by semicolons.
            Properties.Settings.Default.SOURCE_FILE = Path.Combine(sources, "a.mdb") + ";" + Path.Combine(sources, "b.mdb");
        }

        public void Dispose()
        {
            Directory.Delete(sources, true);
        }

        /// <summary>
        /// Pumps the form's messages until the condition holds or the time runs out.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds)
        {
            // The condition is checked before the clock, so a condition that already holds returns
            // true at once. Otherwise each round processes pending messages and sleeps 20 ms,
            // returning false once more than the limit has elapsed.
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > milliseconds)
                    return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        static T Find<T>(Form form, string name) where T : Control
        {
            // The search includes nested controls; the first match is taken, and no match throws
            // IndexOutOfRangeException.
            return (T)form.Controls.Find(name, true)[0];
        }

        static SyncProcess Sync(SolneNo form)
        {
            return (SyncProcess)typeof(SolneNo).GetField("syncprocess", Private).GetValue(form);
        }

        static Thread ExportThread(SolneNo form)
        {
            // The indexer throws KeyNotFoundException when no export entry exists, so call this
            // only after Start has taken effect.
            var running = (Dictionary<SyncProcess.Process, Thread>)typeof(SyncProcess).GetField("runningProcesses", Private).GetValue(Sync(form));
            return running[SyncProcess.Process.Export];
        }

        static bool Shows(PictureBox picture, Bitmap image)
        {
            // Only the top-left pixel is compared, which tells two resources apart as long as they
            // differ there.
            return ((Bitmap)picture.Image).GetPixel(0, 0) == image.GetPixel(0, 0);
        }

        static void WithForm(Action<SolneNo> body)
        {
            // The form is shown on the test thread. The finally block closes and disposes it even
            // when an assertion inside the body fails.
            var form = new SolneNo();
            form.Show();
            try
            {
                body(form);
            }
            finally
            {
                form.Close();
                form.Dispose();
            }
        }

        /// <summary>
        /// Clicks Start and waits for the first run to reach the label.
        /// </summary>
        static void StartAndWaitForRun(SolneNo form)
        {
            Find<Button>(form, "btnStartExportKml").PerformClick();
            // The label is expected to start as "-". The failure message reports the current label
            // text and Stop state.
            Assert.True(WaitFor(() => Find<Label>(form, "lblExportKML").Text != "-" && Find<Button>(form, "btnStopExportKML").Enabled, 10000),
                "label: " + Find<Label>(form, "lblExportKML").Text + ", Stop enabled: " + Find<Button>(form, "btnStopExportKML").Enabled);
        }

        [Fact]
        public void MainOpensTheWindowWithItsControlsAndImages()
        {
            Exception error = null;
            // Main runs on its own STA thread, as Windows Forms needs, and keeps that thread busy
            // while the window is open. Any exception is kept for the assertion messages.
            var main = new Thread(() =>
            {
                try { typeof(SolneNo).Assembly.EntryPoint.Invoke(null, null); }
                catch (Exception e) { error = e; }
            });
            main.SetApartmentState(ApartmentState.STA);
            main.Start();
            Form form = null;
            // The assignment inside the condition keeps the found form for the later checks.
            Assert.True(WaitFor(() => (form = Application.OpenForms.OfType<SolneNo>().FirstOrDefault()) != null && form.Visible, 10000), "no window: " + error);

            Assert.Equal("Base de dados para FTP", Find<GroupBox>(form, "grpExport").Text);
            Assert.Equal(18000, Find<NumericUpDown>(form, "nupTimeExport").Value);
            Assert.True(Find<Button>(form, "btnStartExportKml").Enabled);
            Assert.False(Find<Button>(form, "btnStopExportKML").Enabled);
            Assert.True(Shows(Find<PictureBox>(form, "pictureBox1"), Properties.Resources.Terminado));

            // Invoke runs Close on the thread that owns the form; the main thread must then finish
            // within 10 seconds without an exception.
            form.Invoke(new Action(form.Close));
            Assert.True(main.Join(10000));
            Assert.Null(error);
        }

        [Fact]
        public void StartUploadsEveryExistingFileAndShowsTheTimeOfTheRun()
        {
            WithForm(form =>
            {
                StartAndWaitForRun(form);

                // Parse throws FormatException if the label does not hold a date, which fails the
                // test.
                DateTime.Parse(Find<Label>(form, "lblExportKML").Text);
                foreach (string name in new[] { "a.mdb", "b.mdb" })
                    Assert.Equal(File.ReadAllBytes(Path.Combine(sources, name)), File.ReadAllBytes(Path.Combine(ftp.Root, "_" + name)));
                Assert.False(Find<Button>(form, "btnStartExportKml").Enabled);
                Assert.True(Shows(Find<PictureBox>(form, "pictureBox1"), Properties.Resources.ADisputar));
            });
        }

        [Fact]
        public void StopEndsTheLoopAndBringsTheButtonsAndPictureBack()
        {
            WithForm(form =>
            {
                StartAndWaitForRun(form);
                // The thread is taken while the loop runs, because ExportThread needs its entry to
                // be present.
                Thread export = ExportThread(form);

                // The thread now sleeps the 18000 seconds of the spin box.
                Find<Button>(form, "btnStopExportKML").PerformClick();

                Assert.True(WaitFor(() => Find<Button>(form, "btnStartExportKml").Enabled && !Find<Button>(form, "btnStopExportKML").Enabled
                    && Shows(Find<PictureBox>(form, "pictureBox1"), Properties.Resources.Terminado), 10000));
                // Joining proves the thread itself ended, not just that the buttons and picture
                // changed back.
                Assert.True(export.Join(1000));
            });
        }

        [Fact]
        public void IntervalSpinBoxSetsTheTimeBetweenRuns()
        {
            WithForm(form =>
            {
                var interval = Find<NumericUpDown>(form, "nupTimeExport");
                interval.Value = 5;
                int runs = 0;
                // The count is incremented atomically because the handler may run off the test
                // thread.
                Sync(form).ChangeExportKml += (sender, e) => Interlocked.Increment(ref runs);
                Find<Button>(form, "btnStartExportKml").PerformClick();
                Assert.True(WaitFor(() => runs == 1, 10000));

                // Takes effect once the current five-second sleep ends.
                interval.Value = 3600;

                Assert.True(WaitFor(() => runs == 2, 10000));
                // Seven quiet seconds after the second run show that 3600 was used for the next
                // sleep.
                Assert.False(WaitFor(() => runs > 2, 7000));
            });
        }

        [Fact]
        public void MinimizingHidesToTheTrayAndClickingTheIconRestores()
        {
            WithForm(form =>
            {
                form.WindowState = FormWindowState.Minimized;
                Assert.True(WaitFor(() => !form.Visible, 5000));

                var icon = (NotifyIcon)typeof(SolneNo).GetField("notifyIcon1", Private).GetValue(form);
                // OnMouseClick is protected, so a left click on the tray icon is simulated through
                // reflection.
                typeof(NotifyIcon).GetMethod("OnMouseClick", Private).Invoke(icon, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });

                // Mono maps the window again when the state goes back to Normal, though Visible stays false.
                Assert.True(WaitFor(() => form.WindowState == FormWindowState.Normal, 5000));
            });
        }

        [Fact]
        public void ClosingTheWindowEndsTheExportThread()
        {
            WithForm(form =>
            {
                StartAndWaitForRun(form);
                Thread export = ExportThread(form);

                // Closing here leaves WithForm's finally to close and dispose the form again.
                form.Close();

                Assert.True(export.Join(5000));
            });
        }

        [Fact]
        public void WrongPasswordShowsTheServersErrorInsteadOfATime()
        {
            // Set before the form exists; the next test's constructor restores "secret".
            Properties.Settings.Default.Password_ftp = "wrong";
            WithForm(form =>
            {
                StartAndWaitForRun(form);

                string shown = Find<Label>(form, "lblExportKML").Text;
                // 530 is the FTP reply for a failed login; the label carries the server's error
                // text instead of a timestamp.
                Assert.Contains("530", shown);
                Assert.False(DateTime.TryParse(shown, out DateTime unused));
            });
        }

        [Fact]
        public void MissingSourcePathIsSkippedWithoutError()
        {
            string error;
            // ExportDB is used directly, without the form; an empty error string means nothing
            // failed.
            new ExportDB().run(Path.Combine(sources, "a.mdb") + ";" + Path.Combine(sources, "missing.mdb"), out error);

            Assert.Equal(string.Empty, error);
            Assert.Equal("Gecond", File.ReadAllText(Path.Combine(ftp.Root, "_a.mdb")));
            // A single file on the server confirms that the missing path produced no upload.
            Assert.Single(Directory.GetFiles(ftp.Root));
        }

        [Fact]
        public void StartAndStopReturnFalseWhenNothingChanges()
        {
            var sync = new SyncProcess();
            sync.ChangeExportKml += (sender, e) => { };
            // stop on a process never started returns false; start returns true the first time and
            // false while already running.
            Assert.False(sync.stop(SyncProcess.Process.Export));
            try
            {
                Assert.True(sync.start(SyncProcess.Process.Export, 5));
                Assert.False(sync.start(SyncProcess.Process.Export, 5));
            }
            finally
            {
                // stopAll in finally keeps the loop thread from outliving the test even if an
                // assertion fails.
                sync.stopAll();
            }

            // Two quick clicks on Start call start from two threads at once: one starts the loop and
            // the other returns false.
            for (int round = 0; round < 50; round++)
            {
                // Each round uses a fresh SyncProcess, and 50 rounds give the race many chances to
                // show.
                var twice = new SyncProcess();
                twice.ChangeExportKml += (sender, e) => { };
                // The barrier releases both threads together to maximise overlap; an interval of 0
                // keeps the loop from sleeping long.
                var gate = new Barrier(2);
                var results = new object[2];
                var clicks = new[] { 0, 1 }.Select(i => new Thread(() =>
                {
                    gate.SignalAndWait();
                    // An exception is stored instead of a bool, so it shows up in the final
                    // comparison.
                    try { results[i] = twice.start(SyncProcess.Process.Export, 0); }
                    catch (Exception e) { results[i] = e; }
                })).ToArray();
                Array.ForEach(clicks, click => click.Start());
                Array.ForEach(clicks, click => click.Join());
                twice.stop(SyncProcess.Process.Export);
                // Sorting the text puts "False" before "True"; two trues, two falses or an
                // exception text make the strings differ.
                Assert.Equal("False True", string.Join(" ", results.OrderBy(result => result.ToString())));
            }
        }
    }
}
