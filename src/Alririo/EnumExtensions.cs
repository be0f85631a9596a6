using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Alririo
{
  public static class EnumExtensions
  {
    /// <summary>
    /// The text of the <see cref="DescriptionAttribute"/> of the value's member (of any of its
    /// members, where several names share the value), else the value's name.
    /// </summary>
    public static string GetDescription(this Enum self)
    {
      return self.GetType()
        .GetFields(BindingFlags.Public | BindingFlags.Static)
        .Where(field => Equals(field.GetValue(null), self))
        .Select(field => field.GetCustomAttribute<DescriptionAttribute>()?.Description)
        .FirstOrDefault(description => description != null) ?? self.ToString();
    }
  }
}
