using UnityEngine;
using Xunit;

public class ComponentTests
{
	static AspectToFOV CameraWithCurves(float aspect)
	{
		GameObject go = new GameObject("Camera");
		go.AddComponent<Camera>().aspect = aspect;
		AspectToFOV fit = go.AddComponent<AspectToFOV>();
		// Aspect 1.5 sits midway: fov 50 and size 5; at 1.75 the tests expect fov 45 and size 4.5.
		fit.aspectToFOV = new AnimationCurve(new Keyframe(1, 60), new Keyframe(2, 40));
		fit.aspectToSize = new AnimationCurve(new Keyframe(1, 6), new Keyframe(2, 4));
		return fit;
	}

	[Fact]
	public void AspectToFOVFollowsTheCurvesAtTheCameraAspect()
	{
		AspectToFOV fit = CameraWithCurves(1.5f);
		fit.gameObject.SendMessage("Start");
		Assert.Equal(50, fit.camera.fov, 3);
		Assert.Equal(5, fit.camera.orthographicSize, 3);

		// A change of 0.005 is too small to refit, so the fov stays 50.
		fit.camera.aspect = 1.505f;
		Scene.Frame(fit);
		Assert.Equal(50, fit.camera.fov, 3);

		fit.camera.aspect = 1.75f;
		Scene.Frame(fit);
		Assert.Equal(45, fit.camera.fov, 3);
		Assert.Equal(4.5f, fit.camera.orthographicSize, 3);
	}

	[Theory]
	[InlineData(RuntimePlatform.IPhonePlayer, true, false)]
	[InlineData(RuntimePlatform.IPhonePlayer, false, true)]
	[InlineData(RuntimePlatform.LinuxPlayer, true, true)]
	public void AspectToFOVDisablesItselfOnlyOnTheIPhoneWithAutoDisable(RuntimePlatform platform, bool autoDisable, bool followsLaterAspects)
	{
		AspectToFOV fit = CameraWithCurves(1.5f);
		fit.autoDisable = autoDisable;
		// The platform counts only while Start runs; later frames run as Linux, so whether the
		// component disables itself is settled in Start.
		Application.platform = platform;
		fit.gameObject.SendMessage("Start");
		Application.platform = RuntimePlatform.LinuxPlayer;

		fit.camera.aspect = 2;
		Scene.Frame(fit);
		Assert.Equal(followsLaterAspects, fit.enabled);
		Assert.Equal(followsLaterAspects ? 40 : 50, fit.camera.fov, 3);
	}

	[Fact]
	public void IDMapStringIntMapsBothWaysAndLogsUnknownIDs()
	{
		IDMapStringInt map = Scene.Load<IDMapStringInt>(m => m.achievementIDMap = new[]
		{
			new IDMapStringInt.IDMapEntry { gameId = "first_win", mappedId = 101 },
			new IDMapStringInt.IDMapEntry { gameId = "sharpshooter", mappedId = 102 }
		});
		Assert.Equal(102, map.GetMappedIDFromGameID("sharpshooter"));
		Assert.Equal("first_win", map.GetGameIDFromMappedID(101));

		int unknownID = 0;
		string unknownGameID = null;
		string errors = Scene.Errors(() =>
		{
			unknownID = map.GetMappedIDFromGameID("nobody");
			unknownGameID = map.GetGameIDFromMappedID(7);
		});
		// Unknown IDs come back as -1 and the empty string, with an error naming each.
		Assert.Equal(-1, unknownID);
		Assert.Equal(string.Empty, unknownGameID);
		Assert.Contains("nobody", errors);
		Assert.Contains("7", errors);
	}

	[Fact]
	public void IDMapStringStringMapsBothWaysAndPassesUnknownIDsThrough()
	{
		IDMapStringString map = Scene.Load<IDMapStringString>(m => m.achievementIDMap = new[]
		{
			new IDMapStringString.IDMapEntry { gameId = "first_win", mappedId = "com.example.first_win" }
		});
		Assert.Equal("com.example.first_win", map.GetMappedIDFromGameID("first_win"));
		Assert.Equal("first_win", map.GetGameIDFromMappedID("com.example.first_win"));
		Assert.Equal("nobody", map.GetMappedIDFromGameID("nobody"));
		Assert.Equal("com.example.nobody", map.GetGameIDFromMappedID("com.example.nobody"));
	}

	[Fact]
	public void ImpactSoundPlaysByImpactForceOnTheObjectsAudioSource()
	{
		GameObject go = new GameObject("Crate");
		AudioSource source = go.AddComponent<AudioSource>();
		ImpactSound impact = go.AddComponent<ImpactSound>();
		impact.impactSound = new AudioClip { name = "thud" };
		impact.minVolumeImpactForce = 2;
		impact.maxVolumeImpactForce = 12;
		go.SendMessage("Start");

		// Volume is (force - min) / (max - min), held to 0..1: force 7 gives 5 / 10 = 0.5, 30
		// gives 1, 0 gives 0.
		float[,] forceToVolume = { { 7, 0.5f }, { 12, 1 }, { 30, 1 }, { 2, 0 }, { 0, 0 } };
		for (int i = 0; i < forceToVolume.GetLength(0); i++)
		{
			source.lastClip = null;
			go.SendMessage("OnCollisionEnter", new Collision { impactForceSum = new Vector3(0, forceToVolume[i, 0], 0) });
			Assert.Same(impact.impactSound, source.lastClip);
			Assert.Equal(forceToVolume[i, 1], source.lastVolume, 3);
		}

		// A trigger plays at full volume whatever the force range.
		go.SendMessage("OnTriggerEnter", new Collider());
		Assert.Equal(1, source.lastVolume);
	}
}
