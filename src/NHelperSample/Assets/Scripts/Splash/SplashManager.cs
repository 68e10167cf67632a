/*
 * Runs a splash sequence on the object's SpriteRenderer. Awake makes the sprite fully transparent
 * and reads the next scene name from the SplashSetting resource. Update then steps a phase
 * machine: fade in over FadeDuration, hold for StayDuration, fade out, then load that scene.
 * CurTime resets at each phase change. The ColorRatio computed in one frame is applied to the
 * sprite at the start of the next frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garvevik
{
	public class SplashManager : MonoBehaviour
	{
		public enum Phase{
			INIT = 0,
			FADE_IN,
			STAY,
			FADE_OUT,
			LOAD_NEXT_SCENE
		}

		float FadeDuration = 2f;
		float StayDuration = 1.5f;
		private SpriteRenderer m_SpriteRenderer;
		//生存時間
		private float CurTime;
		private float ColorRatio;
		//パブリック変数でフィールドから遷移させたい先を指定する
		public static string TitleSceneName;
		private Phase m_Phase;

		private void Awake(){
			SetResolution();
			m_SpriteRenderer = GetComponent<SpriteRenderer>();
			m_SpriteRenderer.color = new Color(0, 0, 0, 0);
			CurTime = 0;
			m_Phase = Phase.INIT;

			SplashSetting md = Resources.Load<SplashSetting>("SplashSetting");
			// TitleSceneName is static, so every instance and any other caller shares the last
			// value loaded here.
			TitleSceneName = md.TitleSceneName;
			LobiManager.JudgeUnsupprotedDevice();
		}

		private void Start(){
			if(Application.platform == RuntimePlatform.IPhonePlayer){
				string appId = "YOUR_ZUCKS_APP_ID";
				string conversionCode = "YOUR_ZUCKS_CONVERSION_CODE";
				ZucksMeasurePlugin.setConversionWithcode(appId, conversionCode);
			}
		}

		private void SetResolution(){
		}

		// Update is called once per frame
		private void Update()
		{
			//INITでタッチしてもスルー
			//スプラッシュ画面
			if (m_Phase != Phase.INIT && Input.touchCount > 0)
			{
				// Also excludes FADE_IN, so a finished touch skips ahead only during STAY,
				// FADE_OUT or the load phase.
				if (Input.GetTouch(0).phase == TouchPhase.Ended && m_Phase != Phase.FADE_IN && m_Phase != Phase.INIT)
				{
					m_Phase = Phase.LOAD_NEXT_SCENE;
				}
			}

			CurTime += Time.deltaTime;
			m_SpriteRenderer.color = Color.white * ColorRatio;

			switch (m_Phase)
			{
			case Phase.INIT:
				m_Phase = Phase.FADE_IN;			
				break;
			case Phase.FADE_IN:
				// Example with FadeDuration 2: after 0.5 s, ColorRatio is 0.25, so the sprite
				// becomes white scaled by 0.25 in every channel, alpha included.
				ColorRatio = CurTime / FadeDuration;

				//足りている場合
				if (CurTime > FadeDuration)
				{
					CurTime = 0;
					m_Phase = Phase.STAY;
				}
				break;
			case Phase.STAY:
				ColorRatio = 1.0f;

				//足りている場合
				if (CurTime > StayDuration)
				{
					CurTime = 0;
					m_Phase = Phase.FADE_OUT;
				}
				break;
			case Phase.FADE_OUT:
				// Runs from 1 down toward 0; with FadeDuration 2, at CurTime 1.5 the ratio is
				// 0.25.
				ColorRatio = (FadeDuration - CurTime) / FadeDuration;

				//足りている場合
				if (CurTime > FadeDuration)
				{								
					CurTime = 0;
					m_Phase = Phase.LOAD_NEXT_SCENE;
				}
				break;
			case Phase.LOAD_NEXT_SCENE:
				//TitleSceneNameがnullだったらエラーを出しておく
				if(string.IsNullOrEmpty(TitleSceneName)){
					Debug.LogError("NextScene is Null.");
					return;
				}
				// This case never changes the phase, so LoadLevel is requested again on each frame
				// until the scene switches.
				Application.LoadLevel(TitleSceneName);
				break;
			}
		}
	}
}
