/*
 * Models accounting periods as a date pinned to a fixed day. Year moves any date to the last day
 * of its year, and Month moves it to the first day of its month. A shared Unknwon instance holds
 * DateTime.MinValue. A Year equals only another Year of the same year, and a Month equals only a
 * Month of the same year and month, so a Year never equals a Month.
 */
using System;

namespace Elm
{
  public abstract class AccountingPeriod
  {
    public AccountingPeriod(DateTime value)
    {
      this.Value = value;
    }

    public DateTime Value { get; }

    /// <summary>
    /// Both constructors set the date to the last day of the year, so any two dates in the same
    /// year build equal Year values that print as four digits.
    /// </summary>
    public sealed class Year : AccountingPeriod, IEquatable<Year>
    {
      public Year(int year)
        : base(new DateTime(year, 12, 31))
      {
      }

      public Year(DateTime value)
        : base(new DateTime(value.Year, 12, 31))
      {
      }

      public override string ToString() => this.Value.ToString("yyyy");

      public override int GetHashCode()
      {
        return this.Value.Year.GetHashCode();
      }

      public sealed override bool Equals(object obj)
      {
        return this.Equals(obj as Year);
      }

      public bool Equals(Year other)
      {
        if (other != null)
        {
          return other.Value.Year == this.Value.Year;
        }
        else
        {
          return false;
        }
      }
    }

    /// <summary>
    /// Day and time are dropped, so day 15 and day 1 of the same month give the same Value, equal
    /// instances and the same yyyy-MM text.
    /// </summary>
    public sealed class Month : AccountingPeriod, IEquatable<Month>
    {
      public Month(DateTime value)
        : base(new DateTime(value.Year, value.Month, 1))
      {
      }

      public override string ToString() => this.Value.ToString("yyyy-MM");

      public override int GetHashCode()
      {
        return this.Value.Year.GetHashCode() ^ this.Value.Month.GetHashCode();
      }

      public sealed override bool Equals(object obj)
      {
        return this.Equals(obj as Month);
      }

      public bool Equals(Month other)
      {
        if (other != null)
        {
          return (other.Value.Year == this.Value.Year) && (other.Value.Month == this.Value.Month);
        }
        else
        {
          return false;
        }
      }
    }

    public static readonly AccountingPeriod Unknwon = new UnknownPeriod();

    /// <summary>
    /// Keeps object's reference equality, so only the Unknwon instance equals itself; its text is
    /// the year of DateTime.MinValue, printed as 0001.
    /// </summary>
    private class UnknownPeriod : AccountingPeriod
    {
      public UnknownPeriod()
        : base(DateTime.MinValue)
      {
      }

      public override string ToString()
      {
        return this.Value.ToString("yyyy");
      }
    }
  }
}
