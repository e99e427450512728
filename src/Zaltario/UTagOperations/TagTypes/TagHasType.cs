/*
 * Static helpers for the TagHasType table, which pairs a ulong tag with a TagType, in the schema
 * that is passed in or reached through a transaction. Handler registration and row operations
 * forward to that schema's table, and writes go through the WriteTransaction's write_xact. Rows
 * compare and order by tag, then by type. Two indexes, by tag and by type, each have a key struct,
 * a comparer and two cursor builders.
 */
using System;

namespace Zaltario.UTagOperations.TagTypes {
  public class TagHasType {
    internal TagHasType () {}
    public static void AddInsertHandler(Schema _schema, Zaltario.UBase.InsertEventHandler<TagHasType.RowType> handler) {
      _schema._table_TagHasType.AddInsertHandler(handler);
    }
    public static void AddUpdateHandler(Schema _schema, Zaltario.UBase.UpdateEventHandler<TagHasType.RowType> handler) {
      _schema._table_TagHasType.AddUpdateHandler(handler);
    }
    public static void AddDeleteHandler(Schema _schema, Zaltario.UBase.DeleteEventHandler<TagHasType.RowType> handler) {
      _schema._table_TagHasType.AddDeleteHandler(handler);
    }
    public static void Insert(WriteTransaction xact, TagHasType.RowType row) {
      xact._zd._table_TagHasType.Insert(xact.write_xact, row);
    }
    public static void Update(WriteTransaction xact, Zaltario.UBase.ICursor<TagHasType.RowType> cursor, TagHasType.RowType row) {
      xact._zd._table_TagHasType.Update(xact.write_xact, cursor.RowId, row);
    }
    public static void Delete(WriteTransaction xact, Zaltario.UBase.ICursor<TagHasType.RowType> cursor) {
      xact._zd._table_TagHasType.Delete(xact.write_xact, cursor.RowId);
    }
    public static void InsertPending(WriteTransaction xact, TagHasType.RowType row) {
      xact._zd._table_TagHasType.InsertPending(row);
    }
    public static void UpdatePending(WriteTransaction xact, Zaltario.UBase.ICursor<TagHasType.RowType> cursor, TagHasType.RowType row) {
      xact._zd._table_TagHasType.UpdatePending(cursor.RowId, row);
    }
    public static void DeletePending(WriteTransaction xact, Zaltario.UBase.ICursor<TagHasType.RowType> cursor) {
      xact._zd._table_TagHasType.DeletePending(cursor.RowId);
    }
    public static void ApplyPending(WriteTransaction xact) {
      xact._zd._table_TagHasType.ApplyPending(xact.write_xact);
    }
    /// <summary>
    /// Equality, hashing and the operators all derive from CompareTo. Only ==, !=, &lt; and &gt;
    /// are defined.
    /// </summary>
    public struct RowType: System.IComparable<RowType>, System.IEquatable<RowType> {
      public ulong tag_;
      public TagType type_;
      public static bool operator ==(RowType x, RowType y) {
        return x.CompareTo(y) == 0;
      }
      public static bool operator !=(RowType x, RowType y) {
        return x.CompareTo(y) != 0;
      }
      public static bool operator <(RowType x, RowType y) {
        return x.CompareTo(y) < 0;
      }
      public static bool operator >(RowType x, RowType y) {
        return x.CompareTo(y) > 0;
      }
      public RowType( ulong tag_, TagType type_) {
        this.tag_ = tag_;
        this.type_ = type_;
      }
      /// <summary>
      /// Null gives false. A boxed value of another type also gives false, through the
      /// InvalidCastException that unboxing throws.
      /// </summary>
      public override bool Equals(object obj) {
        if (obj == null) {
          return false;
        }
        try {
          RowType other = (RowType)obj;
          return Equals(other);
        }
        catch (InvalidCastException) {
          return false;
        }
      }
      /// <summary>
      /// Rows that compare equal share tag and type, so their hashes match. The product is 0
      /// whenever either factor hashes to 0; for example, every row with tag 0 hashes to 0.
      /// </summary>
      public override int GetHashCode() {
        return 1 * tag_.GetHashCode() * type_.GetHashCode();
      }
      /// <summary>
      /// The tag decides first: (3, any type) sorts before (5, any type). The type is consulted
      /// only when the tags are equal, through TagType's own != and &lt; operators.
      /// </summary>
      public int CompareTo(RowType other) {
        if (tag_ != other.tag_) {
          return (tag_ < other.tag_) ? -1 : +1;
        }
        if (type_ != other.type_) {
          return (type_ < other.type_) ? -1 : +1;
        }
        return 0;
      }
      public bool Equals(RowType other) {
        return CompareTo(other) == 0;
      }
    }
    /// <summary>
    /// Key for the tag index. The one-argument form leaves tag_ at 0 and gives IndexPrefix 0 first;
    /// the two-argument form gives 1.
    /// </summary>
    internal struct ___lop_key_tag_ {
      internal UNET.TES.IndexPrefix __prefix;
      internal ulong tag_;
      internal ___lop_key_tag_(ushort _prefix) {
        tag_ = 0;
        __prefix = new UNET.TES.IndexPrefix(((ushort)0), _prefix);
      }
      internal ___lop_key_tag_( ulong tag_, ushort _prefix) {
        this.tag_ = tag_;
        __prefix = new UNET.TES.IndexPrefix(((ushort)1), _prefix);
      }
    }
    internal struct ___lop_cmp_tag_: System.Collections.Generic.IComparer<___lop_key_tag_> {
      /// <summary>
      /// Field(0) is compared first. When both are equal but not 2, the keys count as equal. Only
      /// at 2 are the tags compared, and then Field(1).
      /// </summary>
      public int Compare(___lop_key_tag_ one, ___lop_key_tag_ other) {
        int _c = one.__prefix.Field((ushort)0) - other.__prefix.Field((ushort)0);
        if (_c != 0) return _c;
        if (one.__prefix.Field((ushort)0) != 2) return 0;
        _c = one.tag_.CompareTo(other.tag_);
        if (_c != 0) return _c;
        _c = one.__prefix.Field((ushort)1) - other.__prefix.Field((ushort)1);
        if (_c != 0) return _c;
        return 0;
      }
    }
    /// <summary>
    /// Both ends of this cursor carry no tag, with markers 1 and 3.
    /// </summary>
    public static Zaltario.UBase.ICursor<TagHasType.RowType> tag_(ReadTransaction _xact) {
      return new UNET.TES.Cursor<TagHasType.RowType, TagHasType.___lop_key_tag_>(_xact._zd._index_table_TagHasType_tag_, _xact._zd._table_TagHasType, new ___lop_key_tag_(((ushort)1)), new ___lop_key_tag_(((ushort)3)));
    }
    /// <summary>
    /// Both ends carry the given tag, with markers 1 and 3.
    /// </summary>
    public static Zaltario.UBase.ICursor<TagHasType.RowType> tag_(ReadTransaction _xact, ulong tag_) {
      return new UNET.TES.Cursor<TagHasType.RowType, TagHasType.___lop_key_tag_>(_xact._zd._index_table_TagHasType_tag_, _xact._zd._table_TagHasType, new ___lop_key_tag_(tag_, ((ushort)1)), new ___lop_key_tag_(tag_, ((ushort)3)));
    }
    /// <summary>
    /// Key for the type index, the same as the tag key but holding a TagType. The one-argument form
    /// uses default(TagType).
    /// </summary>
    internal struct ___lop_key_type_ {
      internal UNET.TES.IndexPrefix __prefix;
      internal TagType type_;
      internal ___lop_key_type_(ushort _prefix) {
        type_ = default(TagType);
        __prefix = new UNET.TES.IndexPrefix(((ushort)0), _prefix);
      }
      internal ___lop_key_type_( TagType type_, ushort _prefix) {
        this.type_ = type_;
        __prefix = new UNET.TES.IndexPrefix(((ushort)1), _prefix);
      }
    }
    internal struct ___lop_cmp_type_: System.Collections.Generic.IComparer<___lop_key_type_> {
      /// <summary>
      /// Same structure as the tag comparer; within marker 2, ordering follows TagType.CompareTo.
      /// </summary>
      public int Compare(___lop_key_type_ one, ___lop_key_type_ other) {
        int _c = one.__prefix.Field((ushort)0) - other.__prefix.Field((ushort)0);
        if (_c != 0) return _c;
        if (one.__prefix.Field((ushort)0) != 2) return 0;
        _c = one.type_.CompareTo(other.type_);
        if (_c != 0) return _c;
        _c = one.__prefix.Field((ushort)1) - other.__prefix.Field((ushort)1);
        if (_c != 0) return _c;
        return 0;
      }
    }
    /// <summary>
    /// Spans the type index with ends that carry no type, using markers 1 and 3.
    /// </summary>
    public static Zaltario.UBase.ICursor<TagHasType.RowType> type_(ReadTransaction _xact) {
      return new UNET.TES.Cursor<TagHasType.RowType, TagHasType.___lop_key_type_>(_xact._zd._index_table_TagHasType_type_, _xact._zd._table_TagHasType, new ___lop_key_type_(((ushort)1)), new ___lop_key_type_(((ushort)3)));
    }
    /// <summary>
    /// Both ends carry the given type, with markers 1 and 3, to select the rows of that TagType.
    /// </summary>
    public static Zaltario.UBase.ICursor<TagHasType.RowType> type_(ReadTransaction _xact, TagType type_) {
      return new UNET.TES.Cursor<TagHasType.RowType, TagHasType.___lop_key_type_>(_xact._zd._index_table_TagHasType_type_, _xact._zd._table_TagHasType, new ___lop_key_type_(type_, ((ushort)1)), new ___lop_key_type_(type_, ((ushort)3)));
    }
  }
  //TagHasType
}
