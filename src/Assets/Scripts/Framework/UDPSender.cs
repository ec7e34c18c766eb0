/*
 * Sends each message as one UTF-8 datagram, prefixed with the user and device id, or the device id
 * alone, joined by '|'; send errors are logged as warnings and never thrown to the caller.
 */
using System;
using System.Net.Sockets;
using System.Text;

// Sends log lines to the log server over UDP (the developer menu's socket address, where set).
public class UDPSender
{
    public static string s_log_host = "log.example";
    public static int s_log_port = 27600;

    private static void Send(string message)
    {
        string host = s_log_host;
        int port = s_log_port;
        // Host and port start at the defaults and are passed by ref, so this call may replace
        // them.
        Meau.GetSocketAddress(ref host, ref port);
        try
        {
            using (UdpClient client = new UdpClient())
            {
                byte[] data = Encoding.UTF8.GetBytes(message);
                client.Send(data, data.Length, host, port);
            }
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogWarning("[UDPSender] " + e.Message);
        }
    }

    public static void sendMessage(string message)
    {
        Send(UserData.GetUserId() + "|" + Util.GetDeviceId() + "|" + message);
    }

    public static void sendMessageOnlyDeviceid(string message)
    {
        Send(Util.GetDeviceId() + "|" + message);
    }
}
