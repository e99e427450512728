// Description:
//   Unmarshaller of Zaltario.UTagOperations.TagType

using System.IO;
using Zaltario.UBase;

namespace TalreLio.Zaltario.UTagOperations
{
    /// <summary>
    /// TagType uses the Id-plus-DynamicType layout. The TagHasType and TagTypes rows embed it by
    /// calling this marshaller for their type_ field.
    /// </summary>
    public struct TagType : IMarshaller<global::Zaltario.UTagOperations.TagType>
    {
        public void Marshall(BinaryWriter sink, global::Zaltario.UTagOperations.TagType value)
        {
            Marshall(sink, ref value);
        }

        /// <summary>
        /// Id goes first and DynamicType second, the order read back in Unmarshall.
        /// </summary>
        public void Marshall(BinaryWriter sink, ref global::Zaltario.UTagOperations.TagType value)
        {
            TalreLio.Zaltario.UBase.Id marshaller_Id = new TalreLio.Zaltario.UBase.Id();
            TalreLio.Zaltario.UBase.Symbol marshaller_Symbol = new TalreLio.Zaltario.UBase.Symbol();
            marshaller_Id.Marshall(sink, value.Id);
            marshaller_Symbol.Marshall(sink, value.DynamicType);
        }

        public void Unmarshall(BinaryReader source, out global::Zaltario.UTagOperations.TagType value)
        {
            // Delegates to the returning overload. The row marshallers that call this out form
            // therefore share the same decoding path.
            value = Unmarshall(source);
        }

        public global::Zaltario.UTagOperations.TagType Unmarshall(BinaryReader source)
        {
            global::Zaltario.UBase.Id marshaller_Id;
            global::Zaltario.UBase.Symbol marshaller_Symbol;

            TalreLio.Zaltario.UBase.Id marshaller_TalreLio_Id = new TalreLio.Zaltario.UBase.Id();
            TalreLio.Zaltario.UBase.Symbol marshaller_TalreLio_Symbol = new TalreLio.Zaltario.UBase.Symbol();
            marshaller_TalreLio_Id.Unmarshall(source, out marshaller_Id);
            marshaller_TalreLio_Symbol.Unmarshall(source, out marshaller_Symbol);
            // The result takes the decoded Id and symbol plus the constant 53766315u as its third
            // argument, which is not present in the data.
            return new global::Zaltario.UTagOperations.TagType(marshaller_Id, marshaller_Symbol, 53766315u);
        }
    }
}
