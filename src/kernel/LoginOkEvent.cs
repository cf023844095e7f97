using Zaltanix.Messaging;

namespace zaltanix.kernel {
    // indicates the login process succeeded
    public struct LoginOkEvent : IMessageBusEvent {
    }
}
