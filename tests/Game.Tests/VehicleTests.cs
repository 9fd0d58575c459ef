using System.Linq;
using DallaVo;
using UnityEngine;
using Xunit;
using static Player.Program;
using static Game.Tests.Fresh;

namespace Game.Tests
{
	// The shop's vehicles in the rounds, as a user buys and meets them.
	public class VehicleTests
	{
		[Fact]
		public void ABoughtTankComesIntoTheRoundAndFiresAtTheCarItCrashesWith()
		{
			Fresh.Start(Player.Scenes.First);
			PlayerPrefs.SetInt("FirstTime", 1);
			PlayerPrefs.SetInt("FirstCrash", 1);
			Host.Run(8);
			CurrencyManager.AddCurrency(130000);
			Command("press BringInShopFromMenu");
			Command("press BringInVehicle");
			ClickItem("Tank(Clone)");
			Assert.Equal(1, PlayerPrefs.GetInt("SelectedItemTank"));
			Command("press BringInMenuBackwards");
			Host.Run(1);
			Command("press PlayGame");
			Command("press CancelPressed");
			Host.Run(3);

			// The lights go as the tank and a car are about to meet where a cross lane crosses a player lane:
			// its turret turns on the car it hit and blows it up, once the wreck lies far enough off (else the
			// round is retried).
			TankVengence turret = null;
			for (int round = 0; round < 5 && (turret == null || !turret.muzzleFlash.enabled); round++)
			{
				if (round > 0) { Command("press Pause"); Command("press Retry"); Host.Run(3); }
				VehicleController tank = null;
				for (int i = 0; i < 1800 && (tank = Meeting(GameManager.Instance)) == null; i++) Host.Frame();
				if (tank == null) continue;
				Command("touch");
				turret = tank.GetComponent<TankVengence>();
				for (int i = 0; i < 300 && !turret.muzzleFlash.enabled; i++) Host.Frame();
			}
			Assert.True(turret.muzzleFlash.enabled);
			Assert.True(turret.target.GetComponent<VehicleController>().hasExploded);
		}

		// A vehicle of that type, off the lanes, as a crash throws one.
		static VehicleController Put(VehicleType type, Vector3 at)
		{
			return (VehicleController)Object.Instantiate(Player.Vehicles.Prefab(type), at, Quaternion.identity);
		}

		[Fact]
		public void ABigRigHitLosesItsTrailerAndItsBoxShrinksToTheCab()
		{
			Round();
			BigRigController rig = (BigRigController)Put(VehicleType.BigRig, new Vector3(0, 0, -150));
			BoxCollider box = rig.GetComponent<BoxCollider>();
			float height = box.size.y;
			VehicleController car = Put(VehicleType.Sports, new Vector3(4, 0, -150));
			car.laneIndex = rig.laneIndex + 1;
			car.GetComponent<Rigidbody>().velocity = new Vector3(-20, 0, 0);
			RunUntil(() => rig.trailerCollider.transform.parent == null, 2);
			Assert.Equal(new Vector3(2, height, 5), box.size);
		}

		// The collision cube sits at the weighted centre: a targeting tank's target weighs 150 beside the tank.
		[Fact]
		public void ATargetingTankPutsTheCollisionCubeBetweenItAndItsTarget()
		{
			Round();
			VehicleController tank = Put(VehicleType.Tank, new Vector3(100, 0, -150));
			VehicleController car = Put(VehicleType.Sports, new Vector3(120, 0, -150));
			Host.Frame();
			tank.GetComponent<TankVengence>().SetTarget(car.transform);
			Host.Frame();
			Assert.True(tank.GetComponent<TankVengence>().IsTargetting());
			CameraManager.Instance.CollisionObjects.Clear();
			CameraManager.Instance.CollisionObjects.Add(tank.gameObject);
			CameraManager.Instance.UpdateAverageCollisionLocation();
			Assert.InRange(CameraManager.Instance.Controller.collisionCube.transform.position.x, 100, 120);
		}

		// A blast that destroys the nearest vehicle takes the nearest, whatever else lies in range.
		[Fact]
		public void ABlastDestroysTheNearestVehicle()
		{
			Round();
			VehicleController near = Put(VehicleType.Sports, new Vector3(0, 0, -150));
			VehicleController far = Put(VehicleType.Sports, new Vector3(40, 0, -150));
			GameObject crate = new GameObject("Crate");
			crate.transform.position = new Vector3(2, 0, -150);
			crate.AddComponent<BoxCollider>();
			crate.AddComponent<Rigidbody>();
			RandomExplosion blast = new GameObject("Blast").AddComponent<RandomExplosion>();
			Player.Build.Set(blast, "destructionRadius", 100f);
			blast.Detonate(RandomExplosion.ExplosionType.None, new Vector3(0, 0, -150), 0, 0, 100, 800, 80, false, true);
			Host.Run(0.5f);
			Assert.Equal(near.explosionDamageThreshold, near.damage);
			Assert.NotEqual(far.explosionDamageThreshold, far.damage);
		}

		// A tank at the front of a stopped player lane, or in the cross lane it meets first a second away
		// from the crossing, when the other has a car there.
		static VehicleController Meeting(GameManager game)
		{
			for (int k = 0; k < 2; k++)
			{
				VehicleController[] player = game.lanes[k].vehicles.Cast<VehicleController>().Take(1).Where(v => v.currentSpeed == 0).ToArray();
				VehicleController[] cross = game.lanes[k + 2].vehicles.Cast<VehicleController>().Where(v => v.position >= 45 && v.position <= 50).ToArray();
				VehicleController tank = player.Concat(cross).FirstOrDefault(v => v.type == VehicleType.Tank);
				if (player.Length > 0 && cross.Length > 0 && tank != null) return tank;
			}
			return null;
		}
	}
}
