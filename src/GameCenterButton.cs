/*
 * Declares a button type that adds nothing to its inherited switching behaviour.
 */
using UnityEngine;

public class GameCenterButton : MainButtonSwitchAlpha {

}
