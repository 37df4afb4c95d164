/*
 * Drives TorrentSession against an in-process WebUi server on a loopback port, seeded from State
 * with five torrents and one file list. xUnit builds the class anew for every test, so each test
 * gets a fresh server and session, and Dispose stops the server. Tests call Initialize, then
 * UpdateLists after changes, and check the downloading, seeding and finished lists, file lists,
 * speed totals and formatted display strings.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json;
using UTorrentLib;
using UTorrentWebUi;
using Xunit;

namespace UTorrentLib.Tests
{
	/// <summary>
	/// Runs UTorrentLib against the Web UI stand-in, started in-process on a free local port.
	/// </summary>
	public class UTorrentTests : IDisposable
	{
		// hash, status, name, size, progress, downloaded, uploaded, ratio, up speed, down speed, ETA, label,
		// peers connected, peers in swarm, seeds connected, seeds in swarm, availability, queue order, remaining
		const string State = @"{
			""torrents"": [
				[""NEARLY"", 137, ""nearly.iso"", 3000, 333, 1000, 0, 0, 0, 1000, 2, """", 3, 20, 2, 15, 65536, 1, 2000],
				[""SEED"", 137, ""seed.mkv"", 1536, 1000, 1536, 3072, 2000, 512, 0, -1, ""video"", 5, 30, 1, 10, 65536, 2, 0],
				[""DONE"", 136, ""done.zip"", 2048, 1000, 2048, 0, 0, 0, 0, -1, """", 0, 4, 0, 2, 65536, 3, 0],
				[""HALF"", 136, ""half.iso"", 4096, 500, 2048, 0, 0, 0, 0, -1, """", 0, 4, 0, 2, 65536, 4, 2048],
				[""SLOW"", 137, ""slow.iso"", 5000, 100, 500, 0, 0, 256, 0, -1, """", 1, 9, 0, 3, 65536, 5, 4500]
			],
			""files"": {
				""SEED"": [[""movie.mkv"", 1024, 1024, 2], [""extras.mkv"", 512, 0, 0]]
			}
		}";

		WebUi _webUi;
		int _port;
		TorrentSession _session;

		public UTorrentTests()
		{
			// Port 0 lets the OS pick a free port; the listener is stopped again so WebUi can bind
			// it.
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			_port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			// The server checks these credentials; WrongPasswordIsRefused tries another password.
			_webUi = new WebUi(_port, "admin", "secret", State);
			_webUi.Start();
			_session = new TorrentSession("127.0.0.1", "admin", "secret", _port);
		}

		public void Dispose()
		{
			_webUi.Stop();
		}

		/// <summary>
		/// Sorted so list contents compare without depending on order.
		/// </summary>
		static List<string> Names(UTorrentList torrents)
		{
			List<string> names = new List<string>();
			foreach (UTorrent torrent in torrents)
			{
				names.Add(torrent.Name);
			}
			names.Sort();
			return names;
		}

		UTorrent Torrent(string name)
		{
			// Linear search by name; null when absent, as after a removal.
			foreach (UTorrent torrent in _session.TorrentsAll)
			{
				if (torrent.Name == name)
				{
					return torrent;
				}
			}
			return null;
		}

		[Fact]
		public void InitializeSortsTheTorrentsIntoTheLists()
		{
			_session.Initialize();
			Assert.Equal(5, _session.TorrentsAll.Count);
			// In State, half.iso counts as finished at progress 500 beside done.zip, both with
			// status 136; of the 137 torrents, seed.mkv at 1000 seeds and the others download.
			Assert.Equal(new[] { "nearly.iso", "slow.iso" }, Names(_session.TorrentsDownloading));
			Assert.Equal(new[] { "seed.mkv" }, Names(_session.TorrentsSeeding));
			Assert.Equal(new[] { "done.zip", "half.iso" }, Names(_session.TorrentsFinished));
		}

		[Fact]
		public void UpdateListsMovesACompletedDownloadToSeeding()
		{
			_session.Initialize();
			// Initialize shows nearly.iso at 66 and the next update at 100, moving it from
			// downloading to seeding while the total stays five.
			Assert.Equal(66, Torrent("nearly.iso").Progress);
			_session.UpdateLists();
			Assert.Equal(100, Torrent("nearly.iso").Progress);
			Assert.Equal(new[] { "slow.iso" }, Names(_session.TorrentsDownloading));
			Assert.Equal(new[] { "nearly.iso", "seed.mkv" }, Names(_session.TorrentsSeeding));
			Assert.Equal(5, _session.TorrentsAll.Count);
		}

		[Fact]
		public void StartStopPauseAndRemoveMoveTheTorrentsOnUpdate()
		{
			_session.Initialize();
			Torrent("seed.mkv").Stop();
			Torrent("done.zip").Start();
			Torrent("half.iso").Start();
			Torrent("nearly.iso").Pause();
			Torrent("slow.iso").Remove(false);
			_session.UpdateLists();

			// Only the Started and Paused bits are compared, so other status bits may differ.
			Assert.Equal(UTorrentStatus.Started | UTorrentStatus.Paused, Torrent("nearly.iso").Status & (UTorrentStatus.Started | UTorrentStatus.Paused));
			// A paused torrent keeps 66 on update, where
			// UpdateListsMovesACompletedDownloadToSeeding sees it reach 100.
			Assert.Equal(66, Torrent("nearly.iso").Progress);
			// Stopping sends seed.mkv to finished, starting makes done.zip seed and half.iso
			// download, and removal drops slow.iso.
			Assert.Equal(new[] { "half.iso", "nearly.iso" }, Names(_session.TorrentsDownloading));
			Assert.Equal(new[] { "done.zip" }, Names(_session.TorrentsSeeding));
			Assert.Equal(new[] { "seed.mkv" }, Names(_session.TorrentsFinished));
			Assert.Null(Torrent("slow.iso"));

			Torrent("seed.mkv").Remove(true);
			_session.UpdateLists();
			Assert.Empty(_session.TorrentsFinished);
			// Five torrents less slow.iso and seed.mkv leaves three.
			Assert.Equal(3, _session.TorrentsAll.Count);
		}

		[Fact]
		public void StartNewTorrentAddsItByUrl()
		{
			_session.Initialize();
			_session.StartNewTorrent("http://example.org/files/new.torrent");
			_session.UpdateLists();
			// The new torrent's name is the last path segment of its URL.
			UTorrent added = Torrent("new.torrent");
			Assert.NotNull(added);
			Assert.Equal(0, added.Progress);
			Assert.Contains(added, _session.TorrentsDownloading);
			Assert.Equal(6, _session.TorrentsAll.Count);

			// a URL with its own query reaches the Web UI whole
			_session.StartNewTorrent("http://example.org/get?id=7&key=a b");
			_session.UpdateLists();
			// The name comes back with its query, ampersand and space intact, so the whole URL
			// reached the server.
			Assert.NotNull(Torrent("get?id=7&key=a b"));
		}

		[Fact]
		public void LoadFilesFillsTheFileList()
		{
			_session.Initialize();
			UTorrent seed = Torrent("seed.mkv");
			seed.LoadFiles();
			// Loading twice still leaves two files, so each load replaces the list rather than
			// appending.
			seed.LoadFiles();
			Assert.Equal(2, seed.m_Files.Count);
			UTorrentFile movie = seed.m_Files[0];
			Assert.Equal("movie.mkv", movie.FileName);
			Assert.Equal(1024, movie.FileSize);
			Assert.Equal(1024, movie.Downloaded);
			Assert.Equal(100, movie.Percent);
			// File priority 2 in State reads as NORMAL and 0 as "Don't download"; sizes print in
			// bytes as 1024b and percentages as 100%.
			Assert.Equal(TorrentFilePriority.NORMAL, movie.Priority);
			Assert.Equal("1024b", movie.fFileSize);
			Assert.Equal("100%", movie.fPercent);
			Assert.Equal("Normal", movie.fPriority);
			Assert.Equal("Don't download", seed.m_Files[1].fPriority);
			Assert.Equal("0b", seed.m_Files[1].fDownloaded);
			Assert.Equal("0%", seed.m_Files[1].fPercent);
		}

		[Fact]
		public void StartDownloadSetsASkippedFileToNormal()
		{
			_session.Initialize();
			UTorrent seed = Torrent("seed.mkv");
			seed.LoadFiles();
			// Called like an event handler; the reload shows the skipped file now NORMAL and the
			// other unchanged.
			seed.m_Files[1].StartDownload(this, EventArgs.Empty);
			seed.LoadFiles();
			Assert.Equal(TorrentFilePriority.NORMAL, seed.m_Files[1].Priority);
			Assert.Equal(TorrentFilePriority.NORMAL, seed.m_Files[0].Priority);
		}

		[Fact]
		public void SpeedsAndDisplayStrings()
		{
			_session.Initialize();
			// Download speed sums the per-torrent down speeds, 1000 from nearly.iso alone; upload
			// adds 512 from seed.mkv and 256 from slow.iso to 768.
			Assert.Equal(1000, _session.DownloadSpeed);
			Assert.Equal(768, _session.UploadSpeed);
			Assert.Equal("1000b/s", _session.fDownloadSpeed);
			Assert.Equal("768b/s", _session.fUploadSpeed);
			UTorrent nearly = Torrent("nearly.iso");
			// 3000 / 1024 = 2.93, shown as 2.9Kb; seeds and peers print connected(swarm), 2(15)
			// and 3(20); an ETA of 2 prints 00:00:02 and -1 prints empty.
			Assert.Equal("2.9Kb", nearly.fSize);
			Assert.Equal("2(15)", nearly.fSeeds);
			Assert.Equal("3(20)", nearly.fPeers);
			Assert.Equal("00:00:02", nearly.fETA);
			Assert.Equal("", Torrent("seed.mkv").fETA);

			// Each size is a multiple of a power of 1024: 1572864 = 1.5 × 1024², 2147483648 = 2 ×
			// 1024³, 1649267441664 = 1.5 × 1024⁴; whole results drop the decimal, as in 2Gb.
			string[] sizes = { "500", "1572864", "2147483648", "1649267441664" };
			string[] shown = { "500b", "1.5Mb", "2Gb", "1.5Tb" };
			for (int i = 0; i < sizes.Length; i++)
			{
				// Builds one torrent row in State's field order and parses it with
				// JavaScriptConvert into the array UTorrent takes.
				JavaScriptArray array = (JavaScriptArray)JavaScriptConvert.DeserializeObject(
					"[\"H\", 201, \"t\", " + sizes[i] + ", 0, 0, 0, 0, 0, 0, -1, \"\", 0, 0, 0, 0, 0, 1, 0]");
				Assert.Equal(shown[i], new UTorrent(array, _session).fSize);
			}
		}

		[Fact]
		public void WrongPasswordIsRefused()
		{
			TorrentSession intruder = new TorrentSession("127.0.0.1", "admin", "guess", _port);
			// A wrong password makes Initialize throw a WebException carrying a 401 response, and
			// TorrentsAll stays empty.
			WebException refused = Assert.Throws<WebException>(() => intruder.Initialize());
			Assert.Equal(HttpStatusCode.Unauthorized, ((HttpWebResponse)refused.Response).StatusCode);
			Assert.Empty(intruder.TorrentsAll);
		}
	}
}
