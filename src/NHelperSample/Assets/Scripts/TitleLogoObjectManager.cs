/*
 * Handles the two title logo buttons. When the network is reachable, a button schedules a method
 * 0.3 s later that calls ActualRelease, stores a click flag of 1, saves and opens a link. When
 * offline, it shows offlinePanel instead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleLogoObjectManager : MonoBehaviour
{
	public GameObject offlinePanel;
	
	private string DORTEDOR_URL = "http://www.publisher.example/";
	private string GARVEVIK_URL = "http://www.developer.example/";
	
	public void ButtonDortedorAct(){
		if(Application.internetReachability != NetworkReachability.NotReachable){
			// Invoke finds the method by its name string, so renaming DelayDortedor or
			// DelayGarvevik makes the delayed call stop running.
			Invoke("DelayDortedor",0.3f);
		}else{
			offlinePanel.SetActive(true);
			// Moving the panel to the last sibling makes it draw above the other UI objects under
			// the same parent.
			offlinePanel.transform.SetAsLastSibling();
		}
	}
	
	public void ButtonGarvevikAct(){
		if(Application.internetReachability != NetworkReachability.NotReachable){
			Invoke("DelayGarvevik",0.3f);
		}else{
			offlinePanel.SetActive(true);
			offlinePanel.transform.SetAsLastSibling();
		}
	}
	
	private void DelayDortedor(){
		SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("欢迎来到Dortedor",100);
		Garvevik.SaveDataManager.SetInt("dortedorClickFlg",1);
		Garvevik.SaveDataManager.Save();
		Application.OpenURL(DORTEDOR_URL);
	}
	
	private void DelayGarvevik(){
		SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("欢迎来到Choget",100);
		Garvevik.SaveDataManager.SetInt("garvevikClickFlg",1);
		Garvevik.SaveDataManager.Save();
		Application.OpenURL(GARVEVIK_URL);
	}
}
