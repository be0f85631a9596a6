/*
 * Connects a consumer, given by the options' consumer info and URI, to the engine and then raises
 * completion. Unlike the cabinet commands, which wrap failures in CommandLineException, this lets
 * any exception from ConnectConsumer propagate unwrapped.
 */
using System;
using Quanotra.Swissdec.Commands;

namespace Quanotra.Swissdec.Transmitter
{
    public class EngineConnectConsumerCommand : Command
    {
        public EngineConnectConsumerCommand(IEngineConnectConsumerOptions options, Guid engineId)
            : base(options, engineId)
        {
            ;
        }
        
        protected override void DoExecute(ICommandTarget target)
        {
			var engine = target as Engine;
			var options = this.CommandOptions;
            
			engine.ConnectConsumer(options.ConsumerInfo, options.ConsumerUri);
			
			this.RaiseCompleted(target);
        }

		private IEngineConnectConsumerOptions CommandOptions
		{
			get
			{
				return this.Options as IEngineConnectConsumerOptions;
			}
		}
    }
}
