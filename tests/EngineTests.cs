/*
 * Three scenario checks run on the engine. A spider prop walks, halts to attack when it reaches
 * the goat, then walks on. A level load replaces the scene's objects while the one Controller
 * survives. A pool hands a released instance out before making another.
 */
using UnityEngine;
using Xunit;

public class EngineTests
{
	[Fact]
	public void SpiderWalksStopsOnTouchReportsHitAndWalksAgain()
	{
		Host.Load("GamePlayScene1");
		GameObject spider = Scenes.Make("Chicken Spider", new Vector3(30, 0.5f, 10));
		spider.AddComponent<BoxCollider>();
		Animation animation = spider.AddComponent<Animation>();
		animation.AddClip(new AnimationClip { name = "walk" }, "walk");
		animation.AddClip(new AnimationClip { name = "attack" }, "attack");
		spider.AddComponent<SpiderScript>();
		spider.transform.rotation = Quaternion.Euler(0, 90, 0);
		Engine.Run(0.5f);
		Assert.True(spider.transform.position.x < 29);

		// MapTests place props at (10, 11) to touch the goat where it starts, so the next frame
		// brings the contact.
		spider.transform.position = new Vector3(10, 0.5f, 11);
		Engine.Frame();
		Vector3 stopped = spider.transform.position;
		Assert.True(animation.IsPlaying("attack"));
		// The score starts at 0 (see the Lamp case in MapTests), so this one touch counted 2.
		Assert.Equal("Score: 2", GameController.SharedController().scoreLabel.text);
		// The halt lasts between 2.9 and 3.1 s: the spider is unmoved after 2.9 s and walking 0.2
		// s later.
		Engine.Run(2.9f);
		Assert.Equal(stopped, spider.transform.position);
		Engine.Run(0.2f);
		Assert.True(animation.IsPlaying("walk"));
		Assert.NotEqual(stopped, spider.transform.position);
	}

	[Fact]
	public void LoadLevelDestroysWhatIsNotKeptAndControllerStaysOne()
	{
		Host.Load("MainMenuScene");
		Controller controller = Controller.SharedController();
		controller.name = "Kept";
		GameObject menu = Host.Find("MainMenu");
		Application.LoadLevel("MainMenuScene");
		Engine.Run(0.04f);
		// With UnityEngine's equality, a destroyed object equals null even though this reference
		// is still held.
		Assert.True(menu == null);
		Assert.NotNull(Host.Find("MainMenu"));
		Assert.Same(controller, Controller.SharedController());
		// The kept one was renamed, so any object still named Controller would be the new scene's
		// second copy.
		Assert.Null(Host.Find("Controller"));
	}

	[Fact]
	public void PoolHandsReleasedInstanceOutAgain()
	{
		Engine.Reset();
		GameObject effect = new GameObject("Effect");
		effect.AddComponent<ParticleSystem>();
		GameObjectPool pool = new GameObject("Pool").AddComponent<GameObjectPool>();
		pool._poolName = "Explosions";
		pool._prefab = Engine.Prefab(effect).transform;
		Engine.Frame();
		Transform first = GameObjectPool.GetPool("Explosions").GetInstance(Vector3.one);
		pool.ReleaseInstance(first);
		// The released instance comes back first; with nothing released, the next request gets a
		// different one.
		Assert.Same(first, pool.GetInstance(Vector3.zero));
		Assert.NotSame(first, pool.GetInstance(Vector3.zero));
	}
}
