// Description:
//   Unmarshaller of Zaltario.URobustLocation.TagOwnership.TagIsFixedToObject

using System.IO;
using Zaltario.UBase;
using UObject = TalreLio.Zaltario.UBase.UObject;
using Vector3D = TalreLio.Zaltario.UBase.Vector3D;

namespace TalreLio.Zaltario.URobustLocation.TagOwnership.TagIsFixedToObject
{
    /// <summary>
    /// A TagIsFixedToObject row is three values back to back: the tag_ object, the owner_ object,
    /// and the offset_ vector. The Vector3D alias maps to TalreLio.Zaltario.UBase.Vector3D.
    /// </summary>
    public struct RowType : IMarshaller<global::Zaltario.URobustLocation.TagOwnership.TagIsFixedToObject.RowType>
    {
        public void Marshall(BinaryWriter sink, global::Zaltario.URobustLocation.TagOwnership.TagIsFixedToObject.RowType value)
        {
            Marshall(sink, ref value);
        }

        public void Marshall(BinaryWriter sink, ref global::Zaltario.URobustLocation.TagOwnership.TagIsFixedToObject.RowType value)
        {
            // One UObject marshaller serves both tag_ and owner_. Because it is used twice in a
            // row, only position on the wire tells the tag apart from its owner.
            UObject marshaller_UObject = new UObject();
            Vector3D marshaller_Vector3D = new Vector3D();

            marshaller_UObject.Marshall(sink, ref value.tag_);
            marshaller_UObject.Marshall(sink, ref value.owner_);
            marshaller_Vector3D.Marshall(sink, ref value.offset_);
        }

        public void Unmarshall(BinaryReader source, out global::Zaltario.URobustLocation.TagOwnership.TagIsFixedToObject.RowType value)
        {
            UObject marshaller_UObject = new UObject();
            Vector3D marshaller_Vector3D = new Vector3D();

            // tag_ is read first and owner_ second, matching Marshall. Since both have the same
            // type, swapping the order in only one method would silently exchange tag and owner
            // instead of failing.
            marshaller_UObject.Unmarshall(source, out value.tag_);
            marshaller_UObject.Unmarshall(source, out value.owner_);
            marshaller_Vector3D.Unmarshall(source, out value.offset_);
        }

        public global::Zaltario.URobustLocation.TagOwnership.TagIsFixedToObject.RowType Unmarshall(BinaryReader source)
        {
            global::Zaltario.URobustLocation.TagOwnership.TagIsFixedToObject.RowType value;
            Unmarshall(source, out value);
            return value;
        }
    }
}
