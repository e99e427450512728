/*
 * Moves assertion field values between typed C# values and the packed binary blob stored in an
 * AssertionRow. AssertionDataExchange maps type-name symbols to Transfer objects; each Transfer
 * reads and writes one C# type and rejects every other type with AssertionTypeError.
 * AssertionPartition reads the assertion definitions from the shared configuration schema, builds
 * the ordered list of Transfers for each assertion type's fields, and then connects to the
 * partition. AssertionRowSource and AssertionRowSink take that list for one row and walk it field
 * by field. Callers must therefore read or write fields in definition order with matching C#
 * types, and going past the last field raises AssertionArityError.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.IO;

using Zaltario.UBase;              // Id, Symbol, Blob, Inheritance, Exception, Logging
using Zaltario.UAssertionStore;    // Core datatypes: Tuple{2,3,4,5}, AssertionRow
using Zaltario.UAssertionStore.Configuration; // Configuration tables.
using Zaltario.UAssertionStore.Data; // PartitionSchema.

using UNET.Marshalling;            // UBinaryReader/Writer

using MWConfSchema =                 // Type schemas
    Zaltario.UAssertionStore.Configuration.Schema;

namespace Zaltario.UDMAPI
{
    /// <summary>
    /// Raised when a value's C# type does not match the Transfer chosen for a field; the message is
    /// the Transfer's type name and the value's runtime type name, separated by a slash.
    /// </summary>
    public class AssertionTypeError: SystemException
    {
        public AssertionTypeError(String message): base(message) { }
    }
    
    /// <summary>
    /// Raised when a row is read or written past its last field; source is the zero-based field
    /// index and target the field count, so source 3 with target 3 gives "attempt to refer to field
    /// 3 of a 3-tuple".
    /// </summary>
    public class AssertionArityError: SystemException
    {
        public AssertionArityError(int source, int target):
            base("attempt to refer to field " + source + " of a " +
                 target + "-tuple")
        { }
    }
 
    /* A basic class for defining transfers between domain and wire.
     * Every overload rejects its type unless a subclass overrides it.
     */
    public class Transfer
    {
        /// <summary>
        /// Name of the data-model type this Transfer handles, used here only to build
        /// AssertionTypeError messages.
        /// </summary>
        public string Type { get; private set; }

        /// <summary>
        /// Each default overload throws. Writing an Int32 through a TransferDouble named
        /// "UBase::Double" reaches the Int32 overload here and throws with the message
        /// "UBase::Double/Int32". The overload is chosen by the static type of the argument, so the
        /// caller's variable type decides which method runs.
        /// </summary>
        public virtual void Write(UBinaryWriter stream, in double value) { throw new AssertionTypeError(Type + "/" + value.GetType().Name); }
        public virtual void Write(UBinaryWriter stream, in float value) { throw new AssertionTypeError(Type + "/" + value.GetType().Name); }
        public virtual void Write(UBinaryWriter stream, in bool value) { throw new AssertionTypeError(Type + "/" + value.GetType().Name); }
        public virtual void Write(UBinaryWriter stream, in DateTime value) { throw new AssertionTypeError(Type + "/" + value.GetType().Name); }
        public virtual void Write(UBinaryWriter stream, in string value) { throw new AssertionTypeError(Type + "/" + value.GetType().Name); }
        public virtual void Write(UBinaryWriter stream, in char value) { throw new AssertionTypeError(Type + "/" + value.GetType().Name); }
        public virtual void Write(UBinaryWriter stream, in byte value) { throw new AssertionTypeError(Type + "/" + value.GetType().Name); }
        public virtual void Write(UBinaryWriter stream, in Int16 value) { throw new AssertionTypeError(Type + "/" + value.GetType().Name); }
        public virtual void Write(UBinaryWriter stream, in UInt16 value) { throw new AssertionTypeError(Type + "/" + value.GetType().Name); }
        public virtual void Write(UBinaryWriter stream, in Int32 value) { throw new AssertionTypeError(Type + "/" + value.GetType().Name); }
        public virtual void Write(UBinaryWriter stream, in UInt32 value) { throw new AssertionTypeError(Type + "/" + value.GetType().Name); }
        public virtual void Write(UBinaryWriter stream, in Int64 value) { throw new AssertionTypeError(Type + "/" + value.GetType().Name); }
        public virtual void Write(UBinaryWriter stream, in UInt64 value) { throw new AssertionTypeError(Type + "/" + value.GetType().Name); }
        public virtual void Write(UBinaryWriter stream, in UObject value) { throw new AssertionTypeError(Type + "/" + value.GetType().Name); }

        /// <summary>
        /// The Read defaults assign the out parameter before throwing, because the language
        /// requires every out parameter to be assigned, and the message then reports the type of
        /// that assigned value.
        /// </summary>
        public virtual void Read(UBinaryReader stream, out UObject value) { value = default(UObject); throw new AssertionTypeError(Type + "/" + value.GetType().Name); }
        public virtual void Read(UBinaryReader stream, out double value) { value = default(double); throw new AssertionTypeError(Type + "/" + value.GetType().Name); }
        public virtual void Read(UBinaryReader stream, out float value) { value = default(float); throw new AssertionTypeError(Type + "/" + value.GetType().Name); }
        public virtual void Read(UBinaryReader stream, out bool value) { value = default(bool); throw new AssertionTypeError(Type + "/" + value.GetType().Name); }
        public virtual void Read(UBinaryReader stream, out DateTime value) { value = default(DateTime); throw new AssertionTypeError(Type + "/" + value.GetType().Name); }
        /// <summary>
        /// Assigned an empty string, not null, so value.GetType() has an instance to call on.
        /// </summary>
        public virtual void Read(UBinaryReader stream, out string value) { value = ""; throw new AssertionTypeError(Type + "/" + value.GetType().Name); }
        public virtual void Read(UBinaryReader stream, out char value) { value = default(char); throw new AssertionTypeError(Type + "/" + value.GetType().Name); }
        public virtual void Read(UBinaryReader stream, out byte value) { value = default(byte); throw new AssertionTypeError(Type + "/" + value.GetType().Name); }
        public virtual void Read(UBinaryReader stream, out Int16 value) { value = default(Int16); throw new AssertionTypeError(Type + "/" + value.GetType().Name); }
        public virtual void Read(UBinaryReader stream, out UInt16 value) { value = default(UInt16); throw new AssertionTypeError(Type + "/" + value.GetType().Name); }
        public virtual void Read(UBinaryReader stream, out Int32 value) { value = default(Int32); throw new AssertionTypeError(Type + "/" + value.GetType().Name); }
        public virtual void Read(UBinaryReader stream, out UInt32 value) { value = default(UInt32); throw new AssertionTypeError(Type + "/" + value.GetType().Name); }
        public virtual void Read(UBinaryReader stream, out Int64 value) { value = default(Int64); throw new AssertionTypeError(Type + "/" + value.GetType().Name); }
        public virtual void Read(UBinaryReader stream, out UInt64 value) { value = default(UInt64); throw new AssertionTypeError(Type + "/" + value.GetType().Name); }

        /// <summary>
        /// The type name is fixed at construction; each subclass passes it through unchanged.
        /// </summary>
        public Transfer(string type) { Type = type; }
    }

    /// <summary>
    /// Each subclass overrides only the Write and Read pair for one C# type and hands the byte
    /// encoding to the matching UBinaryWriter or UBinaryReader method; every other overload still
    /// throws.
    /// </summary>
    public class TransferDouble: Transfer
    {
        public override void Write(UBinaryWriter stream, in double value) { stream.Write(value); }
        public override void Read(UBinaryReader stream, out double value) { value = stream.ReadDouble(); }
        public TransferDouble(string type): base(type) { }
    }

    public class TransferFloat: Transfer
    {
        public override void Write(UBinaryWriter stream, in float value) { stream.Write(value); }
        public override void Read(UBinaryReader stream, out float value) { value = stream.ReadSingle(); }
        public TransferFloat(string type): base(type) { }
    }

    public class TransferBool: Transfer
    {
        public override void Write(UBinaryWriter stream, in bool value) { stream.Write(value); }
        public override void Read(UBinaryReader stream, out bool value) { value = stream.ReadBoolean(); }
        public TransferBool(string type): base(type) { }
    }

    /// <summary>
    /// Carries unsigned 64-bit values; it is registered for UBase::ULongLong, and TransferLong
    /// below is registered for the signed UBase::LongLong.
    /// </summary>
    public class TransferULong: Transfer
    {
        public override void Write(UBinaryWriter stream, in UInt64 value) { stream.Write(value); }
        public override void Read(UBinaryReader stream, out UInt64 value) { value = stream.ReadUInt64(); }
        public TransferULong(string type): base(type) { }
    }

    public class TransferLong: Transfer
    {
        public override void Write(UBinaryWriter stream, in Int64 value) { stream.Write(value); }
        public override void Read(UBinaryReader stream, out Int64 value) { value = stream.ReadInt64(); }
        public TransferLong(string type): base(type) { }
    }

    public class TransferUInt: Transfer
    {
        public override void Write(UBinaryWriter stream, in UInt32 value) { stream.Write(value); }
        public override void Read(UBinaryReader stream, out UInt32 value) { value = stream.ReadUInt32(); }
        public TransferUInt(string type): base(type) { }
    }

    public class TransferInt: Transfer
    {
        public override void Write(UBinaryWriter stream, in Int32 value) { stream.Write(value); }
        public override void Read(UBinaryReader stream, out Int32 value) { value = stream.ReadInt32(); }
        public TransferInt(string type): base(type) { }
    }

    public class TransferUShort: Transfer
    {
        public override void Write(UBinaryWriter stream, in UInt16 value) { stream.Write(value); }
        public override void Read(UBinaryReader stream, out UInt16 value) { value = stream.ReadUInt16(); }
        public TransferUShort(string type): base(type) { }
    }

    public class TransferShort: Transfer
    {
        public override void Write(UBinaryWriter stream, in Int16 value) { stream.Write(value); }
        public override void Read(UBinaryReader stream, out Int16 value) { value = stream.ReadInt16(); }
        public TransferShort(string type): base(type) { }
    }

    /// <summary>
    /// Maps to an unsigned byte, while TransferChar below maps to a C# char; the two are registered
    /// under different type names.
    /// </summary>
    public class TransferUChar: Transfer
    {
        public override void Write(UBinaryWriter stream, in byte value) { stream.Write(value); }
        public override void Read(UBinaryReader stream, out byte value) { value = stream.ReadByte(); }
        public TransferUChar(string type): base(type) { }
    }

    public class TransferChar: Transfer
    {
        public override void Write(UBinaryWriter stream, in char value) { stream.Write(value); }
        public override void Read(UBinaryReader stream, out char value) { value = stream.ReadChar(); }
        public TransferChar(string type): base(type) { }
    }

    public class TransferString: Transfer
    {
        public override void Write(UBinaryWriter stream, in string value) { stream.Write(value); }
        public override void Read(UBinaryReader stream, out string value) { value = stream.ReadString(); }
        public TransferString(string type): base(type) { }
    }

    public class TransferDateTime: Transfer
    {
        public override void Write(UBinaryWriter stream, in DateTime value) { stream.Write(value); }
        public override void Read(UBinaryReader stream, out DateTime value) { value = stream.ReadDateTime(); }
        public TransferDateTime(string type): base(type) { }
    }

    /// <summary>
    /// Object-typed fields are handed whole to the UObject marshaller rather than to a single
    /// reader or writer call, so their byte layout is whatever Marshall writes and Unmarshall
    /// expects.
    /// </summary>
    public class TransferObject: Transfer
    {
        private TalreLio.Zaltario.UBase.UObject marshaller;
        public override void Write(UBinaryWriter stream, in UObject value) { marshaller.Marshall(stream, value); }
        public override void Read(UBinaryReader stream, out UObject value) { value = marshaller.Unmarshall(stream); }
        public TransferObject(string type): base(type) { }
    }

    /// <summary>
    /// Global registry from a type-name symbol to the single Transfer instance that handles it.
    /// AssertionPartition looks up each field's type here while building its per-type lists, so
    /// every partition shares these instances.
    /// </summary>
    public static class AssertionDataExchange
    {
        /// <summary>
        /// Public and mutable. Adding or replacing an entry affects only AssertionPartition objects
        /// built afterwards, because each partition copies the instance references into its own
        /// lists at construction.
        /// </summary>
        public static readonly Dictionary<Symbol, Transfer> Transfers = new Dictionary<Symbol, Transfer>();

        static AssertionDataExchange()
        {
            // UBase
            Transfers[new Symbol("UBase::Double")] = new TransferDouble("UBase::Double");
            // The types that have both a UBase and a UserDataModel name are registered under both,
            // each with a Transfer of the same kind, so either spelling in a definition encodes
            // the same way.
            Transfers[new Symbol("UserDataModel::Double")] = new TransferDouble("UserDataModel::Double");
            Transfers[new Symbol("UBase::Float")] = new TransferFloat("UBase::Float");
            Transfers[new Symbol("UBase::Bool")] = new TransferBool("UBase::Bool");
            Transfers[new Symbol("UserDataModel::Bool")] = new TransferBool("UserDataModel::Bool");
            Transfers[new Symbol("UBase::Time")] = new TransferDateTime("UBase::Time");
            Transfers[new Symbol("UserDataModel::Time")] = new TransferDateTime("UserDataModel::Time");
            Transfers[new Symbol("UBase::String")] = new TransferString("UBase::String");
            Transfers[new Symbol("UserDataModel::String")] = new TransferString("UserDataModel::String");
            Transfers[new Symbol("UBase::Char")] = new TransferChar("UBase::Char");
            Transfers[new Symbol("UBase::UChar")] = new TransferUChar("UBase::UChar");
            Transfers[new Symbol("UBase::Short")] = new TransferShort("UBase::Short");
            Transfers[new Symbol("UBase::UShort")] = new TransferUShort("UBase::UShort");
            Transfers[new Symbol("UBase::Int")] = new TransferInt("UBase::Int");
            Transfers[new Symbol("UserDataModel::Int")] = new TransferInt("UserDataModel::Int");
            Transfers[new Symbol("UBase::UInt")] = new TransferUInt("UBase::UInt");
            Transfers[new Symbol("UBase::LongLong")] = new TransferLong("UBase::LongLong");
            Transfers[new Symbol("UBase::ULongLong")] = new TransferULong("UBase::ULongLong");
            // AssertionPartition falls back to the entry keyed by UObject's StaticType for field
            // types missing from this table; that lookup succeeds only if such a key is present
            // here.
            Transfers[new Symbol("UBase::Object")] = new TransferObject("UBase::Object");
        }
    }

    // AssertionRowSource represents the unwrapped binary representation of an
    // UASSERTIONSTORE::AssertionRow, read field by field.
    //
    public class AssertionRowSource: IDisposable
    {
        /// <summary>
        /// Index of the next field to read; it only ever increases, so a source makes a single pass
        /// over its row.
        /// </summary>
        int field;
        /// <summary>
        /// Ordered Transfers for the row's assertion type, taken by reference from the owning
        /// AssertionPartition.
        /// </summary>
        List<Transfer> transfers;
        UBinaryReader reader;
        /// <summary>
        /// Stops reads beyond the type's arity: for a 2-field type the third read finds field 2,
        /// which equals Count 2, and throws.
        /// </summary>
        void ArityCheck()
        {
            if (field >= transfers.Count)
            {
                throw new AssertionArityError(field, transfers.Count);
            }
        }
        /// <summary>
        /// Each Read checks arity, then uses the Transfer at the current index and advances. The
        /// index is advanced before the Transfer runs, so a read whose C# type does not match still
        /// uses up that field slot when it throws.
        /// </summary>
        public void Read(out UObject value) { ArityCheck(); transfers[field++].Read(reader, out value); }
        public void Read(out double value) { ArityCheck(); transfers[field++].Read(reader, out value); }
        public void Read(out float value) { ArityCheck(); transfers[field++].Read(reader, out value); }
        public void Read(out bool value) { ArityCheck(); transfers[field++].Read(reader, out value); }
        public void Read(out DateTime value) { ArityCheck(); transfers[field++].Read(reader, out value); }
        public void Read(out string value) { ArityCheck(); transfers[field++].Read(reader, out value); }
        public void Read(out char value) { ArityCheck(); transfers[field++].Read(reader, out value); }
        public void Read(out byte value) { ArityCheck(); transfers[field++].Read(reader, out value); }
        public void Read(out Int16 value) { ArityCheck(); transfers[field++].Read(reader, out value); }
        public void Read(out UInt16 value) { ArityCheck(); transfers[field++].Read(reader, out value); }
        public void Read(out Int32 value) { ArityCheck(); transfers[field++].Read(reader, out value); }
        public void Read(out UInt32 value) { ArityCheck(); transfers[field++].Read(reader, out value); }
        public void Read(out Int64 value) { ArityCheck(); transfers[field++].Read(reader, out value); }
        public void Read(out UInt64 value) { ArityCheck(); transfers[field++].Read(reader, out value); }

        /// <summary>
        /// Looks up the row's Transfer list by its assertion type, which throws
        /// KeyNotFoundException if the partition built none for that type. It then wraps the row's
        /// value bytes, taken with ToArray, in a memory stream read from the start.
        /// </summary>
        public AssertionRowSource(AssertionRow row, AssertionPartition partition)
        {
            transfers = partition.Transfers[row.assertion_type_];
            byte[] binary = row.values_.Data.ToArray();
            reader = new UBinaryReader(new MemoryStream(binary));
        }

        public void Dispose()
        {
            reader.Dispose();
        }
    }

    /// <summary>
    /// Builds the packed value blob for one AssertionRow by accepting field values in definition
    /// order; it is the write-side counterpart of AssertionRowSource.
    /// </summary>
    public class AssertionRowSink: IDisposable
    {
        int field;
        List<Transfer> transfers;
        MemoryStream stream;
        UBinaryWriter writer;
        /// <summary>
        /// Stays unset until every field of the type has been written, and is then assigned once
        /// from the full stream contents.
        /// </summary>
        public Blob Values { get; private set; }
        void ArityCheck()
        {
            if (field >= transfers.Count)
            {
                throw new AssertionArityError(field, transfers.Count);
            }
        }
        /// <summary>
        /// Runs after each write. When field reaches the field count, the written bytes are
        /// captured, so for a 3-field type the blob appears right after the third Write. A type
        /// with zero fields never gets here, because ArityCheck throws first, so Values stays
        /// unset.
        /// </summary>
        void DoneCheck()
        {
            if (field >= transfers.Count)
            {
                Values = new Blob(stream.ToArray());
            }
        }

        /// <summary>
        /// Each Write follows the source's steps: check arity, write with the current Transfer and
        /// advance, then check for completion. The argument's static type selects the Transfer
        /// overload, so passing an int for a Double field throws AssertionTypeError instead of
        /// converting the value.
        /// </summary>
        public void Write(UObject value) { ArityCheck(); transfers[field++].Write(writer, value); DoneCheck(); }
        public void Write(Double value) { ArityCheck(); transfers[field++].Write(writer, value); DoneCheck(); }
        public void Write(float value) { ArityCheck(); transfers[field++].Write(writer, value); DoneCheck(); }
        public void Write(bool value) { ArityCheck(); transfers[field++].Write(writer, value); DoneCheck(); }
        public void Write(DateTime value) { ArityCheck(); transfers[field++].Write(writer, value); DoneCheck(); }
        public void Write(string value) { ArityCheck(); transfers[field++].Write(writer, value); DoneCheck(); }
        public void Write(char value) { ArityCheck(); transfers[field++].Write(writer, value); DoneCheck(); }
        public void Write(byte value) { ArityCheck(); transfers[field++].Write(writer, value); DoneCheck(); }
        public void Write(Int16 value) { ArityCheck(); transfers[field++].Write(writer, value); DoneCheck(); }
        public void Write(UInt16 value) { ArityCheck(); transfers[field++].Write(writer, value); DoneCheck(); }
        public void Write(Int32 value) { ArityCheck(); transfers[field++].Write(writer, value); DoneCheck(); }
        public void Write(UInt32 value) { ArityCheck(); transfers[field++].Write(writer, value); DoneCheck(); }
        public void Write(Int64 value) { ArityCheck(); transfers[field++].Write(writer, value); DoneCheck(); }
        public void Write(UInt64 value) { ArityCheck(); transfers[field++].Write(writer, value); DoneCheck(); }

        /// <summary>
        /// Uses the row only for its assertion type; the row itself is not changed here, and the
        /// result is exposed only through Values.
        /// </summary>
        public AssertionRowSink(AssertionRow row, AssertionPartition partition)
        {
            transfers = partition.Transfers[row.assertion_type_];
            stream = new MemoryStream();
            writer = new UBinaryWriter(stream);
       }

        /// <summary>
        /// Disposes the writer before the stream it writes into.
        /// </summary>
        public void Dispose()
        {
            writer.Dispose();
            stream.Dispose();
        }
    }

    /// <summary>
    /// Client-side view of one partition: per-type field descriptors and Transfer lists built from
    /// the configuration, plus a connected PartitionSchema for reading rows.
    /// </summary>
    public class AssertionPartition: IDisposable
    {

        #region field
        private readonly PartitionSchema schema =
            new PartitionSchema(false);
        public PartitionSchema Schema { get { return schema; } }

        /// <summary>
        /// Field type symbols per assertion type, filled only for types whose definition names this
        /// partition.
        /// </summary>
        private Dictionary<Symbol, List<Symbol>> descriptors =
            new Dictionary<Symbol, List<Symbol>>();
        public Dictionary<Symbol, List<Symbol>> Descriptors { get { return descriptors; } }

        /// <summary>
        /// Transfer lists per assertion type, filled for every defined type whatever its partition;
        /// AssertionRowSource and AssertionRowSink index this table by a row's type.
        /// </summary>
        private Dictionary<Symbol, List<Transfer>> transfers =
            new Dictionary<Symbol, List<Transfer>>();
        public Dictionary<Symbol, List<Transfer>> Transfers { get { return transfers; } }
        #endregion

        #region helpers
        /// <summary>
        /// Opens a read transaction on this partition's schema; rows are then enumerated through
        /// the static Rows helpers.
        /// </summary>
        public PartitionReadTransaction ReadTransaction()
        {
            return Schema.PartitionReadTransaction();
        }

        /// <summary>
        /// Cursor over every assertion row visible in the transaction.
        /// </summary>
        public static ICursor<AssertionRow> Rows(PartitionReadTransaction xact)
        {
            return PartitionSchema.assertion_type_(xact);
        }

        /// <summary>
        /// The same cursor, restricted to a single assertion type.
        /// </summary>
        public static ICursor<AssertionRow> Rows(PartitionReadTransaction xact, Symbol assertion_type)
        {
            return PartitionSchema.assertion_type_(xact, assertion_type);
        }
        #endregion

        public AssertionPartition(Symbol partition, string cell_id)
        {
            // All definitions are read inside one configuration read transaction, which the using
            // block closes before the partition connects.
            using (Zaltario.UAssertionStore.Configuration.ReadTransaction xact = AssertionConfiguration.Schema.ReadTransaction())
                foreach (AssertionDefinition row in
                         AssertionTypes.assertion_type_(xact))
                {
                    // Only definitions for this partition add descriptors; a repeated assertion
                    // type overwrites the earlier entry.
                    if (row.partition_ == partition)
                    {
                        descriptors[row.assertion_type_] = row.value_types_;
                    }
                    // A fresh list replaces any earlier one for the same type, so a repeated
                    // definition keeps only its own fields.
                    transfers[row.assertion_type_] = new List<Transfer>();
                    // Fields keep definition order, which is the order Source and Sink read and
                    // write them; for value types [UBase::Int, UBase::String] the list holds the
                    // TransferInt instance and then the TransferString instance.
                    foreach (Symbol field in row.value_types_)
                    {
                        if (AssertionDataExchange.Transfers.ContainsKey(field))
                        {
                            transfers[row.assertion_type_].Add(AssertionDataExchange.Transfers[field]);
                        }
                        else
                        {
                            // Unknown field types fall back to the Transfer registered under
                            // UObject's StaticType, so such fields must be read and written as
                            // UObject; the indexer throws KeyNotFoundException if that key is
                            // missing.
                            transfers[row.assertion_type_].Add(AssertionDataExchange.Transfers[new UObject().StaticType]);
                        }
                    }
                }
            // Connects only after both tables have been built.
            schema.ConnectAsClient(partition, cell_id);
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            schema.Disconnect();
        }
    }
}
