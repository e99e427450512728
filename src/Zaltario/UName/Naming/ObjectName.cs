/*
 * Static helpers for the ObjectName table of the Naming schema, whose rows pair a UObject with a
 * name. Writes go either straight into a WriteTransaction or through the pending calls, which
 * ApplyPending later hands the transaction's write handle. Reads open cursors over two indexes,
 * one ordered by object and then name and one by name, narrowed by whichever leading fields are
 * given. RowType defines row equality and order, while the key structs and their comparers define
 * index order, each key recording through IndexPrefix how many fields it fills.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Zaltario.UBase;
using Zaltario.UCell;
using UNET.Marshalling;
using UNET.Services;
using UNET.TES;

namespace Zaltario.UName.Naming
{
    /// <summary>
    /// Only static members are used; the internal constructor keeps code outside the assembly from
    /// creating instances.
    /// </summary>
    public class ObjectName
    {
        internal ObjectName()
        {}

        /// <summary>
        /// Handlers are attached to the schema's ObjectName table, not to a transaction.
        /// </summary>
        public static void AddInsertHandler(Schema _schema,InsertEventHandler<RowType> handler)
        {
            _schema._table_ObjectName.AddInsertHandler(handler);
        }
        public static void AddUpdateHandler(Schema _schema,UpdateEventHandler<RowType> handler)
        {
            _schema._table_ObjectName.AddUpdateHandler(handler);
        }
        public static void AddDeleteHandler(Schema _schema,DeleteEventHandler<RowType> handler)
        {
            _schema._table_ObjectName.AddDeleteHandler(handler);
        }

        public static void Insert(WriteTransaction xact,RowType row)
        {
            xact._zd._table_ObjectName.Insert(xact.write_xact,row);
        }
        /// <summary>
        /// Update and Delete identify the row by the cursor's RowId, so the cursor must be
        /// positioned on the target row.
        /// </summary>
        public static void Update(WriteTransaction xact,ICursor<RowType> cursor,RowType row)
        {
            xact._zd._table_ObjectName.Update(xact.write_xact,cursor.RowId,row);
        }
        public static void Delete(WriteTransaction xact,ICursor<RowType> cursor)
        {
            xact._zd._table_ObjectName.Delete(xact.write_xact,cursor.RowId);
        }

        /// <summary>
        /// The pending calls use the transaction only to reach the schema; ApplyPending is the one
        /// that passes write_xact to the table.
        /// </summary>
        public static void InsertPending(WriteTransaction xact,RowType row)
        {
            xact._zd._table_ObjectName.InsertPending(row);
        }
        public static void UpdatePending(WriteTransaction xact,ICursor<RowType> cursor,RowType row)
        {
            xact._zd._table_ObjectName.UpdatePending(cursor.RowId,row);
        }
        public static void DeletePending(WriteTransaction xact,ICursor<RowType> cursor)
        {
            xact._zd._table_ObjectName.DeletePending(cursor.RowId);
        }
        public static void ApplyPending(WriteTransaction xact)
        {
            xact._zd._table_ObjectName.ApplyPending(xact.write_xact);
        }

        /// <summary>
        /// With no fields given, the bound keys fill none, so the range covers the whole
        /// object_name index. Each overload brackets its range with two keys built from the same
        /// fields and prefix arguments 1 and 3.
        /// </summary>
        public static ICursor<RowType> object_name_(ReadTransaction _xact)
        {
            return new UNET.TES.Cursor<RowType,___lop_key_object_name_>
                (
                _xact._zd._index_table_ObjectName_object_name_,
                _xact._zd._table_ObjectName,
                new ___lop_key_object_name_(1),
                new ___lop_key_object_name_(3)
                );
        }
        /// <summary>
        /// Narrows to the rows of one object; both bound keys fill one field.
        /// </summary>
        public static ICursor<RowType> object_name_(ReadTransaction _xact,UObject object_)
        {
            return new UNET.TES.Cursor<RowType,___lop_key_object_name_>
            (
                _xact._zd._index_table_ObjectName_object_name_,
                _xact._zd._table_ObjectName,
                new ___lop_key_object_name_(object_,1),
                new ___lop_key_object_name_(object_,3)
            );
        }
        /// <summary>
        /// Fixes both the object and the name; both bound keys fill two fields.
        /// </summary>
        public static ICursor<RowType> object_name_(ReadTransaction _xact,UObject object_,String name_)
        {
            return new UNET.TES.Cursor<RowType,___lop_key_object_name_>
            (
                _xact._zd._index_table_ObjectName_object_name_,
                _xact._zd._table_ObjectName,
                new ___lop_key_object_name_(object_,name_,1),
                new ___lop_key_object_name_(object_,name_,3)
            );
        }
        /// <summary>
        /// Same pattern over the name index.
        /// </summary>
        public static ICursor<RowType> name_(ReadTransaction _xact)
        {
            return new UNET.TES.Cursor<RowType,___lop_key_name_>
                (
                _xact._zd._index_table_ObjectName_name_,
                _xact._zd._table_ObjectName,
                new ___lop_key_name_(1),
                new ___lop_key_name_(3)
                );
        }
        public static ICursor<RowType> name_(ReadTransaction _xact,String name_)
        {
            return new UNET.TES.Cursor<RowType,___lop_key_name_>
            (
                _xact._zd._index_table_ObjectName_name_,
                _xact._zd._table_ObjectName,
                new ___lop_key_name_(name_,1),
                new ___lop_key_name_(name_,3)
            );
        }

        /// <summary>
        /// Rows are ordered by object_ first, then by name_ using ordinal comparison; equality and
        /// every comparison operator go through CompareTo.
        /// </summary>
        public struct RowType : IComparable<RowType>, IEquatable<RowType>
     
        {
            public UObject object_;
            public String name_;

            public static bool operator == (RowType x,RowType y)
            {
                return x.CompareTo(y) == 0;
            }

            public static bool operator != (RowType x,RowType y)
            {
                return x.CompareTo(y) != 0;
            }

            public static bool operator < (RowType x,RowType y)
            {
                return x.CompareTo(y) < 0;
            }
            
            public static bool operator > (RowType x,RowType y)
            {
                return x.CompareTo(y) > 0;
            }
           

            public RowType(UObject object_,String name_)
            {
                this.object_ = object_;
                this.name_ = name_;
            }
            /// <summary>
            /// A boxed value of another type fails the cast and returns false instead of throwing.
            /// </summary>
            public override bool Equals(Object obj)
            {
                if (obj == null)
                {
                    return false;
                }
                try
                {
                    RowType x = (RowType)obj;
                    return Equals(x);
                }
                catch (InvalidCastException)
                {
                    return false;
                }
            }
            
            /// <summary>
            /// Multiplies the two field hashes, so name_ must be non-null here or GetHashCode
            /// throws.
            /// </summary>
            public override int GetHashCode()
            {
                return 1 * this.object_.GetHashCode() * this.name_.GetHashCode();
            }
            
            /// <summary>
            /// Example: with the same object_, the names "b" and "a" give 1, because ordinal "b"
            /// sorts after "a". When the objects differ, UObject's &lt; decides before the names
            /// are looked at.
            /// </summary>
            public int CompareTo(RowType other)
            {
             
                if (this.object_ != other.object_)
                {
                    if (this.object_ < other.object_)
                    {
                        return -1;
                    }
                    return  1;
                }
             
                if (this.name_ != other.name_)
                {
                    if (String.Compare(this.name_,other.name_,StringComparison.Ordinal) < 0)
                    {
                        return -1;
                    }
                    return  1;
                }
                return 0;
            }
            
            public bool Equals(RowType other)
            {
                return CompareTo(other) == 0;
            }
        }
       
        
        /// <summary>
        /// Key for the object_name index. The first IndexPrefix argument counts the fields set (0,
        /// 1 or 2), and unset fields hold default placeholders.
        /// </summary>
        internal struct ___lop_key_object_name_
        {
            internal IndexPrefix __prefix;
            internal UObject object_;
            internal String name_;
            
            internal ___lop_key_object_name_(ushort _prefix)
            {
                this.object_ = new UObject();
                this.name_ = new String('0',0);
                this.__prefix = new IndexPrefix(0,_prefix);
            }
            
            internal ___lop_key_object_name_(UObject object_,ushort _prefix)
            {
                 
                this.object_ = object_;
                this.name_ = new String('0',0);
                this.__prefix = new IndexPrefix(1,_prefix);
            }
            
            internal ___lop_key_object_name_(UObject object_,String name_,ushort _prefix)
            {
                 
                 
                this.object_ = object_;
                this.name_ = name_;
                this.__prefix = new IndexPrefix(2,_prefix);
            }
            
          
        }

        internal struct ___lop_cmp_object_name_ : IComparer<___lop_key_object_name_>
        { 
            /// <summary>
            /// For each field, the keys first compare by their Field value. Only when both values
            /// equal 2 are the field values themselves compared; equal values other than 2 end the
            /// comparison as equal. A last step compares Field(2). Example: if one key has Field(0)
            /// equal to 2 and the other has 1, the result is 1 and the first key sorts after.
            /// </summary>
            public int Compare(___lop_key_object_name_ one,___lop_key_object_name_ other)
            {
                /* object_ */
                int c = one.__prefix.Field(0) - other.__prefix.Field(0);
                if (c != 0)
                {
                    return c;
                }
                if (one.__prefix.Field(0) != 2)
                {
                    return 0;
                }
                c = one.object_.CompareTo(other.object_);
                if (c != 0)
                {
                    return c;
                }
                /* name_ */
                c = one.__prefix.Field(1) - other.__prefix.Field(1);
                if (c != 0)
                {
                    return c;
                }
                if (one.__prefix.Field(1) != 2)
                {
                    return 0;
                }
                c = String.Compare(one.name_,other.name_,StringComparison.Ordinal);
                if (c != 0)
                {
                    return c;
                }
                /* _prefix */
                c = one.__prefix.Field(2) - other.__prefix.Field(2);
                if (c != 0)
                {
                    return c;
                }
                return 0;
            }
        }
        
        /// <summary>
        /// Single-field key for the name index, built the same way with 0 or 1 fields set.
        /// </summary>
        internal struct ___lop_key_name_
        {
            internal IndexPrefix __prefix;
            internal String name_;
            
            internal ___lop_key_name_(ushort _prefix)
            {
                this.name_ = new String('0',0);
                this.__prefix = new IndexPrefix(0,_prefix);
            }
            
            internal ___lop_key_name_(String name_,ushort _prefix)
            {
                 
                this.name_ = name_;
                this.__prefix = new IndexPrefix(1,_prefix);
            }
            
         
        }

        internal struct ___lop_cmp_name_ : IComparer<___lop_key_name_>
        { 
            /// <summary>
            /// Same scheme with one field: Field(0) decides whether name_ is compared, and Field(1)
            /// breaks any remaining tie.
            /// </summary>
            public int Compare(___lop_key_name_ one,___lop_key_name_ other)
            {
                /* name_ */
                int c = one.__prefix.Field(0) - other.__prefix.Field(0);
                if (c != 0)
                {
                    return c;
                }
                if (one.__prefix.Field(0) != 2)
                {
                    return 0;
                }
                c = String.Compare(one.name_,other.name_,StringComparison.Ordinal);
                if (c != 0)
                {
                    return c;
                }
                /* _prefix */
                c = one.__prefix.Field(1) - other.__prefix.Field(1);
                if (c != 0)
                {
                    return c;
                }
                return 0;
            }
        }
        
    }

}
