/*
 * Starts a Python geocoding server on a free local port, routes web requests through it by making
 * it the default proxy, and checks the coordinates that WSCard.GetGPSInfoFromAddress returns.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using WSBKernel;
using Xunit;

namespace WSBKernel.Tests
{
    public class GeocoderTests : TestEnv
    {
        // C1: through the map-server stand-in of stubs/geocoder, reached as the default proxy.
        [Fact]
        public void CoordinatesOfAnAddress()
        {
            // Binding to port 0 makes the OS pick a free port, which is read and released so the
            // server can bind to it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            IWebProxy saved = WebRequest.DefaultWebProxy;
            using (Process server = Process.Start(new ProcessStartInfo("python3", RepoPath("stubs/geocoder/geocoder.py") + " " + port) { UseShellExecute = false }))
            {
                try
                {
                    // Polls up to 100 times, 100 ms apart, until the server accepts a connection;
                    // if it never does, the asserts below fail.
                    for (int i = 0; i < 100; i++)
                    {
                        try { new TcpClient("127.0.0.1", port).Close(); break; }
                        catch (SocketException) { System.Threading.Thread.Sleep(100); }
                    }
                    // The test relies on the card's requests going through
                    // WebRequest.DefaultWebProxy, so this points them at the server.
                    WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
                    WSCard card = new WSCard(CARD_USE_FOR.CUF_INSTER_TO_DB);
                    string lat = "", lng = "";
                    Assert.True(card.GetGPSInfoFromAddress("1 Main St, Springfield, IL 62701", ref lat, ref lng));
                    Assert.Equal("39.7817", lat);
                    Assert.Equal("-89.6501", lng);
                    Assert.True(card.GetGPSInfoFromAddress("丸の内1-1 CHIYODA", ref lat, ref lng));
                    Assert.Equal("35.6940", lat);
                    // An address the server cannot place still returns true, with latitude '0'.
                    Assert.True(card.GetGPSInfoFromAddress("Nowhere", ref lat, ref lng));
                    Assert.Equal("0", lat);
                }
                finally
                {
                    // The proxy is process-wide, so it is restored and the server killed even when
                    // an assertion fails.
                    WebRequest.DefaultWebProxy = saved;
                    server.Kill();
                }
            }
        }
    }
}
