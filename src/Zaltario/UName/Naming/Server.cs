/*
 * Declares the Naming service contract as an abstract class: a subclass implements every
 * operation, relating UObject handles to string names, and each operation receives the serving
 * schema.
 */
using System.Collections.Generic;
using Zaltario.UBase;

namespace Zaltario.UName.Naming
{
/// <summary>
/// A Naming service: derive from this, implement each operation, and pass it to
/// Schema.ConnectAsServer.
/// </summary>
public abstract class Server
{
    public abstract void insert_object_name(Schema schema, UObject obj, string name);
    public abstract bool try_insert_object_name(Schema schema, UObject obj, string name);
    public abstract void set_object_name(Schema schema, UObject obj, string name);
    public abstract bool try_set_object_name(Schema schema, UObject obj, string name);
    /// <summary>
    /// Being a SortedDictionary keyed by UObject, assignments carries at most one name per object,
    /// iterated in UObject order: dynamic type first, then Id.
    /// </summary>
    public abstract bool set_object_names(Schema schema, SortedDictionary<UObject, string> assignments);
    public abstract void remove_object_name(Schema schema, UObject obj, string name);
    public abstract void remove_object(Schema schema, UObject obj);
    public abstract void remove_objects(Schema schema, SortedSet<UObject> objects);
    public abstract void remove_name(Schema schema, string name);
    /// <summary>
    /// The returned set orders and deduplicates objects by UObject.CompareTo, so two handles with
    /// equal dynamic type and Id count once.
    /// </summary>
    public abstract SortedSet<UObject> get_objects(Schema schema, string name);
    public abstract SortedSet<UObject> match_objects(Schema schema, string regexp);
    public abstract SortedSet<string> get_names(Schema schema, UObject obj);
    public abstract void set_type_names(Schema schema, Symbol type, SortedDictionary<UObject, string> assignments);
}
}
