using Zaltanix.Messaging;

namespace zaltanix.kernel {
    #region LoginEvents

    // indicates the login process failed
    public struct LoginErrorEvent : IMessageBusEvent {
        // the step of the login process that failed
        public enum Origin {
            LOGIN,
            LOAD
        }

        public Origin origin;
        public int result; // result received from server
        public int errorCode; // error code to use in case of login failing

        public LoginErrorEvent(int newResult, int newErrorCode) {
            origin = Origin.LOGIN;
            result = newResult;
            errorCode = newErrorCode;
        }

        public LoginErrorEvent(Origin newOrigin, int newErrorCode) {
            origin = newOrigin;
            result = 0;
            errorCode = newErrorCode;
        }
    }

    #endregion

    
}
