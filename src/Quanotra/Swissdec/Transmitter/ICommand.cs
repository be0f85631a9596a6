/*
 * A disposable entity command that names its target by entity id, carries a name and a context
 * object, and can be executed against a target, chained with a follow-up action, or used to raise
 * an error on a target.
 */
using Alririo;

using System;

namespace Quanotra.Swissdec.Transmitter
{
	public interface ICommand : IEntity, IDisposable
	{
		Guid TargetEntityId
		{
			get;
		}

		string Name
		{
			get;
		}

		object Context
		{
			get;
		}

		void Execute(ICommandTarget target);
		void ContinueWith(ICommandTarget target, Action action);
		void RaiseError(ICommandTarget target, Exception e);
	}
}
