using UnityEngine;
using UnityEngine.UI;
public class OpeningMsbBoxOnOff : MonoBehaviour {
	public GameObject msgBox;
	public Image image;
	public Sprite on;
	public Sprite off;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (msgBox.gameObject.activeSelf) {
		image.sprite = off;
		}else{
			image.sprite = on;
		}
	}
	public void Click(){
		msgBox.gameObject.SetActive ( !msgBox.gameObject.activeSelf);

	}
}
