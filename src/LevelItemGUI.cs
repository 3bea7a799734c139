/*
 * Shows either a level's play button or its unlock button, depending on whether DataManager
 * reports the level as unlocked, and buys the level with credits when unlocking.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelItemGUI : MonoBehaviour
{
	public Button btnPlay;
	public Button btnUnlockLevel;
	public Text txtPrice;
	
	public int id;
	public int price;
	
	[HideInInspector]
	public bool owned;

	void Start()
	{
		txtPrice.text = ScriptUtility.FormatNumber(price);
	}

	public void RefreshUI()
	{
		// Exactly one of the two buttons is left active.
		if(DataManager.instance.IsLevelUnlocked(id))
		{
			btnPlay.gameObject.SetActive(true);
			btnUnlockLevel.gameObject.SetActive(false);
		}
		else
		{
			btnPlay.gameObject.SetActive(false);
			btnUnlockLevel.gameObject.SetActive(true);
		}

	}
	
	public void UnlockLevel()
	{
		// Credits equal to the price are enough; after spending, the level is recorded, the
		// buttons refresh and the menu's credit display is lowered by the price.
		if(DataManager.instance.GetTotalCredits() >= price)
		{
			AudioManager.instance.PlaySoundEffect(SoundEffects.BuySuccess);
			DataManager.instance.AdjustTotalCredits(-price);
			DataManager.instance.PurchaseLevel(id);
			RefreshUI();
			MenuGUIManager.instance.AdjustCreditsAfterBuy(price);
		}
		else
		{
			AudioManager.instance.PlaySoundEffect(SoundEffects.ErrorMessage);
			MenuGUIManager.instance.ShowUnlockErrorPopop(price);
		}
	}
}
