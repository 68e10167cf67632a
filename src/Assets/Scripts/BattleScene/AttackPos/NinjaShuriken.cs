/*
 * Wraps a RectTransform and Image so that other code can move, scale, turn, fade, show or hide a
 * shuriken sprite.
 */
using UnityEngine;

public class NinjaShuriken : MonoBehaviour {

	public RectTransform rect;
	public UnityEngine.UI.Image image;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void SetPosition(float x,float y){
		rect.anchoredPosition3D= new Vector3(x, y, 0);
	}

	public void SetTransparent(float a){
		image.color = new Color (1, 1, 1, a);
	}

	public void SetImageActive(bool flg){
		image.enabled =flg;
	}

	public void Rotate(int deg){
		// Adds deg to the current rotation, while SetRotation sets an absolute z angle.
		rect.transform.Rotate(0, 0, deg);
	}

	public void SetScale(){
		rect.localScale = new Vector3(1, 1, 1);
	}


	public void SetRotation(float deg){
		rect.eulerAngles = new Vector3 (0, 0, deg);
	}

	public float GetRotation(){
		return rect.eulerAngles.z;
	}
}
