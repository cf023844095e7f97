/*
 * Wraps the friend-related server calls: invite, accept, cancel, remove, refresh and send gift.
 * Each method creates its call object through the injected CallFactory, fills in the request
 * fields and starts the call with a success handler and a failure handler. The handlers forward to
 * the caller's callbacks and pass the call's errorCode on failure. Either callback may be null,
 * and a null callback is skipped.
 */
using System;
using Zaltanix.Messaging;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.friends;
using zaltanix.coreserver.controllers;
using Zenject;

namespace zaltanix.corebase
{
    public class FriendsSystem
    {
        [Inject] private IMessageBus messageBus;
        
        [Inject] private ServerTimeController serverTime ;
        
        [Inject]
        private CallFactory _callFactory;
    
    public void InviteFriend(string fullNick, Action onSuccess, Action<int> onFailure)
    {
        CallInvite call = _callFactory.Create<CallInvite>();
        call.FullNick = fullNick;
        call.Call(callObject =>
            {
                // Success passes nothing back from the call object and only signals completion.
                onSuccess?.Invoke();
            },
            callObject =>
            {
                onFailure?.Invoke(callObject.errorCode);
            });
    }

    public void AcceptFriend(string fullNick, string messageId, Action onSuccess, Action<int> onFailure)
    {
        CallAccept call = _callFactory.Create<CallAccept>();
        call.FullNick = fullNick;
        // Both the nick and the messageId are set before Call starts the request.
        call.MessageId = messageId;
        call.Call(callObject =>
            {
                onSuccess?.Invoke();
            },
            callObject =>
            {
                onFailure?.Invoke(callObject.errorCode);
            });
    }

    public void CancelFriend(string fullNick, string messageId, Action onSuccess, Action<int> onFailure)
    {
        CallCancel call = _callFactory.Create<CallCancel>();
        call.FullNick = fullNick;
        call.MessageId = messageId;
        call.Call(callObject =>
            {
                onSuccess?.Invoke();
            },
            callObject =>
            {
                onFailure?.Invoke(callObject.errorCode);
            });
    }

    /// <summary>
    /// Removal takes an array of nicks instead of a single one, so several friends can go in one
    /// call.
    /// </summary>
    public void DeleteFriends(string[] friendsFullNicks, Action onSuccess, Action<int> onFailure)
    {
        CallRemove call = _callFactory.Create<CallRemove>();
        call.FriendsNicks = friendsFullNicks;
        call.Call(callObject =>
            {
                onSuccess?.Invoke();
            },
            callObject =>
            {
                onFailure?.Invoke(callObject.errorCode);
            });
    }

    public void RefreshFriends(Action onSuccess, Action<int> onFailure)
    {
        // This request carries no fields, and success reports nothing back beyond invoking
        // onSuccess.
        CallRefresh call = _callFactory.Create<CallRefresh>();
        call.Call(callObject =>
            {
                onSuccess?.Invoke();
            },
            callObject =>
            {
                onFailure?.Invoke(callObject.errorCode);
            });
    }

    public void SendGift(string fullNick, Action onSuccess, Action<int> onFailure)
    {
        CallSendGift call = _callFactory.Create<CallSendGift>();
        call.FullNick = fullNick;
        call.Call(callObject =>
            {
                onSuccess?.Invoke();
            },
            callObject =>
            {
                onFailure?.Invoke(callObject.errorCode);
            });
    }
}
}
