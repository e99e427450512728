// Stand-in for the UNET middleware's configuration: a setting is the environment variable of
// its name, read at each access, else its default.
using System;

namespace UNET.Configuration
{
  public class ConfigParam
  {
    private readonly string name;
    private readonly string defaultValue;

    public ConfigParam(string name, string defaultValue)
    {
      this.name = name;
      this.defaultValue = defaultValue;
    }

    public string Value { get { return Environment.GetEnvironmentVariable(name) ?? defaultValue; } }

    /// <summary>
    /// "1", "true", "yes" and "on" (any case) are true; anything else is false.
    /// </summary>
    public bool ValueAsBoolean
    {
      get
      {
        switch (Value.Trim().ToLowerInvariant())
        {
          case "1": case "true": case "yes": case "on": return true;
          default: return false;
        }
      }
    }
  }
}
