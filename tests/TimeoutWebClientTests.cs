/*
 * Runs TimeoutWebClient against loopback servers: one that serves three bytes, which must come
 * back unchanged, and one that never replies, where the download must fail with a timeout.
 */
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using AppLimit.NetSparkle;
using Xunit;

public class TimeoutWebClientTests
{
    [Fact]
    public async Task DownloadsTheServedBytes()
    {
        var port = FreePort();
        using var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        // GetContext blocks until the request arrives, so one request is served on a pool thread;
        // awaiting served rethrows any error from it.
        var served = Task.Run(() =>
        {
            var context = listener.GetContext();
            context.Response.OutputStream.Write(new byte[] { 1, 2, 3 });
            context.Response.Close();
        });

        using var client = new TimeoutWebClient();
        Assert.Equal(new byte[] { 1, 2, 3 }, client.DownloadData($"http://127.0.0.1:{port}/update.zip"));
        await served;
    }

    [Fact]
    public void EndsInATimeoutWhenTheServerNeverAnswers()
    {
        // connections are taken into the backlog, but never read nor answered
        var silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        try
        {
            using var client = new TimeoutWebClient(300);
            var port = ((IPEndPoint)silent.LocalEndpoint).Port;
            // The status is Timeout rather than a connection error, since the listener accepts the
            // connection.
            var e = Assert.Throws<WebException>(() => client.DownloadData($"http://127.0.0.1:{port}/"));
            Assert.Equal(WebExceptionStatus.Timeout, e.Status);
        }
        finally
        {
            silent.Stop();
        }
    }

    /// <summary>
    /// Port 0 lets the OS pick an unused port; stopping the probe frees it for HttpListener.
    /// </summary>
    static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }
}
