/*
 * Test helpers: find the repository root by walking up from the test binary folder to the first
 * folder holding the solution file, make a new uniquely named temporary folder, and pick a free
 * loopback TCP port.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

// Tests change the working folder, listen on ports and drive the sound-card stand-in: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    static class TestSupport
    {
        public static string RepoRoot
        {
            get
            {
                DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                while (!File.Exists(Path.Combine(d.FullName, "AudioSpeechKing.sln")))
                    d = d.Parent;
                return d.FullName;
            }
        }

        public static string TempDir()
        {
            // The Guid in "N" form is 32 hex digits without hyphens, so each call gets its own
            // folder.
            string dir = Path.Combine(Path.GetTempPath(), "king-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static int FreePort()
        {
            // Port 0 lets the operating system choose an unused port; the listener is stopped
            // before returning so the caller can bind that port itself.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }
}
