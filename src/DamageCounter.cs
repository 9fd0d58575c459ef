/*
 * Counts a dollar display up toward GameManager's damage score each frame; it only moves upward,
 * never down.
 */
using UnityEngine;

public class DamageCounter : MonoBehaviour {

    [SerializeField]
    private SpriteText damageCount;
    private int damageAmount;
	[SerializeField]
	private float animateSpeed = 1.0f;
	private int displayedAmount = -1;
    void Awake () {
		displayedAmount = 0;
    }
    void Update () {
        damageAmount = GameManager.Instance.damageScore;
		if(displayedAmount < damageAmount){
			// Ceil makes each frame advance by at least 1: from 10 toward 100 at speed 1 and
			// deltaTime 0.016, MoveTowards gives 10.016, which is shown as 11.
			displayedAmount = (int) Mathf.Ceil(Mathf.MoveTowards(displayedAmount, damageAmount, animateSpeed*Time.deltaTime));
			DisplayAmount(displayedAmount);
		}
    }

    private void DisplayAmount(int amount)
    {
        damageCount.Text = "$" + string.Format("{0:n0}", amount);
    }
}
