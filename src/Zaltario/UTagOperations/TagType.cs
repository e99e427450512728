/*
 * A value type that names one tag by a dynamic type symbol and an Id, with ordering and equality
 * defined over those two values. A nil stored type reads back as the static
 * UTagOperations::TagType symbol. Conversion to UObject carries a fixed cookie, and the
 * three-argument constructor checks that cookie before it accepts an id and type.
 */
using System;

using Zaltario.UBase;           // Id, Symbol
using UNET.Marshalling;

namespace Zaltario.UTagOperations
{
    /*** TagType *********************************************************
     *
     * TagType identifies a tag by its type and unique id.
     */

    public struct TagType: IObject, IComparable<TagType>, System.IEquatable<TagType>, IFormattable
    {
    // Private fields.
        Symbol dynamic_type;
        /// <summary>
        /// Shared by all instances and set once by the static constructor.
        /// </summary>
        static Symbol static_type;
        Id id;

    // Overloaded Operator Functions
        public static bool operator == (TagType x, TagType y)
        { return x.CompareTo(y) == 0; }
        public static bool operator != (TagType x, TagType y)
        { return x.CompareTo(y) != 0; }
        public static bool operator  < (TagType x, TagType y)
        { return x.CompareTo(y) <  0; }
        public static bool operator  > (TagType x, TagType y)
        { return x.CompareTo(y) >  0; }
        /// <summary>
        /// Uses the same cookie value that the three-argument constructor below accepts.
        /// </summary>
        public static implicit operator UObject(TagType x)
        { return new UObject(x.Id, x.DynamicType, 53766315u); }

    // Static constructor defines data model type identification

        static TagType()
        {
            static_type = new Symbol("UTagOperations::TagType");
        }

    // Public Constructors.

    /* This constructor allows creation from any UObject,
     * provided the caller passes a magic number. */
        public TagType(Id other_id, Symbol other_type, uint cookie)
        {
            // Any other cookie gives a default Id and a new Symbol instead of throwing.
            if (cookie == 53766315u)
            {
                this.id = other_id;
                this.dynamic_type = other_type;
            }
            else
            {
                this.id = new Id();
                this.dynamic_type = new Symbol();
            }
        }

    /* Allows creation of a nil type, or requesting a new, unique tag. */
        public TagType(bool unique)
        {
            // true requests a fresh Id and the static type; false gives Id(false) and a new
            // Symbol.
            if (unique)
            {
                this.id = new Id(true);
                this.dynamic_type = static_type;
            }
            else
            {
                this.id = new Id(false);
                this.dynamic_type = new Symbol();
            }
        }

        public Symbol StaticType { get { return static_type; } }
        /// <summary>
        /// Because a nil value falls back to static_type, a tag whose stored type is nil compares
        /// and hashes like one holding static_type, given the same Id.
        /// </summary>
        public Symbol DynamicType { get { return dynamic_type.IsNil ? static_type : dynamic_type; } }
        public Id Id { get { return id; } }

        /// <summary>
        /// Takes the other object's id and type only if its dynamic type inherits from TagType, and
        /// otherwise resets to defaults; as a struct method it changes only this copy.
        /// </summary>
        public void Narrow(IObject other)
        {
            if (Inheritance.Inherits(other.DynamicType, this.StaticType))
            {
                this.id = other.Id;
                this.dynamic_type = other.DynamicType;
            }
            else
            {
                this.id = new Id();
                this.dynamic_type = new Symbol();
            }
        }

        public void Unique() { id.Unique(); dynamic_type = static_type; } 
        public bool Nil() { return id.IsNil(); }
        public override string ToString() { return "[" + DynamicType.ToString() + ":" + Id.ToString() + "]"; }
        public string ToString(string format, IFormatProvider provider) { return ToString(); }

        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            try
            {
                // Unboxing anything other than a TagType throws InvalidCastException, which is
                // caught and reported as not equal.
                TagType _obj_ = (TagType)obj; return this.Equals(_obj_);
            }
            catch (InvalidCastException) { return false; }
        }

        /// <summary>
        /// Combines the same two values that CompareTo compares, so tags that compare equal hash
        /// equally.
        /// </summary>
        public override int GetHashCode() { return DynamicType.GetHashCode() ^ Id.GetHashCode(); }
        public int CompareTo(TagType other)
        {
            // Orders by dynamic type first, then by Id.
            if (DynamicType != other.DynamicType) { return (DynamicType < other.DynamicType)? -1: 1; }
            if (Id != other.Id) { return (Id < other.Id)? -1: 1; }
            return 0;
        }

        public bool Equals(TagType other) { return this.CompareTo(other) == 0; }
    }
}
