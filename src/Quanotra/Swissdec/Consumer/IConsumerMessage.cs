// The consumer services (Paul, Sua) and the cabinets exchange the same bus messages:
// IConsumerMessage is another name of Quanotra.Swissdec.Messages.IMessage, so an
// Epic<IMessage, IMessage> plugs into a service that takes Epic<IConsumerMessage, IConsumerMessage>.
global using IConsumerMessage = Quanotra.Swissdec.Messages.IMessage;
