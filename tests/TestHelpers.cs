using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Xunit;

// All tests share the one settings file beside the program.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace luaParser.Tests
{
    static class TestHelpers
    {
        /// <summary>
        /// Runs the action on a new thread: MainForm names its thread, which works once a thread,
        /// and a MessageBox would block, so a blocked call fails the test instead of hanging it.
        /// </summary>
        public static void OnNewThread(Action action)
        {
            Exception error = null;
            Thread thread = new Thread(() => { try { action(); } catch (Exception e) { error = e; } });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromSeconds(60)), "blocked, e.g. by a MessageBox");
            if (error != null)
            {
                throw new Exception(error.Message, error);
            }
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }
    }

    /// <summary>
    /// Debian's pyftpdlib on 127.0.0.1:21 with the folder "web" in its root; its debug log lists
    /// the commands it received.
    /// </summary>
    public sealed class FtpServer : IDisposable
    {
        public readonly string Root = TestHelpers.NewFolder();
        private readonly string logFile;
        private readonly Process process;

        public FtpServer()
        {
            Directory.CreateDirectory(Path.Combine(Root, "web"));
            logFile = Path.Combine(TestHelpers.NewFolder(), "ftp.log");
            process = Process.Start(new ProcessStartInfo("/bin/sh", "-c \"exec /usr/bin/python3 -m pyftpdlib -i 127.0.0.1 -p 21 -w -D -d '" + Root + "' -u luaparser -P geheim 2> '" + logFile + "'\"") { UseShellExecute = false });
            for (int i = 0; ; i++)
            {
                try
                {
                    new TcpClient("127.0.0.1", 21).Close();
                    return;
                }
                catch (SocketException)
                {
                    if (i == 100) throw;
                    Thread.Sleep(100);
                }
            }
        }

        public string Log
        {
            get { return File.ReadAllText(logFile); }
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
        }
    }
}
