/*
 * Plays sound effect 9, passing 0.7 as the second argument.
 */
using UnityEngine;

public class StartButton : MonoBehaviour {

    private static void Activate()
    {
		SoundPlayer.Instance.PlaySE( 9 ,0.7f );
    }
}
