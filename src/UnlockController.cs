/*
 * Holds inspector references to two unlock-all price texts and a flag; its Awake and Update run
 * nothing.
 */
using UnityEngine;

public class UnlockController : MonoBehaviour
{

    [SerializeField]
    private SpriteText txt_unlockAllPrice;

    [SerializeField]
    private SpriteText txt_unlockAllPriceWithTap;

    private bool pricesRetrieved;

    void Awake()
    {
    }

    void Update()
    {
    }

}
