/*
 * Connects to a uTorrent Web UI given host, port, user and password on the command line, then
 * prints the downloading, seeding and finished torrents and the session speeds. It loads each
 * torrent's files and starts any file whose priority is set not to download. Then it stops the
 * first seeding torrent, starts the first finished one, adds a torrent by URL, refreshes the lists
 * and prints them again.
 */
using System;
using UTorrentLib;

namespace TorrentExample
{
	/// <summary>
	/// Example caller of UTorrentLib: TorrentExample host port user password
	/// </summary>
	static class Program
	{
		static void Main(string[] args)
		{
			// The constructor takes host, user, password and then port, so the port, given second
			// on the command line, is parsed and passed last; fewer than four arguments throws.
			TorrentSession session = new TorrentSession(args[0], args[2], args[3], int.Parse(args[1]));
			session.Initialize();
			Print(session);

			foreach (UTorrent torrent in session.TorrentsAll)
			{
				torrent.LoadFiles();
				foreach (UTorrentFile file in torrent.m_Files)
				{
					Console.WriteLine("  file {0}: {1} of {2} ({3}), {4}", file.FileName, file.fDownloaded, file.fFileSize, file.fPercent, file.fPriority);
					if (file.Priority == TorrentFilePriority.DO_NOT_DOWNLOAD)
					{
						file.StartDownload(null, EventArgs.Empty);
						Console.WriteLine("  started downloading {0}", file.FileName);
					}
				}
			}

			// Each state list is checked for at least one torrent before its first entry is used.
			if (session.TorrentsSeeding.Count > 0)
			{
				Console.WriteLine("stopping {0}", session.TorrentsSeeding[0].Name);
				session.TorrentsSeeding[0].Stop();
			}
			if (session.TorrentsFinished.Count > 0)
			{
				Console.WriteLine("starting {0}", session.TorrentsFinished[0].Name);
				session.TorrentsFinished[0].Start();
			}
			Console.WriteLine("adding http://example.org/torrents/open-data.torrent");
			session.StartNewTorrent("http://example.org/torrents/open-data.torrent");

			session.UpdateLists();
			Print(session);
		}

		static void Print(TorrentSession session)
		{
			Print("Downloading", session.TorrentsDownloading);
			Print("Seeding", session.TorrentsSeeding);
			Print("Finished", session.TorrentsFinished);
			Console.WriteLine("Session: down {0}, up {1}", session.fDownloadSpeed, session.fUploadSpeed);
		}

		static void Print(string title, UTorrentList torrents)
		{
			Console.WriteLine(title + ":");
			foreach (UTorrent torrent in torrents)
			{
				Console.WriteLine("  {0}  {1}  {2}%  {3}  seeds {4}  peers {5}  ETA {6}", torrent.Name, torrent.fSize, torrent.Progress,
					torrent.fDownloadSpeed, torrent.fSeeds, torrent.fPeers, torrent.fETA);
			}
		}
	}
}
