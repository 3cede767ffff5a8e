// Plays through the main menu and one map on the engine stand-in, printing what the screen shows.
using System;
using UnityEngine;

public static class Program
{
	static void Show(string step)
	{
		Console.WriteLine("== " + step + " (" + Application.loadedLevelName + ", " + Time.time.ToString("0.00") + " s)");
		foreach (UILabel label in Scenes.labels)
			if (label && label.gameObject.activeInHierarchy && label.text != "")
				Console.WriteLine("   " + label.name + ": " + label.text.Replace("\n", " / "));
	}

	static void Send(string target, string message, object value)
	{
		GameObject.Find(target).SendMessage(message, value);
	}

	public static void Main()
	{
		Application.platform = RuntimePlatform.IPhonePlayer;
		SystemInfo.operatingSystem = "iPhone OS 7.0";
		Engine.AddScene("MainMenuScene", Scenes.MainMenu);
		Engine.AddScene("GamePlayScene1", Scenes.GamePlay);
		Application.LoadLevel("MainMenuScene");
		Engine.Run(0.5f);
		Show("main menu");
		Console.WriteLine("   Loading shown: " + (GameObject.Find("Loading") != null) + ", Normal shown: " + (GameObject.Find("Normal") != null));

		Send("Map1Button", "OnClick", null);
		Console.WriteLine("   tapped Map1Button; Loading shown: " + (GameObject.Find("Loading") != null));
		Engine.Run(0.1f);
		Show("map loaded");
		Engine.Run(7f);
		Show("loading label gone, camera spin over: " + !Camera.main.GetComponent<CameraScript>().startingRotation);

		var stick = new MovingJoystick { joystickAxis = new Vector2(0, 1), joystickValue = new Vector2(0, 6) };
		Send("GameController", "On_JoystickMoveStart", stick);
		UILabel bonus = GameController.SharedController().bonusLabel;
		string shown = "";
		for (int i = 0; i < 100 && shown != "Barrel +1"; i++)
		{
			Send("GameController", "On_JoystickMove", stick);
			Engine.Frame();
			if (bonus.gameObject.activeSelf && bonus.text != shown)
				Show("running, the goat hits something at " + GoatController.SharedController().transform.position);
			shown = bonus.gameObject.activeSelf ? bonus.text : shown;
		}
		Send("GameController", "On_JoystickMoveEnd", stick);
		Engine.Run(1.5f);
		Show("joystick released, goat " + GoatController.SharedController().State);

		Input.Press(KeyCode.B);
		for (int i = 0; i < 6; i++)
		{
			Show(i == 0 ? "B pressed, dynamite placed" : "dynamite counting");
			Engine.Run(1f);
		}
		Engine.Run(1.5f);
		Show("dynamite exploded, barrel pushed to " + GameObject.Find("Barrel").transform.position);

		while (GameObject.Find("MsgLabel") == null || !GameObject.Find("MsgLabel").GetComponent<UILabel>().text.StartsWith("Time is up"))
			Engine.Frame();
		Show("clock ran out, goat " + GoatController.SharedController().State);

		Send("HomeButton", "OnClick", null);
		Engine.Run(0.5f);
		Show("back in the main menu");
	}
}
