/*
 * Adds a partitioned client connection and an index on assertion type to the Data schema. The
 * constructor builds the index over the Assertions table only when the schema holds data. The
 * static assertion_type_ methods open cursors on that index within a PartitionReadTransaction,
 * which wraps a UNET read transaction and keeps the schema that owns the index. Index keys carry
 * an IndexPrefix whose marker value places stored rows between the cursor bounds.
 */
using System;
using System.Collections.Generic;
using Zaltario.UBase;
using UNET.Marshalling;
using UNET.Services;
using UNET.TES;


namespace Zaltario.UAssertionStore.Data
{
    /// <summary>
    /// Read transaction tied to a PartitionSchema so the cursor methods can reach its index;
    /// disposing it disposes the underlying read transaction.
    /// </summary>
    public class PartitionReadTransaction : IDisposable
    {
        internal PartitionSchema _zd;
        internal UNET.TES.ReadTransaction read_xact;

        internal PartitionReadTransaction(UNET.TES.ReadTransaction read_xact, PartitionSchema _zd)
        {
            this.read_xact = read_xact;
            this._zd = _zd;
        }

        public virtual void Dispose()
        {
            read_xact.Dispose();
        }
    }

    public class PartitionSchema : Schema
    {
        /// <summary>
        /// Left null on a dataless schema, so the cursor methods need a schema built with dataless
        /// set to false.
        /// </summary>
        internal Index<AssertionRow, PartitionSchema.KeyStruct> _index_assertion_type_;

        /// <summary>
        /// Connects as a client, then syncs. With cell_id "c1" and partition "p" the service is
        /// "c1%UAssertionStore%Data%p"; with a null cell_id the partition is not used and the plain
        /// service name is kept.
        /// </summary>
        public void ConnectAsClient (Symbol partition, System.String cell_id)
        {
            string service_name = "UAssertionStore%Data";
            string partition_name = partition.ToString();
            if (cell_id != null)
                service_name = cell_id + "%" + service_name + "%" + partition_name;
            _zc = new Client(_zd, service_name, true);
            _zc.Sync();
        }

        public PartitionSchema(bool dataless) : base(dataless)
        {
            // Each row is keyed by its assertion_type_ with marker 2, which lies between the
            // markers 1 and 3 used for cursor bounds.
            if (!dataless)
                _index_assertion_type_ = new Index<AssertionRow, PartitionSchema.KeyStruct>(_table_Assertions, _x => new PartitionSchema.KeyStruct(_x.assertion_type_, (ushort)2), new PartitionSchema.CmpStruct());
        }

        public PartitionReadTransaction PartitionReadTransaction()
        {
            // Unlike Schema.ReadTransaction, this makes no dataless or connection check.
            return new PartitionReadTransaction(new UNET.TES.ReadTransaction(_zd), this);
        }

        public static ICursor<AssertionRow> assertion_type_(PartitionReadTransaction _xact)
        {
            // Both bounds use the KeyStruct constructor without a type, with lower marker 1 and
            // upper marker 3.
            return new Cursor<AssertionRow, PartitionSchema.KeyStruct>(_xact._zd._index_assertion_type_, _xact._zd._table_Assertions, new PartitionSchema.KeyStruct((ushort)1), new PartitionSchema.KeyStruct((ushort)3));
        }
        public static ICursor<AssertionRow> assertion_type_(PartitionReadTransaction _xact, Symbol type)
        {
            // Bounds are the given type with markers 1 and 3, on either side of the marker 2 that
            // indexed rows carry.
            return new Cursor<AssertionRow, PartitionSchema.KeyStruct>(_xact._zd._index_assertion_type_, _xact._zd._table_Assertions, new PartitionSchema.KeyStruct(type, (ushort)1), new PartitionSchema.KeyStruct(type, (ushort)3));
        }

        /// <summary>
        /// Index key: a prefix built from a leading value (0 without a type, 1 with one) and a
        /// marker, plus the assertion type.
        /// </summary>
        internal struct KeyStruct
        {
            internal UNET.TES.IndexPrefix __prefix;
            internal Zaltario.UBase.Symbol assertion_type_;

            internal KeyStruct(ushort _prefix)
            {
                // Typeless keys still hold a default Symbol, so every field of the struct is
                // assigned.
                assertion_type_ = new Zaltario.UBase.Symbol();
                __prefix = new UNET.TES.IndexPrefix((ushort)0, _prefix);
            }

            internal KeyStruct(Zaltario.UBase.Symbol assertion_type_, ushort _prefix)
            {
                this.assertion_type_ = assertion_type_;
                __prefix = new UNET.TES.IndexPrefix((ushort)1, _prefix);
            }
        }

        internal struct CmpStruct : IComparer<PartitionSchema.KeyStruct>
        {
            /// <summary>
            /// Compares the first prefix fields; only when that field equals 2 does it go on to the
            /// assertion types and then the second prefix fields, otherwise keys with equal first
            /// fields compare as equal.
            /// </summary>
            public int Compare(PartitionSchema.KeyStruct one, PartitionSchema.KeyStruct other)
            {
                int rv;
                rv = one.__prefix.Field((ushort)0) - other.__prefix.Field((ushort)0);
                if (rv != 0) return rv;
                if (one.__prefix.Field((ushort)0) != 2) return 0;
                rv = one.assertion_type_.CompareTo(other.assertion_type_);
                if (rv != 0) return rv;
                rv = one.__prefix.Field((ushort)1) - other.__prefix.Field((ushort)1);
                if (rv != 0) return rv;
                return 0;
            }
        }
    }
}
