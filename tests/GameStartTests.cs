using UnityEngine;
using Xunit;

// The engine is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameStartTests
{
	// GameManager.Start in the menu scene.
	[Fact]
	public void StartCountsThePlayAndShowsTheMainMenu()
	{
		Scene.Start();
		GameManager gm = Scene.Start(false);

		Assert.Contains("This is your 2 play!", Scene.Log);
		Assert.Contains("i\ttotalplays\t2", System.IO.File.ReadAllText("PlayerPrefs.txt"));
		Assert.Equal(1, gm.selectedVehicle);
		Assert.Equal("red", gm.selectedColour);
		Assert.Equal("RootUI(Clone)", gm.UIContain.name);
		Assert.Equal(1, gm.UIContain.transform.childCount);
		Assert.Equal("MainMenu_Prefab(Clone)", gm.UIContain.transform.GetChild(0).name);
		Assert.Contains("Banner shown", Scene.Log);
		Assert.True(StateManager.backscreenAvailable);
	}
}
