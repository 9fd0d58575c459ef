// Stand-in for the streets of the game's Unity game scenes, built in code in their plainest form: the
// parked cars at the kerbs, the street furniture by the junction, the buildings that a crash or a blast
// sets off and the landmarks with their cameras, as the mission scripts count them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Player
{
	public static class Streets
	{
		// The corner buildings stand 10 to 30 out from the junction; the kerbs run along the lanes at 7.5.
		const float Kerb = 7.5f;

		// Parked cars, two by each corner building and two by each landmark: x, z, and whether they lie
		// along x (by the player lanes) or along z. The first four are the spots ParkedCarUpgrades swaps.
		static readonly Vector3[] ParkedAt =
		{
			new Vector3(14, 0, -Kerb), new Vector3(19, 0, -Kerb), new Vector3(-14, 0, Kerb), new Vector3(-19, 0, Kerb),
			new Vector3(Kerb, 1, 14), new Vector3(Kerb, 1, 19), new Vector3(-Kerb, 1, -14), new Vector3(-Kerb, 1, -19),
			new Vector3(-38, 0, -Kerb), new Vector3(-44, 0, -Kerb), new Vector3(38, 0, Kerb), new Vector3(44, 0, Kerb),
		};

		public static void Game(ShopItemHandler.Levels level, CameraController cc)
		{
			GameObject[] parked = ParkedAt.Select(p => Parked(new Vector3(p.x, 0, p.z), p.y == 0)).ToArray();
			ParkedCarUpgrades upgrades = Build.Obj("ParkedCars").AddComponent<ParkedCarUpgrades>();
			upgrades.UpgradeListOne = new List<GameObject> { parked[0], parked[1] };
			upgrades.UpgradeListTwo = new List<GameObject> { parked[2], parked[3] };

			// The street furniture on the corners of the junction, where wrecks and blasts throw cars.
			Furniture(MissionCollider.Type.Phonebox, new Vector3(-8, 1.5f, 8), new Vector3(1.5f, 3, 1.5f));
			Furniture(MissionCollider.Type.Postbox, new Vector3(6.5f, 0.75f, -6.5f), new Vector3(1, 1.5f, 1));
			Furniture(MissionCollider.Type.Policebox, new Vector3(8, 1.5f, 8), new Vector3(1.5f, 3, 1.5f));
			MissionCollider lights = Furniture(MissionCollider.Type.TrafficLights, new Vector3(-6.5f, 2, -6.5f), new Vector3(0.5f, 4, 0.5f));
			Body(Box("Head", new Vector3(0, 2.5f, 0), new Vector3(0.8f, 1, 0.8f), lights.transform));
			MissionCollider arch = Furniture(MissionCollider.Type.Archway, new Vector3(-Kerb, 2, 13), new Vector3(1, 4, 3));
			MissionCollider over = Box("ArchwayOver", new Vector3(0, 3, 0), new Vector3(1, 2, 3), arch.transform).gameObject.AddComponent<MissionCollider>();
			over.type = MissionCollider.Type.ArchwayOver;
			over.GetComponent<Collider>().isTrigger = true;

			for (int i = 0; i < 4; i++)
				Building<InteractiveBuildingPhysicsReportMission>("Building" + (i + 1), new Vector3(i < 2 ? -20 : 20, 0, i % 2 == 0 ? -20 : 20), new Vector3(20, 8, 20), i % 2 == 1);
			if (level == ShopItemHandler.Levels.NewYork)
			{
				Building<BuildingTimeSquare>("TimeSquare", new Vector3(-42, 0, -16), new Vector3(16, 12, 12), true);
				Look(cc, CameraController.CameraId.CamTimeSquare, new Vector3(-42, 25, 15), new Vector3(-42, 6, -16));
				return;
			}
			Battersea(cc);
			for (int i = 0; i < 2; i++)
				Box("Pump" + (i + 1), new Vector3(38 + 6 * i, 1.5f, 12), new Vector3(1.5f, 3, 1.5f)).gameObject.AddComponent<DelayedExplosion>().gasStation = true;
			Look(cc, CameraController.CameraId.CamPetrolStation, new Vector3(41, 15, -10), new Vector3(41, 1.5f, 12));
		}

		// A parked car: the lane prefab standing at the kerb in no lane. Its threshold is set for the plain
		// box physics here, whose blasts give a thrown car few contacts: it burns after a blast or two.
		static GameObject Parked(Vector3 at, bool alongX)
		{
			VehicleController v = ((GameObject)Object.Instantiate(Vehicles.Prefab(VehicleType.Hatchback).gameObject, at, Quaternion.Euler(0, alongX ? 270 : 0, 0))).GetComponent<VehicleController>();
			v.isParked = true;
			v.explosionDamageThreshold = 40;
			return v.gameObject;
		}

		static BoxCollider Box(string name, Vector3 at, Vector3 size, Transform parent = null)
		{
			BoxCollider b = Games.Put<BoxCollider>(name, at, parent);
			b.size = size;
			return b;
		}

		// Kinematic until a hit lets it fall.
		static Rigidbody Body(Component c)
		{
			Rigidbody r = c.gameObject.AddComponent<Rigidbody>();
			r.isKinematic = true;
			return r;
		}

		static MissionCollider Furniture(MissionCollider.Type type, Vector3 at, Vector3 size)
		{
			BoxCollider b = Box(type.ToString(), at, size);
			Body(b);
			MissionCollider m = b.gameObject.AddComponent<MissionCollider>();
			m.type = type;
			return m;
		}

		static void Invoke(Component on, MonoBehaviour script, string method, string tag)
		{
			CollisionInvoke c = on.gameObject.AddComponent<CollisionInvoke>();
			Build.Set(c, "Invoking_Script", script);
			Build.Set(c, "Method_To_Invoke", method);
			Build.Set(c, "Tag_To_Invoke", tag);
		}

		// A still camera looking at a landmark, in its slot of the camera list.
		static void Look(CameraController cc, CameraController.CameraId id, Vector3 from, Vector3 at)
		{
			Camera c = Build.Child<Camera>(null, id.ToString());
			c.transform.position = from;
			c.transform.rotation = Quaternion.LookRotation(at - from);
			c.gameObject.AddComponent<CameraShake>();
			cc.cameraList[(int)id] = c;
		}

		// A building of two storeys that fall once anything enters the zone around it.
		static T Building<T>(string name, Vector3 at, Vector3 size, bool sequential) where T : InteractiveBuildingPhysics
		{
			T b = Build.Obj(name).AddComponent<T>();
			b.transform.position = at;
			BoxCollider zone = Box("Zone", new Vector3(0, size.y / 2, 0), size + new Vector3(2, 0, 2), b.transform);
			zone.isTrigger = true;
			BuildingPhysicsAudio audio = sequential ? b.gameObject.AddComponent<BuildingPhysicsAudioSequential>() : b.gameObject.AddComponent<BuildingPhysicsAudio>();
			Build.Set(audio, "audioSources", new[] { b.gameObject.AddComponent<AudioSource>(), b.gameObject.AddComponent<AudioSource>() });
			if (sequential) Build.Set(audio, "audioDelays", new[] { 0f, 0.4f });
			Build.Set(b, "triggers", new[] { zone.gameObject.AddComponent<BuildingPhysicsTriggerAwake>() });
			Build.Set(b, "buildingPhysicsParts", Enumerable.Range(0, 2).Select(i => Part(b.transform, i, size, audio)).ToArray());
			return b;
		}

		// A storey: a kinematic body with its push, the impact sound and the dust where it strikes a car.
		static BuildingPhysicsPart Part(Transform building, int storey, Vector3 size, BuildingPhysicsAudio audio)
		{
			BoxCollider box = Box("Storey" + (storey + 1), new Vector3(0, size.y * (storey * 2 + 1) / 4, 0), new Vector3(size.x, size.y / 2, size.z), building);
			Rigidbody r = Body(box);
			BuildingPhysicsPart p = box.gameObject.AddComponent<BuildingPhysicsPart>();
			Build.Set(p, "rigidbody", r);
			Build.Set(p, "force", new Vector3(100, 300, 100));
			Build.Set(p, "enableRandomForce", true);
			Build.Set(p, "audio", audio);
			CollisionVelocityAudio sound = box.gameObject.AddComponent<CollisionVelocityAudio>();
			Build.Set(sound, "collisionEvents", box.gameObject.AddComponent<CollisionEvents>());
			Build.Set(sound, "cachedRigidbody", r);
			Build.Set(sound, "collisionSounds", new AudioClip[2]);
			Build.Set(box.gameObject.AddComponent<ParticlesOnCollision>(), "particles", new ParticleSystem[1]);
			foreach (MonoBehaviour m in new MonoBehaviour[] { p, sound, box.GetComponent<ParticlesOnCollision>() }) Build.Fill(m);
			return p;
		}

		// Battersea: a vehicle striking it builds the pressure, then its four chimneys blow one by one
		// and each reports its landing on the ground.
		static void Battersea(CameraController cc)
		{
			BoxCollider body = Box("Battersea", new Vector3(-42, 5, -16), new Vector3(16, 10, 12));
			Building_Battersea b = body.gameObject.AddComponent<Building_Battersea>();
			Invoke(body, b, "Logic", "Vehicle");
			List<Rigidbody> chimneys = new List<Rigidbody>();
			List<GameObject> zones = new List<GameObject>();
			for (int i = 0; i < 4; i++)
			{
				BoxCollider c = Box("Chimney" + (i + 1), new Vector3(i < 2 ? -6 : 6, 7, i % 2 == 0 ? -4 : 4), new Vector3(1.5f, 4, 1.5f), body.transform);
				chimneys.Add(Body(c));
				Invoke(c, b, "HitTheDeck", "Ground");
				zones.Add(Build.Child<ParticleSystem>(c.transform, "Smoke").gameObject);
			}
			Build.Set(b, "chimneys", chimneys);
			Build.Set(b, "particleZones", zones);
			Build.Fill(b);
			Look(cc, CameraController.CameraId.CamBattersea, new Vector3(-42, 25, 15), body.transform.position);
		}
	}
}
