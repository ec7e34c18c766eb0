/*
 * Keeps one static TCP client and the host and port that Init and Connect share; Connect runs as a
 * coroutine that waits on the async connect each frame and logs the outcome.
 */
using System.Collections;
using System.Net.Sockets;
using System.Threading.Tasks;

// The game socket: Init keeps the address (the developer menu's, where it is set); Connect
// opens a TCP connection to it.
public class SocketNet
{
    private static string s_host = string.Empty;
    private static int s_port;
    private static TcpClient s_client;

    public static void Init(string host, int port)
    {
        s_host = host;
        s_port = port;
        // Through its ref parameters, Meau.GetSocketAddress may replace the address just stored.
        Meau.GetSocketAddress(ref s_host, ref s_port);
    }

    public static IEnumerator Connect(string host, int port, bool is_login)
    {
        // A null or empty host reuses the stored address.
        if (!string.IsNullOrEmpty(host))
        {
            s_host = host;
            s_port = port;
        }
        if (s_client != null)
            s_client.Close();
        s_client = new TcpClient();
        Task task = s_client.ConnectAsync(s_host, s_port);
        // Yields once per frame, so the caller waits without blocking the main thread.
        while (!task.IsCompleted)
            yield return null;
        if (task.IsFaulted)
            Debuger.LogWarning("[SocketNet] connect " + s_host + ":" + s_port + " failed: " + task.Exception.GetBaseException().Message);
        else
            Debuger.Log("[SocketNet] connected " + s_host + ":" + s_port);
    }
}
