// Description:
//   Unmarshaller of Zaltario.UName.Naming.ObjectName

using System;
using System.IO;
using Zaltario.UBase;
using UObject = TalreLio.Zaltario.UBase.UObject;

namespace TalreLio.Zaltario.UName.Naming.ObjectName
{
    /// <summary>
    /// An ObjectName row pairs an object with a name. object_ is written by the UObject marshaller,
    /// which the using alias maps to TalreLio.Zaltario.UBase.UObject, and name_ follows as a
    /// string.
    /// </summary>
    public struct RowType : IMarshaller<global::Zaltario.UName.Naming.ObjectName.RowType>
    {
        public void Marshall(BinaryWriter sink, global::Zaltario.UName.Naming.ObjectName.RowType value)
        {
            Marshall(sink, ref value);
        }

        public void Marshall(BinaryWriter sink, ref global::Zaltario.UName.Naming.ObjectName.RowType value)
        {
            UObject marshaller_UObject = new UObject();
            // object_ must come first on the wire because Unmarshall reads it before the name.
            marshaller_UObject.Marshall(sink, ref value.object_);

            TalreLio.System.String marshaller_String = new TalreLio.System.String();
            marshaller_String.Marshall(sink, ref value.name_);
        }

        public void Unmarshall(BinaryReader source, out global::Zaltario.UName.Naming.ObjectName.RowType value)
        {
            UObject marshaller_UObject = new UObject();
            // Mirrors Marshall: object_ is read first, then name_, and each is assigned through
            // out on the row.
            marshaller_UObject.Unmarshall(source, out value.object_);

            TalreLio.System.String marshaller_String = new TalreLio.System.String();
            marshaller_String.Unmarshall(source, out value.name_);
        }

        public global::Zaltario.UName.Naming.ObjectName.RowType Unmarshall(BinaryReader source)
        {
            global::Zaltario.UName.Naming.ObjectName.RowType value;
            Unmarshall(source, out value);
            return value;
        }
    }
}
