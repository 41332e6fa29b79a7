using System.Collections.Generic;

namespace Messaging {
    internal partial class MessageBroker {
        public List<string> messages;
        private MessageBroker.QueueItem queueItem;
        public object payload;

        public void AddItem(MessageBroker.QueueItem value) {
            // Delegate combination: adding the same handler twice makes it run twice.
            queueItem += value;
        }

        /// <summary>
        /// Removes one occurrence only; removing an absent handler does nothing.
        /// </summary>
        public void RemoveItem(MessageBroker.QueueItem value) {
            queueItem -= value;
        }
    }
}
