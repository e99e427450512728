/*
 * Extends ReadTransaction with a TES write transaction used by Commit, Rollback and Dispose; the
 * base read handle is null, hence the overridden Dispose.
 */
namespace Zaltario.UName.Naming
{
using TES = UNET.TES;
using Zaltario.UBase;

public class WriteTransaction : ReadTransaction {

  internal UNET.TES.WriteTransaction write_xact;

  internal WriteTransaction(UNET.TES.WriteTransaction write_xact, Schema _zd) :
    base(null, _zd) {
    this.write_xact = write_xact;
  }

  public override void Dispose() {
    write_xact.Dispose();
  }

  public void Commit() {
    write_xact.Commit();
  }

  public void Rollback() {
    write_xact.Rollback();
  }
}
}
