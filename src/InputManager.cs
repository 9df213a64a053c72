/*
 * Wraps Unity's legacy Input for gameplay. Every control returns zero or false while the game is
 * paused or not running, so callers need no pause checks of their own. Axes come from the named
 * Input Manager axes, and buttons use held or just-pressed checks on fixed keys and mouse buttons.
 */
using UnityEngine;
using GameS;

public class InputManager
{
    public static float   Horizontal
    {
        get
        {
            if (!GameManager.Instance.isPause && GameManager.Instance.isGame)
                return Input.GetAxis("Horizontal");
            return 0;
        }
    }
    public static float   Vertical
    {
        get
        {
            if                     (!GameManager.Instance.isPause && GameManager.Instance.isGame)
                return Input.GetAxis("Vertical");
            return 0;
        }
    }
    public static float   MouseX
    {
        get
        {
            if                     (!GameManager.Instance.isPause && GameManager.Instance.isGame)
                return Input.GetAxis("Mouse X");
            return 0;
        }
    }
    public static float   MouseY
    {
        get
        {
            if                     (!GameManager.Instance.isPause && GameManager.Instance.isGame)
                return Input.GetAxis("Mouse Y");
            return 0;
        }
    }

    /// <summary>
    /// Attack is true every frame the left button is held, while AttackClick is true only on the
    /// frame it goes down.
    /// </summary>
    public static bool    Attack         => !GameManager.Instance.isPause && GameManager.Instance.isGame && Input.GetMouseButton(0);
    public static bool    AttackClick    => !GameManager.Instance.isPause && GameManager.Instance.isGame && Input.GetMouseButtonDown(0);
    /// <summary>
    /// Pause ignores isPause, so Escape can both pause and unpause as long as a game is running.
    /// </summary>
    public static bool    Pause          => GameManager.Instance.isGame   && Input.GetKeyDown(KeyCode.Escape);
    public static bool    Jump           => !GameManager.Instance.isPause && GameManager.Instance.isGame && Input.GetKeyDown(KeyCode.Space);
    public static bool    Run            => !GameManager.Instance.isPause && GameManager.Instance.isGame && Input.GetKey(KeyCode.LeftShift);
    public static bool    ChangePos      => !GameManager.Instance.isPause && GameManager.Instance.isGame && Input.GetKeyDown(KeyCode.C);
    public static bool    Interactive    => !GameManager.Instance.isPause && GameManager.Instance.isGame && Input.GetKeyDown(KeyCode.E);
    /// <summary>
    /// InteractiveHold reads the same left button as Attack, so both are true together.
    /// </summary>
    public static bool    InteractiveHold=> !GameManager.Instance.isPause && GameManager.Instance.isGame && Input.GetMouseButton(0);   
    public static bool    Mouse1         => !GameManager.Instance.isPause && GameManager.Instance.isGame && Input.GetMouseButtonDown(1);
    public static bool    Poop            => !GameManager.Instance.isPause && GameManager.Instance.isGame && Input.GetKeyDown(KeyCode.Q);
}
