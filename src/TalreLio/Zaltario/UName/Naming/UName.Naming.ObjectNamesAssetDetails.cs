// Description:
//   Unmarshaller of UName.Naming.ObjectNamesAssetDetails

using System;
using System.Collections.Generic;
using System.IO;
using Zaltario.UBase;

namespace TalreLio.Zaltario.UName.Naming
{
    /// <summary>
    /// Writes three fields in order: the translated_name_ string, the type_ symbol, and the
    /// object_data_ list, whose elements pass through the ObjectData marshaller.
    /// </summary>
    public struct ObjectNamesAssetDetails : IMarshaller<global::Zaltario.UName.Naming.ObjectNamesAssetDetails>
    {
        public void Marshall(BinaryWriter sink, global::Zaltario.UName.Naming.ObjectNamesAssetDetails value)
        {
            Marshall(sink, ref value);
        }

        public void Marshall(BinaryWriter sink, ref global::Zaltario.UName.Naming.ObjectNamesAssetDetails value)
        {
            TalreLio.System.String marshaller_String = new TalreLio.System.String();
            marshaller_String.Marshall(sink, ref value.translated_name_);

            TalreLio.Zaltario.UBase.Symbol marshaller_Symbol = new TalreLio.Zaltario.UBase.Symbol();
            marshaller_Symbol.Marshall(sink, ref value.type_);

            // The generic list marshaller takes two type arguments, the element type and the
            // marshaller for it. Each element is therefore encoded the way ObjectData does it: a
            // symbol, then a string.
            TalreLio.System.Collections.Generic.List<global::Zaltario.UName.Naming.ObjectData, TalreLio.Zaltario.UName.Naming.ObjectData> marshaller_List = new TalreLio.System.Collections.Generic.List<global::Zaltario.UName.Naming.ObjectData, TalreLio.Zaltario.UName.Naming.ObjectData>();
            marshaller_List.Marshall(sink, ref value.object_data_);
        }

        /// <summary>
        /// Reads the fields back in the same three-step order. A list of two ObjectData entries
        /// therefore sits after the string and the symbol, with each entry's symbol directly
        /// followed by its name.
        /// </summary>
        public void Unmarshall(BinaryReader source, out global::Zaltario.UName.Naming.ObjectNamesAssetDetails value)
        {
            TalreLio.System.String marshaller_String = new TalreLio.System.String();
            marshaller_String.Unmarshall(source, out value.translated_name_);

            TalreLio.Zaltario.UBase.Symbol marshaller_Symbol = new TalreLio.Zaltario.UBase.Symbol();
            marshaller_Symbol.Unmarshall(source, out value.type_);

            // These list type arguments must match the ones used in Marshall. Otherwise elements
            // would be decoded with a different layout from the one they were written with.
            TalreLio.System.Collections.Generic.List<global::Zaltario.UName.Naming.ObjectData, TalreLio.Zaltario.UName.Naming.ObjectData> marshaller_List = new TalreLio.System.Collections.Generic.List<global::Zaltario.UName.Naming.ObjectData, TalreLio.Zaltario.UName.Naming.ObjectData>();
            marshaller_List.Unmarshall(source, out value.object_data_);
        }

        public global::Zaltario.UName.Naming.ObjectNamesAssetDetails Unmarshall(BinaryReader source)
        {
            global::Zaltario.UName.Naming.ObjectNamesAssetDetails value;
            Unmarshall(source, out value);
            return value;
        }
    }
}
