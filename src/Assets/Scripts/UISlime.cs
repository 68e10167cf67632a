/*
 * At start, reparents this object under _parent and centres it. Each frame, it sets its sibling
 * index to _parent's own index minus one.
 */
using UnityEngine;

public class UISlime : MonoBehaviour {

	private RectTransform rectComponent;
	public Transform _parent;

	void Start(){
		transform.parent = _parent;

        rectComponent = gameObject.transform.GetComponent<RectTransform> ();
		rectComponent.anchoredPosition = new Vector3 (0,0,0);
	}

	void Update(){
		transform.SetSiblingIndex (_parent.GetSiblingIndex () - 1);
	}
}
