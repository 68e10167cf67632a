/*
 * Draws an immediate-mode GUI button that loads "first_scene" when pressed.
 */
using UnityEngine;

public class Back : MonoBehaviour {

    void OnGUI()
    {
        if (GUI.Button(new Rect(10, 10, 600, 100), "Back"))
        {
            Application.LoadLevel("first_scene");
        }
    }
}
