// Replaces an NTP time server (a small working replacement, RFC 5905 server mode): answers client requests on a local UDP port.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public sealed class NtpStandIn : IDisposable
{
    private static readonly DateTime NtpEpoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    private readonly Socket socket;
    private readonly Thread thread;
    private volatile bool stopped;

    /// <summary>The time each reply carries; UTC now unless a test sets another. A Local time is converted, any other kind is taken as UTC.</summary>
    public Func<DateTime> Clock { get; set; } = () => DateTime.UtcNow;

    /// <summary>The port bound (the one chosen by the system when Start was given 0).</summary>
    public int Port { get; }

    private NtpStandIn(Socket socket)
    {
        this.socket = socket;
        Port = ((IPEndPoint)socket.LocalEndPoint).Port;
        thread = new Thread(Run) { IsBackground = true, Name = "NtpStandIn" };
        thread.Start();
    }

    /// <summary>Binds UDP on address:port (port 0 picks a free one) and answers on a background thread.</summary>
    public static NtpStandIn Start(int port = 123, string address = "127.0.0.1")
    {
        Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        try
        {
            socket.Bind(new IPEndPoint(IPAddress.Parse(address), port));
            // Wakes the loop now and then so Stop never waits on a blocked receive.
            socket.ReceiveTimeout = 250;
        }
        catch
        {
            socket.Dispose();
            throw;
        }
        return new NtpStandIn(socket);
    }

    public void Stop()
    {
        if (stopped)
        {
            return;
        }
        stopped = true;
        socket.Close();
        thread.Join(1000);
    }

    public void Dispose()
    {
        Stop();
    }

    private void Run()
    {
        byte[] buffer = new byte[512];
        while (!stopped)
        {
            EndPoint client = new IPEndPoint(IPAddress.Any, 0);
            int length;
            try
            {
                length = socket.ReceiveFrom(buffer, ref client);
            }
            catch (SocketException)
            {
                if (stopped)
                {
                    return;
                }
                continue;
            }
            catch (ObjectDisposedException)
            {
                return;
            }

            // A client request is at least 48 bytes with mode 3 (client) in the low three bits of byte 0.
            if (length < 48 || (buffer[0] & 0x07) != 3)
            {
                continue;
            }

            byte[] reply = BuildReply(buffer);
            try
            {
                socket.SendTo(reply, client);
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
                return;
            }
        }
    }

    private byte[] BuildReply(byte[] request)
    {
        DateTime now = Clock();
        if (now.Kind == DateTimeKind.Local)
        {
            now = now.ToUniversalTime();
        }

        byte[] reply = new byte[48];
        int version = (request[0] >> 3) & 0x07;
        reply[0] = (byte)((0 << 6) | (version << 3) | 4); // leap indicator 0, the client's version, mode 4 (server)
        reply[1] = 1;                                      // stratum 1 (primary reference)
        reply[2] = request[2];                             // poll interval, echoed
        reply[3] = 0xEC;                                   // precision 2^-20 s
        // bytes 4..7 root delay 0, 8..11 root dispersion 0
        reply[12] = (byte)'L';                             // reference id "LOCL"
        reply[13] = (byte)'O';
        reply[14] = (byte)'C';
        reply[15] = (byte)'L';
        WriteTimestamp(reply, 16, now);                    // reference timestamp
        Array.Copy(request, 40, reply, 24, 8);             // originate = the client's transmit timestamp
        WriteTimestamp(reply, 32, now);                    // receive timestamp
        WriteTimestamp(reply, 40, now);                    // transmit timestamp
        return reply;
    }

    /// <summary>Writes seconds since 1900-01-01 UTC (32 bits) and the fraction of a second (32 bits), big-endian.</summary>
    private static void WriteTimestamp(byte[] data, int offset, DateTime utc)
    {
        long ticks = (utc - NtpEpoch).Ticks;
        ulong seconds = (ulong)(ticks / TimeSpan.TicksPerSecond);
        ulong fraction = (ulong)(ticks % TimeSpan.TicksPerSecond) * 0x100000000UL / TimeSpan.TicksPerSecond;
        for (int i = 0; i < 4; i++)
        {
            data[offset + i] = (byte)(seconds >> (24 - 8 * i));
            data[offset + 4 + i] = (byte)(fraction >> (24 - 8 * i));
        }
    }
}
