namespace Zaltario.UBase
{
  /// <summary>A row was inserted by a committed transaction.</summary>
  public delegate void InsertEventHandler<T>(T row);

  /// <summary>A row was changed from oldRow to newRow by a committed transaction.</summary>
  public delegate void UpdateEventHandler<T>(T oldRow, T newRow);

  /// <summary>A row was deleted by a committed transaction.</summary>
  public delegate void DeleteEventHandler<T>(T row);

  /// <summary>A transaction was committed, after its row handlers ran.</summary>
  public delegate void CommitEventHandler();

  /// <summary>A client schema was connected and filled from its service.</summary>
  public delegate void EstablishEventHandler();

  /// <summary>The service behind a client schema went away, so its data are no longer kept up.</summary>
  public delegate void InvalidEventHandler();
}
