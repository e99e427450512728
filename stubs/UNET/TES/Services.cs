// Stand-in for the UNET middleware: services in one process. A Server registers under its
// service name; a Client queues request bytes for it and waits for the reply, which the server
// writes only inside Serve.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using UNET.Configuration;
using UNET.Marshalling;
using UNET.Services;
using Zaltario.UBase;

namespace UNET.TES
{
  /// <summary>
  /// One remote call: the request bytes, and the reply once the server has run it (null when it
  /// could not).
  /// </summary>
  internal class Call
  {
    internal readonly byte[] Request;
    private readonly ManualResetEventSlim replied = new ManualResetEventSlim();
    private MemoryStream reply;

    internal Call(byte[] request) { Request = request; }

    internal void Reply(MemoryStream reply)
    {
      if (reply != null)
        reply.Position = 0;
      this.reply = reply;
      replied.Set();
    }

    internal Stream Wait(int timeout) { return replied.Wait(timeout) ? reply : null; }
  }

  public class Client : BaseDisposable
  {
    /// <summary>
    /// How long a call waits for its reply, in milliseconds.
    /// </summary>
    private static readonly ConfigParam requestTimeout = new ConfigParam("unet_request_timeout_ms", "10000");

    internal readonly Schema schema;
    private readonly string serviceName;
    private Server synced;

    public Client(Schema schema, string serviceName, bool flag)
    {
      this.schema = schema;
      this.serviceName = serviceName;
    }

    /// <summary>
    /// Fill the schema's tables from the service and keep them up with its commits, then run the
    /// establish handlers. Without a server of that name there is nothing to copy.
    /// </summary>
    public void Sync()
    {
      // A schema keeps one connection: this one takes the place of the one it had.
      if (schema.connection != null && schema.connection != this)
        schema.connection.Dispose();
      schema.connection = this;
      Server server = Server.Find(serviceName);
      if (server == null)
        return;
      server.schema.Subscribe(this);
      synced = server;
      schema.Established();
    }

    public ZeroedBinaryString GetAuthenticatedUser() { return new ZeroedBinaryString(Environment.UserName); }

    /// <summary>
    /// Send the request to the service. Returns the reply, or null when one-way, when no server has
    /// the name, when the server could not run the request, or when no reply came in time.
    /// </summary>
    public Stream Invoke(Stream request, bool oneway)
    {
      Server server = Server.Find(serviceName);
      if (server == null)
        return null;
      var bytes = new MemoryStream();
      request.Position = 0;
      request.CopyTo(bytes);
      var call = new Call(bytes.ToArray());
      server.calls.Add(call);
      return oneway ? null : call.Wait(int.Parse(requestTimeout.Value));
    }

    protected override void DisposeManaged()
    {
      if (synced != null)
        synced.schema.Unsubscribe(this);
    }
  }

  public abstract class Server : BaseDisposable
  {
    private static readonly Dictionary<string, Server> services = new Dictionary<string, Server>();

    internal readonly Schema schema;
    private readonly string serviceName;
    internal readonly BlockingCollection<Call> calls = new BlockingCollection<Call>();

    /// <summary>
    /// Serve the schema under serviceName; throws when that name is served already.
    /// </summary>
    public Server(Schema schema, IPEndPoint endpoint, string serviceName, string module, string schemaName, uint a, bool b)
    {
      this.schema = schema;
      this.serviceName = serviceName;
      // A schema keeps one server: this one takes the place of the one it had.
      if (schema.server != null)
        schema.server.Dispose();
      lock (services)
      {
        if (services.ContainsKey(serviceName))
          throw new InvalidOperationException("service " + serviceName + " is served already");
        services[serviceName] = this;
      }
      schema.server = this;
    }

    public Server(Schema schema, IPEndPoint endpoint, Zaltario.UCell.Cell cell, string serviceName, string module, string schemaName, uint a, bool b)
      : this(schema, endpoint, serviceName, module, schemaName, a, b) { }

    internal static Server Find(string serviceName)
    {
      Server server;
      lock (services)
        return services.TryGetValue(serviceName, out server) ? server : null;
    }

    /// <summary>
    /// Run the request for op, reading its arguments from source and writing the reply to sink;
    /// false when the operation is not this service's.
    /// </summary>
    public abstract bool Execute(Symbol op, UBinaryReader source, UBinaryWriter sink);

    /// <summary>
    /// Wait up to timeout milliseconds for a request, then run every queued one. An
    /// UpcallException from Execute leaves here after its caller got no reply.
    /// </summary>
    public void Serve(int timeout)
    {
      Call call;
      if (!calls.TryTake(out call, timeout))
        return;
      do
      {
        var reply = new MemoryStream();
        bool done = false;
        try
        {
          var source = new UBinaryReader(new MemoryStream(call.Request));
          Symbol op = default(TalreLio.Zaltario.UBase.Symbol).Unmarshall(source);
          done = Execute(op, source, new UBinaryWriter(reply));
        }
        catch (UpcallException)
        {
          call.Reply(null);
          throw;
        }
        catch (Exception)
        {
        }
        call.Reply(done ? reply : null);
      } while (calls.TryTake(out call));
    }

    /// <summary>
    /// Stop serving: the name is free again, queued calls get no reply, and the clients' data are
    /// no longer kept up.
    /// </summary>
    protected override void DisposeManaged()
    {
      lock (services)
        if (Find(serviceName) == this)
          services.Remove(serviceName);
      Call call;
      while (calls.TryTake(out call))
        call.Reply(null);
      schema.DropClients();
    }
  }

  public static class MulticastAssignment
  {
    /// <summary>
    /// The multicast group and port of a service, derived from its name.
    /// </summary>
    public static IPEndPoint AssignMcast(string serviceName)
    {
      uint hash = 2166136261;
      foreach (char c in serviceName)
        hash = (hash ^ c) * 16777619;
      return new IPEndPoint(new IPAddress(new byte[] { 239, (byte)(hash >> 16), (byte)(hash >> 8), (byte)hash }), 20000 + (int)(hash >> 24));
    }
  }

  public static class InvocationDataFactory
  {
    public static InvocationData CreateInvocationData(Client client) { return new InvocationData(); }
  }
}
