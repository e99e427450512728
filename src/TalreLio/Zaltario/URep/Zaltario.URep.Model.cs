// Description:
//   Unmarshaller of Zaltario.URep.Model

using System.IO;
using Zaltario.UBase;

namespace TalreLio.Zaltario.URep
{
    /// <summary>
    /// Model is written as its Id followed by its DynamicType symbol. All six marshallers in this
    /// namespace (Model, ModelInstance, BasicModel, LODModel, Model2D and Transparent) write and
    /// read this same two-field record.
    /// </summary>
    public struct Model : IMarshaller<global::Zaltario.URep.Model>
    {
        public void Marshall(BinaryWriter sink, global::Zaltario.URep.Model value)
        {
            Marshall(sink, ref value);
        }

        /// <summary>
        /// Id must go out before DynamicType, because the reader takes the first encoding as the Id
        /// and the second as the symbol.
        /// </summary>
        public void Marshall(BinaryWriter sink, ref global::Zaltario.URep.Model value)
        {
            TalreLio.Zaltario.UBase.Id marshaller_Id = new TalreLio.Zaltario.UBase.Id();
            TalreLio.Zaltario.UBase.Symbol marshaller_Symbol = new TalreLio.Zaltario.UBase.Symbol();
            marshaller_Id.Marshall(sink, value.Id);
            marshaller_Symbol.Marshall(sink, value.DynamicType);
        }

        public void Unmarshall(BinaryReader source, out global::Zaltario.URep.Model value)
        {
            // The out overload delegates to the returning overload, so all of the reading logic
            // for Model sits in one method.
            value = Unmarshall(source);
        }

        public global::Zaltario.URep.Model Unmarshall(BinaryReader source)
        {
            global::Zaltario.UBase.Id marshaller_Id;
            global::Zaltario.UBase.Symbol marshaller_Symbol;

            TalreLio.Zaltario.UBase.Id marshaller_TalreLio_Id = new TalreLio.Zaltario.UBase.Id();
            TalreLio.Zaltario.UBase.Symbol marshaller_TalreLio_Symbol = new TalreLio.Zaltario.UBase.Symbol();
            marshaller_TalreLio_Id.Unmarshall(source, out marshaller_Id);
            marshaller_TalreLio_Symbol.Unmarshall(source, out marshaller_Symbol);
            // The result is built from the two decoded values plus the fixed third argument
            // 53766315u. A value read back takes its Id and DynamicType from the data and the
            // third argument from this constant, whatever was written.
            return new global::Zaltario.URep.Model(marshaller_Id, marshaller_Symbol, 53766315u);
        }
    }
    /// <summary>
    /// ModelInstance writes the same two fields as Model and adds nothing to mark its type. Whoever
    /// reads the stream must therefore already know which marshaller to apply.
    /// </summary>
    public struct ModelInstance : IMarshaller<global::Zaltario.URep.ModelInstance>
    {
        public void Marshall(BinaryWriter sink, global::Zaltario.URep.ModelInstance value)
        {
            Marshall(sink, ref value);
        }

        /// <summary>
        /// The order is Id, then DynamicType, matching the two reads in Unmarshall below.
        /// </summary>
        public void Marshall(BinaryWriter sink, ref global::Zaltario.URep.ModelInstance value)
        {
            TalreLio.Zaltario.UBase.Id marshaller_Id = new TalreLio.Zaltario.UBase.Id();
            TalreLio.Zaltario.UBase.Symbol marshaller_Symbol = new TalreLio.Zaltario.UBase.Symbol();
            marshaller_Id.Marshall(sink, value.Id);
            marshaller_Symbol.Marshall(sink, value.DynamicType);
        }

        public void Unmarshall(BinaryReader source, out global::Zaltario.URep.ModelInstance value)
        {
            // Forwards to the returning overload, so both entry points yield the same value for
            // the same bytes.
            value = Unmarshall(source);
        }

        public global::Zaltario.URep.ModelInstance Unmarshall(BinaryReader source)
        {
            global::Zaltario.UBase.Id marshaller_Id;
            global::Zaltario.UBase.Symbol marshaller_Symbol;

            TalreLio.Zaltario.UBase.Id marshaller_TalreLio_Id = new TalreLio.Zaltario.UBase.Id();
            TalreLio.Zaltario.UBase.Symbol marshaller_TalreLio_Symbol = new TalreLio.Zaltario.UBase.Symbol();
            marshaller_TalreLio_Id.Unmarshall(source, out marshaller_Id);
            marshaller_TalreLio_Symbol.Unmarshall(source, out marshaller_Symbol);
            // The read Id and symbol fill the first two constructor arguments, and the third is
            // the same constant used by every Id-based type here.
            return new global::Zaltario.URep.ModelInstance(marshaller_Id, marshaller_Symbol, 53766315u);
        }
    }
    /// <summary>
    /// BasicModel follows the identical Id-then-symbol record. Only the constructed result type
    /// differs from its siblings.
    /// </summary>
    public struct BasicModel : IMarshaller<global::Zaltario.URep.BasicModel>
    {
        public void Marshall(BinaryWriter sink, global::Zaltario.URep.BasicModel value)
        {
            Marshall(sink, ref value);
        }

        /// <summary>
        /// Writes Id first and DynamicType second. A changed order here must be matched in
        /// Unmarshall.
        /// </summary>
        public void Marshall(BinaryWriter sink, ref global::Zaltario.URep.BasicModel value)
        {
            TalreLio.Zaltario.UBase.Id marshaller_Id = new TalreLio.Zaltario.UBase.Id();
            TalreLio.Zaltario.UBase.Symbol marshaller_Symbol = new TalreLio.Zaltario.UBase.Symbol();
            marshaller_Id.Marshall(sink, value.Id);
            marshaller_Symbol.Marshall(sink, value.DynamicType);
        }

        public void Unmarshall(BinaryReader source, out global::Zaltario.URep.BasicModel value)
        {
            value = Unmarshall(source);
        }

        /// <summary>
        /// Reads the Id and then the symbol, exactly two values, and consumes nothing else from
        /// source.
        /// </summary>
        public global::Zaltario.URep.BasicModel Unmarshall(BinaryReader source)
        {
            global::Zaltario.UBase.Id marshaller_Id;
            global::Zaltario.UBase.Symbol marshaller_Symbol;

            TalreLio.Zaltario.UBase.Id marshaller_TalreLio_Id = new TalreLio.Zaltario.UBase.Id();
            TalreLio.Zaltario.UBase.Symbol marshaller_TalreLio_Symbol = new TalreLio.Zaltario.UBase.Symbol();
            marshaller_TalreLio_Id.Unmarshall(source, out marshaller_Id);
            marshaller_TalreLio_Symbol.Unmarshall(source, out marshaller_Symbol);
            return new global::Zaltario.URep.BasicModel(marshaller_Id, marshaller_Symbol, 53766315u);
        }
    }
    /// <summary>
    /// LODModel is encoded the same way as Model: one Id, then one DynamicType symbol.
    /// </summary>
    public struct LODModel : IMarshaller<global::Zaltario.URep.LODModel>
    {
        public void Marshall(BinaryWriter sink, global::Zaltario.URep.LODModel value)
        {
            Marshall(sink, ref value);
        }

        public void Marshall(BinaryWriter sink, ref global::Zaltario.URep.LODModel value)
        {
            TalreLio.Zaltario.UBase.Id marshaller_Id = new TalreLio.Zaltario.UBase.Id();
            TalreLio.Zaltario.UBase.Symbol marshaller_Symbol = new TalreLio.Zaltario.UBase.Symbol();
            marshaller_Id.Marshall(sink, value.Id);
            marshaller_Symbol.Marshall(sink, value.DynamicType);
        }

        public void Unmarshall(BinaryReader source, out global::Zaltario.URep.LODModel value)
        {
            // Delegates to the returning Unmarshall, keeping the read sequence in a single place.
            value = Unmarshall(source);
        }

        public global::Zaltario.URep.LODModel Unmarshall(BinaryReader source)
        {
            global::Zaltario.UBase.Id marshaller_Id;
            global::Zaltario.UBase.Symbol marshaller_Symbol;

            TalreLio.Zaltario.UBase.Id marshaller_TalreLio_Id = new TalreLio.Zaltario.UBase.Id();
            TalreLio.Zaltario.UBase.Symbol marshaller_TalreLio_Symbol = new TalreLio.Zaltario.UBase.Symbol();
            marshaller_TalreLio_Id.Unmarshall(source, out marshaller_Id);
            marshaller_TalreLio_Symbol.Unmarshall(source, out marshaller_Symbol);
            // The returned LODModel gets the decoded Id and symbol plus the fixed constant
            // 53766315u as its third argument.
            return new global::Zaltario.URep.LODModel(marshaller_Id, marshaller_Symbol, 53766315u);
        }
    }
    /// <summary>
    /// Model2D uses the shared two-field record. Its bytes are distinguished from other model kinds
    /// only by the caller's choice of marshaller.
    /// </summary>
    public struct Model2D : IMarshaller<global::Zaltario.URep.Model2D>
    {
        public void Marshall(BinaryWriter sink, global::Zaltario.URep.Model2D value)
        {
            Marshall(sink, ref value);
        }

        /// <summary>
        /// Id and DynamicType are written in that order, which Unmarshall reads back one to one.
        /// </summary>
        public void Marshall(BinaryWriter sink, ref global::Zaltario.URep.Model2D value)
        {
            TalreLio.Zaltario.UBase.Id marshaller_Id = new TalreLio.Zaltario.UBase.Id();
            TalreLio.Zaltario.UBase.Symbol marshaller_Symbol = new TalreLio.Zaltario.UBase.Symbol();
            marshaller_Id.Marshall(sink, value.Id);
            marshaller_Symbol.Marshall(sink, value.DynamicType);
        }

        public void Unmarshall(BinaryReader source, out global::Zaltario.URep.Model2D value)
        {
            value = Unmarshall(source);
        }

        public global::Zaltario.URep.Model2D Unmarshall(BinaryReader source)
        {
            global::Zaltario.UBase.Id marshaller_Id;
            global::Zaltario.UBase.Symbol marshaller_Symbol;

            TalreLio.Zaltario.UBase.Id marshaller_TalreLio_Id = new TalreLio.Zaltario.UBase.Id();
            TalreLio.Zaltario.UBase.Symbol marshaller_TalreLio_Symbol = new TalreLio.Zaltario.UBase.Symbol();
            marshaller_TalreLio_Id.Unmarshall(source, out marshaller_Id);
            marshaller_TalreLio_Symbol.Unmarshall(source, out marshaller_Symbol);
            // Builds Model2D from the two decoded values and the constant third argument, which
            // the stream never carries.
            return new global::Zaltario.URep.Model2D(marshaller_Id, marshaller_Symbol, 53766315u);
        }
    }
    /// <summary>
    /// Transparent is the last of the six model marshallers here and has the same Id-then-symbol
    /// layout.
    /// </summary>
    public struct Transparent : IMarshaller<global::Zaltario.URep.Transparent>
    {
        public void Marshall(BinaryWriter sink, global::Zaltario.URep.Transparent value)
        {
            Marshall(sink, ref value);
        }

        /// <summary>
        /// Writing Id before DynamicType keeps the record readable by the Unmarshall below.
        /// </summary>
        public void Marshall(BinaryWriter sink, ref global::Zaltario.URep.Transparent value)
        {
            TalreLio.Zaltario.UBase.Id marshaller_Id = new TalreLio.Zaltario.UBase.Id();
            TalreLio.Zaltario.UBase.Symbol marshaller_Symbol = new TalreLio.Zaltario.UBase.Symbol();
            marshaller_Id.Marshall(sink, value.Id);
            marshaller_Symbol.Marshall(sink, value.DynamicType);
        }

        public void Unmarshall(BinaryReader source, out global::Zaltario.URep.Transparent value)
        {
            value = Unmarshall(source);
        }

        public global::Zaltario.URep.Transparent Unmarshall(BinaryReader source)
        {
            global::Zaltario.UBase.Id marshaller_Id;
            global::Zaltario.UBase.Symbol marshaller_Symbol;

            TalreLio.Zaltario.UBase.Id marshaller_TalreLio_Id = new TalreLio.Zaltario.UBase.Id();
            TalreLio.Zaltario.UBase.Symbol marshaller_TalreLio_Symbol = new TalreLio.Zaltario.UBase.Symbol();
            marshaller_TalreLio_Id.Unmarshall(source, out marshaller_Id);
            marshaller_TalreLio_Symbol.Unmarshall(source, out marshaller_Symbol);
            // As with the other model kinds, the third constructor argument is 53766315u rather
            // than anything decoded.
            return new global::Zaltario.URep.Transparent(marshaller_Id, marshaller_Symbol, 53766315u);
        }
    }
}
