/*
 * Wraps a TES read transaction together with the Schema that created it; Dispose releases only the
 * wrapped TES transaction.
 */
namespace Zaltario.UName.Naming
{
using System;
using TES = UNET.TES;
using Zaltario.UBase;

public class ReadTransaction : IDisposable {

  internal Schema _zd;
  internal UNET.TES.ReadTransaction read_xact;

  internal ReadTransaction(UNET.TES.ReadTransaction read_xact, Schema _zd) {
    this.read_xact = read_xact;
    this._zd = _zd;
  }

  public virtual void Dispose() {
    read_xact.Dispose();
  }
}
}
