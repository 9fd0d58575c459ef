using UnityEngine;
using System.Collections.Generic;

public class VehicleColours : MonoBehaviour
{
	//This class simply introduces a list of colours to the editor
	//The colours can then be assigned to vehciles in the cars prefab lists then in game just take one at random
	//Add new colours here then add them to the relevant prefab lists
	public List<Color> colours;
}
