/*
 * Picks a siren from the service type and plays it in Start. It also tells GameManager when the
 * vehicle enters or leaves an EmergencyCollider trigger.
 */
using UnityEngine;

public class EmergencyVehicleController : VehicleController
{
    public enum EMERGENCY_SERVICE { POLICE, AMBULANCE, FIRE };
    public EMERGENCY_SERVICE service;
    private SOUND siren;
	// Use this for initialization
	void Start () 
	{
        Initialise();
        InitialiseSiren();

        GameManager.Instance.PlaySound(siren);
	}

    private void InitialiseSiren()
    {
        switch (service)
        {
            case EMERGENCY_SERVICE.POLICE:
                siren = SOUND.SIREN_POLICE;
                break;
            case EMERGENCY_SERVICE.AMBULANCE:
                siren = SOUND.SIREN_AMBULANCE;
                break;
            case EMERGENCY_SERVICE.FIRE:
                siren = SOUND.SIREN_FIRE;
                break;
        }
    }

    void OnTriggerEnter(Collider other) 
    {
        // Enter and exit use the same tag test, so each counted entry is matched by a removal when
        // the vehicle leaves that trigger.
        if (other.tag == "EmergencyCollider")
        {
            GameManager.Instance.AddEmergencyVehicleInTriggerZone();
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.tag == "EmergencyCollider")
        {
            GameManager.Instance.RemoveEmergencyVehicleFromTriggerZone();
        }
    }
}
