namespace Zaltario.ULocation.PerformanceData
{
	/// <summary>
	/// A PerformanceData service: derive from this, implement each operation, and pass it to
	/// Schema.ConnectAsServer.
	/// </summary>
	public abstract class Server
	{
		public abstract void set_performance(Schema schema, Performance.RowType performance);
	}
}
