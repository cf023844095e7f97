using Zaltanix.Messaging;

namespace zaltanix.corebase {
    // indicates the local user data got out of sync with the server
    public struct SyncErrorEvent : IMessageBusEvent {
    }
}
