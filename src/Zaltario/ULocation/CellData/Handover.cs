/*
 * Gives typed access to a handover table whose rows pair an object with a destination cell and a
 * time. Static methods reach the table and its by-object index through the Schema held by the
 * transaction passed in. Handlers are registered on a schema, changes go through a
 * WriteTransaction, and lookups return cursors from a ReadTransaction. Updates and deletes address
 * a row by the RowId of a cursor, so that cursor must come from an earlier lookup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zaltario.UBase;
using UNET;
using UNET.Marshalling;
using UNET.TES;
using Zaltario.UCell;

#pragma warning disable  0219  // Warning CS0219: variable assigned but never used
#pragma warning disable  0168  // Warning CS0168: variable declared but never used

namespace Zaltario.ULocation.CellData
{
/*! \defgroup CellData handover table.
 * Destination for a object.
 */
public class  Handover {
    internal Handover() {
    }

    // In-place structure column names are field accessors.
    // Parameterized structure column names are get/set accessors.
    public struct RowType {
      // object
      public UObject object_;
      // destination
      public Cell destination_;
      // time
      public DateTime time_;
      public
      RowType (
        UObject object_,
        Cell destination_,
        DateTime time_
      )
      {
        this.object_ = object_;
        this.destination_ = destination_;
        this.time_ = time_;
      }
    }

    // Key structures

    // By-object key
    internal struct ___lop_key_object_
    {
        internal IndexPrefix __prefix;
        internal UObject object_;
        /// <summary>
        /// Prefix-only key: the object stays at its default, and the prefix gets 0 ahead of the
        /// caller's value.
        /// </summary>
        internal ___lop_key_object_(
            ushort _prefix)
        {
            object_ = default(UObject);
            __prefix = new IndexPrefix(
                0,
                _prefix
            );
        }
        /// <summary>
        /// Full key: carries the object and passes 1 ahead of the caller's value into the prefix.
        /// </summary>
        internal ___lop_key_object_(
            UObject object_,
            ushort _prefix)
        {
            this.object_ = object_;
            __prefix = new IndexPrefix(
                1,
                _prefix
            );
        }
    }
            // Comparer for in-place structs
    internal struct ___lop_cmp_object_
        : IComparer< ___lop_key_object_ >
    {
        /// <summary>
        /// Order is set first by subtracting the prefix field 0 values. Keys equal there compare as
        /// equal unless that field holds 2; only then are the objects compared, then prefix field
        /// 1. Example: field-0 values 1 and 3 give 1 - 3 = -2, so the first key sorts first.
        /// </summary>
        public Int32
        Compare(
            ___lop_key_object_ one,
            ___lop_key_object_ other
        )
        {
            int c;
            c = one.__prefix.Field(0) - other.__prefix.Field(0);
            if (c != 0) return c;
            if (one.__prefix.Field(0) != (2)) return 0;
            c = one.object_.CompareTo(other.object_);
            if (c != 0) return c;
            c = one.__prefix.Field(1) - other.__prefix.Field(1);
            if (c != 0) return c;
            return 0;
        }
    }

        // Insert handlers

        //! Add to schema.
    public static void
    AddInsertHandler (
        Schema _schema,
        InsertEventHandler < Handover.RowType > handler
    )
    {
        _schema._table_Handover.AddInsertHandler(handler);
    }

        // Update handlers

        //! Add to schema.
    public static void
    AddUpdateHandler (
        Schema _schema,
        UpdateEventHandler < Handover.RowType > handler
    )
    {
        _schema._table_Handover.AddUpdateHandler(handler);
    }

        // Delete handlers
    public static void
    AddDeleteHandler (
        Schema _schema,
        DeleteEventHandler < Handover.RowType > handler
    )
    {
        _schema._table_Handover.AddDeleteHandler(handler);
    }

        // Insert 
    public static void
    Insert (
        WriteTransaction xact,
        Handover.RowType row
    )
    {
        // Writes the row under the transaction's write context on the schema that the transaction
        // carries.
        xact._zd._table_Handover.Insert (xact.write_xact, row);
    }

        // Update 
    public static void
    Update (
        WriteTransaction xact,
        ICursor < Handover.RowType > cursor,
        Handover.RowType row
    )
    {
        // Replaces the row the cursor is positioned on, found by its RowId, with the given row.
        xact._zd._table_Handover.Update (xact.write_xact, cursor.RowId, row);
    }

        // Delete 
    public static void
    Delete (
        WriteTransaction xact,
        ICursor < Handover.RowType > cursor
    )
    {
        xact._zd._table_Handover.Delete (xact.write_xact, cursor.RowId);
    }
  
        // Insert pending
    public static void
    InsertPending (
        WriteTransaction xact,
        Handover.RowType row
    )
    {
        // Unlike Insert, hands the table only the row and not xact.write_xact; the write context
        // reaches the table only through ApplyPending.
        xact._zd._table_Handover.InsertPending (row);
    }

        // Update pending
    public static void
    UpdatePending (
        WriteTransaction xact,
        ICursor < Handover.RowType > cursor,
        Handover.RowType row
    )
    {
        xact._zd._table_Handover.UpdatePending (cursor.RowId, row);
    }

        // Delete pending
    public static void
    DeletePending (
        WriteTransaction xact,
        ICursor < Handover.RowType > cursor
    )
    {
        xact._zd._table_Handover.DeletePending (cursor.RowId);
    }
  
        // Apply pending
    public static void
    ApplyPending (
        WriteTransaction xact
    )
    {
        // Passes this transaction's write context to the table for the pending inserts, updates
        // and deletes.
        xact._zd._table_Handover.ApplyPending (xact.write_xact);
    }
  
      // Find by-object
        /*! \brief Find by object with UObject map
*/
    public static ICursor < Handover.RowType >
    object_ (
        ReadTransaction _xact
    )
    {
        // Both bounds are prefix-only keys with a default object, differing only in the ushort
        // passed: 1 for the lower bound and 3 for the upper.
        return new UNET.TES.Cursor < Handover.RowType, Handover.___lop_key_object_ > (
          _xact._zd._index_table_Handover_object_,
          _xact._zd._table_Handover,
          new Handover.___lop_key_object_ (1),
          new Handover.___lop_key_object_ (3)
        );
    }
      // Find objects >= and <= for object
        /*! \brief Find objects bounded for given UObject map
*/
    public static ICursor < Handover.RowType >
    object_ (
        ReadTransaction _xact,
        UObject object_
    )
    {
        // Both bounds carry the given object and differ only in the ushort passed, 1 and 3; the
        // comparer decides which rows fall between them.
        return new UNET.TES.Cursor < Handover.RowType, Handover.___lop_key_object_ > (
          _xact._zd._index_table_Handover_object_,
          _xact._zd._table_Handover,
          new Handover.___lop_key_object_ (object_, 1),
          new Handover.___lop_key_object_ (object_, 3)
        );
    }
} // class Handover
} // namespace Zaltario.ULocation.CellData
