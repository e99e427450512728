// Description:
//   Unmarshaller of Zaltario.ULocationIntegration.Tag

using System.IO;
using Zaltario.UBase;

namespace TalreLio.Zaltario.ULocationIntegration
{
    /// <summary>
    /// Uses the same wire layout as the location Cell marshaller, Id then DynamicType symbol. Here
    /// the out overload does the reading and the returning overload wraps it, which is the reverse
    /// of Cell.
    /// </summary>
    public struct Tag : IMarshaller<global::Zaltario.ULocationIntegration.Tag>
    {
        public void Marshall(BinaryWriter sink, global::Zaltario.ULocationIntegration.Tag value)
        {
            Marshall(sink, ref value);
        }

        /// <summary>
        /// Id goes out first and DynamicType second. Unmarshall(out) relies on exactly this order.
        /// </summary>
        public void Marshall(BinaryWriter sink, ref global::Zaltario.ULocationIntegration.Tag value)
        {
            TalreLio.Zaltario.UBase.Id marshaller_UBionicServer_Id = new TalreLio.Zaltario.UBase.Id();
            TalreLio.Zaltario.UBase.Symbol marshaller_UBionicServer_Symbol = new TalreLio.Zaltario.UBase.Symbol();

            marshaller_UBionicServer_Id.Marshall(sink, value.Id);
            marshaller_UBionicServer_Symbol.Marshall(sink, value.DynamicType);
        }

        public void Unmarshall(BinaryReader source, out global::Zaltario.ULocationIntegration.Tag value)
        {
            global::Zaltario.UBase.Id marshaller_Id;
            global::Zaltario.UBase.Symbol marshaller_Symbol;

            TalreLio.Zaltario.UBase.Id marshaller_TalreLio_Id = new TalreLio.Zaltario.UBase.Id();
            TalreLio.Zaltario.UBase.Symbol marshaller_TalreLio_Symbol = new TalreLio.Zaltario.UBase.Symbol();

            marshaller_TalreLio_Id.Unmarshall(source, out marshaller_Id);
            marshaller_TalreLio_Symbol.Unmarshall(source, out marshaller_Symbol);
            // As with the other Id-based types here, the third constructor argument is the
            // constant 53766315u. Nothing in the source supplies it.
            value = new global::Zaltario.ULocationIntegration.Tag(marshaller_Id, marshaller_Symbol, 53766315u);
        }

        /// <summary>
        /// Declares a local, lets the out overload fill it, and returns it. The result is identical
        /// to calling the out form directly.
        /// </summary>
        public global::Zaltario.ULocationIntegration.Tag Unmarshall(BinaryReader source)
        {
            global::Zaltario.ULocationIntegration.Tag value;
            Unmarshall(source, out value);
            return value;
        }
    }
}
