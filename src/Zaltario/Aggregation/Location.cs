/*
 * Gives typed access to the Aggregated schema's Location table. Its static methods forward each
 * call to the schema's table, or to one of its two indexes keyed by object_ or by time_, reaching
 * the schema through the transaction passed in. A cursor covers the range between two bound keys,
 * and each index orders its keys with a comparer struct declared here. Insert, Update and Delete
 * pass the write transaction along with each change. The Pending forms hand changes to the table
 * without the transaction, and only ApplyPending passes it.
 */
using System;
using System.Collections.Generic;
using UNET.TES;
using Zaltario.UBase;

namespace Zaltario.Aggregation
{
namespace Aggregated
{
public class Location
{
internal Location()
{
}

/// <summary>
/// Handlers are kept on the schema's table, so they serve every transaction on that schema.
/// </summary>
public static void AddInsertHandler(Schema _schema, InsertEventHandler<Location.RowType> handler) { _schema._table_Location.AddInsertHandler(handler); }
public static void AddUpdateHandler(Schema _schema, UpdateEventHandler<Location.RowType> handler) { _schema._table_Location.AddUpdateHandler(handler); }
public static void AddDeleteHandler(Schema _schema, DeleteEventHandler<Location.RowType> handler) { _schema._table_Location.AddDeleteHandler(handler); }
public static void Insert(WriteTransaction xact, Location.RowType row) { xact._schema._table_Location.Insert(xact.write_xact, row); }
/// <summary>
/// The row is found by cursor.RowId, so the cursor must be at that row, inside its enumeration.
/// </summary>
public static void Update(WriteTransaction xact, ICursor<Location.RowType> cursor, Location.RowType row) { xact._schema._table_Location.Update(xact.write_xact, cursor.RowId, row); }
public static void Delete(WriteTransaction xact, ICursor<Location.RowType> cursor) { xact._schema._table_Location.Delete(xact.write_xact, cursor.RowId); }
public static void InsertPending(WriteTransaction xact, Location.RowType row) { xact._schema._table_Location.InsertPending(row); }
public static void UpdatePending(WriteTransaction xact, ICursor<Location.RowType> cursor, Location.RowType row) { xact._schema._table_Location.UpdatePending(cursor.RowId, row); }
public static void DeletePending(WriteTransaction xact, ICursor<Location.RowType> cursor) { xact._schema._table_Location.DeletePending(cursor.RowId); }
public static void ApplyPending(WriteTransaction xact) { xact._schema._table_Location.ApplyPending(xact.write_xact); }
/// <summary>
/// Without an object, both bounds leave object_ at its default and differ only in their second
/// prefix value, 1 and 3.
/// </summary>
public static ICursor<Location.RowType> object_(ReadTransaction _xact) { return new Cursor<Location.RowType, Location.___lop_key_object_>(_xact._schema._index_table_Location_object_, _xact._schema._table_Location, new Location.___lop_key_object_(1), new Location.___lop_key_object_(3)); }
/// <summary>
/// Both bounds carry the given object and differ only in their second prefix value, 1 and 3.
/// </summary>
public static ICursor<Location.RowType> object_(ReadTransaction _xact, UObject object_) { return new Cursor<Location.RowType, Location.___lop_key_object_>(_xact._schema._index_table_Location_object_, _xact._schema._table_Location, new Location.___lop_key_object_(object_, 1), new Location.___lop_key_object_(object_, 3)); }
public static ICursor<Location.RowType> time_(ReadTransaction _xact) { return new Cursor<Location.RowType, Location.___lop_key_time_>(_xact._schema._index_table_Location_time_, _xact._schema._table_Location, new Location.___lop_key_time_(1), new Location.___lop_key_time_(3)); }
/// <summary>
/// This has the same shape as object_, over the time_ index with a DateTime key.
/// </summary>
public static ICursor<Location.RowType> time_(ReadTransaction _xact, DateTime time_) { return new Cursor<Location.RowType, Location.___lop_key_time_>(_xact._schema._index_table_Location_time_, _xact._schema._table_Location, new Location.___lop_key_time_(time_, 1), new Location.___lop_key_time_(time_, 3)); }
/// <summary>
/// One aggregated location: the cell that reported it, which object, where it is, when it was
/// recorded, how accurate the position is and whether the object is asleep.
/// </summary>
public struct RowType
{
public Zaltario.UCell.Cell cell_;
public UObject object_;
public Position position_;
public DateTime time_;
public Zaltario.ULocation.Accuracy accuracy_;
public bool sleeping_;
/// <summary>
/// A plain copy of each argument into its field; the constructor adds no checks.
/// </summary>
public RowType(Zaltario.UCell.Cell cell_, UObject object_, Position position_, DateTime time_, Zaltario.ULocation.Accuracy accuracy_, bool sleeping_)
{
this.cell_ = cell_;
this.object_ = object_;
this.position_ = position_;
this.time_ = time_;
this.accuracy_ = accuracy_;
this.sleeping_ = sleeping_;
}
} // end struct Location.RowType
    /// <summary>
    /// A key of the object_ index. The one-argument constructor leaves object_ at its default and
    /// gives the prefix a first value of 0, while the two-argument one gives 1.
    /// </summary>
    internal struct ___lop_key_object_
    {
        internal IndexPrefix __prefix;
        internal UObject object_;
        internal ___lop_key_object_(ushort _prefix) { object_ = default(UObject); __prefix = new IndexPrefix((ushort) 0, _prefix); }
        internal ___lop_key_object_(UObject object_, ushort _prefix)
        {
            this.object_ = object_; __prefix = new IndexPrefix((ushort) 1, _prefix);
        }
    }
    internal struct ___lop_cmp_object_ : IComparer<___lop_key_object_>
    {
        /// <summary>
        /// Keys are ordered first by prefix Field(0). If those are equal but not 2, the keys
        /// compare equal, and only at 2 do object_ and then Field(1) decide. For example, two keys
        /// at 2 with the same object and Field(1) values of 1 and 3 give a negative result.
        /// </summary>
        public int Compare(___lop_key_object_ one, ___lop_key_object_ other)
        {
            int result;
            result = one.__prefix.Field(0) - other.__prefix.Field(0); if (result != 0) return result;
            if (one.__prefix.Field(0) != 2) return 0;
            // Object order comes from UObject.CompareTo.
            result = one.object_.CompareTo(other.object_); if (result != 0) return result;
            result = one.__prefix.Field(1) - other.__prefix.Field(1); if (result != 0) return result;
            return 0;
        }
    }
    /// <summary>
    /// The same layout as ___lop_key_object_, with a DateTime field in place of the object.
    /// </summary>
    internal struct ___lop_key_time_
    {
        internal IndexPrefix __prefix;
        internal DateTime time_;
        internal ___lop_key_time_(ushort _prefix) { time_ = default(DateTime); __prefix = new IndexPrefix((ushort) 0, _prefix); }
        internal ___lop_key_time_(DateTime time_, ushort _prefix)
        {
            this.time_ = time_; __prefix = new IndexPrefix((ushort) 1, _prefix);
        }
    }
    internal struct ___lop_cmp_time_ : IComparer<___lop_key_time_>
    {
        public int Compare(___lop_key_time_ one, ___lop_key_time_ other)
        {
            int result;
            result = one.__prefix.Field(0) - other.__prefix.Field(0); if (result != 0) return result;
            if (one.__prefix.Field(0) != 2) return 0;
            // DateTime.CompareTo compares ticks only, so two times with equal ticks but a
            // different Kind sort as equal.
            result = one.time_.CompareTo(other.time_); if (result != 0) return result;
            result = one.__prefix.Field(1) - other.__prefix.Field(1); if (result != 0) return result;
            return 0;
        }
    }
} // end class Location
}
}
