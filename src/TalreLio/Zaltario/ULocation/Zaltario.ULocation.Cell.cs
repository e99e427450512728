// Description:
//   Unmarshaller of Zaltario.ULocation.Cell

using System.IO;
using Zaltario.UBase;

namespace TalreLio.Zaltario.ULocation
{
    /// <summary>
    /// Maps a Zaltario.ULocation.Cell to a two-field binary record: its Id, then its DynamicType
    /// symbol, each handled by the matching UBase marshaller.
    /// </summary>
    public struct Cell : IMarshaller<global::Zaltario.ULocation.Cell>
    {
        public void Marshall(BinaryWriter sink, global::Zaltario.ULocation.Cell value)
        {
            Marshall(sink, ref value);
        }

        /// <summary>
        /// The write order is Id first, then DynamicType. Unmarshall below reads the fields in that
        /// same order, so both methods must change together or records will be misread.
        /// </summary>
        public void Marshall(BinaryWriter sink, ref global::Zaltario.ULocation.Cell value)
        {
            TalreLio.Zaltario.UBase.Id marshaller_Id = new TalreLio.Zaltario.UBase.Id();
            TalreLio.Zaltario.UBase.Symbol marshaller_Symbol = new TalreLio.Zaltario.UBase.Symbol();
            marshaller_Id.Marshall(sink, value.Id);
            marshaller_Symbol.Marshall(sink, value.DynamicType);
        }

        public void Unmarshall(BinaryReader source, out global::Zaltario.ULocation.Cell value)
        {
            value = Unmarshall(source);
        }

        public global::Zaltario.ULocation.Cell Unmarshall(BinaryReader source)
        {
            global::Zaltario.UBase.Id marshaller_Id;
            global::Zaltario.UBase.Symbol marshaller_Symbol;

            TalreLio.Zaltario.UBase.Id marshaller_TalreLio_Id = new TalreLio.Zaltario.UBase.Id();
            TalreLio.Zaltario.UBase.Symbol marshaller_TalreLio_Symbol = new TalreLio.Zaltario.UBase.Symbol();
            marshaller_TalreLio_Id.Unmarshall(source, out marshaller_Id);
            marshaller_TalreLio_Symbol.Unmarshall(source, out marshaller_Symbol);
            // The decoded Id and symbol go straight to the constructor. The third argument is the
            // fixed value 53766315u, which is never read from the stream.
            return new global::Zaltario.ULocation.Cell(marshaller_Id, marshaller_Symbol, 53766315u);
        }
    }
}
