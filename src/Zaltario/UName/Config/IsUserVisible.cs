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
    /// Data-access wrapper for the IsUserVisible table; the constructor is internal, and every
    /// static member forwards to the table held by the schema or transaction.
    /// </summary>
    public class IsUserVisible
    {
        internal IsUserVisible()
        {
        }

        /// <summary>
        ///  Primary key
        /// </summary>
        public struct RowType : IComparable<RowType>, IEquatable<RowType>
        {
            /// <summary>
            /// type_ and visible_name_ together form the compared key, but the type_ index looks up
            /// by type_ only.
            /// </summary>
            public Symbol type_;
            public string visible_name_;

            /// <summary>
            /// Equality goes through CompareTo, so two rows match only when both type_ and
            /// visible_name_ match exactly.
            /// </summary>
            public static bool operator == (RowType x, RowType y)
            {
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
              Symbol type_, string visible_name_)
            {
                this.type_ = type_;
                this.visible_name_ = visible_name_;
            }

            public override bool Equals(object obj)
            {
                if (obj == null)
                    return false;
                // The unboxing cast throws InvalidCastException for anything that is not a boxed
                // RowType, and that becomes false.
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
                // Calls GetHashCode on visible_name_, so a row whose visible_name_ is null throws
                // NullReferenceException here.
                return 1 * type_.GetHashCode() * visible_name_.GetHashCode();
            }

            public int CompareTo(RowType other)
            {
                // type_ sorts first; visible_name_ decides only when the types are equal.
                if (type_ != other.type_)
                    return type_ < other.type_ ? -1 : 1;
                // The inequality is checked with string !=, and the order then comes from an
                // ordinal, culture-independent comparison; a null name sorts before any non-null
                // name.
                if (visible_name_ != other.visible_name_)
                    return string.Compare(visible_name_, other.visible_name_, StringComparison.Ordinal) < 0 ? -1 : 1;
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
            _schema._table_IsUserVisible.AddInsertHandler(handler);
        }

        /// <summary>
        /// Register a method to be called after a row is updated.
        /// </summary>
        /// <param name="_schema">Schema that contains the table</param>
        /// <param name="handler">Method to call</param>
        public static void AddUpdateHandler(Schema _schema,
          UpdateEventHandler<RowType> handler)
        {
            _schema._table_IsUserVisible.AddUpdateHandler(handler);
        }

        /// <summary>
        /// Register a method to be called after a row is deleted.
        /// </summary>
        /// <param name="_schema">Schema that contains the table</param>
        /// <param name="handler">Method to call</param>
        public static void AddDeleteHandler(Schema _schema,
          DeleteEventHandler<RowType> handler)
        {
            _schema._table_IsUserVisible.AddDeleteHandler(handler);
        }

        /// <summary>
        /// Inserts a row into a Table
        /// </summary>
        /// <param name="xact">Query transaction</param>
        /// <param name="row">Value to insert</param>
        public static void Insert(WriteTransaction xact, RowType row)
        {
            xact._zd._table_IsUserVisible.Insert(xact.write_xact, row);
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
            // The cursor must point at a live row of this table, and afterwards it points at the
            // new value.
            xact._zd._table_IsUserVisible.Update(xact.write_xact, cursor.RowId, row);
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
            // Afterwards the cursor moves to the next row or to end-of-file, so loops that delete
            // should not advance it again.
            xact._zd._table_IsUserVisible.Delete(xact.write_xact, cursor.RowId);
        }

        /// <summary>
        /// Inserts a row into a Table, but allows the data to be changed
        /// afterwards.
        /// </summary>
        /// <param name="xact">Query transaction</param>
        /// <param name="row">Value to insert</param>
        public static void InsertPending(WriteTransaction xact, RowType row)
        {
            // The row stays pending and no handlers run until ApplyPending.
            xact._zd._table_IsUserVisible.InsertPending(row);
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
            // The cursor cannot be used again after this call.
            xact._zd._table_IsUserVisible.UpdatePending(cursor.RowId, row);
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
            xact._zd._table_IsUserVisible.DeletePending(cursor.RowId);
        }

        /// <summary>
        /// Applies all pending changes to the table and calls any
        /// registered insert, update, or delete event handlers appropriately.
        /// </summary>
        /// <param name="xact">Query transaction</param>
        public static void ApplyPending(WriteTransaction xact)
        {
            // All queued pending changes are committed under write_xact, and the insert, update
            // and delete handlers fire here.
            xact._zd._table_IsUserVisible.ApplyPending(xact.write_xact);
        }

        /// <summary>
        /// Select on a view that orders by type_ asc.
        /// </summary>
        /// <param name="_xact">Query transaction</param>
        /// <returns>Cursor across the selected rows</returns>
        public static ICursor<RowType> type_(ReadTransaction _xact)
        {
          // Bounds with zero key fields and tags 1 and 3 cover every entry in the type_ index.
          return (new Cursor<RowType, ___lop_key_type_>(
            _xact._zd._index_table_IsUserVisible_type_,
            _xact._zd._table_IsUserVisible,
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
            // Equal type_ in both bounds, separated only by tags 1 and 3, selects every row of
            // that type whatever its visible_name_.
            return (new Cursor<RowType, ___lop_key_type_>(
              _xact._zd._index_table_IsUserVisible_type_,
              _xact._zd._table_IsUserVisible,
              new ___lop_key_type_(type_, (ushort)1),
              new ___lop_key_type_(type_, (ushort)3)));
        }

        internal struct ___lop_key_type_
        {
            internal IndexPrefix __prefix;

            internal Symbol type_;

            /// <summary>
            /// The count field is 0, and the default type_ is never compared.
            /// </summary>
            internal ___lop_key_type_(
              ushort _prefix)
            {
                type_ = default(Symbol);
                this.__prefix = new IndexPrefix((ushort)0, _prefix);
            }

            internal ___lop_key_type_(
              Symbol type_, ushort _prefix)
            {
                this.type_ = type_;
                // The count field is 1 because type_ is set.
                this.__prefix = new IndexPrefix((ushort)1, _prefix);
            }
        }

        internal struct ___lop_cmp_type_ : IComparer<___lop_key_type_>
        {
            public int Compare (___lop_key_type_ one, ___lop_key_type_ other)
            {
                // The key with fewer set fields sorts first.
                int c = one.__prefix.Field((ushort)0) - other.__prefix.Field((ushort)0);
                if (c != 0)
                {
                   return c;
                }
                // type_ is compared only when the field count is 2; otherwise keys with equal
                // counts compare equal.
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
                // The bound tag orders a lower bound (1) before an upper bound (3) when the keys
                // are otherwise equal.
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
