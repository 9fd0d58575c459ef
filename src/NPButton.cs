/*
 * Turns touch callbacks into a colored text press that calls a named method on another script
 * through Invoke.
 */
using UnityEngine;

public class NPButton : MonoBehaviour {
	public MonoBehaviour Invoking_Script;
	public string Method_To_Invoke;
	public AudioSource Sound_On_Click;
	public bool singleInvoke;
	
	private bool invoked;
	private SpriteText text;
	
	public Color activeHighlight = new Color(1, 0, 0, 1);
	
	private void Awake () {
		text = GetComponent<SpriteText>();
	}
	
	public void TouchDown () {
		// Once invoked, a singleInvoke button ignores further presses; a cancel still resets the
		// color.
		if(!invoked || !singleInvoke){
			text.SetColor(activeHighlight);
		}
	}
	public void TouchUp () {
		if(!invoked || !singleInvoke){
			invoked = true;
			text.SetColor(Color.white);
			Sound_On_Click.Play();
			Invoking_Script.Invoke(Method_To_Invoke, 0);
		}
	}
	public void TouchCancelled () {
		text.SetColor(Color.white);
	}
}
