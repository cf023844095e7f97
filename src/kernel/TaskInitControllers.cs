/*
 * Task that receives a user controller, the local player model and the main DI container by
 * injection, and completes as soon as it starts.
 */
using zaltanix.corebase.user;
using zaltanix.taskmanager;
using UnityEngine;
using Zenject;

namespace zaltanix.kernel {

    public class TaskInitControllers : Task {
        [Inject]
        private UserController userController;

        [Inject(Id = "localplayer")]
        private UserModel player;

        [Inject(Id = "MainContainer")]
        DiContainer container;

        protected override void DoStart() {
            Complete();
        }
    }

}
