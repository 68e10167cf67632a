using UnityEngine;

//アプリ中断時にローカル通知を登録するクラス
public class PushScheduler : MonoBehaviour {

	public void OnApplicationPause(bool isPause){
		if (isPause) {
			// CyPush must be on this same GameObject, because GetComponent returns null otherwise.
			CyPush cyPush = GetComponent<CyPush>();
			System.DateTime now = System.DateTime.UtcNow;
			// Cancelling first means each pause replaces the pending reminders rather than adding
			// more.
			cyPush.CancelAllLocalNotification();

			string[] pushTexts;
			if (SystemManagerSingleton.clearCount >= 48) {
				// Once clearCount reaches 48, the set is a truncated random float and no longer
				// depends on progress.
				pushTexts = GetPushText((int)UnityEngine.Random.Range(0f, 9f - Mathf.Epsilon));
			} else {
				// There is one set per six clears. For example, clearCount 13 gives Floor(13/6f) =
				// 2, so case 2 is used, and clearCount 47 gives case 7.
				pushTexts = GetPushText((int)Mathf.Floor(SystemManagerSingleton.clearCount / 6f));
			}

			// The set's first, second and third lines go out in that order, at 24, 48 and 72 hours
			// after the UtcNow taken at pause.
			cyPush.ScheduleLocalNotification(pushTexts[0], now.AddHours(24), "24h", 1);
			cyPush.ScheduleLocalNotification(pushTexts[1], now.AddHours(48), "48h", 2);
			cyPush.ScheduleLocalNotification(pushTexts[2], now.AddHours(72), "72h", 3);
			SystemManagerSingleton.debugText += "\n Cypush";
		} else {
			CyPush cyPush = GetComponent<CyPush>();
			cyPush.CancelAllLocalNotification();
		}
	}

	//章ごとの通知文言
	private string[] GetPushText(int id){
		// An id outside 0 to 8 matches no case, so all three entries stay null.
		string[] texts = new string[3];
		switch (id) {
		case 0:
			texts[0] = "骑士「哈哈， 我的力量变强了吧？ 」";
			texts[1] = "骑士「史莱姆一直不出现的话， 会惹大姐头生气的…」";
			texts[2] = "骑士「史莱姆先生请回来吧 拜托了＞＜」";
			break;
		case 1:
			texts[0] = "魔女「你们， 赶紧给我去找史莱姆！ 」";
			texts[1] = "魔女「哼， 难道是我的估算错误了吗？ 」";
			texts[2] = "魔女「我、我才没有希望他快点回来什么的！ 」";
			break;
		case 2:
			texts[0] = "弓箭手「……好闲……」";
			texts[1] = "弓箭手「可恶的史莱姆…逃跑了吗…？ ";
			texts[2] = "弓箭手「史莱姆会来、不会来、会来、不会来、会来…」";
			break;
		case 3:
			texts[0] = "小丑「绅士们女士们！ 狂欢马上要开始咯！ 」";
			texts[1] = "小丑（好像缺了点什么啊…）";
			texts[2] = "小丑「练习一下手技杂耍吧…」";
			break;
		case 4:
			texts[0] = "圣骑士「今天也是和平的一天呢。 」";
			texts[1] = "圣骑士「那个史莱姆、本来是很好的消遣的说…。 」";
			texts[2] = "圣骑士「难道不回来了吗…。 」";
			break;
		case 5:
			texts[0] = "忍者「好闲…」";
			texts[1] = "忍者「咻！\u3000咻！」";
			texts[2] = "忍者「应该回城里吗…」";
			break;
		case 6:
			texts[0] = "炸弹人「这个炸弹、做的真好」";
			texts[1] = "炸弹人「好想让其他人来看看」";
			texts[2] = "炸弹人「史莱姆…\u3000！ 原来、是梦吗…。 」";
			break;
		case 7:
			texts[0] = "贤者「我一直很享受孤独…」";
			texts[1] = "贤者「………」";
			texts[2] = "贤者「偶尔来一次也是可以允许的…？ ";
			break;
		case 8:
			texts[0] = "魔王「哈哈哈、该死的勇者、终于被我打败了吗！ ";
			texts[1] = "魔王「口感不好…。 正因为这样最近人类才…。 」";
			texts[2] = "魔王「该死的勇者…\u3000你打算一直无聊地追着我跑吗…？";
			break;
		}
		return texts;
	}
}
