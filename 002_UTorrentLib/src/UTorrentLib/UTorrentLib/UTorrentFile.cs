/*
 * Wraps one file row from a torrent's file list, reading the name, size, downloaded bytes and
 * priority by position and formatting them for display. StartDownload sets this file's priority to
 * normal through the parent torrent's session.
 */
using System;

namespace UTorrentLib
{
    public class UTorrentFile
    {
        private UTorrent m_uParent;
        private Newtonsoft.Json.JavaScriptArray m_jsFile;
        public String FileName { get { return (String)m_jsFile[0]; } }
        public Int64 FileSize { get { return (Int64)m_jsFile[1]; } }
        public Int64 Downloaded { get { return (Int64)m_jsFile[2]; } }
        /// <summary>
        /// Division happens in double and the result is truncated; for example, 512 of 1024 bytes
        /// gives 50.
        /// </summary>
        public int Percent { get { return (int)((double)Downloaded / FileSize * 100); } }
        public TorrentFilePriority Priority { get { return (TorrentFilePriority)(Int64)m_jsFile[3]; } }

        public string fFileSize { get { return DisplayFunctions.FormatSize(FileSize); } }
        public string fDownloaded { get { return DisplayFunctions.FormatSize(Downloaded); } }
        public string fPercent { get { return Percent.ToString() + "%"; } }
        public string fPriority
        {
            get
            {
                // Priority numbers outside the enum reach the default branch and show as an empty
                // string.
                switch (Priority)
                {
                    case TorrentFilePriority.DO_NOT_DOWNLOAD:
                        return "Don't download";
                    case TorrentFilePriority.HIGH:
                        return "High";
                    case TorrentFilePriority.LOW:
                        return "Low";
                    case TorrentFilePriority.NORMAL:
                        return "Normal";
                    default:
                        return "";
                }
            }
        }

        public UTorrentFile(Newtonsoft.Json.JavaScriptArray file, UTorrent parent)
        {
            this.m_jsFile = file;
            this.m_uParent = parent;
        }

        /// <summary>
        /// Has an event-handler signature so it can be wired to a UI event. The file index sent is
        /// this object's position in the parent's m_Files as filled by LoadFiles, and IndexOf gives
        /// -1 if the object is not there.
        /// </summary>
        public void StartDownload(object sender, EventArgs e)
        {
            m_uParent.Session.GetResponseFromUi(String.Format("?action=setprio&hash={0}&p={1}&f={2}",
                m_uParent.Hash, (int)TorrentFilePriority.NORMAL, m_uParent.m_Files.IndexOf(this)));
        }
    }
}
