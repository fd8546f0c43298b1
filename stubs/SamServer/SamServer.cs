// Stand-in for the product's SAM server (weather, weather maps, flight status, currency rates, city
// look-ups and the licence server), which is not to be had: a small HTTP server on 127.0.0.1:PORT whose
// every reply is computed from the request and the plain data files in Data/.
// The program reaches it through the proxy setting (http_proxy=http://127.0.0.1:PORT), so requests come
// as absolute-URI proxy requests for wm0.travelservice.example and fst.travelservice.example; it answers
// on the URL path and ignores the host. Mono's HttpListener refuses those (400, the host is not its
// prefix's), hence a TcpListener and a minimal HTTP/1.0 reader.
// Run: mono SamServer.exe PORT [dataDir]   (dataDir defaults to Data/ beside the program)
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace BriroLixStubs.Sam
{
	public class SamServer
	{
		#region Members
		private TcpListener m_Listener;
		private SamReplies m_Replies;
		#endregion

		public SamServer(int inPort, string inDataDir)
		{
			m_Replies = new SamReplies(new SamData(inDataDir));
			m_Listener = new TcpListener(IPAddress.Loopback, inPort);
		}

		public static int Main(string[] args)
		{
			int port;
			if (args.Length < 1 || !int.TryParse(args[0], out port))
			{
				Console.Error.WriteLine("usage: mono SamServer.exe PORT [dataDir]");
				return 2;
			}
			try
			{
				new SamServer(port, args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data")).Run(port);
				return 0;
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine("SamServer: " + ex.Message);
				return 1;
			}
		}

		public void Run(int inPort)
		{
			m_Listener.Start();
			Console.WriteLine("SamServer listening on " + inPort);
			while (true)
			{
				TcpClient client = m_Listener.AcceptTcpClient();
				ThreadPool.QueueUserWorkItem(Serve, client);
			}
		}

		#region HTTP
		// Reads one request (its body, if any, is not needed), answers it and closes the connection.
		private void Serve(object inClient)
		{
			using (TcpClient client = (TcpClient)inClient)
			{
				try
				{
					client.ReceiveTimeout = 30000;
					NetworkStream stream = client.GetStream();
					StreamReader reader = new StreamReader(stream, Encoding.ASCII);
					string requestLine = reader.ReadLine();
					string header;
					while ((header = reader.ReadLine()) != null && header.Length > 0)
					{
					}
					string status, contentType;
					byte[] body = Answer(requestLine ?? "", out status, out contentType);
					Console.WriteLine(requestLine + " -> " + status);
					byte[] head = Encoding.ASCII.GetBytes("HTTP/1.0 " + status + "\r\nContent-Type: " + contentType
						+ "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
					stream.Write(head, 0, head.Length);
					stream.Write(body, 0, body.Length);
					stream.Flush();
				}
				catch (Exception ex)
				{
					Console.Error.WriteLine("SamServer: " + ex.Message);
				}
			}
		}

		// "METHOD target HTTP/1.x", the target absolute ("http://host/path?query") or not ("/path?query").
		private byte[] Answer(string inRequestLine, out string outStatus, out string outContentType)
		{
			string[] parts = inRequestLine.Split(' ');
			string target = parts.Length > 1 ? parts[1] : "";
			int scheme = target.IndexOf("://");
			if (scheme >= 0)
			{
				int path = target.IndexOf('/', scheme + 3);
				target = path < 0 ? "/" : target.Substring(path);
			}
			int question = target.IndexOf('?');
			Dictionary<string, string> query = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			if (question >= 0)
			{
				foreach (string pair in target.Substring(question + 1).Split('&'))
				{
					int equals = pair.IndexOf('=');
					if (equals > 0)
					{
						query[pair.Substring(0, equals)] = Unescape(pair.Substring(equals + 1));
					}
				}
				target = target.Substring(0, question);
			}
			try
			{
				return m_Replies.Answer(Unescape(target), query, out outStatus, out outContentType);
			}
			catch (Exception ex)
			{
				outStatus = "500 Internal Server Error";
				outContentType = "text/plain; charset=utf-8";
				return Encoding.UTF8.GetBytes("SamServer: " + ex.Message + "\n");
			}
		}

		private static string Unescape(string inText)
		{
			return Uri.UnescapeDataString(inText.Replace('+', ' '));
		}
		#endregion
	}
}
