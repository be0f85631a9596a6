/*
 * Reads custom attributes, without inheritance, from a type, from a member named by a lambda, from
 * a constant field, or from an enum value. Every lambda overload passes only the lambda body to
 * the private Get. That method handles three body shapes: a member access, a constant (resolved as
 * the field named by its ToString, which fits enum values), and a method call. Any other shape
 * yields no attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Alririo.Reflection
{
  public static class Attributes
  {
    static readonly object[] Empty = new object[0];

    /// <summary>
    /// Passing false means attributes declared only on base classes are not returned.
    /// </summary>
    public static IEnumerable<TAttribute> Get<TAttribute, TClass>()
      => typeof(TClass).GetCustomAttributes(typeof(TAttribute), false).Cast<TAttribute>();

    public static IEnumerable<TAttribute> Get<TAttribute, TMember>(Expression<Func<TMember>> lambda)
      where TAttribute : Attribute
      => Get(typeof(TAttribute), lambda.Body).Cast<TAttribute>();

    public static IEnumerable<TAttribute> Get<TAttribute>(Expression<Action> lambda)
      where TAttribute : Attribute
      => Get(typeof(TAttribute), lambda.Body).Cast<TAttribute>();

    public static IEnumerable<TAttribute> Get<TAttribute, TClass, TMember>(Expression<Func<TClass, TMember>> lambda)
      where TAttribute : Attribute
      => Get(typeof(TAttribute), lambda.Body).Cast<TAttribute>();

    public static IEnumerable<TAttribute> Get<TAttribute, TClass>(Expression<Action<TClass>> lambda)
      where TAttribute : Attribute
      => Get(typeof(TAttribute), lambda.Body).Cast<TAttribute>();

    public static IEnumerable<TAttribute> GetConstantAttributes<TAttribute, TClass>(string constantFieldName)
      where TAttribute : Attribute
    {
      // Only const fields qualify, because IsLiteral without IsInitOnly excludes static readonly
      // fields. Single throws when no field or more than one field matches the name.
      var constField =
          typeof(TClass)
              .GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy)
              .Where(
                  fi => fi.IsLiteral && !fi.IsInitOnly && fi.Name == constantFieldName)
              .Single();
      return constField.GetCustomAttributes(typeof(TAttribute), false).Cast<TAttribute>();
    }

    public static IEnumerable<TAttribute> GetEnumAttributes<TAttribute, TEnum>(TEnum value)
      where TAttribute : Attribute
    {
      // The value's field is looked up by name. A combined flags value ("A, B") or an undefined
      // number has no such field and yields an empty result.
      var valueString = value.ToString();
      var type = value.GetType();
      var enumValueMember = type.GetField(valueString);
      if (enumValueMember != null)
      {
        return enumValueMember.GetCustomAttributes(typeof(TAttribute), inherit: false).Cast<TAttribute>();
      }

      return Enumerable.Empty<TAttribute>();
    }

    static object[] Get(this Type attributeType, Expression expression)
    {
      // For x => x.Prop the body is a MemberExpression. If it is wrapped in a conversion (such as
      // boxing to object), it falls through to Empty.
      if (expression is MemberExpression memberExpression)
        return memberExpression.Member.GetCustomAttributes(attributeType, false);

      if (expression is ConstantExpression constantExpression)
      {
        var member = constantExpression.Type.GetField(constantExpression.Value.ToString());
        if (member != null)
          return member.GetCustomAttributes(attributeType, false);
      }

      // Returns the called method's attributes, not those of its return value.
      if (expression is MethodCallExpression methodExpression)
        return methodExpression.Method.GetCustomAttributes(attributeType, false);

      return Empty;
    }
  }
}
