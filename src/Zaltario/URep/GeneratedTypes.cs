/*
 * Defines six value types (Model, ModelInstance, BasicModel, LODModel, Model2D and Transparent).
 * Each is a handle made of an Id and a Symbol for its runtime type, plus a per-type static Symbol
 * built once in its static constructor. DynamicType falls back to the static Symbol while the
 * handle's own Symbol is nil. Equality, ordering, hashing and text are all computed from the
 * resolved type and the Id, type first. Implicit conversions pass that pair and a fixed cookie
 * into a wider handle, and Narrow goes the other way, accepting another object only when its
 * runtime type inherits from the target's static type.
 */
using System;
using Zaltario.UBase;

namespace Zaltario.URep {
	/// <summary>
	/// Because this is a struct, Narrow and Unique change only the variable they are called on; a
	/// copy held elsewhere keeps its old Id and type.
	/// </summary>
	public struct Model : Zaltario.UBase.IObject,
		IComparable<Model>,
		  IEquatable<Model>,
		  IFormattable {
	/// <summary>
	/// Runtime type of this handle; after Narrow or a conversion it can hold a subtype's Symbol
	/// rather than static_type.
	/// </summary>
	private Symbol dynamic_type;
	/// <summary>
	/// One Symbol shared by every Model value, assigned once by the static constructor before any
	/// instance or static member is used.
	/// </summary>
	static private Symbol static_type;

	private Id id;
	/// <summary>
	/// All four operators go through CompareTo, so == is true only when both the resolved type and
	/// the Id match; no &lt;= or &gt;= is declared.
	/// </summary>
	public static bool operator ==(Model x, Model y) { return (x.CompareTo(y) == 0); }
	public static bool operator !=(Model x, Model y) { return (x.CompareTo(y) != 0); }
	public static bool operator <(Model x, Model y) { return (x.CompareTo(y) < 0); }
	public static bool operator >(Model x, Model y) { return (x.CompareTo(y) > 0); }

	/// <summary>
	/// Passes the resolved DynamicType, not the raw field, so a handle whose own Symbol is nil is
	/// handed over as URep::Model.
	/// </summary>
	public static implicit operator Zaltario.UBase.UObject(Model x) { return new Zaltario.UBase.UObject(x.Id,x.DynamicType,53766315); }

	/// <summary>
	/// Takes over other_id and other_type only when cookie equals the constant every conversion in
	/// this file supplies; any other cookie gives a new default Id and Symbol and discards the
	/// arguments.
	/// </summary>
	public Model(Zaltario.UBase.Id other_id, Symbol other_type, uint cookie) {
		if (cookie==53766315) {
			id = other_id;
			dynamic_type = other_type;
		} else {
			id = new Id();
			dynamic_type = new Symbol();
		}
	}

	/// <summary>
	/// Builds the static type Symbol from the qualified name that DynamicType, StaticType, Narrow
	/// and Unique all rely on.
	/// </summary>
	static Model() {
		static_type = new Symbol("URep::Model");
	}
	/// <summary>
	/// true pairs Id(true) with static_type, so DynamicType and StaticType agree at once; false
	/// pairs Id(false) with a default Symbol, and DynamicType then falls back to static_type if
	/// that Symbol reports nil.
	/// </summary>
	public Model(bool unique) {
		if (unique) {
			id = new Id(true);
			dynamic_type = static_type;
		} else {
			id = new Id(false);
			dynamic_type = new Symbol();
		}
	}
	public Symbol StaticType { get { return static_type; } }
	public Symbol DynamicType {
		get {
			// Lets a handle with no runtime Symbol still compare, hash and print as its static
			// type.
			if (dynamic_type.IsNil) {
				return static_type;
			} else {
				return dynamic_type;
			}
		}
	}

	public Id Id { get { return id; } }
	/// <summary>
	/// If Inheritance.Inherits says other's runtime Symbol derives from URep::Model, this handle
	/// adopts other's Id and keeps that narrower Symbol; if not, both fields are overwritten with
	/// defaults rather than left as they were.
	/// </summary>
	public void Narrow(Zaltario.UBase.IObject other) {
		if (Zaltario.UBase.Inheritance.Inherits(other.DynamicType, StaticType)) {
			id = other.Id;
			dynamic_type = other.DynamicType;
		} else {
			id = new Id();
			dynamic_type = new Symbol();
		}
	}

	/// <summary>
	/// Calls Unique on the stored id, then re-stamps the static type, dropping any narrower runtime
	/// type the handle held before.
	/// </summary>
	public void Unique() {
		id.Unique();
		dynamic_type = static_type;
	}
	/// <summary>
	/// Looks only at the Id; the type Symbol plays no part in being nil.
	/// </summary>
	public bool Nil() { return id.IsNil(); }

	public override string ToString() {
		return "[" + DynamicType.ToString() + ":" + Id.ToString() + "]";
	}
	/// <summary>
	/// format and provider are ignored; the result is the same bracketed type and Id text as
	/// ToString().
	/// </summary>
	public string ToString(string format, System.IFormatProvider provider) {
		return ToString();
	}

	/// <summary>
	/// The cast is an unboxing, which succeeds only for a boxed Model; a boxed BasicModel with the
	/// same Id gives false here, because user-defined conversions are not applied from object.
	/// </summary>
	public override bool Equals(object obj) {
		if (obj == null) return false;
		try {
			Model c = (Model)obj;
			return Equals(c);
		}
		catch (System.InvalidCastException) {
			return false;
		}
	}

	/// <summary>
	/// XOR of the resolved type's hash and the Id's hash, built from the same two values CompareTo
	/// uses.
	/// </summary>
	public override int GetHashCode() {
		return DynamicType.GetHashCode() ^ Id.GetHashCode();
	}

	/// <summary>
	/// Orders by resolved type and uses Id only to break ties. For example, two handles with equal
	/// Ids but different runtime types are never equal, and a handle whose Symbol is nil matches
	/// one holding static_type when their Ids agree, since both report static_type.
	/// </summary>
	public int CompareTo(Model other) {
		if (DynamicType != other.DynamicType) {
			if (DynamicType < other.DynamicType) return -1;
			return 1;
		}
		if (Id != other.Id) {
			if (Id < other.Id) return -1;
			return 1;
		}
		return 0;
	}
	public bool Equals(Model other) { return CompareTo(other) == 0; }
	}
	/// <summary>
	/// Follows the same rules as Model, with a second implicit conversion to FallbackObject.
	/// </summary>
	public struct ModelInstance : Zaltario.UBase.IObject,
		IComparable<ModelInstance>,
		  IEquatable<ModelInstance>,
		  IFormattable {
	private Symbol dynamic_type;
	static private Symbol static_type;

	private Id id;
	public static bool operator ==(ModelInstance x, ModelInstance y) { return (x.CompareTo(y) == 0); }
	public static bool operator !=(ModelInstance x, ModelInstance y) { return (x.CompareTo(y) != 0); }
	public static bool operator <(ModelInstance x, ModelInstance y) { return (x.CompareTo(y) < 0); }
	public static bool operator >(ModelInstance x, ModelInstance y) { return (x.CompareTo(y) > 0); }

	public static implicit operator Zaltario.UBase.UObject(ModelInstance x) { return new Zaltario.UBase.UObject(x.Id,x.DynamicType,53766315); }

	/// <summary>
	/// Builds a FallbackObject from the same Id, resolved type and cookie that the UObject
	/// conversion uses.
	/// </summary>
	public static implicit operator Zaltario.ULocation.FallbackObject(ModelInstance x) { return new Zaltario.ULocation.FallbackObject(x.Id,x.DynamicType,53766315); }

	public ModelInstance(Zaltario.UBase.Id other_id, Symbol other_type, uint cookie) {
		if (cookie==53766315) {
			id = other_id;
			dynamic_type = other_type;
		} else {
			id = new Id();
			dynamic_type = new Symbol();
		}
	}

	static ModelInstance() {
		static_type = new Symbol("URep::ModelInstance");
	}
	public ModelInstance(bool unique) {
		if (unique) {
			id = new Id(true);
			dynamic_type = static_type;
		} else {
			id = new Id(false);
			dynamic_type = new Symbol();
		}
	}
	public Symbol StaticType { get { return static_type; } }
	public Symbol DynamicType {
		get {
			if (dynamic_type.IsNil) {
				return static_type;
			} else {
				return dynamic_type;
			}
		}
	}

	public Id Id { get { return id; } }
	/// <summary>
	/// Checks against URep::ModelInstance, so the same object can be accepted by one handle type
	/// here and reset by another, depending on its runtime Symbol.
	/// </summary>
	public void Narrow(Zaltario.UBase.IObject other) {
		if (Zaltario.UBase.Inheritance.Inherits(other.DynamicType, StaticType)) {
			id = other.Id;
			dynamic_type = other.DynamicType;
		} else {
			id = new Id();
			dynamic_type = new Symbol();
		}
	}

	public void Unique() {
		id.Unique();
		dynamic_type = static_type;
	}
	public bool Nil() { return id.IsNil(); }

	public override string ToString() {
		return "[" + DynamicType.ToString() + ":" + Id.ToString() + "]";
	}
	public string ToString(string format, System.IFormatProvider provider) {
		return ToString();
	}

	/// <summary>
	/// Returns false for null and for any boxed value that is not a ModelInstance, instead of
	/// letting the unboxing exception escape.
	/// </summary>
	public override bool Equals(object obj) {
		if (obj == null) return false;
		try {
			ModelInstance c = (ModelInstance)obj;
			return Equals(c);
		}
		catch (System.InvalidCastException) {
			return false;
		}
	}

	public override int GetHashCode() {
		return DynamicType.GetHashCode() ^ Id.GetHashCode();
	}

	/// <summary>
	/// Same two-key ordering as Model, so sorted ModelInstance values group by runtime type before
	/// Id.
	/// </summary>
	public int CompareTo(ModelInstance other) {
		if (DynamicType != other.DynamicType) {
			if (DynamicType < other.DynamicType) return -1;
			return 1;
		}
		if (Id != other.Id) {
			if (Id < other.Id) return -1;
			return 1;
		}
		return 0;
	}
	public bool Equals(ModelInstance other) { return CompareTo(other) == 0; }
	}
	/// <summary>
	/// Converts implicitly to Model, and Model2D converts implicitly into it.
	/// </summary>
	public struct BasicModel : Zaltario.UBase.IObject,
		IComparable<BasicModel>,
		  IEquatable<BasicModel>,
		  IFormattable {
	private Symbol dynamic_type;
	static private Symbol static_type;

	private Id id;
	public static bool operator ==(BasicModel x, BasicModel y) { return (x.CompareTo(y) == 0); }
	public static bool operator !=(BasicModel x, BasicModel y) { return (x.CompareTo(y) != 0); }
	public static bool operator <(BasicModel x, BasicModel y) { return (x.CompareTo(y) < 0); }
	public static bool operator >(BasicModel x, BasicModel y) { return (x.CompareTo(y) > 0); }

	public static implicit operator Zaltario.UBase.UObject(BasicModel x) { return new Zaltario.UBase.UObject(x.Id,x.DynamicType,53766315); }

	/// <summary>
	/// The resolved type travels with the value. A BasicModel holding static_type becomes a Model
	/// whose DynamicType is URep::BasicModel, not URep::Model, so it is not equal to a Model with
	/// the same Id and type URep::Model.
	/// </summary>
	public static implicit operator Model(BasicModel x) { return new Model(x.Id,x.DynamicType,53766315); }

	/// <summary>
	/// A mismatched cookie yields a new default Id and Symbol, never a partial copy of the
	/// arguments.
	/// </summary>
	public BasicModel(Zaltario.UBase.Id other_id, Symbol other_type, uint cookie) {
		if (cookie==53766315) {
			id = other_id;
			dynamic_type = other_type;
		} else {
			id = new Id();
			dynamic_type = new Symbol();
		}
	}

	static BasicModel() {
		static_type = new Symbol("URep::BasicModel");
	}
	public BasicModel(bool unique) {
		if (unique) {
			id = new Id(true);
			dynamic_type = static_type;
		} else {
			id = new Id(false);
			dynamic_type = new Symbol();
		}
	}
	public Symbol StaticType { get { return static_type; } }
	public Symbol DynamicType {
		get {
			if (dynamic_type.IsNil) {
				return static_type;
			} else {
				return dynamic_type;
			}
		}
	}

	public Id Id { get { return id; } }
	/// <summary>
	/// A failed check overwrites the handle, so the Id held before the call is lost.
	/// </summary>
	public void Narrow(Zaltario.UBase.IObject other) {
		if (Zaltario.UBase.Inheritance.Inherits(other.DynamicType, StaticType)) {
			id = other.Id;
			dynamic_type = other.DynamicType;
		} else {
			id = new Id();
			dynamic_type = new Symbol();
		}
	}

	public void Unique() {
		id.Unique();
		dynamic_type = static_type;
	}
	public bool Nil() { return id.IsNil(); }

	public override string ToString() {
		return "[" + DynamicType.ToString() + ":" + Id.ToString() + "]";
	}
	public string ToString(string format, System.IFormatProvider provider) {
		return ToString();
	}

	public override bool Equals(object obj) {
		if (obj == null) return false;
		try {
			BasicModel c = (BasicModel)obj;
			return Equals(c);
		}
		catch (System.InvalidCastException) {
			return false;
		}
	}

	public override int GetHashCode() {
		return DynamicType.GetHashCode() ^ Id.GetHashCode();
	}

	/// <summary>
	/// A BasicModel and the Model it converts to keep the same type and Id, so they order alike
	/// among other converted values.
	/// </summary>
	public int CompareTo(BasicModel other) {
		if (DynamicType != other.DynamicType) {
			if (DynamicType < other.DynamicType) return -1;
			return 1;
		}
		if (Id != other.Id) {
			if (Id < other.Id) return -1;
			return 1;
		}
		return 0;
	}
	public bool Equals(BasicModel other) { return CompareTo(other) == 0; }
	}
	/// <summary>
	/// Converts to Model directly, independently of BasicModel.
	/// </summary>
	public struct LODModel : Zaltario.UBase.IObject,
		IComparable<LODModel>,
		  IEquatable<LODModel>,
		  IFormattable {
	private Symbol dynamic_type;
	static private Symbol static_type;

	private Id id;
	public static bool operator ==(LODModel x, LODModel y) { return (x.CompareTo(y) == 0); }
	public static bool operator !=(LODModel x, LODModel y) { return (x.CompareTo(y) != 0); }
	public static bool operator <(LODModel x, LODModel y) { return (x.CompareTo(y) < 0); }
	public static bool operator >(LODModel x, LODModel y) { return (x.CompareTo(y) > 0); }

	public static implicit operator Zaltario.UBase.UObject(LODModel x) { return new Zaltario.UBase.UObject(x.Id,x.DynamicType,53766315); }

	/// <summary>
	/// As with BasicModel, the resulting Model keeps URep::LODModel or a narrower Symbol as its
	/// type.
	/// </summary>
	public static implicit operator Model(LODModel x) { return new Model(x.Id,x.DynamicType,53766315); }

	public LODModel(Zaltario.UBase.Id other_id, Symbol other_type, uint cookie) {
		if (cookie==53766315) {
			id = other_id;
			dynamic_type = other_type;
		} else {
			id = new Id();
			dynamic_type = new Symbol();
		}
	}

	static LODModel() {
		static_type = new Symbol("URep::LODModel");
	}
	/// <summary>
	/// Only the true branch stamps URep::LODModel; the false branch leaves the type to the
	/// DynamicType fallback.
	/// </summary>
	public LODModel(bool unique) {
		if (unique) {
			id = new Id(true);
			dynamic_type = static_type;
		} else {
			id = new Id(false);
			dynamic_type = new Symbol();
		}
	}
	public Symbol StaticType { get { return static_type; } }
	public Symbol DynamicType {
		get {
			if (dynamic_type.IsNil) {
				return static_type;
			} else {
				return dynamic_type;
			}
		}
	}

	public Id Id { get { return id; } }
	public void Narrow(Zaltario.UBase.IObject other) {
		if (Zaltario.UBase.Inheritance.Inherits(other.DynamicType, StaticType)) {
			id = other.Id;
			dynamic_type = other.DynamicType;
		} else {
			id = new Id();
			dynamic_type = new Symbol();
		}
	}

	public void Unique() {
		id.Unique();
		dynamic_type = static_type;
	}
	public bool Nil() { return id.IsNil(); }

	public override string ToString() {
		return "[" + DynamicType.ToString() + ":" + Id.ToString() + "]";
	}
	public string ToString(string format, System.IFormatProvider provider) {
		return ToString();
	}

	/// <summary>
	/// Null and boxed values of any other struct here, including a boxed Model, give false.
	/// </summary>
	public override bool Equals(object obj) {
		if (obj == null) return false;
		try {
			LODModel c = (LODModel)obj;
			return Equals(c);
		}
		catch (System.InvalidCastException) {
			return false;
		}
	}

	public override int GetHashCode() {
		return DynamicType.GetHashCode() ^ Id.GetHashCode();
	}

	/// <summary>
	/// A LODModel converted to Model differs from a Model with the same Id, because the type is
	/// compared first.
	/// </summary>
	public int CompareTo(LODModel other) {
		if (DynamicType != other.DynamicType) {
			if (DynamicType < other.DynamicType) return -1;
			return 1;
		}
		if (Id != other.Id) {
			if (Id < other.Id) return -1;
			return 1;
		}
		return 0;
	}
	public bool Equals(LODModel other) { return CompareTo(other) == 0; }
	}
	/// <summary>
	/// Converts only to BasicModel; reaching Model needs an explicit intermediate step, since C#
	/// applies at most one user-defined conversion per implicit conversion.
	/// </summary>
	public struct Model2D : Zaltario.UBase.IObject,
		IComparable<Model2D>,
		  IEquatable<Model2D>,
		  IFormattable {
	private Symbol dynamic_type;
	static private Symbol static_type;

	private Id id;
	public static bool operator ==(Model2D x, Model2D y) { return (x.CompareTo(y) == 0); }
	public static bool operator !=(Model2D x, Model2D y) { return (x.CompareTo(y) != 0); }
	public static bool operator <(Model2D x, Model2D y) { return (x.CompareTo(y) < 0); }
	public static bool operator >(Model2D x, Model2D y) { return (x.CompareTo(y) > 0); }

	public static implicit operator Zaltario.UBase.UObject(Model2D x) { return new Zaltario.UBase.UObject(x.Id,x.DynamicType,53766315); }

	/// <summary>
	/// The BasicModel produced keeps URep::Model2D or a narrower Symbol as its type.
	/// </summary>
	public static implicit operator BasicModel(Model2D x) { return new BasicModel(x.Id,x.DynamicType,53766315); }

	public Model2D(Zaltario.UBase.Id other_id, Symbol other_type, uint cookie) {
		if (cookie==53766315) {
			id = other_id;
			dynamic_type = other_type;
		} else {
			id = new Id();
			dynamic_type = new Symbol();
		}
	}

	static Model2D() {
		static_type = new Symbol("URep::Model2D");
	}
	public Model2D(bool unique) {
		if (unique) {
			id = new Id(true);
			dynamic_type = static_type;
		} else {
			id = new Id(false);
			dynamic_type = new Symbol();
		}
	}
	public Symbol StaticType { get { return static_type; } }
	public Symbol DynamicType {
		get {
			if (dynamic_type.IsNil) {
				return static_type;
			} else {
				return dynamic_type;
			}
		}
	}

	public Id Id { get { return id; } }
	/// <summary>
	/// Checks inheritance from URep::Model2D; on failure both fields are reset to defaults.
	/// </summary>
	public void Narrow(Zaltario.UBase.IObject other) {
		if (Zaltario.UBase.Inheritance.Inherits(other.DynamicType, StaticType)) {
			id = other.Id;
			dynamic_type = other.DynamicType;
		} else {
			id = new Id();
			dynamic_type = new Symbol();
		}
	}

	public void Unique() {
		id.Unique();
		dynamic_type = static_type;
	}
	public bool Nil() { return id.IsNil(); }

	public override string ToString() {
		return "[" + DynamicType.ToString() + ":" + Id.ToString() + "]";
	}
	public string ToString(string format, System.IFormatProvider provider) {
		return ToString();
	}

	public override bool Equals(object obj) {
		if (obj == null) return false;
		try {
			Model2D c = (Model2D)obj;
			return Equals(c);
		}
		catch (System.InvalidCastException) {
			return false;
		}
	}

	/// <summary>
	/// Uses the resolved type, so Model2D values with a nil Symbol and ones holding static_type
	/// hash alike when their Ids match.
	/// </summary>
	public override int GetHashCode() {
		return DynamicType.GetHashCode() ^ Id.GetHashCode();
	}

	public int CompareTo(Model2D other) {
		if (DynamicType != other.DynamicType) {
			if (DynamicType < other.DynamicType) return -1;
			return 1;
		}
		if (Id != other.Id) {
			if (Id < other.Id) return -1;
			return 1;
		}
		return 0;
	}
	public bool Equals(Model2D other) { return CompareTo(other) == 0; }
	}
	/// <summary>
	/// Like Model, converts implicitly only to UObject.
	/// </summary>
	public struct Transparent : Zaltario.UBase.IObject,
		IComparable<Transparent>,
		  IEquatable<Transparent>,
		  IFormattable {
	private Symbol dynamic_type;
	static private Symbol static_type;

	private Id id;
	public static bool operator ==(Transparent x, Transparent y) { return (x.CompareTo(y) == 0); }
	public static bool operator !=(Transparent x, Transparent y) { return (x.CompareTo(y) != 0); }
	public static bool operator <(Transparent x, Transparent y) { return (x.CompareTo(y) < 0); }
	public static bool operator >(Transparent x, Transparent y) { return (x.CompareTo(y) > 0); }

	public static implicit operator Zaltario.UBase.UObject(Transparent x) { return new Zaltario.UBase.UObject(x.Id,x.DynamicType,53766315); }

	public Transparent(Zaltario.UBase.Id other_id, Symbol other_type, uint cookie) {
		if (cookie==53766315) {
			id = other_id;
			dynamic_type = other_type;
		} else {
			id = new Id();
			dynamic_type = new Symbol();
		}
	}

	static Transparent() {
		// Builds the Symbol that Transparent's StaticType returns and DynamicType falls back to.
		static_type = new Symbol("URep::Transparent");
	}
	public Transparent(bool unique) {
		if (unique) {
			id = new Id(true);
			dynamic_type = static_type;
		} else {
			id = new Id(false);
			dynamic_type = new Symbol();
		}
	}
	public Symbol StaticType { get { return static_type; } }
	public Symbol DynamicType {
		get {
			if (dynamic_type.IsNil) {
				return static_type;
			} else {
				return dynamic_type;
			}
		}
	}

	public Id Id { get { return id; } }
	/// <summary>
	/// Adopts other's Id and runtime type only if that type inherits from URep::Transparent.
	/// </summary>
	public void Narrow(Zaltario.UBase.IObject other) {
		if (Zaltario.UBase.Inheritance.Inherits(other.DynamicType, StaticType)) {
			id = other.Id;
			dynamic_type = other.DynamicType;
		} else {
			id = new Id();
			dynamic_type = new Symbol();
		}
	}

	public void Unique() {
		id.Unique();
		dynamic_type = static_type;
	}
	public bool Nil() { return id.IsNil(); }

	/// <summary>
	/// Type text and Id text joined by a colon inside square brackets.
	/// </summary>
	public override string ToString() {
		return "[" + DynamicType.ToString() + ":" + Id.ToString() + "]";
	}
	public string ToString(string format, System.IFormatProvider provider) {
		return ToString();
	}

	public override bool Equals(object obj) {
		if (obj == null) return false;
		try {
			Transparent c = (Transparent)obj;
			return Equals(c);
		}
		catch (System.InvalidCastException) {
			return false;
		}
	}

	public override int GetHashCode() {
		return DynamicType.GetHashCode() ^ Id.GetHashCode();
	}

	/// <summary>
	/// Ties on type fall through to the Id comparison; 0 only when both keys match.
	/// </summary>
	public int CompareTo(Transparent other) {
		if (DynamicType != other.DynamicType) {
			if (DynamicType < other.DynamicType) return -1;
			return 1;
		}
		if (Id != other.Id) {
			if (Id < other.Id) return -1;
			return 1;
		}
		return 0;
	}
	public bool Equals(Transparent other) { return CompareTo(other) == 0; }
	}
}
