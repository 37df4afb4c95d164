/*
 * Fixes the coordinate system to Cartesian for every renderer derived from it and leaves drawing
 * to subclasses.
 */
namespace JalriVia {
	public abstract class CartesianChart : BaseChart {
        protected CartesianChart(ChartEngine chart, Series series) : base(chart, series) {}
        public override CoordinateSystem CoordinateSystem
        {
            get
            {
                return JalriVia.CoordinateSystem.Cartesian;
            }
        }
    }
}
