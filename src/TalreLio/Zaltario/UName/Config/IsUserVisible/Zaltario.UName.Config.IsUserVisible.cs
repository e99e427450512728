// Description:
//   Unmarshaller of Zaltario.UName.Config.IsUserVisible

using System;
using System.IO;
using Zaltario.UBase;

namespace TalreLio.Zaltario.UName.Config.IsUserVisible
{
    /// <summary>
    /// An IsUserVisible row travels as two consecutive fields: the type_ symbol, then the
    /// visible_name_ string.
    /// </summary>
    public struct RowType : IMarshaller<global::Zaltario.UName.Config.IsUserVisible.RowType>
    {
        public void Marshall(BinaryWriter sink, global::Zaltario.UName.Config.IsUserVisible.RowType value)
        {
            Marshall(sink, ref value);
        }

        public void Marshall(BinaryWriter sink, ref global::Zaltario.UName.Config.IsUserVisible.RowType value)
        {
            TalreLio.Zaltario.UBase.Symbol marshaller_Symbol = new TalreLio.Zaltario.UBase.Symbol();
            marshaller_Symbol.Marshall(sink, ref value.type_);

            // The string follows the symbol. Swapping these two calls without also swapping them
            // in Unmarshall would make the reader treat string bytes as a symbol.
            TalreLio.System.String marshaller_String = new TalreLio.System.String();
            marshaller_String.Marshall(sink, ref value.visible_name_);
        }

        public void Unmarshall(BinaryReader source, out global::Zaltario.UName.Config.IsUserVisible.RowType value)
        {
            // Reads the fields in the exact order Marshall wrote them, filling each one through
            // out on value. A separate marshaller is created for each field type.
            TalreLio.Zaltario.UBase.Symbol marshaller_Symbol = new TalreLio.Zaltario.UBase.Symbol();
            marshaller_Symbol.Unmarshall(source, out value.type_);

            TalreLio.System.String marshaller_String = new TalreLio.System.String();
            marshaller_String.Unmarshall(source, out value.visible_name_);
        }

        /// <summary>
        /// Returns a row built by the out overload above.
        /// </summary>
        public global::Zaltario.UName.Config.IsUserVisible.RowType Unmarshall(BinaryReader source)
        {
            global::Zaltario.UName.Config.IsUserVisible.RowType value;
            Unmarshall(source, out value);
            return value;
        }
    }
}
