/*
 * Component holding three public SpriteText references: rank, alias and score.
 */
using UnityEngine;

public class ScoreItem : MonoBehaviour {
	public SpriteText rank;
	public SpriteText alias;
	public SpriteText score;
}
