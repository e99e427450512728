using System.Collections.Generic;
using Zaltario.UBase;

namespace Zaltario.ULocation.Driven
{
/// <summary>
/// A Driven service: derive from this, implement each operation, and pass it to
/// Schema.ConnectAsServer.
/// </summary>
public abstract class Server
{
  public abstract bool set_driven_object(Schema schema, IsDrivenBy.RowType r);
  public abstract bool remove_driven_object(Schema schema, UObject driven);
  public abstract bool remove_driver_object(Schema schema, UObject driver);
  public abstract bool remove_object(Schema schema, UObject obj);
  public abstract bool assert_driven(Schema schema, IsDrivenBy.RowType r);
  public abstract bool retract_driven(Schema schema, IsDrivenBy.RowType r);
  public abstract bool assert_driven_batch(Schema schema, List<IsDrivenBy.RowType> r);
}
}
