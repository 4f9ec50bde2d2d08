/*
 * Keeps the inherited two-state button in step with game service login, applying the current state
 * on Start and following every change until destroyed.
 */
using UnityEngine;

public class GPlusButton : MainButtonSwitchAlpha {

    private GameServiceManager gameServiceManager;

    protected override void Start() {
        base.Start();
        gameServiceManager = GameServiceManager.Get();
        // The state is set here because the handler added below only reacts to later events.
        OnLoginChange(gameServiceManager.loggedIn);

        GameServiceManager.onLoginChange += OnLoginChange;
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        GameServiceManager.onLoginChange -= OnLoginChange;
    }

    private void OnLoginChange(bool loggedIn) {
        SetState(loggedIn);
    }
}
