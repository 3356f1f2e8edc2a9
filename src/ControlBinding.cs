/*
 * Defines the player's named input actions on top of InControl's action set. The constructor
 * creates each action with a display name and combines the four directions into a single two-axis
 * Movement action. No devices are bound here.
 */
using System.Xml.Serialization;
using InControl;

public class ControlBinding : PlayerActionSet
{
    public PlayerAction Left;
    public PlayerAction Right;
    public PlayerAction Up;
    public PlayerAction Down;
    public PlayerAction A;
    public PlayerAction B;
    public PlayerAction X;
    public PlayerAction Y;
    public PlayerAction RightTrigger;
    public PlayerAction RightBumper;
    public PlayerAction LeftTrigger;
    public PlayerAction Start;
    public PlayerTwoAxisAction Movement;

    public ControlBinding() {
        Left = CreatePlayerAction("Left");
        Right = CreatePlayerAction("Right");
        Up = CreatePlayerAction("Up");
        Down = CreatePlayerAction("Down");
        // The letter-named actions are given role names; for example, A is "Jump/Confirm" and X is
        // "Fire".
        A = CreatePlayerAction("Jump/Confirm");
        B = CreatePlayerAction("Cancel/Skip");
        X = CreatePlayerAction("Fire");
        Y = CreatePlayerAction("Swap Weapon");
        RightTrigger = CreatePlayerAction("Aim");
        LeftTrigger = CreatePlayerAction("AltAim");
        RightBumper = CreatePlayerAction("Dash");
        Start = CreatePlayerAction("Pause/Start");

        // Movement reads Left/Right as its X axis and Up/Down as its Y axis, so it must be created
        // after those four.
        Movement = CreateTwoAxisPlayerAction(Left, Right, Up, Down);
    }
}
