using Zaltanix.Messaging;

namespace zaltanix.kernel {
    #region LoginEvents

    // indicates the login process failed
    public struct LoginErrorEvent : IMessageBusEvent {
        public int result; // result received from server
        public int errorCode; // error code to use in case of login failing

        public LoginErrorEvent(int newResult, int newErrorCode) {
            result = newResult;
            errorCode = newErrorCode;
        }
    }

    #endregion

    
}
