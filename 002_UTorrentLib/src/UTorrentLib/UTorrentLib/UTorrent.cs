/*
 * Wraps one torrent's row from the list response and reads each field by its fixed position in the
 * array. TorrentSession swaps in a new array on each update, so the properties show the latest row
 * without rebuilding the object. Start, stop, pause and remove send commands through the owning
 * session and leave local state unchanged. LoadFiles fetches the torrent's files into m_Files.
 */
using System;
using Newtonsoft.Json;

namespace UTorrentLib
{
    public class UTorrent
    {
        private TorrentSession m_sParent;
        internal TorrentSession Session { get { return m_sParent; } }
        /// <summary>
        /// Public so that TorrentSession can replace it with a fresh row; every property below
        /// reads from it.
        /// </summary>
        public JavaScriptArray m_jsTorrent;
        public string Hash  { get { return (string) m_jsTorrent[0]; } }
        public UTorrentStatus Status { get { return (UTorrentStatus)(Int64)m_jsTorrent[1]; }}
        public string Name { get { return (string)m_jsTorrent[2]; } }
        public Int64 Size { get { return (Int64)m_jsTorrent[3]; } }
        /// <summary>
        /// The raw value is in tenths of a percent and integer division truncates it, so 1000 gives
        /// 100 and 995 gives 99.
        /// </summary>
        public int Progress { get { return (int)((Int64)m_jsTorrent[4] / 10); } }
        public Int64 Downloaded { get { return (Int64)m_jsTorrent[5]; } }
        public Int64 Uploaded { get { return (Int64)m_jsTorrent[6]; } }
        public Int64 Ratio { get { return (Int64)m_jsTorrent[7]; } }
        public Int64 UploadSpeed { get { return (Int64)m_jsTorrent[8]; } }
        public Int64 DownloadSpeed { get { return (Int64)m_jsTorrent[9]; } }
        public Int64 ETA { get { return (Int64)m_jsTorrent[10]; } }
        public String Label { get { return (String)m_jsTorrent[11]; } }
        public Int64 PeersConnected { get { return (Int64)m_jsTorrent[12]; } }
        public Int64 PeersInSwarm { get { return (Int64)m_jsTorrent[13]; } }
        public Int64 SeedsConnected { get { return (Int64)m_jsTorrent[14]; } }
        public Int64 SeedsInSwarm { get { return (Int64)m_jsTorrent[15]; } }
        public Int64 Availability { get { return (Int64)m_jsTorrent[16]; } }
        public Int64 TorrentQueueOrder { get { return (Int64)m_jsTorrent[17]; } }
        public Int64 Remaining { get { return (Int64)m_jsTorrent[18]; } }

        public String fSize { get { return DisplayFunctions.FormatSize(this.Size); } }
        public String fDownloadSpeed { get { return DisplayFunctions.FormatSize(this.DownloadSpeed) + "/s"; } }
        public String fUploadSpeed { get { return DisplayFunctions.FormatSize(this.UploadSpeed) + "/s"; } }
        public String fSeeds { get { return SeedsConnected.ToString() + "(" + SeedsInSwarm.ToString() + ")"; }  }
        public String fPeers { get { return PeersConnected.ToString() + "(" + PeersInSwarm.ToString() + ")"; }  }
        /// <summary>
        /// An ETA of -1 gives an empty string; otherwise the seconds become a TimeSpan, so 3725
        /// shows as 01:02:05.
        /// </summary>
        public String fETA { get { return ETA != -1 ? TimeSpan.FromSeconds(ETA).ToString() : String.Empty; } }

        public UTorrentFileList m_Files = new UTorrentFileList();

        public UTorrent(JavaScriptArray torrent, TorrentSession session)
        {
            m_jsTorrent = torrent;
            m_sParent = session;
        }

        public void Start()
        {
            m_sParent.GetResponseFromUi("?action=start&hash=" + this.Hash);
        }

        public void Stop()
        {
            m_sParent.GetResponseFromUi("?action=stop&hash=" + this.Hash);
        }

        public void Pause()
        {
            m_sParent.GetResponseFromUi("?action=pause&hash=" + this.Hash);
        }

        public void Remove(Boolean RemoveFiles)
        {
            // With RemoveFiles set, the action name sent becomes removedata instead of remove.
            String sCommand = "?action=remove";

            if (RemoveFiles)
                sCommand += "data";

            m_sParent.GetResponseFromUi(sCommand + "&hash=" + this.Hash);
        }

        public void LoadFiles()
        {
            // Clearing first keeps repeated calls from piling up entries; if the request throws,
            // the list stays empty.
            m_Files.Clear();

            JavaScriptObject uTorrent = m_sParent.GetResponseFromUi("?action=getfiles&hash=" + this.Hash);
            // The file rows are element 1 of the files array, and each row becomes one
            // UTorrentFile in the order received.
            JavaScriptArray filearray = (JavaScriptArray) ((JavaScriptArray) uTorrent["files"])[1];
            for (int i = 0; i < filearray.Count; i++)
                m_Files.Add(new UTorrentFile((JavaScriptArray) filearray[i], this));

        }
    }
}
