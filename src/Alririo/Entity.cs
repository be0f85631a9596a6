using System;
using Newtonsoft.Json;

namespace Alririo
{
  /// <summary>
  /// Base of the entities: equality and hash go by <see cref="EntityId"/>. Serializable, since
  /// entities (events, commands) cross .NET remoting.
  /// </summary>
  [Serializable]
  public abstract class Entity : IEntity
  {
    /// <summary>
    /// A new entity with a new id.
    /// </summary>
    protected Entity()
      : this(Guid.NewGuid())
    {
    }

    /// <summary>
    /// An entity with a known id, e.g. one read back from its serialized form.
    /// </summary>
    protected Entity(Guid entityId)
    {
      EntityId = entityId;
    }

    [JsonProperty]
    public Guid EntityId { get; private set; }

    public virtual bool Equals(IEntity other)
    {
      if (ReferenceEquals(other, null))
      {
        return false;
      }
      return ReferenceEquals(this, other) || EntityId == other.EntityId;
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as IEntity);
    }

    public override int GetHashCode()
    {
      return EntityId.GetHashCode();
    }

    public override string ToString()
    {
      return $"{GetType().Name}[{EntityId:N}]";
    }
  }
}
