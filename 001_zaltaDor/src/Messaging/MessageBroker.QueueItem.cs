namespace Messaging {
    internal partial class MessageBroker {
        public delegate void QueueItem();
    }
}
