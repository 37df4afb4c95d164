/*
 * Bindable list of a torrent's files, so bound controls see changes.
 */
using System.ComponentModel;

namespace UTorrentLib
{
    public class UTorrentFileList : BindingList<UTorrentFile>
    {
    }
}
