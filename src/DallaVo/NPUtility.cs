using UnityEngine;

namespace DallaVo{
public class NPUtility
{
	private const float TABLET_DIAGONAL_INCHES = 6.5f;

	/// <summary>
	/// A screen whose diagonal, from its size in pixels and its dpi, is 6.5 inches or more is a
	/// tablet. An unknown dpi counts as a phone.
	/// </summary>
	public static bool IsTablet()
	{
		if (Screen.dpi <= 0)
			return false;
		float diagonal = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi;
		return diagonal >= TABLET_DIAGONAL_INCHES;
	}
}
}
