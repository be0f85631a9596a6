namespace Alririo.ComponentModel
{
  /// <summary>
  /// The result of a reverse tag lookup: a tag, or null when no tag matched.
  /// </summary>
  public struct RTagValue<TEnum>
    where TEnum : struct
  {
    readonly TEnum? value;

    public RTagValue(TEnum? value)
    {
      this.value = value;
    }

    public bool IsNull { get { return !this.value.HasValue; } }

    /// <summary>
    /// The tag; throws InvalidOperationException when IsNull.
    /// </summary>
    public TEnum Value { get { return this.value.Value; } }

    public static implicit operator TEnum(RTagValue<TEnum> source)
    {
      return source.Value;
    }

    public override string ToString()
    {
      return this.IsNull ? "null" : this.value.Value.ToString();
    }
  }
}
