using System;

namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// Some piece of data that also provides substitution for one ore more older versions.
  /// </summary>
  public interface ISubstitution : ISwissdecData, IEquatable<ISwissdecData>
  {
    /// <summary>
    /// The ID of the (direct) predecessor for which this document invalidates the predecessor's
    /// states with state kind Accepted. Read that again, because it is important: the predecessor
    /// might have multiple states attached to it (because several of them got sent in the meantime).
    /// Those are all invalidated, except for state kind ProcessFinished (like certificates etc.).
    /// </summary>
    string PredecessorIdWithAcceptedState { get; }
  }
}
