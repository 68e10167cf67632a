using UnityEngine;
using UnityEngine.EventSystems;

public class isTapped : MonoBehaviour, IPointerClickHandler
{
	public GameObject manager;
	float lastTappedTick = 0.0f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		lastTappedTick -= Time.deltaTime;
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (lastTappedTick <= 0) {
			manager.GetComponent<TapAreaInterface>().TappedArea ();
			lastTappedTick = 0.5f;
		}

	}
}
