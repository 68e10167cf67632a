/*
 * A static wrapper over LobiRec for capture and posting. IsEnabled stays false until
 * JudgeUnsupprotedDevice runs. isRec follows only StartRecording and StopRecording, while
 * IsRecording asks LobiRec, so the two can differ after Pause.
 */
using UnityEngine;

namespace Garvevik
{
	// Lobi 録画 SDK (LobiRec) の窓口
	public static class LobiManager
	{
		public static bool isRec;
		static bool isEnabled;

		// 録画できない端末なら使わない
		public static void JudgeUnsupprotedDevice()
		{
			isEnabled = LobiRec.IsSupported();
		}

		public static bool IsEnabled()
		{
			return isEnabled;
		}

		public static void StartRecording()
		{
			LobiRec.StartCapturing();
			isRec = true;
		}

		public static void StopRecording()
		{
			LobiRec.StopCapturing();
			isRec = false;
		}

		public static bool IsRecording()
		{
			return LobiRec.IsCapturing();
		}

		// シーン移動の前に録画を止めておく
		public static void Pause()
		{
			LobiRec.PauseCapturing();
		}

		public static void ShowView(string title, string description, long score, string category, string extra)
		{
			LobiRec.PresentLobiPostWithTitle(title, description, score, category, extra);
		}
	}
}
