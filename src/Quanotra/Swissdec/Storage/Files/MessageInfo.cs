namespace Quanotra.Swissdec.Storage.Files
{
	public sealed class MessageInfo
	{
		/// <summary>
		/// Gets the message id.
		/// </summary>
		private readonly MessageId id;

		public MessageInfo(MessageId id)
		{
			this.id = id;
		}

		/// <summary>
		/// Gets the message identifier.
		/// </summary>
		/// <value>The message identifier.</value>
		public MessageId Id => this.id;

		/// <summary>
		/// location is ignored; only a different id yields a new instance.
		/// </summary>
		public MessageInfo With(MessageId id = null, IStoreLeafLocation location = null)
		{
			var newId = id ?? this.Id;

			if (newId == this.Id)
			{
				return this;
			}

			return new MessageInfo(newId);
		}

		public override string ToString()
		{
			return string.Format("{0}[{1}]", this.GetType().Name, this.Id);
		}
	}
}
