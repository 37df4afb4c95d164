/*
 * Bindable list of torrents that TorrentSession fills and moves items between.
 */
using System.ComponentModel;

namespace UTorrentLib
{
    public class UTorrentList : BindingList<UTorrent>
    {
    }
}
