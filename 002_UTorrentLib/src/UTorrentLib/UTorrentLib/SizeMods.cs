/*
 * Holds the unit suffixes picked by how many times a size was divided by 1024, the status bit
 * flags read from torrent rows, and the file priority levels.
 */
using System;

namespace UTorrentLib
{
    public enum SizeMods
    {
        b,
        Kb,
        Mb,
        Gb,
        Tb
    }

    [Flags]
    public enum UTorrentStatus
    {
        Started = 1,
        Checking = 2,
        StartAfterCheck = 4,
        Checked = 8,
        Error = 16,
        Paused = 32,
        Queued = 64,
        Loaded = 128
    }

    public enum TorrentFilePriority
    {
        DO_NOT_DOWNLOAD,
        LOW,
        NORMAL,
        HIGH
    }
}
