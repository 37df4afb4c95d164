// Stands in for uTorrent's Web UI (uTorrent is a host program and is not rebuilt). It serves
// http://127.0.0.1:<port>/gui/ with HttpListener, refuses requests whose Basic authorization is not
// the user and password it was given (401), keeps the torrents and files of a JSON file in memory and
// answers the calls that UTorrentLib makes (list with cache id, start, stop, pause, remove,
// removedata, add-url, getfiles, setprio) from that state.
// Usage: UTorrentWebUi <port> <user> <password> <torrents.json>
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UTorrentWebUi
{
	public class WebUi
	{
		// the fields of a torrent array that the stand-in changes
		const int Hash = 0, Status = 1, Size = 3, Progress = 4, Downloaded = 5, DownloadSpeed = 9, Remaining = 18;
		const long Started = 1, Checked = 8, Paused = 32, Loaded = 128;

		HttpListener _listener = new HttpListener();
		string _authorization;
		List<JArray> _torrents = new List<JArray>();
		JObject _files;
		int _revision;
		Dictionary<string, int> _changedAt = new Dictionary<string, int>();
		List<KeyValuePair<string, int>> _removedAt = new List<KeyValuePair<string, int>>();

		/// <param name="state">{"torrents": [[19 fields], ...], "files": {"hash": [[name, size, downloaded, priority], ...]}}</param>
		public WebUi(int port, string user, string password, string state)
		{
			_authorization = "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(user + ":" + password));
			JObject json = JObject.Parse(state);
			foreach (JArray torrent in json["torrents"])
			{
				_torrents.Add(torrent);
			}
			_files = (JObject)json["files"] ?? new JObject();
			_listener.Prefixes.Add("http://127.0.0.1:" + port + "/gui/");
		}

		public static void Main(string[] args)
		{
			WebUi webUi = new WebUi(int.Parse(args[0]), args[1], args[2], File.ReadAllText(args[3]));
			webUi.Start();
			Console.WriteLine("uTorrent Web UI stand-in on http://127.0.0.1:" + args[0] + "/gui/");
			Thread.Sleep(Timeout.Infinite);
		}

		public void Start()
		{
			_listener.Start();
			Thread thread = new Thread(Serve);
			thread.IsBackground = true;
			thread.Start();
		}

		public void Stop()
		{
			_listener.Close();
		}

		void Serve()
		{
			while (_listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = _listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				HttpListenerResponse response = context.Response;
				string body;
				if (context.Request.Headers["Authorization"] != _authorization)
				{
					response.StatusCode = 401;
					response.AddHeader("WWW-Authenticate", "Basic realm=\"uTorrent\"");
					body = "invalid request";
				}
				else
				{
					try
					{
						body = Answer(context.Request.QueryString["list"], context.Request.QueryString["cid"], context.Request.QueryString["action"],
							context.Request.QueryString["hash"], context.Request.QueryString["s"], context.Request.QueryString["p"], context.Request.QueryString["f"]);
					}
					catch (Exception e)
					{
						response.StatusCode = 400;
						body = e.Message;
					}
				}
				byte[] bytes = Encoding.UTF8.GetBytes(body);
				response.ContentLength64 = bytes.Length;
				response.OutputStream.Write(bytes, 0, bytes.Length);
				response.Close();
			}
		}

		string Answer(string list, string cid, string action, string hash, string url, string priority, string file)
		{
			JObject answer = new JObject();
			if (list == "1")
			{
				// Unlike uTorrent, which transfers data by itself, this stub moves each started,
				// unpaused torrent on by one second of its download speed only when a list request
				// arrives.
				Advance();
				if (cid == null)
				{
					answer["torrents"] = new JArray(_torrents);
				}
				else
				{
					int since = int.Parse(cid);
					JArray changed = new JArray();
					foreach (JArray torrent in _torrents)
					{
						if (_changedAt.ContainsKey((string)torrent[Hash]) && _changedAt[(string)torrent[Hash]] > since)
						{
							changed.Add(torrent);
						}
					}
					JArray removed = new JArray();
					foreach (KeyValuePair<string, int> entry in _removedAt)
					{
						if (entry.Value > since)
						{
							removed.Add(entry.Key);
						}
					}
					answer["torrentp"] = changed;
					answer["torrentm"] = removed;
				}
				answer["torrentc"] = _revision.ToString();
				return answer.ToString(Formatting.None);
			}

			JArray target = Find(hash);
			switch (action)
			{
				case "start":
					target[Status] = ((long)target[Status] | Started) & ~Paused;
					break;
				case "stop":
					target[Status] = (long)target[Status] & ~(Started | Paused);
					break;
				case "pause":
					target[Status] = (long)target[Status] | Paused;
					break;
				case "remove":
				// Here removedata only drops the torrent from the list, as remove does, while
				// uTorrent also deletes its downloaded data.
				case "removedata":
					_torrents.Remove(target);
					_removedAt.Add(new KeyValuePair<string, int>(hash, ++_revision));
					return "{\"build\":1}";
				case "add-url":
					// add-url fetches nothing in this stub: it makes a torrent named after the
					// last part of the URL, hashed from the URL, with zero size and no files,
					// while uTorrent downloads the torrent file.
					string name = url.Substring(url.TrimEnd('/').LastIndexOf('/') + 1);
					string newHash = BitConverter.ToString(SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(url))).Replace("-", "");
					target = new JArray(newHash, Started | Checked | Loaded, name, 0L, 0L, 0L, 0L, 0L, 0L, 0L, -1L, "", 0L, 0L, 0L, 0L, 0L, _torrents.Count + 1L, 0L);
					_torrents.Add(target);
					break;
				case "getfiles":
					answer["files"] = new JArray(hash, _files[hash] ?? new JArray());
					return answer.ToString(Formatting.None);
				case "setprio":
					_files[hash][int.Parse(file)][3] = long.Parse(priority);
					break;
				default:
					throw new ArgumentException("invalid request");
			}
			Touch((string)target[Hash]);
			return "{\"build\":1}";
		}

		JArray Find(string hash)
		{
			foreach (JArray torrent in _torrents)
			{
				if ((string)torrent[Hash] == hash)
				{
					return torrent;
				}
			}
			return null;
		}

		void Touch(string hash)
		{
			_changedAt[hash] = ++_revision;
		}

		/// <summary>
		/// Moves every started, unpaused, unfinished torrent on by one second of its download speed.
		/// </summary>
		void Advance()
		{
			foreach (JArray torrent in _torrents)
			{
				long status = (long)torrent[Status];
				long speed = (long)torrent[DownloadSpeed];
				if ((status & Started) == 0 || (status & Paused) != 0 || (long)torrent[Progress] >= 1000 || speed == 0)
				{
					continue;
				}
				long size = (long)torrent[Size];
				long downloaded = Math.Min(size, (long)torrent[Downloaded] + speed);
				torrent[Downloaded] = downloaded;
				torrent[Remaining] = size - downloaded;
				torrent[Progress] = downloaded * 1000 / size;
				if (downloaded == size)
				{
					torrent[DownloadSpeed] = 0L;
				}
				Touch((string)torrent[Hash]);
			}
		}
	}
}
