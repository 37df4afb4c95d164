/*
 * Keeps a local copy of the torrents reported by the torrent client's web UI, reached over HTTP
 * with Basic authentication and sorted into downloading, seeding, finished and all lists.
 * Initialize loads the full list and stores a cache token, and UpdateLists sends that token back
 * as cid. UpdateLists then moves changed torrents between the three state lists by their Started
 * bit and raw progress, adds unseen ones and drops removed hashes. Every request, including those
 * made by UTorrent and UTorrentFile, goes through GetResponseFromUi, and the session speeds are
 * sums over the all list.
 */
using System;
using System.Net;
using System.Text;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UTorrentLib
{
    public class TorrentSession
    {
        private String m_strUsername;
        private String m_strHostname;
        private String m_strPassword;
        private int m_iPort;

        /// <summary>
        /// A torrent added by Initialize or AddNewTorrent goes into m_TorrentsAll and one of these
        /// three lists, and the Update methods later move it between the three; the same object
        /// sits in both places.
        /// </summary>
        private UTorrentList m_TorrentsFinished;
        private UTorrentList m_TorrentsDownloading;
        private UTorrentList m_TorrentsSeeding;
        private UTorrentList m_TorrentsAll;
        public UTorrentList TorrentsFinished { get { return m_TorrentsFinished; } }
        public UTorrentList TorrentsDownloading { get { return m_TorrentsDownloading; } }
        public UTorrentList TorrentsSeeding { get { return m_TorrentsSeeding; } }
        public UTorrentList TorrentsAll { get { return m_TorrentsAll; } }

        /// <summary>
        /// Recomputed on each read from the per-torrent rows held in m_TorrentsAll, so it only
        /// changes after Initialize or UpdateLists refreshes those rows.
        /// </summary>
        public Int64 DownloadSpeed { get { return CalcDownloadSpeed(); } }
        public Int64 UploadSpeed { get { return CalcUploadSpeed(); } }

        /// <summary>
        /// Appends /s to the formatted total; for example, 2048 bytes per second gives 2Kb/s.
        /// </summary>
        public String fUploadSpeed { get { return DisplayFunctions.FormatSize(UploadSpeed) + "/s"; }}
        public String fDownloadSpeed { get { return DisplayFunctions.FormatSize(DownloadSpeed) + "/s"; } }

        /// <summary>
        /// Only stores the connection settings and creates empty lists; no request is sent until
        /// Initialize or another call.
        /// </summary>
        public TorrentSession(String Hostname, String Username, String Password, int Port)
        {
            m_strHostname = Hostname;
            m_strUsername = Username;
            m_strPassword = Password;
            m_iPort = Port;

            m_TorrentsAll = new UTorrentList();
            m_TorrentsDownloading = new UTorrentList();
            m_TorrentsFinished = new UTorrentList();
            m_TorrentsSeeding = new UTorrentList();
        }

        /// <summary>
        /// Token from the last list response, sent back as cid by UpdateLists, whose reply is then
        /// read for changed (torrentp) and removed (torrentm) entries.
        /// </summary>
        private String m_strLastCache = String.Empty;
        public void Initialize()
        {
            JavaScriptObject uTorrent = GetResponseFromUi("?list=1");
            JavaScriptArray torrentArray = (JavaScriptArray)uTorrent["torrents"];
            m_strLastCache = (String)uTorrent["torrentc"];

            for (int i = 0; i < torrentArray.Count; i++)
            {
                UTorrent tempUTorrent = new UTorrent((JavaScriptArray)torrentArray[i], this);
                // With the Started bit set, a Progress below 100 means the torrent is still
                // downloading; for example, a raw value of 999 gives 99. Torrents without the
                // Started bit count as finished.
                if ((tempUTorrent.Status & UTorrentStatus.Started) == UTorrentStatus.Started)
                {
                    if (tempUTorrent.Progress != 100)
                        m_TorrentsDownloading.Add(tempUTorrent);
                    else
                        m_TorrentsSeeding.Add(tempUTorrent);
                }
                else
                {
                    m_TorrentsFinished.Add(tempUTorrent);
                }

                m_TorrentsAll.Add(tempUTorrent);
            }
        }

        public void UpdateLists()
        {
            // The token is replaced only when the reply carries a new one, so the old token is
            // reused otherwise.
            JavaScriptObject uTorrent = GetResponseFromUi("?list=1&cid=" + m_strLastCache);
            if (uTorrent.ContainsKey("torrentc"))
                m_strLastCache = (String)uTorrent["torrentc"];

            if (uTorrent.ContainsKey("torrentp"))
            {
                // Entries are first copied into a typed list, then each is offered to the
                // downloading, seeding and finished lists in that order, and only a hash found in
                // none of them is added as new.
                List<JavaScriptArray> torrents = new List<JavaScriptArray>();
                JavaScriptArray torrentsFromJson = (JavaScriptArray)uTorrent["torrentp"];
                for (int i = 0; i < torrentsFromJson.Count; i++)
                    torrents.Add((JavaScriptArray)torrentsFromJson[i]);

                foreach (JavaScriptArray torrent in torrents)
                {
                    if (!UpdateDownloader(torrent))
                        if (!UpdateSeeder(torrent))
                            if (!UpdateFinished(torrent))
                                AddNewTorrent(torrent);
                }
            }

            if (uTorrent.ContainsKey("torrentm"))
            {
                // Holds the hashes of removed torrents, and non-string entries are skipped. Each
                // hash is removed from the all list and then from the first of the three state
                // lists that contains it.
                JavaScriptArray torrentsFromJson = (JavaScriptArray)uTorrent["torrentm"];
                foreach (Object torrentEntry in torrentsFromJson)
                {
                    String torrentHash = torrentEntry as String;
                    if (torrentHash == null)
                        continue;

                    RemoveTorrent(m_TorrentsAll, torrentHash);
                    if(!RemoveTorrent(m_TorrentsDownloading, torrentHash))
                        if(!RemoveTorrent(m_TorrentsSeeding, torrentHash))
                            RemoveTorrent(m_TorrentsFinished, torrentHash);
                }
            }
        }

        /// <summary>
        /// Returns true when the row's hash is in the downloading list. A raw progress of 1000
        /// (100.0 percent) moves the torrent to seeding if Started bit 1 is set, or to finished if
        /// not. Any other value only swaps in the new row. The loop ends right after RemoveAt, so
        /// the shifted indices are never read.
        /// </summary>
        private bool UpdateDownloader(JavaScriptArray torrent)
        {
            for (int i = 0; i < m_TorrentsDownloading.Count; i++)
            {
                String hash = torrent[0] as String;
                if (hash != null && hash == m_TorrentsDownloading[i].Hash)
                {
                    if ((Int64)torrent[4] != 1000)  //STILL DOWNLOADING
                    {
                        m_TorrentsDownloading[i].m_jsTorrent = torrent;
                    }
                    else
                    {
                        UTorrent finishedTorrent = m_TorrentsDownloading[i];
                        m_TorrentsDownloading.RemoveAt(i);
                        finishedTorrent.m_jsTorrent = torrent;
                        if (((int)(Int64)torrent[1] & 1) == 1)
                            m_TorrentsSeeding.Add(finishedTorrent);
                        else
                            m_TorrentsFinished.Add(finishedTorrent);
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// While the Started bit stays set, the row is refreshed in place; once it clears, the
        /// torrent moves to finished. Progress is not looked at here.
        /// </summary>
        private bool UpdateSeeder(JavaScriptArray torrent)
        {
            for (int i = 0; i < m_TorrentsSeeding.Count; i++)
            {
                String hash = torrent[0] as String;
                if (hash != null && hash == m_TorrentsSeeding[i].Hash)
                {
                    if (((int)(Int64)torrent[1] & 1) == 1)
                    {
                        m_TorrentsSeeding[i].m_jsTorrent = torrent;
                    }
                    else
                    {
                        UTorrent finishedTorrent = m_TorrentsSeeding[i];
                        finishedTorrent.m_jsTorrent = torrent;
                        m_TorrentsSeeding.RemoveAt(i);
                        m_TorrentsFinished.Add(finishedTorrent);
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A finished torrent whose Started bit is set again moves to seeding at a raw progress of
        /// 1000, or to downloading otherwise; one still stopped only gets its fresh row.
        /// </summary>
        private bool UpdateFinished(JavaScriptArray torrent)
        {
            for (int i = 0; i < m_TorrentsFinished.Count; i++)
            {
                String hash = torrent[0] as String;
                if (hash != null && hash == m_TorrentsFinished[i].Hash)
                {
                    if (((int)(Int64)torrent[1] & 1) == 1)
                    {
                        UTorrent restartedTorrent = m_TorrentsFinished[i];
                        restartedTorrent.m_jsTorrent = torrent;
                        m_TorrentsFinished.RemoveAt(i);
                        if ((Int64)torrent[4] == 1000)
                            m_TorrentsSeeding.Add(restartedTorrent);
                        else
                            m_TorrentsDownloading.Add(restartedTorrent);
                    }
                    else
                    {
                        m_TorrentsFinished[i].m_jsTorrent = torrent;
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Places a hash seen for the first time. Started torrents go to seeding at a raw progress
        /// of 1000 and to downloading otherwise, stopped ones go to finished, and each one also
        /// joins m_TorrentsAll.
        /// </summary>
        private void AddNewTorrent(JavaScriptArray torrent)
        {
            UTorrent t = new UTorrent(torrent, this);
            if ((t.Status & UTorrentStatus.Started) == UTorrentStatus.Started)
            {
                if ((Int64)torrent[4] == 1000)
                    m_TorrentsSeeding.Add(t);
                else
                    m_TorrentsDownloading.Add(t);
            }
            else
            {
                m_TorrentsFinished.Add(t);
            }
            m_TorrentsAll.Add(t);
        }

        /// <summary>
        /// Removes only the first torrent with a matching hash and reports whether one was found,
        /// so the caller can stop checking further lists.
        /// </summary>
        private bool RemoveTorrent(UTorrentList torrents, string hash)
        {
            for (int i = 0; i < torrents.Count; i++)
            {
                if (hash == torrents[i].Hash)
                {
                    torrents.Remove(torrents[i]);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Asks the client to add a torrent from the given path or URL, escaped for the query
        /// string; the reply is discarded, and the lists change only on a later UpdateLists.
        /// </summary>
        public void StartNewTorrent(String path)
        {
            GetResponseFromUi(String.Format("?action=add-url&s={0}", Uri.EscapeDataString(path)));
        }

        /// <summary>
        /// Sends a GET request to the configured host and port under /gui/, followed by the request
        /// text, with Basic credentials built from username:password in ASCII and KeepAlive off, so
        /// each call uses its own connection. HTTP error statuses surface as exceptions from
        /// GetResponse. The body is read as UTF-8 and deserialized, and a reply that is not a JSON
        /// object fails the cast.
        /// </summary>
        public JavaScriptObject GetResponseFromUi(String request)
        {
            HttpWebRequest pRequest = (HttpWebRequest)HttpWebRequest.Create("http://" + m_strHostname + ":" + m_iPort.ToString() + "/gui/" + request);
            pRequest.KeepAlive = false;
            pRequest.Headers.Add("Authorization: Basic " +
                Convert.ToBase64String(Encoding.ASCII.GetBytes(m_strUsername + ":" + m_strPassword)));

            HttpWebResponse pResponse = (HttpWebResponse)pRequest.GetResponse();

            StreamReader sr = new StreamReader(pResponse.GetResponseStream(), Encoding.UTF8);

            String data = sr.ReadToEnd();
            pResponse.Close();

            return (JavaScriptObject)JavaScriptConvert.DeserializeObject(data);
        }

        /// <summary>
        /// Adds up each torrent's last reported rate without sending any request; with an empty
        /// list the result is 0.
        /// </summary>
        private Int64 CalcDownloadSpeed()
        {
            Int64 total = 0;
            for (int i = 0; i < m_TorrentsAll.Count; i++)
                total += m_TorrentsAll[i].DownloadSpeed;

            return total;
        }

        private Int64 CalcUploadSpeed()
        {
            Int64 total = 0;
            for (int i = 0; i < m_TorrentsAll.Count; i++)
                total += m_TorrentsAll[i].UploadSpeed;

            return total;
        }
    }
}
