// Stand-in for the game's vehicle prefabs (Resources "Vehicles/<Type>"), built in code in their plainest
// form: a body the lanes move, the controller its type uses, and its type's own script with the parts
// and numbers that script reads; blank art.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using V = VehicleType;

namespace Player
{
	public static class Vehicles
	{
		// The layer MonsterTruckPhysics crushes vehicles on.
		const int Layer = 9;

		// Free traffic every game allows (Coach and Truck are named by missions and sold by no shop item),
		// and the vehicles the shop sells: every priced one and the free items ThreeWheeler and Bus.
		public static readonly V[] Free = { V.Hatchback, V.Micro, V.Taxi, V.WhiteVan, V.Coach, V.Truck };
		public static readonly V[] Sold = Enumerable.Range(0, (int)V.MAX).Select(i => (V)i)
			.Where(v => ShopPrices.GetVehiclePrice(v, false) > 0 || v == V.Bus || v == V.ThreeWheeler).ToArray();
		// The sold vehicles a game adds to its free traffic when they are selected.
		public static V[] Shop { get { return Sold.Except(Free).ToArray(); } }

		static readonly Dictionary<V, float> Lengths = new Dictionary<V, float> {
			{ V.Bike, 2 }, { V.ThreeWheeler, 3 }, { V.Micro, 3 }, { V.Limo, 6 }, { V.LimoDark, 6 }, { V.Tank, 6 }, { V.Digger, 6 }, { V.JetCar, 6 },
			{ V.MonsterTruck, 5 }, { V.Bus, 10 }, { V.Coach, 10 }, { V.Truck, 8 }, { V.Transporter, 12 }, { V.FuelTanker, 10 }, { V.BigRig, 14 },
			{ V.FireEngine, 8 }, { V.CementMixer, 7 }, { V.FireworksTruck, 7 }, { V.AdTruck, 7 } };
		static readonly V[] Emergency = { V.Police, V.Ambulance, V.FireEngine, V.AmericanPolice };

		public static void Register()
		{
			foreach (V v in Free.Concat(Sold))
				Host.RegisterAsset("Vehicles/" + v, () => Vehicle(v));
		}

		public static VehicleController Prefab(V type) { return ((GameObject)Host.Asset("Vehicles/" + type)).GetComponent<VehicleController>(); }

		static T Part<T>(Transform parent, string name, Vector3 at) where T : Component
		{
			T c = (T)(object)Build.Make(typeof(T), name, parent);
			c.transform.localPosition = at;
			return c;
		}

		// A vehicle prefab: a body the lanes move and that slides to a halt once wrecked, a box collider,
		// wheels, indicators, its controller and its type's parts.
		static GameObject Vehicle(V type)
		{
			float length = Lengths.ContainsKey(type) ? Lengths[type] : 4;
			bool heavy = length >= 7;
			GameObject g = Build.Obj(type.ToString(), null, "Vehicle");
			g.layer = Layer;
			Rigidbody r = g.AddComponent<Rigidbody>();
			r.mass = heavy ? 40 : 10;
			r.drag = 0.5f;
			BoxCollider box = g.AddComponent<BoxCollider>();
			box.size = new Vector3(2, heavy ? 3 : 1.5f, length);
			box.center = new Vector3(0, box.size.y / 2, 0);
			g.AddComponent<MeshRenderer>();
			g.AddComponent<AudioSource>();
			Games.Lamps(g.transform, "wheel", 4);
			g.AddComponent<IndicatorFlasher>().indicatorLights = Games.Lamps(g.transform, "Indicator", 2);
			VehicleController v = Controller(g, type);
			if (type == V.Hatchback || type == V.WhiteVan || type == V.Limo)
				g.AddComponent<VehicleColours>().colours = new List<Color> { Color.red, Color.blue, Color.white };
			v.type = type;
			v.accelerationType = heavy ? VehicleController.AccelerationType.Heavy : type == V.JetCar ? VehicleController.AccelerationType.Jet
				: type == V.Tank || type == V.Tractor || type == V.Digger ? VehicleController.AccelerationType.Tractor_Tank
				: type == V.Sports || type == V.SuperLuxury ? VehicleController.AccelerationType.Sports : VehicleController.AccelerationType.General;
			v.explosionType = heavy ? VehicleController.ExplosionType.Large : VehicleController.ExplosionType.Small;
			v.maxPoints = heavy ? 200 : 100;
			v.minPoints = 10;
			Build.Set(v, "playValue", heavy ? 60 : 38);
			v.BannedLevels = new List<ShopItemHandler.Levels>();
			Parts(v, box);
			return Build.Fill(v, "indicatorFlasher", "audioSource", "AS_custom", "customMusic", "headlightFlasher").gameObject;
		}

		static VehicleController Controller(GameObject g, V type)
		{
			if (type == V.Taxi || type == V.YellowCab)
			{
				g.AddComponent<HeadlightFlasher>().headlights = Games.Lamps(g.transform, "Headlight", 2);
				return g.AddComponent<TaxiController>();
			}
			if (type == V.BigRig) return g.AddComponent<BigRigController>();
			if (type == V.MonsterTruck) return g.AddComponent<MonsterTruckController>();
			if (!Emergency.Contains(type)) return g.AddComponent<VehicleController>();
			EmergencyVehicleController e = g.AddComponent<EmergencyVehicleController>();
			Build.Set(e, "isEmergencyVehicle", true);
			e.service = type == V.Ambulance ? EmergencyVehicleController.EMERGENCY_SERVICE.AMBULANCE
				: type == V.FireEngine ? EmergencyVehicleController.EMERGENCY_SERVICE.FIRE : EmergencyVehicleController.EMERGENCY_SERVICE.POLICE;
			EmergencyLightFlasher f = g.AddComponent<EmergencyLightFlasher>();
			f.redLights = Games.Lamps(g.transform, "Red", 1);
			f.blueLights = Games.Lamps(g.transform, "Blue", 1);
			return e;
		}

		// The type's own script and the parts it moves, above or beside the body so they touch nothing.
		static void Parts(VehicleController v, BoxCollider box)
		{
			Transform t = v.transform;
			float top = box.size.y + 0.1f, front = box.size.z / 2;
			switch (v.type)
			{
				case V.Tank:
					TankVengence tank = v.gameObject.AddComponent<TankVengence>();
					tank.turret = Part<Transform>(t, "Turret", new Vector3(0, top, 0));
					tank.muzzleFlash = Part<MeshRenderer>(tank.turret, "MuzzleFlash", new Vector3(0, 0, 3));
					break;
				case V.Digger:
					DiggerController digger = Part<MeshRenderer>(t, "Scoop", new Vector3(0, 1, front + 1)).gameObject.AddComponent<DiggerController>();
					digger.speed = 40;
					digger.delay = 0.5f;
					digger.time = 1;
					digger.maxDigs = 3;
					break;
				case V.FireworksTruck:
					FireworksTruckController fireworks = v.gameObject.AddComponent<FireworksTruckController>();
					fireworks.minExplodeTime = 1;
					fireworks.maxExplodeTime = 2;
					fireworks.force = 2000;
					Build.Set(fireworks, "fireworks", Enumerable.Range(1, 3).Select(i =>
					{
						AudioSource a = Part<AudioSource>(t, "Firework" + i, new Vector3(0, top, i - 2));
						Part<ParticleSystem>(a.transform, "Sparks", Vector3.zero).enableEmission = false;
						return a.gameObject;
					}).ToArray());
					Build.Fill(Build.Set(fireworks, "audio_whistles", new AudioClip[2]));
					break;
				case V.IceCreamVan:
					Rigidbody ball = Part<Rigidbody>(t, "Ball", new Vector3(0, top + 1, 0));
					ball.isKinematic = true;
					ball.mass = 1;
					ball.gameObject.AddComponent<SphereCollider>().radius = 1;
					v.gameObject.AddComponent<IceCreamController>().rigidBall = ball;
					break;
				case V.JetCar:
					JetcarController jet = v.gameObject.AddComponent<JetcarController>();
					foreach (string side in new[] { "left", "right" })
					{
						AudioSource rocket = Part<AudioSource>(t, side + "Tank", new Vector3(side == "left" ? -1.6f : 1.6f, 1, 0));
						Build.Set(jet, "go_" + side + "Tank", rocket.gameObject);
						Build.Set(jet, "trans_" + side + "Flame", Part<MeshRenderer>(rocket.transform, side + "Flame", new Vector3(0, 0, -2)).transform);
					}
					jet.GO_AudioSource = Part<AudioSource>(t, "EngineLoop", Vector3.zero).gameObject;
					break;
				case V.Transporter:
					TransporterController transporter = v.gameObject.AddComponent<TransporterController>();
					transporter.transportedCars = Enumerable.Range(0, 2).Select(i =>
					{
						Rigidbody car = Part<Rigidbody>(t, "CargoCar" + (i + 1), new Vector3(0, top + 0.75f, i * 8 - 4));
						car.isKinematic = true;
						car.mass = 10;
						car.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 1.5f, 4);
						return car;
					}).ToList();
					transporter.transporterBeams = Enumerable.Range(1, 2).Select(i => Part<MeshRenderer>(t, "Beam" + i, new Vector3(0, top, -front + i)).gameObject).ToList();
					break;
				case V.CementMixer:
					Rigidbody drum = Part<Rigidbody>(t, "Drum", new Vector3(0, top + 1.5f, -1));
					drum.isKinematic = true;
					drum.mass = 40;
					CapsuleCollider cc = drum.gameObject.AddComponent<CapsuleCollider>();
					cc.radius = 1.4f;
					cc.height = 5;
					cc.direction = 2;
					Part<ParticleSystem>(drum.transform, "Dust", Vector3.zero);
					v.gameObject.AddComponent<CementMixerController>().transMixer = drum.transform;
					break;
				case V.BigRig:
					// The trailer rides on the rig's body until a crash: the rig's box then shrinks to the cab,
					// the bounds' size.
					BoxCollider trailer = Part<BoxCollider>(t, "Trailer", new Vector3(0, box.center.y, -2.5f));
					trailer.size = new Vector3(2, box.size.y, 9);
					((BigRigController)v).trailerCollider = trailer;
					Build.Set(v, "trailer", trailer.gameObject);
					Build.Set(v, "mainBoxCollider", box);
					Build.Set(v, "truckWithTrailerDetachedColliderBounds", new Bounds(new Vector3(0, box.center.y, 4.5f), new Vector3(2, box.size.y, 5)));
					break;
				case V.MonsterTruck:
					Build.Set(v, "rigidbody", v.GetComponent<Rigidbody>());
					Build.Set(v, "physicsTruck", Host.MakeAsset(PhysicsTruck));
					break;
			}
		}

		// The monster truck's free physics copy: a body resting on four wheels that drive by a constant
		// torque, and rays from the front that halt them at obstacles and at other monster trucks.
		static GameObject PhysicsTruck()
		{
			GameObject g = Build.Obj("MonsterTruckPhysics");
			MonsterTruckPhysics p = g.AddComponent<MonsterTruckPhysics>();
			Rigidbody body = Part<Rigidbody>(g.transform, "Body", new Vector3(0, 1, 0));
			body.mass = 40;
			body.gameObject.AddComponent<BoxCollider>().size = new Vector3(3, 2, 5);
			List<MonsterTruckRigidbody> parts = new List<MonsterTruckRigidbody> { Build.Set(body.gameObject.AddComponent<MonsterTruckRigidbody>(), "rigidbody", body) };
			List<MonsterTruckWheels> wheels = new List<MonsterTruckWheels>();
			for (int i = 0; i < 4; i++)
			{
				Rigidbody w = Part<Rigidbody>(g.transform, "Wheel" + (i + 1), new Vector3(i < 2 ? -2.6f : 2.6f, 1, i % 2 == 0 ? -1.5f : 1.5f));
				w.mass = 10;
				w.gameObject.AddComponent<SphereCollider>().radius = 1;
				w.gameObject.AddComponent<ConstantTorque>().torque = new Vector3(20, 0, 0);
				wheels.Add(Build.Set(w.gameObject.AddComponent<MonsterTruckWheels>(), "wheelTorque", w.GetComponent<ConstantTorque>()));
				parts.Add(Build.Set(w.gameObject.AddComponent<MonsterTruckRigidbody>(), "rigidbody", w));
			}
			foreach (GameObject o in g.GetComponentsInChildren<Transform>().Select(c => c.gameObject)) o.layer = Layer;
			object[] fields = {
				"mainTransform", body.transform, "mainRigidbody", body, "pushForce", 1000f, "monsterTruckWheels", wheels.ToArray(),
				"monsterTruckRigidbodies", parts.ToArray(), "raycastOrigins", new[] { Part<Transform>(g.transform, "RayOrigin", new Vector3(0, 1, 2.6f)) },
				"immediateHaltLayerMask", (LayerMask)1, "vehicleLayerMask", (LayerMask)(1 << Layer) };
			for (int i = 0; i < fields.Length; i += 2) Build.Set(p, (string)fields[i], fields[i + 1]);
			return g;
		}

		// What a vehicle's own script has done, for show: the tank's target, a blown-up vehicle, a loose
		// trailer, a monster truck swapped for its physics copy.
		public static string Acts(VehicleController v)
		{
			if (v == null) return " (swapped for its physics copy)";
			TankVengence tank = v.GetComponent<TankVengence>();
			RandomExplosion blast = v.GetComponent<RandomExplosion>();
			BigRigController rig = v as BigRigController;
			return (tank != null && tank.target != null ? " aiming at " + tank.target.name : "") + (blast != null && blast.HasExploded() ? " exploded" : "") +
				(rig != null && rig.trailerCollider.transform.parent == null ? " trailer loose" : "");
		}
	}
}
