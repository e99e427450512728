// Description:
//   Unmarshaller of Zaltario.UName.Config.HasUniqueName

using System.IO;
using Zaltario.UBase;

namespace TalreLio.Zaltario.UName.Config.HasUniqueName
{
    /// <summary>
    /// A HasUniqueName row is serialized as its type_ symbol alone, so each record is exactly one
    /// Symbol encoding long.
    /// </summary>
    public struct RowType : IMarshaller<global::Zaltario.UName.Config.HasUniqueName.RowType>
    {
        public void Marshall(BinaryWriter sink, global::Zaltario.UName.Config.HasUniqueName.RowType value)
        {
            Marshall(sink, ref value);
        }

        public void Marshall(BinaryWriter sink, ref global::Zaltario.UName.Config.HasUniqueName.RowType value)
        {
            TalreLio.Zaltario.UBase.Symbol marshaller_Symbol = new TalreLio.Zaltario.UBase.Symbol();
            // The field is passed by ref, so the Symbol marshaller reads it straight from the row
            // without a separate local copy in this method.
            marshaller_Symbol.Marshall(sink, ref value.type_);
        }

        public void Unmarshall(BinaryReader source, out global::Zaltario.UName.Config.HasUniqueName.RowType value)
        {
            TalreLio.Zaltario.UBase.Symbol marshaller_Symbol = new TalreLio.Zaltario.UBase.Symbol();
            // Fills type_ directly through out on the row. No other field is read from the stream,
            // and the returning overload below wraps this call.
            marshaller_Symbol.Unmarshall(source, out value.type_);
        }

        public global::Zaltario.UName.Config.HasUniqueName.RowType Unmarshall(BinaryReader source)
        {
            global::Zaltario.UName.Config.HasUniqueName.RowType value;
            Unmarshall(source, out value);
            return value;
        }
    }
}
