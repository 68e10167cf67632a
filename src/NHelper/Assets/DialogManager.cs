/*
 * A dialog component. Init or InitWithOKCancel fills its title, message and both button labels,
 * stores a callback object and method name, and hides or shows button2. A press sends "1" for
 * button1 or "0" for button2 to that method through SendMessage, then destroys the dialog's
 * GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garvevik
{
	// Resources の "Prefab/Dialog" に付くダイアログ
	public class DialogManager : MonoBehaviour
	{
		public Text titleText;
		public Text messageText;
		public Button button1;
		public Button button2;
		public Text buttonLabel1;
		public Text buttonLabel2;

		GameObject target;
		string method;

		// ボタン1つ (button1 だけ)
		public void Init(string title, string text, GameObject callbackTarget, string callbackMethod, string label1, string label2)
		{
			Set(title, text, callbackTarget, callbackMethod, label1, label2);
			button2.gameObject.SetActive(false);
		}

		// OK (button1) と Cancel (button2)
		public void InitWithOKCancel(string title, string text, GameObject callbackTarget, string callbackMethod, string label1, string label2)
		{
			Set(title, text, callbackTarget, callbackMethod, label1, label2);
			button2.gameObject.SetActive(true);
		}

		void Set(string title, string text, GameObject callbackTarget, string callbackMethod, string label1, string label2)
		{
			titleText.text = title;
			messageText.text = text;
			buttonLabel1.text = label1;
			buttonLabel2.text = label2;
			target = callbackTarget;
			method = callbackMethod;
			button1.onClick.AddListener(() => Close("1"));
			button2.onClick.AddListener(() => Close("0"));
		}

		void Close(string param)
		{
			// The callback is skipped when there is no target or no method name, but the dialog is
			// destroyed either way.
			if (target != null && !string.IsNullOrEmpty(method)) {
				target.SendMessage(method, param);
			}
			Destroy(gameObject);
		}
	}
}
