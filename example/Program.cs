// The start: does the host's part for one level. It sets the scene build list, loads the level
// (a floor), instantiates the player as the scene would, then steps one frame per line of standard
// input, holding the keys the line names (for example "W LeftShift"; an empty line holds none).
using System;
using System.Linq;
using UnityEngine;

UnityHost.SetScenes("menu", "scene2h");
UnityHost.SceneLoaded = index =>
{
	if (index != 1) return;
	var floor = new GameObject("FLOOR");
	floor.AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
	floor.transform.position = new Vector3(0, -0.5f, 0);
};
// The menu scene, run first in the game, leaves the keyboard scheme chosen on a first start.
if (!PlayerPrefs.HasKey("c_keyboard")) PlayerPrefs.SetInt("c_keyboard", 1);
UnityHost.LoadScene(1);
var player = UnityEngine.Object.Instantiate(Resources.Load("PC") as GameObject);
var anim = player.GetComponent<Animator>();

string line;
while ((line = Console.ReadLine()) != null)
{
	UnityHost.ReleaseAll();
	foreach (var key in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
		UnityHost.Press(Enum.Parse<KeyCode>(key, true));
	UnityHost.Step();
	Console.WriteLine($"speed {anim.GetFloat("speed"):F3}  strafe {anim.GetFloat("strafe"):F3}  flashlight {(screen_UI._light ? "on" : "off")}");
}
