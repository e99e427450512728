/*
 * Serializes a per-cell performance row as seven values: the cell, the mean and maximum event
 * latency as time spans, the transaction rate and bandwidth as doubles, and the object count and
 * trylock success count as 32-bit integers. Unmarshall reads these in the same order that Marshall
 * writes them.
 */
namespace TalreLio.Zaltario.ULocation.PerformanceData.Performance {
  using global::System.IO;

  public struct RowType : global::Zaltario.UBase.IMarshaller<global::Zaltario.ULocation.PerformanceData.Performance.RowType> {
    
    public void Marshall(BinaryWriter sink, global::Zaltario.ULocation.PerformanceData.Performance.RowType value) {
      Marshall(sink, ref value);
    }

    public void Marshall(BinaryWriter sink, ref global::Zaltario.ULocation.PerformanceData.Performance.RowType value) {
      Cell m2 = default;
      m2.Marshall(sink, ref value.cell_);
      // The two latencies share a type, as do the two doubles and the two integers, so swapping
      // either member of a pair compiles but exchanges their values in the data.
      System.TimeSpan m3 = default;
      m3.Marshall(sink, ref value.mean_event_latency_);
      System.TimeSpan m4 = default;
      m4.Marshall(sink, ref value.max_event_latency_);
      System.Double m5 = default;
      m5.Marshall(sink, ref value.transaction_rate_);
      System.Double m6 = default;
      m6.Marshall(sink, ref value.transaction_bandwidth_);
      System.Int32 m7 = default;
      m7.Marshall(sink, ref value.number_of_objects_);
      System.Int32 m8 = default;
      m8.Marshall(sink, ref value.trylock_successes_);
    }

    public void Unmarshall(BinaryReader source, out global::Zaltario.ULocation.PerformanceData.Performance.RowType value) {
      Cell m2 = default;
      m2.Unmarshall(source, out value.cell_);
      System.TimeSpan m3 = default;
      m3.Unmarshall(source, out value.mean_event_latency_);
      System.TimeSpan m4 = default;
      m4.Unmarshall(source, out value.max_event_latency_);
      System.Double m5 = default;
      m5.Unmarshall(source, out value.transaction_rate_);
      System.Double m6 = default;
      m6.Unmarshall(source, out value.transaction_bandwidth_);
      System.Int32 m7 = default;
      m7.Unmarshall(source, out value.number_of_objects_);
      System.Int32 m8 = default;
      m8.Unmarshall(source, out value.trylock_successes_);
    }

    /// <summary>
    /// Reads one row starting at the reader's current position and leaves the reader after the
    /// trylock count.
    /// </summary>
    public global::Zaltario.ULocation.PerformanceData.Performance.RowType Unmarshall(BinaryReader source) {
      global::Zaltario.ULocation.PerformanceData.Performance.RowType value;
      Unmarshall(source, out value);
      return value;
    }
  }

}
