// Description:
//   Unmarshaller of Zaltario.UTagOperations.Management.Properties

using System;
using System.IO;
using Zaltario.UBase;
using DateTime = TalreLio.System.DateTime;
using UInt64 = TalreLio.System.UInt64;

namespace TalreLio.Zaltario.UTagOperations.Management.Properties
{
    /// <summary>
    /// A Properties row holds seven fields: the tag_ number, three symbols (activity_, association_
    /// and battery_), and three update times that follow them in matching order.
    /// </summary>
    public struct RowType : IMarshaller<global::Zaltario.UTagOperations.Management.Properties.RowType>
    {
        public void Marshall(BinaryWriter sink, global::Zaltario.UTagOperations.Management.Properties.RowType value)
        {
            Marshall(sink, ref value);
        }

        public void Marshall(BinaryWriter sink, ref global::Zaltario.UTagOperations.Management.Properties.RowType value)
        {
            // UInt64 and DateTime here are the TalreLio.System marshallers named by the using
            // aliases, not the System types, so these locals are marshallers rather than values.
            UInt64 marshaller_TagId = new UInt64();
            TalreLio.Zaltario.UBase.Symbol marshaller_Symbol = new TalreLio.Zaltario.UBase.Symbol();

            DateTime marshaller_DateTime = new DateTime();

            marshaller_TagId.Marshall(sink, ref value.tag_);
            // The single Symbol marshaller writes activity_, association_ and battery_ in that
            // order. Position is the only thing that tells the three apart when they are read.
            marshaller_Symbol.Marshall(sink, ref value.activity_);
            marshaller_Symbol.Marshall(sink, ref value.association_);
            marshaller_Symbol.Marshall(sink, ref value.battery_);
            // The three times come after all three symbols rather than interleaved with them, so
            // the record runs: tag, three symbols, three times.
            marshaller_DateTime.Marshall(sink, ref value.last_activity_update_time_);
            marshaller_DateTime.Marshall(sink, ref value.last_association_update_time_);
            marshaller_DateTime.Marshall(sink, ref value.last_battery_update_time_);
        }

        public void Unmarshall(BinaryReader source, out global::Zaltario.UTagOperations.Management.Properties.RowType value)
        {
            UInt64 marshaller_TagId = new UInt64();
            TalreLio.Zaltario.UBase.Symbol marshaller_Symbol = new TalreLio.Zaltario.UBase.Symbol();

            DateTime marshaller_DateTime = new DateTime();

            // Reads the seven fields in exactly the order Marshall writes them. Any change to one
            // sequence must be mirrored in the other.
            marshaller_TagId.Unmarshall(source, out value.tag_);
            marshaller_Symbol.Unmarshall(source, out value.activity_);
            marshaller_Symbol.Unmarshall(source, out value.association_);
            marshaller_Symbol.Unmarshall(source, out value.battery_);
            marshaller_DateTime.Unmarshall(source, out value.last_activity_update_time_);
            marshaller_DateTime.Unmarshall(source, out value.last_association_update_time_);
            marshaller_DateTime.Unmarshall(source, out value.last_battery_update_time_);
        }

        public global::Zaltario.UTagOperations.Management.Properties.RowType Unmarshall(BinaryReader source)
        {
            global::Zaltario.UTagOperations.Management.Properties.RowType value;
            Unmarshall(source, out value);
            return value;
        }
    }
}
