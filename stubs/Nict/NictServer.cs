// Stand-in for the NICT time service (ntp-a1.nict.go.jp/cgi-bin/json): a small HTTP server on loopback.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace UnityHost
{
	public static class NictServer
	{
		/// <summary>true: requests are read and held without an answer (until Stop), so the caller times out.</summary>
		public static volatile bool Silent;

		/// <summary>Unix seconds to answer as st; null: the current time.</summary>
		public static double? FixedTime;

		private static TcpListener _Listener;
		private static readonly List<TcpClient> _Held = new List<TcpClient>();

		public static int Port { get; private set; }

		/// <summary>Listens on 127.0.0.1 (0: any free port) and returns the port.</summary>
		public static int Start(int port = 0)
		{
			Stop();
			var listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			_Listener = listener;
			Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			Task.Run(() => Accept(listener));
			return Port;
		}

		public static void Stop()
		{
			_Listener?.Stop();
			_Listener = null;
			lock (_Held) {
				foreach (var c in _Held) c.Close();
				_Held.Clear();
			}
		}

		private static async Task Accept(TcpListener listener)
		{
			while (true) {
				TcpClient client;
				try { client = await listener.AcceptTcpClientAsync(); }
				catch { return; }
				_ = Task.Run(() => Answer(client));
			}
		}

		private static void Answer(TcpClient client)
		{
			try {
				var stream = client.GetStream();
				var reader = new StreamReader(stream, Encoding.ASCII);
				string first = reader.ReadLine() ?? "";
				while (!string.IsNullOrEmpty(reader.ReadLine())) { }
				// A held request gets no answer until Stop closes it, whereas the real service
				// answers each request.
				if (Silent) {
					lock (_Held) _Held.Add(client);
					return;
				}
				string[] parts = first.Split(' ');
				string path = parts.Length > 1 ? parts[1].Split('?')[0] : "";
				bool ok = parts[0] == "GET" && path == "/cgi-bin/json";
				string body = ok ? Json() : "not found";
				byte[] data = Encoding.UTF8.GetBytes(body);
				string head = $"HTTP/1.1 {(ok ? "200 OK" : "404 Not Found")}\r\nContent-Type: {(ok ? "application/json" : "text/plain")}\r\n" +
					$"Content-Length: {data.Length}\r\nConnection: close\r\n\r\n";
				stream.Write(Encoding.ASCII.GetBytes(head));
				stream.Write(data);
				client.Close();
			} catch {
				client.Close();
			}
		}

		private static string Json()
		{
			// Unlike the real service, which gives its own clock, st here is FixedTime when it is
			// set, and this machine's UTC clock otherwise.
			double st = FixedTime ?? DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0;
			return string.Format(CultureInfo.InvariantCulture,
				"{{\"id\":\"ntp-a1.nict.go.jp\",\"it\":0.000,\"st\":{0:0.000},\"leap\":37,\"next\":1483228800,\"step\":1}}", st);
		}
	}
}
