/*
 * Stands in for the Zendelix web service, which can't be had here: its scale fingerings only.
 * An HttpListener on 127.0.0.1 (a free port) keeps, per scale, the fingerings posted to it, in the file it is
 * given (the host gives one in the data folder, so they outlast a restart), else while it runs:
 *   GET  scales/{id}/fingerings?identity=…  → the JSON list of the scale's fingerings (FingeringShortDto)
 *   POST scales/{id}/fingerings?identity=…  (a FingeringDto) → the fingering as kept (FingeringShortDto)
 * It stops by itself after the time it is given. The host starts it when PIANOCOMPANION_SERVER is "stand-in".
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace ServiceStandIn
{
	public sealed class FingeringService : IDisposable
	{
		readonly HttpListener _listener = new HttpListener ();
		readonly JsonObject _fingerings;
		readonly string _file;
		readonly Timer _timer;

		public string Url { get; }

		FingeringService (TimeSpan lifetime, string file)
		{
			_file = file;
			_fingerings = file != null && File.Exists (file) ? JsonNode.Parse (File.ReadAllText (file)).AsObject () : new JsonObject ();
			var probe = new TcpListener (IPAddress.Loopback, 0);
			probe.Start ();
			var port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop ();
			Url = "http://127.0.0.1:" + port + "/";
			_listener.Prefixes.Add (Url);
			_listener.Start ();
			_timer = new Timer (_ => Dispose (), null, lifetime, Timeout.InfiniteTimeSpan);
			new Thread (Serve) { IsBackground = true }.Start ();
		}

		public static FingeringService Start (TimeSpan lifetime, string file = null)
		{
			return new FingeringService (lifetime, file);
		}

		void Serve ()
		{
			while (_listener.IsListening) {
				HttpListenerContext context;
				try { context = _listener.GetContext (); } catch (Exception) { return; }
				var parts = context.Request.Url.AbsolutePath.Trim ('/').Split ('/');
				var status = 404;
				string body = null;
				if (parts.Length == 3 && parts [0] == "scales" && parts [2] == "fingerings") {
					lock (_fingerings) {
						if (!(_fingerings [parts [1]] is JsonArray list))
							_fingerings [parts [1]] = list = new JsonArray ();
						status = 200;
						if (context.Request.HttpMethod == "POST") {
							var dto = JsonNode.Parse (new StreamReader (context.Request.InputStream).ReadToEnd ()) as JsonObject;
							var kept = new JsonObject {
								["Id"] = Guid.NewGuid ().ToString (),
								["Semitone"] = (int?)dto? ["Semitone"] ?? 0,
								["LeftHand"] = (string)dto? ["LeftHand"],
								["RightHand"] = (string)dto? ["RightHand"],
								["Name"] = (string)dto? ["Name"],
								["InstrumentId"] = 34,
								["Identity"] = context.Request.QueryString ["identity"]
							};
							list.Add (kept);
							if (_file != null)
								File.WriteAllText (_file, _fingerings.ToJsonString ());
							body = kept.ToJsonString ();
						} else
							body = list.ToJsonString ();
					}
				}
				context.Response.StatusCode = status;
				var bytes = Encoding.UTF8.GetBytes (body ?? "");
				context.Response.ContentType = "application/json";
				context.Response.OutputStream.Write (bytes, 0, bytes.Length);
				context.Response.Close ();
			}
		}

		public void Dispose ()
		{
			_timer.Dispose ();
			if (_listener.IsListening)
				_listener.Stop ();
		}
	}
}
