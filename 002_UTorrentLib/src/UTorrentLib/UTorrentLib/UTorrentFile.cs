using System;

namespace UTorrentLib
{
    public class UTorrentFile
    {
        private UTorrent m_uParent;
        private Newtonsoft.Json.JavaScriptArray mFile;
        public String FileName { get { return (String)mFile[0]; } }
        public Int64 FileSize { get { return (Int64)mFile[1]; } }
        public Int64 Downloaded { get { return (Int64)mFile[2]; } }
        public int Percent { get { return (int)(((double)((double)Downloaded / (double)FileSize)) * (double)100); } }
        public TorrentFilePriority Priority { get { return (TorrentFilePriority)(Int64)mFile[3]; } }

        public string fFileSize { get { return DisplayFunctions.FormatSize(FileSize); } }
        public string fDownloaded { get { return DisplayFunctions.FormatSize(Downloaded); } }
        public string fPercent { get { return Percent.ToString() + "%"; } }
        public string fPriority
        {
            get
            {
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

        public UTorrentFile(Newtonsoft.Json.JavaScriptArray mFile, UTorrent parent)
        {
            this.mFile = mFile;
            this.m_uParent = parent;
        }

        public void StartDownload(object sender, EventArgs e)
        {
            m_uParent.Session.GetResponseFromUi(String.Format("?action=setprio&hash={0}&p={1}&f={2}",
                m_uParent.Hash, (int)TorrentFilePriority.NORMAL, m_uParent.m_Files.IndexOf(this)));
        }
    }
}
