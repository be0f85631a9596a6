using System;

namespace Alririo
{
  /// <summary>
  /// Something with an identity that stays the same across processes.
  /// </summary>
  public interface IEntity : IEquatable<IEntity>
  {
    Guid EntityId { get; }
  }
}
