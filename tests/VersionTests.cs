/*
 * Checks the update check against a local HTTP server script started for the test. It first calls
 * the web service client directly, then clicks the status-bar link on MainForm, which runs the
 * check on a background worker. The service URL stays fixed while a proxy sends each request to
 * the local server.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using IPHelper.com.vellator.www;
using Xunit;

namespace IPHelper.Tests
{
    public class VersionTests
    {
        [Fact]
        public void CheckVersion_AgainstStandInServer_NewerBuildGivesRelease_NoneGivesNull_SecondClickWaits()
        {
            // Binding to port 0 makes the system pick a free port; the listener is stopped at once
            // so the server script can bind that port.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            string stubs = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test output directory until a folder holding
            // stubs/update_server.py is found.
            while (!File.Exists(Path.Combine(stubs, "stubs", "update_server.py")))
                stubs = Path.GetDirectoryName(stubs.TrimEnd('/'));
            Process server = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(stubs, "stubs", "update_server.py") + "\" " + port) { UseShellExecute = false });
            try
            {
                // Tries to connect up to 100 times, 100 ms apart, so requests start only once the
                // server is listening.
                for (int i = 0; i < 100; i++)
                {
                    try { new TcpClient("127.0.0.1", port).Close(); break; }
                    catch (SocketException) { Thread.Sleep(100); }
                }
                // As the program reaches it: the fixed address, with this machine's server as the proxy.
                Service1 service = new Service1();
                service.Url = "http://updates.example/checkversion.asmx";
                service.Proxy = new WebProxy("http://127.0.0.1:" + port);

                // For build 90110 the server answers with three strings (version, link and notes);
                // for 90215 it answers null.
                Assert.Equal(new[] { "1.3", "http://updates.example/iphelper", "支持两组 IP 地址<br/>修正若干问题" },
                             service.CheckVersion("YOUR_PRODUCT_ID", 90110));
                Assert.Null(service.CheckVersion("YOUR_PRODUCT_ID", 90215));

                // Through the status-bar link, clicked again while the first check still runs.
                WebRequest.DefaultWebProxy = service.Proxy;
                using (MainForm form = Ui.Open(Ui.NewConfigPath()))
                {
                    System.ComponentModel.BackgroundWorker worker = Ui.Get<System.ComponentModel.BackgroundWorker>(form, "bwCheckVersion");
                    bool done = false;
                    worker.RunWorkerCompleted += delegate { done = true; };
                    ToolStripStatusLabel link = Ui.Get<ToolStripStatusLabel>(form, "tstNewVersionCheck");
                    Assert.Equal("新版本检测结果", Ui.Answer(DialogResult.No, delegate
                    {
                        link.PerformClick();
                        // The second click comes while the first check still runs. The finally
                        // block waits for the worker to finish even if that click throws, so the
                        // form is not disposed during the check.
                        try { link.PerformClick(); }
                        finally { Ui.WaitFor(() => done); }
                    }));
                    // Once the check completes, the status text goes back to "就绪。".
                    Assert.Equal("就绪。", Ui.Get<ToolStripStatusLabel>(form, "tstState").Text);
                }
            }
            finally
            {
                // Killing the server in finally stops it even when an assertion fails.
                server.Kill();
            }
        }
    }
}
