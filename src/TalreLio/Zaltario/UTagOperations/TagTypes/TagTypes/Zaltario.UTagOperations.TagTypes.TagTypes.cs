// Description:
//   Unmarshaller of Zaltario.UTagOperations.TagTypes.TagTypes

using System;
using System.IO;
using Zaltario.UBase;

using TalreLio.Zaltario.UTagOperations;

namespace TalreLio.Zaltario.UTagOperations.TagTypes.TagTypes
{
    /// <summary>
    /// A TagTypes row pairs a TagType with a name: type_ comes first, written as its Id and symbol,
    /// and name_ follows as a string.
    /// </summary>
    public struct RowType : IMarshaller<global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType>
    {
        public void Marshall(BinaryWriter sink, global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType value)
        {
            Marshall(sink, ref value);
        }

        /// <summary>
        /// The type goes before the name, the order Unmarshall(out) expects.
        /// </summary>
        public void Marshall(BinaryWriter sink, ref global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType value)
        {
            TagType marshaller_TagType = new TagType();
            marshaller_TagType.Marshall(sink, ref value.type_);
            TalreLio.System.String marshaller_String = new TalreLio.System.String();
            marshaller_String.Marshall(sink, ref value.name_);
        }

        public void Unmarshall(BinaryReader source, out global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType value)
        {
            TagType marshaller_TagType = new TagType();
            // type_ is read through TagType's out overload, which forwards to its returning
            // overload, and then name_ is read as a string.
            marshaller_TagType.Unmarshall(source, out value.type_);
            TalreLio.System.String marshaller_String = new TalreLio.System.String();
            marshaller_String.Unmarshall(source, out value.name_);
        }

        public global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType Unmarshall(BinaryReader source)
        {
            global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType value;
            Unmarshall(source, out value);
            return value;
        }
    }
}
