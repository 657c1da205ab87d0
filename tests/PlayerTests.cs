using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : World
{
	[Fact]
	public void P1_walk_and_sprint_drive_the_animator()
	{
		Level();
		var pc = Player();
		var anim = pc.GetComponent<Animator>();
		Hold(10, KeyCode.W);
		float walk = anim.GetFloat("speed");
		Assert.True(walk > 0.5f && HackAndSlashCamera.pc_walk);
		Hold(60, new[] { KeyCode.W, KeyCode.LeftShift });
		Assert.True(anim.GetFloat("speed") > walk + 1);
		Hold(5, KeyCode.D);
		Assert.True(anim.GetFloat("strafe") > 0.3f);
		UnityHost.Frames(120);
		Assert.False(HackAndSlashCamera.pc_walk);
	}
}
