/*
 * Shows a score that rises and fades out above its starting point whenever NewScore is called.
 * NewScore only records the value and sets the Reset state. The next Update puts the text back at
 * its start with full opacity and switches to Float. Float moves the text up and fades it each
 * frame until transparency reaches zero. A new score arriving mid-float restarts the animation.
 */
using UnityEngine;


public class LaneScore : MonoBehaviour
{
	
	private enum TextState
	{
		None,
		Reset,
		Float
	}
	
	float transparency = 1;
	
	public float fadeRate = 1;
	public float riseSpeed = 1;
	
	
	private Transform cachedTrans;
	private SpriteText scoreText;
	
	Vector3 startPosition;
	
	/// <summary>
	/// Written into the text every Float frame, so the value shown is always the latest one passed
	/// in.
	/// </summary>
	int currentScore;
	
	bool _isHi;
	TextState state = TextState.None;
	
	
	// Use this for initialization
	void Start ()
	{
		cachedTrans = transform;
		startPosition = cachedTrans.position;
		scoreText = GetComponent<SpriteText>();
		scoreText.Text = string.Empty;
	}
	
	
	// Update is called once per frame
	void Update ()
	{
		switch (state)
		{
			case TextState.None:
				break;
			case TextState.Reset:
				transparency = 1;
				cachedTrans.position = startPosition;
				state = TextState.Float;
				break;
			case TextState.Float:
			{
					
				// Rises riseSpeed * 100 units per second while transparency drops fadeRate per
				// second, so with fadeRate 1 the text is gone after one second.
				cachedTrans.position += new Vector3(0, riseSpeed * 100, 0) * Time.deltaTime;	
					
				transparency -= fadeRate * Time.deltaTime;
				
				if (transparency <= 0)
				{
					state = TextState.None;
				}
				
				// High scores are drawn red, others white.
				if (_isHi)
				{
					scoreText.color = new Color(255, 0, 0, transparency);
				}
				else
				{
					scoreText.color = new Color(255, 255, 255, transparency);
				}
				
				scoreText.Text = currentScore.ToString();
				
				break;
			}
		}
	}
	
	public void NewScore(int score, bool hi)
	{
		_isHi = hi;
		
		currentScore = score;
		state = TextState.Reset;
		
		if (hi)
		{
			// Only high scores play the max-points sound.
			GameManager.Instance.PlaySound(SOUND.MAX_POINTS);
		}
	}
}
