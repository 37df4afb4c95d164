using System;
using Newtonsoft.Json;
using UTorrentLib;
using Xunit;

namespace UTorrentLib.Tests
{
	public class UTorrentTests
	{
		[Fact]
		public void SizeIsFormattedFromTheWebUiArray()
		{
			JavaScriptArray array = (JavaScriptArray)JavaScriptConvert.DeserializeObject(
				"[\"H1\", 201, \"debian.iso\", 1572864, 500, 786432, 0, 0, 0, 1024, 768, \"\", 2, 10, 1, 5, 65536, 1, 786432]");
			UTorrent torrent = new UTorrent(array, null);
			Assert.Equal("1.5Mb", torrent.fSize);
		}
	}
}
