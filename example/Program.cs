// The start of the race: builds the race scene, then reads the player's commands from standard
// input, one a line (left, right, brake, wait N, quit), and runs the frames through the engine
// stand-in. The game's logs go to standard output; at game over the results are printed.
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		RaceScene aScene = RaceScene.Build();
		bool aIsOver = false;
		aScene.mGame.HandleGameOver += delegate { aIsOver = true; };

		string aLine;
		while (!aIsOver && (aLine = Console.ReadLine()) != null)
		{
			string[] aWords = aLine.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (aWords.Length == 0)
				continue;
			if (aWords[0] == "quit")
				break;

			switch (aWords[0])
			{
				case "left": aScene.mGame.FireTurnLeft(); break;
				case "right": aScene.mGame.FireTurnRight(); break;
				case "brake": aScene.mGame.FireBrake(); break;
				case "wait":
					int aFrames = aWords.Length > 1 ? int.Parse(aWords[1]) : 1;
					for (int i = 0; i < aFrames && !aIsOver; i++)
						Host.Step();
					break;
				default: Console.WriteLine("Unknown command: " + aLine); break;
			}
		}

		if (aIsOver)
		{
			NoStatInt aMission = NoStatManager.GetInt(NoStatManager.ConvertId("Mission_Index"));
			Console.WriteLine("Points: " + ProtocolGameOverViewController.sPoints);
			Console.WriteLine("Race time: " + ProtocolGameOverViewController.sTime.ToString("0.00"));
			Console.WriteLine("Brake count: " + ProtocolGameOverViewController.sBrakeCount);
			Console.WriteLine("High score: " + aScene.mGame.mHighScoreStat.Get());
			Console.WriteLine("High distance: " + aScene.mGame.mHighDisStat.Get());
			Console.WriteLine("Mission: " + aMission.Get() + " " + aScene.mMissionManager.mMissions[aMission.Get()].mDescription);
		}
		Host.Quit();
	}
}
