// Stand-in for the house-ads server (an ad service that cannot be had here): answers
// loadbannerrec.php as vg_banner reads it and serves the banner image, on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Xml.Linq;

/// <summary>
/// A local house-ads server on a free port. Replies to a load with a banner (or packed "zero" when
/// Packed is "zero"), serves the banner image as a blank PNG of ImageWidth x ImageHeight, and records
/// the URL of each load, impression and click it receives. Requests are answered one at a time, each
/// after Delay milliseconds.
/// </summary>
public class HouseAdsServer
{
    public const int ImageWidth = 320, ImageHeight = 50;
    public const string SpotId = "3", AdId = "7";

    public string Packed = "com.example.othergame";
    public string Link = "https://example.com/othergame";
    public int Delay;
    public readonly List<string> Loads = new List<string>(), Impressions = new List<string>(), Clicks = new List<string>();
    public string BaseUrl { get; private set; }

    HttpListener listener;

    public void Start()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        BaseUrl = "http://127.0.0.1:" + port;
        listener = new HttpListener();
        listener.Prefixes.Add(BaseUrl + "/");
        listener.Start();
        _ = Serve();
    }

    public void Stop()
    {
        listener.Close();
    }

    async Task Serve()
    {
        try
        {
            while (true)
                Answer(await listener.GetContextAsync());
        }
        catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException)
        {
        }
    }

    void Answer(HttpListenerContext context)
    {
        System.Threading.Thread.Sleep(Delay);
        var request = context.Request;
        byte[] body = new byte[0];
        if (request.Url.AbsolutePath == "/banner.png")
            body = Png(ImageWidth, ImageHeight);
        else if (request.Url.AbsolutePath != "/loadbannerrec.php")
            context.Response.StatusCode = 404;
        else if (request.QueryString["clicked"] == "1")
            Clicks.Add(request.RawUrl);
        else if (request.QueryString["impressieok"] == "1")
            Impressions.Add(request.RawUrl);
        else
        {
            Loads.Add(request.RawUrl);
            var banner = Packed == "zero" ? new XElement("banner", new XElement("packed", "zero"))
                : new XElement("banner", new XElement("packed", Packed), new XElement("image", BaseUrl + "/banner.png"),
                    new XElement("spotid", SpotId), new XElement("adid", AdId), new XElement("link", Link));
            body = System.Text.Encoding.UTF8.GetBytes(banner.ToString());
        }
        context.Response.ContentLength64 = body.Length;
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }

    /// <summary>A black RGB PNG of the given size.</summary>
    static byte[] Png(int width, int height)
    {
        var pixels = new MemoryStream();
        using (var zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            zlib.Write(new byte[(1 + 3 * width) * height]); // each row: filter byte 0, then RGB
        var png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        var header = new byte[13];
        System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(header, width);
        System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
        header[8] = 8; // bit depth
        header[9] = 2; // colour type RGB
        Chunk(png, "IHDR", header);
        Chunk(png, "IDAT", pixels.ToArray());
        Chunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    static void Chunk(Stream png, string type, byte[] data)
    {
        var typed = new byte[4 + data.Length];
        System.Text.Encoding.ASCII.GetBytes(type, 0, 4, typed, 0);
        data.CopyTo(typed, 4);
        var number = new byte[4];
        System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
        png.Write(number);
        png.Write(typed);
        uint crc = 0xFFFFFFFF;
        foreach (byte b in typed)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++)
                crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
        }
        System.Buffers.Binary.BinaryPrimitives.WriteUInt32BigEndian(number, ~crc);
        png.Write(number);
    }
}
