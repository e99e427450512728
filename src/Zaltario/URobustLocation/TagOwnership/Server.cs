using System.Collections.Generic;

namespace Zaltario.URobustLocation.TagOwnership
{
  /// <summary>
  /// A TagOwnership service: derive from this, implement each operation, and pass it to
  /// Schema.ConnectAsServer.
  /// </summary>
  public abstract class Server
  {
    public abstract bool assert_fixing (Schema schema, global::Zaltario.UBase.UObject tag, global::Zaltario.UBase.UObject owner, global::Zaltario.UBase.Vector3D offset);
    public abstract bool assert_fixing_batch (Schema schema, List<TagIsFixedToObject.RowType> batch);
    public abstract bool retract_fixings_by_owner (Schema schema, global::Zaltario.UBase.UObject owner);
    public abstract bool retract_fixing_by_tag (Schema schema, global::Zaltario.UBase.UObject tag);
  }
}
