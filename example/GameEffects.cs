// The game scenes' effect prefabs (fire, smoke, steam, sparks, explosions, fireworks, wreck debris, the
// game-over stamp bursts) and the SpecialEffectsManager that hands them out. An effect is a blank particle
// system; the short ones carry KillScript_Particles, which removes them once their particles are gone.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GameEffects
{
	public static GameObject Flames;
	public static GameObject Smoke;
	public static GameObject VehicleSmoke;
	public static GameObject LargeExplosion;
	public static GameObject SmallExplosion;
	public static GameObject Sparks;
	public static GameObject Steam;
	public static GameObject DamageItems;
	public static GameObject[] Fireworks;
	public static GameObject StampBurst;
	public static GameObject CreditsBurst;

	public static void BuildPrefabs()
	{
		Host.Asset(delegate
		{
			// Lasting effects: they burn on the object they are parented to and go with it.
			Flames = Effect("Flames", true, 0f, false);
			Steam = Effect("Steam", true, 0f, false);
			VehicleSmoke = Effect("VehicleSmoke", true, 0f, false);
			// Short effects: they remove themselves.
			Smoke = Effect("Smoke", false, 4f, true);
			LargeExplosion = Effect("LargeExplosion", false, 1.5f, true);
			SmallExplosion = Effect("SmallExplosion", false, 1f, true);
			Sparks = Effect("Sparks", false, 0.5f, true);
			DamageItems = Effect("DamageItems", false, 1.5f, true);
			Fireworks = new GameObject[] { Effect("Firework_Red", false, 2f, true), Effect("Firework_Blue", false, 2f, true) };
			StampBurst = Effect("StampBurst", false, 0.5f, true);
			CreditsBurst = Effect("CreditsBurst", false, 1f, true);
			return null;
		});
	}

	static GameObject Effect(string name, bool loop, float duration, bool removeWhenDone)
	{
		GameObject go = Build.Obj(name, null);
		ParticleSystem ps = Build.Add<ParticleSystem>(go);
		ps.loop = loop;
		ps.duration = duration;
		if (removeWhenDone)
		{
			Build.Add<KillScript_Particles>(go, "particleSystems", new List<ParticleSystem> { ps });
		}
		return go;
	}

	// The scene's SpecialEffectsManager: explosions and tap bombs reach the ground and what stands on it.
	public static SpecialEffectsManager BuildManager()
	{
		int mask = (1 << 0) | (1 << LayerMask.NameToLayer("Ground"));
		GameObject go = Build.Obj("SpecialEffectsManager", null);
		return Build.Add<SpecialEffectsManager>(go,
			"explosionMask", (LayerMask)mask,
			"firework", Fireworks,
			"flameEffect", Flames,
			"smokeEffect", Smoke,
			"smokeVehicleEffect", VehicleSmoke,
			"largeExplosion", LargeExplosion,
			"smallExplosion", SmallExplosion,
			"sparks", Sparks,
			"steam", Steam,
			"damageItems", DamageItems);
	}
}
