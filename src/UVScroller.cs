using UnityEngine;

/// <summary>
/// Scrolls this renderer's main texture offset, pausing for stopTime at each wrap point. Offsets
/// are in UV units, so a travel of 1 is one full texture repeat.
/// </summary>
public class UVScroller : MonoBehaviour {

    public bool doubleSided;

    public enum HorizontalDirection
    {
        None,
        Right,
        Left
    }
    public enum VerticalDirection
    {
        None,
        Up,
        Down
    }

    [SerializeField] float xSpeed = 1;
    [SerializeField] float ySpeed = 1;
    [SerializeField] HorizontalDirection horizontalDirection;
    [SerializeField] VerticalDirection verticalDirection;
    [SerializeField] float stopTime = 2;
    [SerializeField] bool randomOffsetAtStart;

    float currentStopTime = 0;
    float xOffset;
    float yOffset;

    bool scrolling = false;

    /// <summary>
    /// One flag for both axes, so a wrap on either axis pauses both.
    /// </summary>
    bool stop;

    void Awake () {
        // The random start is picked from the range the offset will travel through: negative for
        // Right and Up, positive for Left and Down.
        if (randomOffsetAtStart) {

            if (horizontalDirection != HorizontalDirection.None) {
                if (horizontalDirection == HorizontalDirection.Right) {
                    xOffset = Random.Range(-1f,0f);
                }
                else if (horizontalDirection == HorizontalDirection.Left) {
                    xOffset = Random.Range (0f,1f);
                }
            }

            if (verticalDirection != VerticalDirection.None) {
                if (verticalDirection == VerticalDirection.Up) {
                    yOffset = Random.Range(-1f,0f);
                }
                else if (verticalDirection == VerticalDirection.Down) {
                    yOffset = Random.Range (0f,1f);
                }
            }
        }
        StartScroll();
    }

    void StartScroll () {
        scrolling = true;
    }
    
    // Update is called once per frame
    void Update () {
        if (scrolling) {
            if (!stop) {
                if (horizontalDirection != HorizontalDirection.None) {
                    if (horizontalDirection == HorizontalDirection.Right) {
                        xOffset -= Time.deltaTime * xSpeed;
                    }
                    else if (horizontalDirection == HorizontalDirection.Left) {
                        xOffset += Time.deltaTime * xSpeed;
                    }

                    // Double sided pauses twice per repeat: at ±0.5 and again at ±1, where the
                    // offset is reset to 0.
                    if (doubleSided) {
                        if (horizontalDirection == HorizontalDirection.Left) {
                            // The halfway pause fires only if a frame lands between 0.49 and 0.5,
                            // so the per-frame step must stay under 0.01. For example, xSpeed 0.5
                            // at 60 fps gives about 0.0083; a larger step can pass 0.5 with no
                            // halfway pause.
                            if (xOffset > 0.49f) {  //getting close
                                if (xOffset < 0.5f) {   //about to hit
                                    stop = true;    //stop it for stopTime
                                    xOffset = 0.5f; //fix issue of it starting jump from out over 0.5
                                }
                                else if (xOffset >= 1) {    //done
                                    stop = true;    //stop it for stopTime
                                    xOffset = 0; //fix issue of it starting jump from out over 0.5
                                }
                            }
                        }
                        else if (horizontalDirection == HorizontalDirection.Right) {
                            // Mirror of the Left case with the signs flipped: Right moves the
                            // offset towards -1.
                            if (xOffset < -0.49f) { //getting close
                                if (xOffset > -0.5f) {  //about to hit
                                    stop = true;    //stop it for stopTime
                                    xOffset = -0.5f; //fix issue of it starting jump from out over 0.5
                                }
                                else if (xOffset <= -1) { //done
                                    stop = true;    //stop it for stopTime
                                    xOffset = 0; //fix issue of it starting jump from out over 0.5
                                }
                            }
                        }
                    }
                    else {
                        // Single sided pauses once per repeat, when the offset reaches ±1, and
                        // restarts from 0.
                        if (xOffset >= 1 || xOffset <= -1){ 
                            stop = true;
                            xOffset = 0;
                        }
                    }
                }

                if (verticalDirection != VerticalDirection.None) {
                    if (verticalDirection == VerticalDirection.Up) {
                        yOffset -= Time.deltaTime * ySpeed;
                    }
                    else if (verticalDirection == VerticalDirection.Down) {
                        yOffset += Time.deltaTime * ySpeed;
                    }

                    if (doubleSided) {
                        if (verticalDirection == VerticalDirection.Down) {
                            if (yOffset > 0.49f) {  //getting close
                                if (yOffset < 0.5f) {   //about to hit
                                    stop = true;    //stop it for stopTime
                                    yOffset = 0.5f; //fix issue of it starting jump from out over 0.5
                                }
                                else if (yOffset >= 1) {    //done
                                    stop = true;    //stop it for stopTime
                                    yOffset = 0; //fix issue of it starting jump from out over 0.5
                                }
                            }
                        }
                        else if (verticalDirection == VerticalDirection.Up) {
                            if (yOffset < -0.49f) { //getting close
                                if (yOffset > -0.5f) {  //about to hit
                                    stop = true;    //stop it for stopTime
                                    yOffset = -0.5f;
                                }
                                else if (yOffset <= -1) { //done
                                    stop = true;    //stop it for stopTime
                                    yOffset = 0;
                                }
                            }
                        }
                    }
                    else {
                        if (yOffset >= 1 || yOffset <= -1) {
                            stop = true;
                            yOffset = 0;
                        }
                    }
                }
                // Reading material gives this renderer its own material instance, so other objects
                // sharing the material don't scroll.
                GetComponent<Renderer>().material.mainTextureOffset = new Vector2(xOffset, yOffset);
            }
            else {
                // The pause runs on scaled time, so slow motion lengthens it too.
                currentStopTime += Time.deltaTime;
                if (currentStopTime >= stopTime) {
                    currentStopTime = 0;
                    stop = false;
                }
            }
        }
    }
}
