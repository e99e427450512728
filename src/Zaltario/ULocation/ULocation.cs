using System;
using System.Linq;
using Zaltario.UBase;
using Marshalling = TalreLio.Zaltario.ULocation.PerformanceData;

namespace Zaltario.ULocation
{
  /// <summary>
  /// Cell object.
  /// </summary>
  public struct Cell : Zaltario.UBase.IObject, 
                       System.IComparable<Cell>, 
                       System.IEquatable<Cell>, 
                       System.IFormattable
  {
    private Zaltario.UBase.Id     id;            // object identity
      
    /// <summary>
    /// Equality operator for this class.
    /// </summary>
    public static bool operator==(Cell x, Cell y) { return (x.CompareTo(y) == 0); }

    /// <summary>
    /// Inequality operator for this class.
    /// </summary>
    public static bool operator!=(Cell x, Cell y) { return (x.CompareTo(y) != 0); }

    /// <summary>
    /// Less than operator for this class.
    /// </summary>
    public static bool operator<(Cell x, Cell y)  { return (x.CompareTo(y) < 0); }

    /// <summary>
    /// Greater than operator for this class.
    /// </summary>
    public static bool operator>(Cell x, Cell y)  { return (x.CompareTo(y) > 0); }

    /// <summary>
    /// Convert this object into an opaque handle.
    /// </summary>
    public static implicit operator Zaltario.UBase.UObject(Cell x)
    { return new Zaltario.UBase.UObject(x.Id, x.DynamicType, 0x033468AB /* Cell.Cookie */); }

    /// <summary>
    /// Convert this object into its base class.
    /// </summary>
    public static implicit operator Zaltario.UCell.Cell(Cell x)
    { return new Zaltario.UCell.Cell(x.Id, x.DynamicType, 0x033468AB /* Cell.Cookie */); }


    private Zaltario.UBase.Symbol         dynamic_type; // dynamic (narrowed) type

    private static Zaltario.UBase.Symbol         static_type = new Zaltario.UBase.Symbol("ULocation::Cell");

    /// <summary>
    /// Construct an object from an identity and Cell type.
    /// </summary>
    /// <param name="other_id">The identity.</param>
    /// <param name="other_type">The dynamic type.</param>
    /// <param name="cookie">A value which helps avoid false construction.</param>
    public Cell(Zaltario.UBase.Id other_id, Zaltario.UBase.Symbol other_type, uint cookie)
    {
      // Any other cookie yields a nil Cell.
      if (cookie == 0x033468AB /* Cell.Cookie */)
      {
        id     = other_id;
        dynamic_type = other_type;
      }
      else
      {
        id     = new Zaltario.UBase.Id();
        dynamic_type = default(Zaltario.UBase.Symbol);
      }
    }

    /// <summary>
    /// Construct Cell object optionally given a unique id.
    /// </summary>
    /// <param name="unique">Whether to provide a unique id.</param>
    public Cell(bool unique)
    {
      // Without unique, the dynamic type stays nil and DynamicType falls back to the static type.
      if (unique)
      {
        id     = new Zaltario.UBase.Id(true);
        dynamic_type = static_type;
      }
      else
      {
        id     = new Zaltario.UBase.Id(false);
        dynamic_type = default(Zaltario.UBase.Symbol);
      }
    }


    /// <summary>
    /// Return the type of objects this object represents.
    /// </summary>
    public Zaltario.UBase.Symbol StaticType
    {
      get { return static_type; }
    }
    /// <summary>
    /// Return the dynamic type of this object.
    /// </summary>
    public Zaltario.UBase.Symbol DynamicType
    {
      get { if (dynamic_type.IsNil) return static_type; else return dynamic_type; }
    }
    /// <summary>
    /// Return the identity of the object.
    /// </summary>
    public Zaltario.UBase.Id Id
    {
      get { return id; }
    }
    
    /// <summary>
    /// Set this object to refer to another object.
    /// </summary>
    public void Narrow(Zaltario.UBase.IObject other)
    {
      if (Zaltario.UBase.Inheritance.Inherits(other.DynamicType, this.StaticType))
      {
        id           = other.Id;
        dynamic_type = other.DynamicType;
      }
      else
      {
        id           = new Zaltario.UBase.Id();
        dynamic_type = default(Zaltario.UBase.Symbol);
      }
    }
    
    /// <summary>
    /// Assign a unique identifier to this object (and dynamic type).
    /// </summary>
    public void Unique() { id.Unique(); dynamic_type = static_type; }
    /// <summary>
    /// Check whether an object is nil.
    /// </summary>
    public bool Nil() { return id.IsNil(); }

    /// <summary>
    /// Convert the object into its string representation.
    /// </summary>
    public override string ToString()
    { return "[" + DynamicType.ToString() + ":" + Id.ToString() + "]"; }

    /// <summary>
    /// Convert the object into its string representation.
    /// </summary>
    public string ToString(string format, IFormatProvider provider) { return ToString(); }

    /// <summary>
    /// Equality test on contents.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      try {
        Cell other = (Cell)obj;
        return Equals(other);
      } catch (InvalidCastException)
      {
        return false;
      }
    }

    /// <summary>
    /// Returns the hash code for this object.
    /// </summary>
    public override int GetHashCode()
    {
      // XOR of the same fields CompareTo uses, so equal Cells hash equally.
      return (DynamicType.GetHashCode() ^ Id.GetHashCode());
    }
    
    /// <summary>
    /// Full comparison implementation.
    /// Returns 0 if other is identical to this, a negative value if this is 
    /// lexicographically smaller than other, and a positive value otherwise.
    /// </summary>
    public int CompareTo(Cell other)
    {
      if (this.DynamicType != other.DynamicType)
      {
        if (this.DynamicType < other.DynamicType) return -1; else return 1;
      }
      if (this.Id != other.Id)
      { 
        if (this.Id < other.Id) return -1; else return 1;
      }
      return 0;
    }
    
    /// <summary>
    /// Equality test.
    /// </summary>
    public bool Equals(Cell other)
    {
      return (CompareTo(other) == 0);
    }
  };
  /// <summary>
  /// FallbackObject object.
  /// </summary>
  public struct FallbackObject : Zaltario.UBase.IObject, 
                                 System.IComparable<FallbackObject>, 
                                 System.IEquatable<FallbackObject>, 
                                 System.IFormattable
  {
    private Zaltario.UBase.Id     id;            // object identity
      
    /// <summary>
    /// Equality operator for this class.
    /// </summary>
    public static bool operator==(FallbackObject x, FallbackObject y) { return (x.CompareTo(y) == 0); }

    /// <summary>
    /// Inequality operator for this class.
    /// </summary>
    public static bool operator!=(FallbackObject x, FallbackObject y) { return (x.CompareTo(y) != 0); }

    /// <summary>
    /// Less than operator for this class.
    /// </summary>
    public static bool operator<(FallbackObject x, FallbackObject y)  { return (x.CompareTo(y) < 0); }

    /// <summary>
    /// Greater than operator for this class.
    /// </summary>
    public static bool operator>(FallbackObject x, FallbackObject y)  { return (x.CompareTo(y) > 0); }

    /// <summary>
    /// Convert this object into an opaque handle.
    /// </summary>
    public static implicit operator Zaltario.UBase.UObject(FallbackObject x)
    { return new Zaltario.UBase.UObject(x.Id, x.DynamicType, 0x033468AB /* FallbackObject.Cookie */); }


    private Zaltario.UBase.Symbol         dynamic_type; // dynamic (narrowed) type

    private static Zaltario.UBase.Symbol         static_type = new Zaltario.UBase.Symbol("ULocation::FallbackObject");

    /// <summary>
    /// Construct an object from an identity and FallbackObject type.
    /// </summary>
    /// <param name="other_id">The identity.</param>
    /// <param name="other_type">The dynamic type.</param>
    /// <param name="cookie">A value which helps avoid false construction.</param>
    public FallbackObject(Zaltario.UBase.Id other_id, Zaltario.UBase.Symbol other_type, uint cookie)
    {
      // Any other cookie yields a nil FallbackObject.
      if (cookie == 0x033468AB /* FallbackObject.Cookie */)
      {
        id     = other_id;
        dynamic_type = other_type;
      }
      else
      {
        id     = new Zaltario.UBase.Id();
        dynamic_type = default(Zaltario.UBase.Symbol);
      }
    }

    /// <summary>
    /// Construct FallbackObject object optionally given a unique id.
    /// </summary>
    /// <param name="unique">Whether to provide a unique id.</param>
    public FallbackObject(bool unique)
    {
      if (unique)
      {
        id     = new Zaltario.UBase.Id(true);
        dynamic_type = static_type;
      }
      else
      {
        id     = new Zaltario.UBase.Id(false);
        dynamic_type = default(Zaltario.UBase.Symbol);
      }
    }


    /// <summary>
    /// Return the type of objects this object represents.
    /// </summary>
    public Zaltario.UBase.Symbol StaticType
    {
      get { return static_type; }
    }
    /// <summary>
    /// Return the dynamic type of this object.
    /// </summary>
    public Zaltario.UBase.Symbol DynamicType
    {
      get { if (dynamic_type.IsNil) return static_type; else return dynamic_type; }
    }
    /// <summary>
    /// Return the identity of the object.
    /// </summary>
    public Zaltario.UBase.Id Id
    {
      get { return id; }
    }
    
    /// <summary>
    /// Set this object to refer to another object.
    /// </summary>
    public void Narrow(Zaltario.UBase.IObject other)
    {
      if (Zaltario.UBase.Inheritance.Inherits(other.DynamicType, this.StaticType))
      {
        id           = other.Id;
        dynamic_type = other.DynamicType;
      }
      else
      {
        id           = new Zaltario.UBase.Id();
        dynamic_type = default(Zaltario.UBase.Symbol);
      }
    }
    
    /// <summary>
    /// Assign a unique identifier to this object (and dynamic type).
    /// </summary>
    public void Unique() { id.Unique(); dynamic_type = static_type; }
    /// <summary>
    /// Check whether an object is nil.
    /// </summary>
    public bool Nil() { return id.IsNil(); }

    /// <summary>
    /// Convert the object into its string representation.
    /// </summary>
    public override string ToString()
    { return "[" + DynamicType.ToString() + ":" + Id.ToString() + "]"; }

    /// <summary>
    /// Convert the object into its string representation.
    /// </summary>
    public string ToString(string format, IFormatProvider provider) { return ToString(); }

    /// <summary>
    /// Equality test on contents.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      try {
        FallbackObject other = (FallbackObject)obj;
        return Equals(other);
      } catch (InvalidCastException)
      {
        return false;
      }
    }

    /// <summary>
    /// Returns the hash code for this object.
    /// </summary>
    public override int GetHashCode()
    {
      // Uses the same fields CompareTo uses, so equal values hash equally.
      return (DynamicType.GetHashCode() ^ Id.GetHashCode());
    }
    
    /// <summary>
    /// Full comparison implementation.
    /// Returns 0 if other is identical to this, a negative value if this is 
    /// lexicographically smaller than other, and a positive value otherwise.
    /// </summary>
    public int CompareTo(FallbackObject other)
    {
      if (this.DynamicType != other.DynamicType)
      {
        if (this.DynamicType < other.DynamicType) return -1; else return 1;
      }
      if (this.Id != other.Id)
      { 
        if (this.Id < other.Id) return -1; else return 1;
      }
      return 0;
    }
    
    /// <summary>
    /// Equality test.
    /// </summary>
    public bool Equals(FallbackObject other)
    {
      return (CompareTo(other) == 0);
    }
  };

	/// <summary>
	/// A representation of a box as represented by two vector points within a defined space.
	/// </summary>
	public struct Box
	{
		/// <summary>
		/// Coordinates that make up one corner of a location sensor's working space.
		/// </summary>
		public Zaltario.UBase.Vector3D p1_;
		/// <summary>
		/// Coordinates that make up one corner of a location sensor's working space.
		/// </summary>
		public Zaltario.UBase.Vector3D p2_;

		public Box(Zaltario.UBase.Vector3D p1_, Zaltario.UBase.Vector3D p2_)
		{
			this.p1_ = p1_;
			this.p2_ = p2_;
		}
	}


	public struct Accuracy
	{
		/// <summary>
		/// GDOP_ and stderr_ are meaningful only when valid_ is true.
		/// </summary>
		public bool valid_; // whether the accuracy element is present or absent
		public double GDOP_;  // m/u
		public double stderr_; // m/u
	  public Accuracy(bool valid_, double GDOP_, double stderr_)
	  {
	    this.valid_ = valid_;
	    this.GDOP_ = GDOP_;
	    this.stderr_ = stderr_;
	  }
	};

	public struct LocationEvent 
	{
		public Zaltario.UBase.UObject    object_;
		/// <summary>
		/// When true, the event removes the object rather than giving it a position.
		/// </summary>
		public bool                      remove_;
		public Zaltario.UBase.Position   position_;
		public System.DateTime           time_;
		public Accuracy                  accuracy_;
    public LocationEvent(Zaltario.UBase.UObject object_, bool remove_, Zaltario.UBase.Position position_, System.DateTime time_, Accuracy accuracy_) {
      this.object_ = object_;
      this.remove_ = remove_;
      this.position_ = position_;
      this.time_ = time_;
      this.accuracy_ = accuracy_;
    }
	};
	
	/// <summary>
	/// An affine transformation from one coordinate space to another.
	/// </summary>
	public struct Transform {
		public Zaltario.UBase.Vector3D offset_;
		public Zaltario.UBase.Quaternion rotate_;

    public Transform(Zaltario.UBase.Vector3D offset_, Zaltario.UBase.Quaternion rotate_) 
    { this.offset_ = offset_; this.rotate_ = rotate_; }
	};
}


namespace Zaltario.ULocation.PerformanceData
{
  internal class _Server : UNET.TES.Server
  {
    private Schema _schema;
    private Server _server;

    /// <summary>
    /// The multicast endpoint is derived from the service name, so servers using the same name
    /// share an endpoint.
    /// </summary>
    internal _Server(Schema _zd, Server _zs, string service_name) :
      base(_zd._zd, (System.Net.IPEndPoint)UNET.TES.MulticastAssignment.AssignMcast(service_name), service_name, "ULocation", "PerformanceData", 0, true)
    {
      _schema = _zd;
      _server = _zs;
    }

    internal _Server(Schema _zd, Server _zs, string service_name, Zaltario.UCell.Cell cell) :
      base(_zd._zd, (System.Net.IPEndPoint)UNET.TES.MulticastAssignment.AssignMcast(service_name), cell, service_name, "ULocation", "PerformanceData", 0, true)
    {
      _schema = _zd;
      _server = _zs;
    }

    public override bool Execute(Zaltario.UBase.Symbol _op, UNET.Marshalling.UBinaryReader _source, UNET.Marshalling.UBinaryWriter _sink)
    {
      // Only set_performance is handled; returning false lets other operations be reported as not
      // executed here.
      if (_op.ToString() == "ULocation::PerformanceData::set_performance")
      {
        Performance.RowType performance;
          // Unmarshalling order must match the wire order: the performance row first, then
          // invocation data.
          Marshalling.Performance.RowType _unmarshall_item0 = default(Marshalling.Performance.RowType);
          _unmarshall_item0.Unmarshall(_source, out performance);
        Zaltario.UBase.InvocationData _invocationData;
          TalreLio.Zaltario.UBase.InvocationData _unmarshall_item1 = default(TalreLio.Zaltario.UBase.InvocationData);
          _unmarshall_item1.Unmarshall(_source, out _invocationData);

        // Invocation data is stored on the schema before the upcall so the handler can read it
        // through _schema.
        _invocationData.Operation = _op;
        _schema.InvocationData = _invocationData;

        try
        {
          _server.set_performance(_schema, performance);
        }
        catch (Exception _e)
        {
          // Handler exceptions are wrapped so the caller sees an UpcallException with the original
          // as its inner exception.
          throw new UpcallException("Server upcall of set_performance failed", _e);
        }
        return true;

      }

      return false;
    }
  }
}
