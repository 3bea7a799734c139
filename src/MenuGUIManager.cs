using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Drives the menu screens: one panel per GUIState, the credits, the shop texts for the centred
/// plane and the not-enough-credits popup.
/// </summary>
public class MenuGUIManager : SingletonBehaviour<MenuGUIManager> {

	public GameObject mainMenuPanel;
	public GameObject shopPanel;
	public GameObject levelSelectionPanel;
	public GameObject settingsPanel;
	public GameObject loadingPanel;

	public GameObject errorPopup;
	public Text txtErrorMessage;

	public Text txtCredits;
	public Text txtPlaneName, txtPlanePrice;
	public GameObject btnBuy, btnSelect;

	private bool isShowingErrorPopup;

	void Start () {
		errorPopup.SetActive(false);
		ShowGUI(GUIState.MainMenu);
		AdjustCreditsAfterBuy(0);
	}

	/// <summary>
	/// Shows the panel of that state only.
	/// </summary>
	public void ShowGUI (GUIState state) {
		mainMenuPanel.SetActive(state == GUIState.MainMenu);
		shopPanel.SetActive(state == GUIState.Shop);
		levelSelectionPanel.SetActive(state == GUIState.LevelSelection);
		settingsPanel.SetActive(state == GUIState.Settings);
		loadingPanel.SetActive(state == GUIState.Loading);

		if(state == GUIState.Shop) {
			StartCoroutine(OpenShop());
		} else if(state == GUIState.LevelSelection) {
			foreach(LevelItemGUI item in levelSelectionPanel.GetComponentsInChildren<LevelItemGUI>())
				item.RefreshUI();
		}
	}

	/// <summary>
	/// The shop's Start runs on the frame after its panel is shown, so the strip is built then, on
	/// the selected plane.
	/// </summary>
	IEnumerator OpenShop () {
		yield return null;
		if(!shopPanel.activeSelf)
			yield break;
		ShopManager.instance.InitShop();
		ShopManager.instance.SetActiveItem(DataManager.instance.GetSelectedPlane());
		UpdateScrollShopUI(ShopManager.instance.GetSlectedItem());
	}

	/// <summary>
	/// Name and price of the centred plane; an owned plane shows the select button instead of the
	/// buy button.
	/// </summary>
	public void UpdateScrollShopUI (ItemData item) {
		txtPlaneName.text = item.id.Replace('_', ' ').ToUpper();
		if(item.owned)
			txtPlanePrice.text = item.id == DataManager.instance.GetSelectedPlane() ? "SELECTED" : "OWNED";
		else
			txtPlanePrice.text = ScriptUtility.FormatNumber(item.price);
		btnBuy.SetActive(!item.owned);
		btnSelect.SetActive(item.owned);
	}

	/// <summary>
	/// Shows the credits left; the price was already taken by the DataManager.
	/// </summary>
	public void AdjustCreditsAfterBuy (int price) {
		txtCredits.text = ScriptUtility.FormatNumber(DataManager.instance.GetTotalCredits());
	}

	public void ShowUnlockErrorPopop (int price) {
		txtErrorMessage.text = "NOT ENOUGH CREDITS! YOU NEED " + ScriptUtility.FormatNumber(price);
		errorPopup.SetActive(true);
		isShowingErrorPopup = true;
	}

	public void CloseUnlockErrorPopup () {
		errorPopup.SetActive(false);
		isShowingErrorPopup = false;
	}

	public bool IsShowingErrorPopup {
		get { return isShowingErrorPopup; }
	}
}
