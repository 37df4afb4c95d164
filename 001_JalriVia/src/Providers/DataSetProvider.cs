/*
 * Fills a chart's series from the first table of a DataSet. Bind checks that the chart has at
 * least one series and that all series share one coordinate system. It then sets the header from
 * the table name and binds each series in turn. BindSeries turns each row into a DataPoint using
 * the series' column names, falling back to the chart's LabelColumnName for the label. The static
 * helpers read optional columns with defaults and wrap cast failures in localized
 * InvalidCastExceptions.
 */
namespace JalriVia.Providers
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Globalization;

    /// <summary>
    /// Summary description for DataSetProvider.
    /// </summary>
    public class DataSetProvider : IDataProviderBase
    {
        /// <summary>
        /// Datasource object.
        /// </summary>
        private DataSet _dataSource;
        
        private ChartEngine _chart;

        public DataSetProvider(ChartEngine chart, DataSet dataSource)
        {
            _chart = chart;
            _dataSource = dataSource;
        }

        /// <summary>
        /// Binds to the dataset.
        /// </summary>
        public void Bind()
        {
            if (_chart.Series.Count < 1)
            {
                throw new InvalidOperationException(Globals.StringManager.GetString("expectingAtLeasteOnSeriesForChart", CultureInfo.CurrentUICulture));
            }

            // Every series is compared with series 0; any mismatch stops binding before the header
            // or any data is touched.
            CoordinateSystem coordSystem = _chart.Series[0].CoordinateSystem;
            foreach (Series s in _chart.Series)
            {
                if (coordSystem != s.CoordinateSystem)
                {
                    throw new InvalidOperationException(Globals.StringManager.GetString("unableToMixChartsWithDifferentCoordinateSystems", CultureInfo.CurrentUICulture));
                }
            }

            BindHeader();
            BindSeriesCollection();
        }

        private void BindHeader()
        {
            // Only Tables[0] is used, and its TableName becomes the header text.
            _chart.Header.Text = _dataSource.Tables[0].TableName;
        }

        private void BindSeriesCollection()
        {
            foreach (Series s in _chart.Series)
            {
                BindSeries(s);
            }
        }

        /// <summary>
        /// Appends to s.Data without clearing it, so a second call adds the rows again.
        /// </summary>
        public void BindSeries(Series s)
        {
            // When no label column is set, the chart's LabelColumnName is used and written into
            // the series' column names, so later calls use it directly.
            if (s.DataProviderColumnNames.Label == null)
            {
                if (_chart.LabelColumnName == null)
                {
                    throw new System.ArgumentNullException("LabelColumnName", Globals.StringManager.GetString("propertyNotSetBeforeCallingBind", CultureInfo.CurrentUICulture));
                }
                else
                {
                    s.DataProviderColumnNames.Label = _chart.LabelColumnName;
                }
            }

            // The Value column is required; all other columns are optional.
            if (s.DataProviderColumnNames.Value == null)
            {
                throw new System.ArgumentNullException("ValueColumnName", Globals.StringManager.GetString("propertyNotSetBeforeCallingBind", CultureInfo.CurrentUICulture));
            }

            foreach (DataRow row in _dataSource.Tables[0].Rows)
            {
                DataPoint v = new DataPoint();
                v.Label = GetValue(row, s.DataProviderColumnNames.Label);
                // A null value still yields a point, flagged IsNull, with no numbers or style
                // read. This keeps the point count equal to the row count.
                if (row.IsNull(s.DataProviderColumnNames.Value))
                {
                    v.IsNull = true;
                }
                else
                {
                    v.IsNull = false;
                    v.Value = GetDouble(row, s.DataProviderColumnNames.Value);
                    // Optional numeric columns default to 0 when the column is unnamed or the cell
                    // is DBNull.
                    v.Value2 = GetDouble(row, s.DataProviderColumnNames.Value2, 0);
                    v.Top = GetDouble(row, s.DataProviderColumnNames.Top, 0);
                    v.Bottom = GetDouble(row, s.DataProviderColumnNames.Bottom, 0);
                    // Each point gets its own Style built from the series style. Per-row colour
                    // and width columns override it where present; an unnamed column or a DBNull
                    // cell keeps the series value.
                    v.Style = new Style(s.Style);
                    v.Style.FillColor = GetColor(row, s.DataProviderColumnNames.FillColor, s.Style.FillColor);
                    v.Style.FillColorAlternate = GetColor(row, s.DataProviderColumnNames.FillColorAlternative, s.Style.FillColorAlternate);
                    v.Style.LineColor = GetColor(row, s.DataProviderColumnNames.LineColor, s.Style.LineColor);
                    v.Style.LineWidth = (float) GetDouble(row, s.DataProviderColumnNames.LineWidth, s.Style.LineWidth);
                }
                s.Data.Add(v);
            }
        }

        /// <summary>
        /// DataRow returns DBNull rather than null for empty cells, and Convert.ToString turns
        /// DBNull into an empty string. Only InvalidCastException is wrapped; the ArgumentException
        /// for a missing column passes through unchanged.
        /// </summary>
        private static string GetValue(DataRow row, string columnName)
        {
            object o;
            try
            {
                o = row[columnName];
                if (o != null)
                {
                    return Convert.ToString(o, CultureInfo.CurrentCulture);
                }
            }
            catch (InvalidCastException e)
            {
                throw new InvalidCastException(string.Format(CultureInfo.CurrentCulture,
                    Globals.StringManager.GetString("canNotResolveLableColumnName", CultureInfo.CurrentUICulture), columnName), e);
            }
            return "";
        }

        /// <summary>
        /// Used only for the required Value column, after BindSeries has checked IsNull. Strings
        /// are parsed in the current culture, so "1,5" becomes 1.5 where the comma is the decimal
        /// separator. A FormatException from non-numeric text is not wrapped.
        /// </summary>
        private static double GetDouble(DataRow row, string columnName)
        {
            object o;
            try
            {
                o = row[columnName];
                if (o != null)
                {
                    return Convert.ToDouble(o, CultureInfo.CurrentCulture);
                }
            }
            catch (InvalidCastException e)
            {
                throw new InvalidCastException(string.Format(CultureInfo.CurrentCulture,
                    Globals.StringManager.GetString("canNotConvertValueInColumnToFloat", CultureInfo.CurrentUICulture), columnName), e);
            }
            return 0;
        }

        /// <summary>
        /// Returns defaultValue when the column is unnamed or the cell is DBNull; otherwise it
        /// converts like the two-argument overload.
        /// </summary>
        private static double GetDouble(DataRow row, string columnName, double defaultValue)
        {
            if (columnName != null)
            {
                object o;
                try
                {
                    o = row[columnName];
                    if (o != null && o != DBNull.Value)
                    {
                        return Convert.ToDouble(o, CultureInfo.CurrentCulture);
                    }
                }
                catch (InvalidCastException e)
                {
                    throw new InvalidCastException(string.Format(CultureInfo.CurrentCulture,
                        Globals.StringManager.GetString("canNotConvertValueInColumnToFloat", CultureInfo.CurrentUICulture), columnName), e);
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// The cell must hold a boxed Color. Anything else fails the unboxing cast and is rethrown
        /// with the column name.
        /// </summary>
        private static Color GetColor(DataRow row, string columnName, Color defaultColor)
        {
            if (columnName != null)
            {
                object o;
                try
                {
                    o = row[columnName];
                    if (o != null && o != DBNull.Value)
                    {
                        return (Color) o;
                    }
                }
                catch (InvalidCastException e)
                {
                    throw new InvalidCastException(string.Format(CultureInfo.CurrentCulture,
                        Globals.StringManager.GetString("canNotConvertValueInColumnToColor", CultureInfo.CurrentUICulture), columnName), e);
                }
            }
            return defaultColor;
        }
    }
}
