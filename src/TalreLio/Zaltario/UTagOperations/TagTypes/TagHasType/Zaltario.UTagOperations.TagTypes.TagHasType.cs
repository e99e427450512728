// Description:
//   Unmarshaller of Zaltario.UTagOperations.TagTypes.TagHasType

using System;
using System.IO;
using Zaltario.UBase;

using TalreLio.Zaltario.UTagOperations;

namespace TalreLio.Zaltario.UTagOperations.TagTypes.TagHasType
{
    /// <summary>
    /// A TagHasType row is a tag_ number followed by a type_ TagType. Since TagType writes Id then
    /// symbol, a row on the wire is a UInt64, an Id and a Symbol, in that order.
    /// </summary>
    public struct RowType : IMarshaller<global::Zaltario.UTagOperations.TagTypes.TagHasType.RowType>
    {
        public void Marshall(BinaryWriter sink, global::Zaltario.UTagOperations.TagTypes.TagHasType.RowType value)
        {
            Marshall(sink, ref value);
        }

        public void Marshall(BinaryWriter sink, ref global::Zaltario.UTagOperations.TagTypes.TagHasType.RowType value)
        {
            TalreLio.System.UInt64 marshaller_UInt64 = new TalreLio.System.UInt64();
            marshaller_UInt64.Marshall(sink, ref value.tag_);
            // TagType here resolves to the marshaller struct
            // TalreLio.Zaltario.UTagOperations.TagType, which provides the ref Marshall overload
            // used on the next line.
            TagType marshaller_TagType = new TagType();
            marshaller_TagType.Marshall(sink, ref value.type_);
        }

        public void Unmarshall(BinaryReader source, out global::Zaltario.UTagOperations.TagTypes.TagHasType.RowType value)
        {
            TalreLio.System.UInt64 marshaller_UInt64 = new TalreLio.System.UInt64();
            marshaller_UInt64.Unmarshall(source, out value.tag_);
            TagType marshaller_TagType = new TagType();
            // After tag_, this reads the TagType's Id and symbol and builds type_ with the
            // constant third argument from TagType's Unmarshall.
            marshaller_TagType.Unmarshall(source, out value.type_);
        }

        public global::Zaltario.UTagOperations.TagTypes.TagHasType.RowType Unmarshall(BinaryReader source)
        {
            global::Zaltario.UTagOperations.TagTypes.TagHasType.RowType value;
            Unmarshall(source, out value);
            return value;
        }
    }
}
