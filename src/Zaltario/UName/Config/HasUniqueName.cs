using System;
using System.Collections;
using System.Collections.Generic;

using Zaltario.UBase;
using Zaltario.UCell;
using Zaltario.UName;
using Zaltario.UName.Config;
using Zaltario.UName;
using UNET;
using UNET.TES;

namespace Zaltario.UName.Config
{
    /// <summary>
    /// Data-access wrapper for the HasUniqueName table; the instance constructor is internal, so
    /// callers use only the static members, each of which forwards to the table held by the schema
    /// or transaction.
    /// </summary>
    public class HasUniqueName
    {
        internal HasUniqueName()
        {
        }

        /// <summary>
        ///  Primary key
        /// </summary>
        public struct RowType : IComparable<RowType>, IEquatable<RowType>
        {
            /// <summary>
            /// The only column, so it is the whole primary key; ordering, equality and hashing
            /// depend on it alone.
            /// </summary>
            public Symbol type_;

            public static bool operator == (RowType x, RowType y)
            {
              // Equality goes through CompareTo, so == and Equals always agree with the ordering
              // used by the index.
              return x.CompareTo(y) == 0;
            }

            public static bool operator != (RowType x, RowType y)
            {
              return x.CompareTo(y) != 0;
            }

            public static bool operator < (RowType x, RowType y)
            {
              return x.CompareTo(y) < 0;
            }

            public static bool operator > (RowType x, RowType y)
            {
              return x.CompareTo(y) > 0;
            }

            public RowType(
              Symbol type_)
            {
                this.type_ = type_;
            }

            public override bool Equals(object obj)
            {
                if (obj == null)
                    return false;
                // The unboxing cast throws InvalidCastException for any object that is not a boxed
                // RowType; catching it turns that into a false result.
                try
                {
                    RowType x = (RowType)obj;
                    return this.Equals(x);
                }
                catch (InvalidCastException)
                {
                    return false;
                }
            }

            public override int GetHashCode()
            {
                // The factor of 1 leaves the type_ hash unchanged, so rows that compare equal
                // always hash equally.
                return 1 * type_.GetHashCode();
            }

            public int CompareTo(RowType other)
            {
                // Only != and < on Symbol are used here; the result is always -1, 0 or 1, never a
                // difference.
                if (type_ != other.type_)
                    return type_ < other.type_ ? -1 : 1;
                return 0;
            }

            public bool Equals(RowType other)
            {
              return this.CompareTo(other) == 0;
            }
        }

        /// <summary>
        /// Register a method to be called after a row is inserted.
        /// </summary>
        /// <param name="_schema">Schema that contains the table</param>
        /// <param name="handler">Method to call</param>
        public static void AddInsertHandler(Schema _schema,
          InsertEventHandler<RowType> handler)
        {
            _schema._table_HasUniqueName.AddInsertHandler(handler);
        }

        /// <summary>
        /// Register a method to be called after a row is updated.
        /// </summary>
        /// <param name="_schema">Schema that contains the table</param>
        /// <param name="handler">Method to call</param>
        public static void AddUpdateHandler(Schema _schema,
          UpdateEventHandler<RowType> handler)
        {
            _schema._table_HasUniqueName.AddUpdateHandler(handler);
        }

        /// <summary>
        /// Register a method to be called after a row is deleted.
        /// </summary>
        /// <param name="_schema">Schema that contains the table</param>
        /// <param name="handler">Method to call</param>
        public static void AddDeleteHandler(Schema _schema,
          DeleteEventHandler<RowType> handler)
        {
            _schema._table_HasUniqueName.AddDeleteHandler(handler);
        }

        /// <summary>
        /// Inserts a row into a Table
        /// </summary>
        /// <param name="xact">Query transaction</param>
        /// <param name="row">Value to insert</param>
        public static void Insert(WriteTransaction xact, RowType row)
        {
            xact._zd._table_HasUniqueName.Insert(xact.write_xact, row);
        }

        /// <summary>
        /// Modify a row pointed to by a cursor.
        /// On return, the cursor will point to the new value.
        /// </summary>
        /// <param name="xact">Query transaction</param>
        /// <param name="cursor">Points to row to update</param>
        /// <param name="row">Value to replace current</param>
        public static void Update(
          WriteTransaction xact,
          ICursor<RowType> cursor,
          RowType row)
        {
            // The row is found by cursor.RowId, so the cursor must still point at a live row of
            // this table.
            xact._zd._table_HasUniqueName.Update(xact.write_xact, cursor.RowId, row);
        }

        /// <summary>
        /// Delete a row pointed to by a cursor. On return, the cursor will
        /// point to the next row or the end-of-file.
        /// </summary>
        /// <param name="xact">Query transaction</param>
        /// <param name="cursor">Points to row to delete</param>
        public static void Delete(WriteTransaction xact,
          ICursor<RowType> cursor)
        {
            xact._zd._table_HasUniqueName.Delete(xact.write_xact, cursor.RowId);
        }

        /// <summary>
        /// Inserts a row into a Table, but allows the data to be changed
        /// afterwards.
        /// </summary>
        /// <param name="xact">Query transaction</param>
        /// <param name="row">Value to insert</param>
        public static void InsertPending(WriteTransaction xact, RowType row)
        {
            // Pending rows take no write_xact and fire no handlers until ApplyPending runs.
            xact._zd._table_HasUniqueName.InsertPending(row);
        }

        /// <summary>
        /// Modify a pending row pointed to by a cursor.
        /// The cursor becomes invalid afterwards.
        /// </summary>
        /// <param name="xact">Query transaction</param>
        /// <param name="cursor">Points to row to update</param>
        /// <param name="row">Value to replace current</param>
        public static void UpdatePending(
          WriteTransaction xact,
          ICursor<RowType> cursor,
          RowType row)
        {
            // After this call the cursor is invalid and must not be reused, even for another
            // pending edit.
            xact._zd._table_HasUniqueName.UpdatePending(cursor.RowId, row);
        }

        /// <summary>
        /// Delete a pending row pointed to by a cursor.
        /// The cursor becomes invalid afterwards.
        /// </summary>
        /// <param name="xact">Query transaction</param>
        /// <param name="cursor">Points to row to delete</param>
        public static void DeletePending(WriteTransaction xact,
          ICursor<RowType> cursor)
        {
            xact._zd._table_HasUniqueName.DeletePending(cursor.RowId);
        }

        /// <summary>
        /// Applies all pending changes to the table and calls any
        /// registered insert, update, or delete event handlers appropriately.
        /// </summary>
        /// <param name="xact">Query transaction</param>
        public static void ApplyPending(WriteTransaction xact)
        {
            // Inserts, updates and deletes queued through the Pending methods take effect here,
            // and the registered handlers run at this point.
            xact._zd._table_HasUniqueName.ApplyPending(xact.write_xact);
        }

        /// <summary>
        /// Select on a view that orders by type_ asc.
        /// </summary>
        /// <param name="_xact">Query transaction</param>
        /// <returns>Cursor across the selected rows</returns>
        public static ICursor<RowType> type_(ReadTransaction _xact)
        {
          // Scans the whole index: both bounds carry zero key fields, so with prefix tags 1 and 3
          // they bracket every entry that has key fields.
          return (new Cursor<RowType, ___lop_key_type_>(
            _xact._zd._index_table_HasUniqueName_type_,
            _xact._zd._table_HasUniqueName,
            new ___lop_key_type_((ushort)1),
            new ___lop_key_type_((ushort)3)));
        }

        /// <summary>
        /// Equals query on view that orders by type_ asc.
        /// </summary>
        /// <param name="_xact">Query transaction</param>
        /// <param name="type_">Value</param>
        /// <returns>Cursor across the selected rows</returns>
        public static ICursor<RowType> type_(ReadTransaction _xact,
          Symbol type_)
        {
            // Both bounds hold the same type_ and differ only in the prefix tag (1 below, 3
            // above), so the cursor returns just the rows whose type_ equals the argument.
            return (new Cursor<RowType, ___lop_key_type_>(
              _xact._zd._index_table_HasUniqueName_type_,
              _xact._zd._table_HasUniqueName,
              new ___lop_key_type_(type_, (ushort)1),
              new ___lop_key_type_(type_, (ushort)3)));
        }

        /// <summary>
        /// Search key for the type_ index; __prefix records how many key fields are set and which
        /// bound it is.
        /// </summary>
        internal struct ___lop_key_type_
        {
            internal IndexPrefix __prefix;

            internal Symbol type_;

            internal ___lop_key_type_(
              ushort _prefix)
            {
                type_ = default(Symbol);
                // The first prefix field is 0 because no key field is set, and type_ is ignored by
                // the comparer.
                this.__prefix = new IndexPrefix((ushort)0, _prefix);
            }

            internal ___lop_key_type_(
              Symbol type_, ushort _prefix)
            {
                this.type_ = type_;
                // The first prefix field is 1 because type_ is set.
                this.__prefix = new IndexPrefix((ushort)1, _prefix);
            }
        }

        internal struct ___lop_cmp_type_ : IComparer<___lop_key_type_>
        {
            public int Compare (___lop_key_type_ one, ___lop_key_type_ other)
            {
                // Keys with fewer set fields sort before keys with more, since the field counts
                // are subtracted.
                int c = one.__prefix.Field((ushort)0) - other.__prefix.Field((ushort)0);
                if (c != 0)
                {
                   return c;
                }
                // type_ is compared only when the field count is 2; for any other count, equal
                // counts make the keys equal here.
                if (one.__prefix.Field((ushort)0) != 2)
                {
                    return 0;
                }
                c = one.type_.CompareTo(
                    other.type_);
                if (c != 0)
                {
                   return c;
                }
                // The bound tag breaks ties, so tag 1 sorts below and tag 3 above stored keys that
                // have the same fields.
                c = one.__prefix.Field((ushort)1) - other.__prefix.Field((ushort)1);
                if (c != 0)
                {
                   return c;
                }
                return 0;
            }
        }
    }
}
