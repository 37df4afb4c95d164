<%@ Page Language="C#" %>
<%@ Register TagPrefix="jv" Namespace="JalriVia" Assembly="JalriVia" %>
<script runat="server">
	void Page_Load(object sender, EventArgs e)
	{
		Fill(DiskChart, "Stored to disk", ChartType.Bar);
		Fill(CacheChart, "Served from the cache", ChartType.Line);
	}

	void Fill(WebChartControl chart, string title, ChartType type)
	{
		string[] days = { "Mon", "Tue", "Wed", "Thu", "Fri" };
		double[] north = { 12, 15, 9, 18, 21 };
		double[] south = { 8, 11, 14, 10, 16 };
		chart.Header.Text = title;
		chart.Legend.Visible = true;
		chart.Series[0].Type = type;
		chart.Series[0].Name = "North";
		chart.Series[1].Type = type;
		chart.Series[1].Name = "South";
		for (int i = 0; i < days.Length; i++)
		{
			chart.Series[0].Data.Add(new DataPoint(north[i], days[i]));
			chart.Series[1].Data.Add(new DataPoint(south[i], days[i]));
		}
	}
</script>
<html>
<head><title>JalriVia</title></head>
<body>
	<form runat="server">
		<jv:WebChartControl id="DiskChart" runat="server" />
		<jv:WebChartControl id="CacheChart" ImagePresentationMode="FromCache" runat="server" />
	</form>
</body>
</html>
