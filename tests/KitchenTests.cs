using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs J29-J36: toaster, microwave, stove, sink, drinks, coffee machine, vending, water purifier.</summary>
public class KitchenTests : GameTest
{
	static Transform Level => Find("Robby").transform;
	static AudioSource SoundSource => Find("Jungang/Sounds").GetComponent<AudioSource>();
	static bool Played(SoriJongryu sound) => SoundSource.playedOneShots.Any(c => c.name == sound.ToString());

	/// <summary>Picks a prop (at an offset from its pivot), carries its pivot to a point and keeps holding it.</summary>
	static void Carry(Component item, Vector3 to, Vector3 grab = default(Vector3))
	{
		Press(item.transform.position + grab);
		Vector3 offset = Camera.main.ScreenToWorldPoint(Input.mousePosition) - item.transform.position;
		DragTo(to + offset);
	}

	static void Drop(Component item, Vector3 to, Vector3 grab = default(Vector3))
	{
		Carry(item, to, grab);
		Release();
	}

	static Animation Clips(GameObject go, params (string name, string evt)[] clips)
	{
		var anim = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		foreach (var (name, evt) in clips)
		{
			var clip = new AnimationClip(name, 0.5f);
			if (evt != null) clip.AddEvent(new AnimationEvent { time = 0.5f, functionName = evt });
			anim.AddClip(clip, name);
		}
		return anim;
	}

	[Fact]
	public void ToasterCooksTwoToastsAndATakenToastFallsAgain()
	{
		StartGame();
		Toaster toaster = null;
		ToastLever lever = null;
		Toast a = null, b = null;
		Engine.Build(() =>
		{
			GameObject go = Scenes.Obj("ToastMachine", Level, new Vector3(0f, 0f, -2f), typeof(SpriteRenderer), typeof(Toaster));
			Scenes.Box(go, 1.2f, 0.8f);
			toaster = go.GetComponent<Toaster>();
			// The push clip ends with SetOn, the pull clip with SetOff (animation events).
			toaster.anim = Clips(go, ("ToasterPush", "SetOn"), ("ToasterPull", "SetOff"));
			toaster.holderA = Scenes.Obj("HolderA", go.transform, new Vector3(-0.2f, 0.3f, -0.1f)).transform;
			toaster.holderB = Scenes.Obj("HolderB", go.transform, new Vector3(0.2f, 0.3f, -0.1f)).transform;
			lever = Scenes.Button<ToastLever>("Lever", go.transform, new Vector3(0.9f, 0f, -0.1f));
			lever.transform.localScale = Vector3.one * 0.4f;
			lever.toaster = toaster;
			a = Scenes.Prop<Toast>("ToastA", Level, new Vector3(-3f, -1.25f, 0f), 0.5f, 0.5f);
			b = Scenes.Prop<Toast>("ToastB", Level, new Vector3(-4f, -1.25f, 0f), 0.5f, 0.5f);
			a.cookedToast = b.cookedToast = Scenes.Sprite("CookedToast");
			a.UseAutoBgParent = b.UseAutoBgParent = true;
		});
		Engine.Step();
		Drop(a, new Vector3(0f, 0.3f, 0f));
		Drop(b, new Vector3(0f, 0.3f, 0f));
		Assert.Same(toaster.holderA, a.transform.parent);
		Assert.Same(toaster.holderB, b.transform.parent);
		Engine.Run(1f);
		Assert.Equal(toaster.holderA.position, a.transform.position);

		Tap(lever.transform.position);
		Assert.True(Played(SoriJongryu.ToaterDown) && toaster.anim.IsPlaying("ToasterPush"));
		Engine.Run(2.4f);
		Assert.True(toaster.isOn);
		Assert.NotSame(a.cookedToast, a.GetComponent<SpriteRenderer>().sprite);
		Engine.Run(0.2f);
		Assert.Same(a.cookedToast, a.GetComponent<SpriteRenderer>().sprite);
		Assert.Same(b.cookedToast, b.GetComponent<SpriteRenderer>().sprite);
		Assert.True(Played(SoriJongryu.ToasterUp) && toaster.anim.IsPlaying("ToasterPull"));
		Assert.NotNull(Find("ClothesWear(Clone)"));
		Engine.Run(1f);
		Assert.False(toaster.isOn);

		// Taken out, the toast falls back onto the ground and takes its depth from the floor.
		Drop(a, new Vector3(-3f, 2f, 0f));
		Engine.Run(1f);
		Assert.Same(Level, a.transform.parent);
		Assert.Equal(-1.25f, a.transform.position.y, 3);
		Assert.Equal(0f, a.transform.position.z, 3);
	}

	[Fact]
	public void MicrowaveCooksTheFoodInsideWithOneSmokeAndOpens()
	{
		StartGame();
		MicroWave microwave = null;
		MicrowaveDoor door = null;
		MicroWaveButton button = null;
		ArmsUpMount food = null;
		Engine.Build(() =>
		{
			GameObject go = Scenes.Obj("MicroWave", Level, new Vector3(0f, 1f, -2f), typeof(SpriteRenderer), typeof(MicroWave));
			Scenes.Box(go, 2f, 1.2f);
			microwave = go.GetComponent<MicroWave>();
			microwave.lightImg = Scenes.Obj("Light", go.transform, Vector3.zero).transform;
			microwave.lightImg.gameObject.SetActive(false);
			GameObject holder = Scenes.Obj("Holder", go.transform, new Vector3(0f, -0.3f, -0.1f), typeof(Rigidbody2D), typeof(MicroWaveHolder));
			holder.GetComponent<MicroWaveHolder>().m_CanOrder = false;
			microwave.holder = holder.transform;
			// The door stands open to the left; the food holder shows only while it is open.
			door = Scenes.Button<MicrowaveDoor>("Door", go.transform, new Vector3(0f, 0f, -0.3f));
			door.OnTrs = Scenes.Obj("Opened", door.transform, Vector3.zero).transform;
			door.OffTrs = Scenes.Obj("Closed", door.transform, Vector3.zero).transform;
			door.OffTrs.gameObject.SetActive(false);
			door.isOpen = true;
			door.closedScale = new Vector2(2f, 1.2f);
			door.openedOffset = new Vector2(-1.3f, 0f);
			door.openedScale = new Vector2(0.6f, 1.2f);
			door.GetComponent<BoxCollider2D>().offset = door.openedOffset;
			door.GetComponent<BoxCollider2D>().size = door.openedScale;
			door.gravityList = new System.Collections.Generic.List<Transform> { holder.transform };
			microwave.microWaveDoor = door;
			button = Scenes.Button<MicroWaveButton>("Button", go.transform, new Vector3(1.3f, 0f, -0.1f));
			button.transform.localScale = Vector3.one * 0.4f;
			button.btnImg = Scenes.Obj("ButtonOn", button.transform, Vector3.zero).transform;
			button.btnImg.gameObject.SetActive(false);
			button.microwave = microwave;
			microwave.microButton = button;
			food = Scenes.Prop<ArmsUpMount>("Food", Level, new Vector3(-4f, -1.25f, 0f), 0.5f, 0.5f);
			food.gameObject.AddComponent<PantryFood>();
		});
		Engine.Step();
		Drop(food, new Vector3(0f, 0.8f, 0f));
		Assert.Same(microwave.holder, food.transform.parent);
		// With the door open the button does nothing.
		Tap(button.transform.position);
		Assert.False(microwave.isOn);

		for (int cook = 0; cook < 2; cook++)
		{
			Tap(door.transform.position + new Vector3(-1.3f, 0f, 0f));
			Assert.False(door.isOpen || food.gameObject.activeInHierarchy);
			Tap(button.transform.position);
			Assert.True(microwave.isOn && microwave.lightImg.gameObject.activeSelf);
			Engine.Run(2.1f);
			Assert.False(microwave.isOn);
			Assert.True(door.isOpen);
			Assert.True(food.gameObject.activeInHierarchy);
			ParticleCook smoke = Assert.Single(food.GetComponentsInChildren<ParticleCook>());
			Assert.False(smoke.isTempHigh);
		}
	}
}
