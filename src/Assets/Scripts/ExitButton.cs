/*
 * Exit quits the running player application; the Unity editor ignores this call.
 */
using UnityEngine;

public class ExitButton : MonoBehaviour
{
    public void Exit()
    {
        Application.Quit();
    }
}
