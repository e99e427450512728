// Description:
//   Unmarshaller of UName.Naming.ObjectData

using System;
using System.IO;
using Zaltario.UBase;

namespace TalreLio.Zaltario.UName.Naming
{
    /// <summary>
    /// ObjectData has the same layout as an IsUserVisible row, a type_ symbol followed by a name_
    /// string. It serves as the element marshaller for the object_data_ list in
    /// ObjectNamesAssetDetails.
    /// </summary>
    public struct ObjectData : IMarshaller<global::Zaltario.UName.Naming.ObjectData>
    {
        public void Marshall(BinaryWriter sink, global::Zaltario.UName.Naming.ObjectData value)
        {
            Marshall(sink, ref value);
        }

        /// <summary>
        /// The symbol is written before the string, and Unmarshall(out) depends on that order.
        /// </summary>
        public void Marshall(BinaryWriter sink, ref global::Zaltario.UName.Naming.ObjectData value)
        {
            TalreLio.Zaltario.UBase.Symbol marshaller_Symbol = new TalreLio.Zaltario.UBase.Symbol();
            marshaller_Symbol.Marshall(sink, ref value.type_);

            TalreLio.System.String marshaller_String = new TalreLio.System.String();
            marshaller_String.Marshall(sink, ref value.name_);
        }

        /// <summary>
        /// Reads type_ and then name_ straight into the out value. The returning overload below
        /// only calls this method.
        /// </summary>
        public void Unmarshall(BinaryReader source, out global::Zaltario.UName.Naming.ObjectData value)
        {
            TalreLio.Zaltario.UBase.Symbol marshaller_Symbol = new TalreLio.Zaltario.UBase.Symbol();
            marshaller_Symbol.Unmarshall(source, out value.type_);

            TalreLio.System.String marshaller_String = new TalreLio.System.String();
            marshaller_String.Unmarshall(source, out value.name_);
        }

        public global::Zaltario.UName.Naming.ObjectData Unmarshall(BinaryReader source)
        {
            global::Zaltario.UName.Naming.ObjectData value;
            Unmarshall(source, out value);
            return value;
        }
    }
}
