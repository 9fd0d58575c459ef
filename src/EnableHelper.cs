/*
 * Sets up a UI object each time it is enabled, according to the Type chosen for it. Depending on
 * that Type, it fills a SpriteText label from the game managers, picks a PackedSprite animation,
 * or deactivates itself or its parent. Most branches read singleton managers at the moment of
 * enabling, so their state must be current before the object is shown. The started flag is set in
 * Start and tells the first enable, which Unity runs before Start, apart from later ones. For
 * Bomb_Alert, the object subscribes to the bomb-count event while enabled, and OnDisable removes
 * that handler.
 */
using UnityEngine;
using System.Collections;

public class EnableHelper : MonoBehaviour {

	#region Public fields

	public Type type;

	#endregion
	
	
	#region Private fields
	
	bool started = false;
	
	#endregion
	
	
	#region Private methods

	// Use this for initialization
	void Start () {
	
		started = true;
	}
	
	void OnEnable()
	{
		switch (type)
		{
			case Type.ADReminder:
				if (PurchaseManager.Instance.PurchaseMade || ADManager.Instance.DisplayInterstitials)
				{
					GetComponent<SpriteText>().Text = string.Empty;
				}
				else
				{
					GetComponent<SpriteText>().Text = AppController.Instance.ADReminderText;
				}
				break;
			case Type.Menu_Facebook:
				gameObject.active = false;
				break;
			case Type.Menu_Twitter:
				gameObject.active = false;
				break;
			case Type.SoundOn:
				// SoundOn stays visible only when the stored Sound value is 0, and SoundOff only
				// when it is 1. PlayerPrefs returns 0 for a missing key, so on first run only
				// SoundOn shows.
				if (PlayerPrefs.GetInt("Sound") != 0) { gameObject.active = false; }
				break;
			case Type.SoundOff:
				if (PlayerPrefs.GetInt("Sound") != 1) { gameObject.active = false; }
				break;
			case Type.Game_Continue:
				// On the first enable, which comes before Start, started is still false, so the
				// object hides itself once. Later enables leave it as it is.
				if (!started)
				{
					started = true;
					this.gameObject.SetActiveRecursively(false);
				}
				break;
			case Type.MONEY:
				this.GetComponent<SpriteText>().Text = DallaVo.CurrencyManager.GetCurrency().ToString("N0");
				break;
			case Type.Affordable_Shop_Items:
				int number =  ShopItemHandler.Instance.AffordableItems();
				if (number >= 1)
				{
					this.GetComponent<SpriteText>().Text = number.ToString();
				}
				else
				{
					// With no affordable items, the parent and every child under it are
					// deactivated rather than showing a count of 0.
					this.transform.parent.gameObject.SetActiveRecursively(false);
				}
				break;
			case Type.Locked_Shop_Parent:
				if (MenuNav.fromGame)
				{
					// When coming from the game, WaitToUnlockShop delays the unlock check by one
					// frame, so the shop item's IsUnlocked is read after the frame has advanced.
					StartCoroutine(WaitToUnlockShop(true)); 
				}
				else if (this.transform.parent.GetComponent<UIScript_ShopItem>().IsUnlocked)
				{
					this.gameObject.SetActiveRecursively(false);
				}
				break;
			case Type.Unlocked_Shop_Parent:
				if (MenuNav.fromGame)
				{
					StartCoroutine(WaitToUnlockShop(false));
				}
				else if (!this.transform.parent.GetComponent<UIScript_ShopItem>().IsUnlocked)
				{
					this.gameObject.SetActiveRecursively(false);
				}
				break;
			case Type.GameOver_Record_Damage:
				// These record markers are only set after Start has run. On the first enable they
				// keep the active state they had in the scene.
				if (started)
				{
					this.gameObject.active = ChallengeManager.Instance.NewBestDamage;
				}
				break;
			case Type.GameOver_Record_Score:
				if (started)
				{
					this.gameObject.active = ChallengeManager.Instance.NewBestScore;
				}
				break;
			case Type.Shop_UnlockAll:
				if (ShopItemHandler.Instance.UnlockAll || ShopItemHandler.Instance.UnlockAllWithTaps)
				{
					this.gameObject.SetActiveRecursively(false);
				}
				break;
			case Type.More_Games_Text:
				GetComponent<SpriteText>().Text = AppController.Instance.MoreGamesText;
				break;
			case Type.Options_MoreGames_iPhone:
				this.gameObject.SetActiveRecursively(false);
				break;
			case Type.Options_MoreGames_Android:
				break;
			case Type.Bomb_Alert:
				if (PowerupManager.Instance.UnlimitedTaps || ShopItemHandler.Instance.bombState == ShopItemHandler.BombOfferState.Show)
				{
					this.transform.parent.gameObject.SetActiveRecursively(false);
				}
				else
				{
					// The handler keeps the label in step with later bomb additions, and the
					// direct call fills the label with the current count right away.
					PowerupManager.Instance.AddedTapBombsEvent += UpdateTotalBombs;
					UpdateTotalBombs(PowerupManager.Instance.GetUses());
				}
				break;
			case Type.Android_Disable:
				this.gameObject.SetActiveRecursively(false);
				break;
			case Type.Android_Amazon_Disable:
				if (AppController.Instance.GetMarket == AppController.Market.Amazon)
				{
					this.gameObject.SetActiveRecursively(false);
				}
				break;
			case Type.Bomb_Offer_GameOver:
				if (ShopItemHandler.Instance.bombState != ShopItemHandler.BombOfferState.Show)
				{
					this.gameObject.active = false;
				}
				break;
			case Type.Bomb_Offer_500:
				if (ShopItemHandler.Instance.bombState == ShopItemHandler.BombOfferState.Show)
				{
					this.GetComponent<PackedSprite>().PlayAnim(1);
				}
				else
				{
					this.GetComponent<PackedSprite>().PlayAnim(0);
				}
				break;
			case Type.Bomb_Offer_2500:
				if (ShopItemHandler.Instance.bombState == ShopItemHandler.BombOfferState.Show)
				{
					this.GetComponent<PackedSprite>().PlayAnim(1);
				}
				else
				{
					this.GetComponent<PackedSprite>().PlayAnim(0);
				}
				break;
			case Type.iOS_Amazon_Disable:
				if (AppController.Instance.GetMarket == AppController.Market.Amazon)
				{
					this.gameObject.SetActiveRecursively(false);
				}
				break;
		}
	}

	void OnDisable()
	{
		switch (type)
		{
			case Type.Bomb_Alert:
				PowerupManager.Instance.AddedTapBombsEvent -= UpdateTotalBombs;
				break;
		}
	}
	
	void UpdateTotalBombs(int totalBombs)
	{
		GetComponent<SpriteText>().Text = totalBombs.ToString();
	}
	
	IEnumerator WaitToUnlockShop(bool locked)
	{
		// Waits one frame before reading IsUnlocked. With locked true, this object is hidden if
		// the item is unlocked; with locked false, it is hidden if the item is still locked.
		yield return null;
		if (locked)
		{
			if (this.transform.parent.GetComponent<UIScript_ShopItem>().IsUnlocked)
			{
				this.gameObject.SetActiveRecursively(false);
			}
		}
		else if (!this.transform.parent.GetComponent<UIScript_ShopItem>().IsUnlocked)
		{
			this.gameObject.SetActiveRecursively(false);
		}
	}
	
	#endregion
	


    #region Public Types

    public enum Type
	{
		ADReminder,
		Menu_Facebook,
		Menu_Twitter,
		SoundOn,
		Game_Continue,
		MONEY,
		Affordable_Shop_Items,
		Locked_Shop_Parent,
		Unlocked_Shop_Parent,
		GameOver_Record_Damage,
		GameOver_Record_Score,
		Shop_UnlockAll,
		SoundOff,
		More_Games_Text,
		Options_MoreGames_iPhone,
		Options_MoreGames_Android,
		Bomb_Alert,
		Android_Disable,
		Android_Amazon_Disable,
		Bomb_Offer_GameOver,
		Bomb_Offer_500,
		Bomb_Offer_2500,
		iOS_Amazon_Disable
	}

	#endregion
}
