using System.Collections.Generic;

namespace Zaltario.UBase
{
  /// <summary>
  /// The process-wide type hierarchy. Schemas Assert their edges and then Globalise them; only
  /// published edges count for Inherits.
  /// </summary>
  public static class Inheritance
  {
    private static readonly object sync = new object();
    private static readonly List<KeyValuePair<string, string>> staged = new List<KeyValuePair<string, string>>();
    private static readonly Dictionary<string, HashSet<string>> bases = new Dictionary<string, HashSet<string>>();

    /// <summary>
    /// Stage the edge "derived inherits baseType" until the next Globalise.
    /// </summary>
    public static void Assert(string derived, string baseType)
    {
      lock (sync)
        staged.Add(new KeyValuePair<string, string>(derived, baseType));
    }

    /// <summary>
    /// Publish every staged edge.
    /// </summary>
    public static void Globalise()
    {
      lock (sync)
      {
        foreach (var edge in staged)
        {
          HashSet<string> direct;
          if (!bases.TryGetValue(edge.Key, out direct))
            bases[edge.Key] = direct = new HashSet<string>();
          direct.Add(edge.Value);
        }
        staged.Clear();
      }
    }

    /// <summary>
    /// True when derived is baseType or reaches it through published edges; false for a nil derived.
    /// </summary>
    public static bool Inherits(Symbol derived, Symbol baseType)
    {
      if (derived.IsNil)
        return false;
      string target = baseType.ToString();
      var seen = new HashSet<string>();
      var todo = new Stack<string>();
      todo.Push(derived.ToString());
      lock (sync)
        while (todo.Count > 0)
        {
          string type = todo.Pop();
          if (type == target)
            return true;
          HashSet<string> direct;
          if (seen.Add(type) && bases.TryGetValue(type, out direct))
            foreach (string b in direct)
              todo.Push(b);
        }
      return false;
    }
  }
}
