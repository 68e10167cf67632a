using System;
using System.IO;
using SlimePlayer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// Starts the player in-process on a data folder of its own and collects what it prints.
	public class Launch
	{
		public readonly StringWriter Output = new StringWriter();
		public readonly Player Player;
		public readonly string Data;

		public Launch(string scene = "Splash", string data = null, string server = null, string stage = null, int seed = 1)
		{
			// A fresh folder per launch keeps saves apart; the game's statics are shared, which is
			// why the assembly runs its tests one at a time.
			Data = data ?? Path.Combine(Path.GetTempPath(), "slime-test-" + Guid.NewGuid().ToString("N"));
			Player = new Player(Output) { Scene = scene, DataDir = Data, Stage = stage, Seed = seed };
			if (server != null) Player.Server = server;
			Player.Start();
		}

		/// Runs commands (one a line) and gives what they printed.
		public string Run(string commands)
		{
			// Only what these commands print is returned, not earlier output.
			int from = Output.GetStringBuilder().Length;
			// ';' is the separator, so no command can hold one.
			Player.Run(commands.Replace(";", "\n"));
			return Output.ToString().Substring(from);
		}

		/// Quits and starts again on the same data, as a second launch of the app.
		public Launch Again(string scene = "Splash", string server = null) { return new Launch(scene, Data, server); }

		public static T One<T>() where T : UnityEngine.Object
		{
			T[] all = UnityEngine.Object.FindObjectsOfType<T>();
			Assert.Single(all);
			return all[0];
		}
	}
}
