using UnityEngine;
//Xu ly cac hoat dong lien quan den shop
public class ShopManager : SingletonBehaviour<ShopManager> {
	private ItemsScrollingScreen itemsScrolling;

	// Use this for initialization
	void Start () {
		// InitShop, SetActiveItem, SelectItem and UnlockItem all use itemsScrolling, so without
		// this component they throw NullReferenceException; Start only logs a warning.
		itemsScrolling	= GetComponent<ItemsScrollingScreen>();
		if(itemsScrolling == null)
			Debug.LogWarning("Please add ItemsScrollingScreen!");
	}

	public void InitShop() {
		// Sinh ra cac cai mau plane
		itemsScrolling.Init();
	}
	//dieu chinh gia tri cua bien active sang true neu muon hien thi cai plane ay.
	public void SetActiveItem(string id) {
		itemsScrolling.SetActiveItem(id);
	}
	//dong bo du lieu giua so tien, ban plane nao xem o shop voi LobbyScreen
	public void SelectItem() {
		DataManager.instance.SetSelectedPlane(itemsScrolling.SelectedItem.id);
		MenuGUIManager.instance.UpdateScrollShopUI(itemsScrolling.SelectedItem);
	}
	//tra ve cai plane dang xem tren man hinh shop
	public ItemData GetSlectedItem() {
		return itemsScrolling.SelectedItem;
	}
	//Mua plane 
	public void UnlockItem() {
		// A purchase needs credits at least equal to the price. Credits are taken before the plane
		// is recorded as owned.
		if(DataManager.instance.GetTotalCredits() >= itemsScrolling.SelectedItem.price) {
			AudioManager.instance.PlaySoundEffect(SoundEffects.BuySuccess);
			DataManager.instance.AdjustTotalCredits(-itemsScrolling.SelectedItem.price);
			DataManager.instance.PurchasePlane(itemsScrolling.SelectedItem.id);
			// Marking the shown item owned lets the shop UI update without reloading the item
			// list.
			itemsScrolling.SelectedItem.owned = true;
			// A bought plane also becomes the selected plane.
			SelectItem();
			MenuGUIManager.instance.UpdateScrollShopUI(itemsScrolling.SelectedItem);
			MenuGUIManager.instance.AdjustCreditsAfterBuy(itemsScrolling.SelectedItem.price);
		} else {
			// play sound not enough money to buy
			AudioManager.instance.PlaySoundEffect(SoundEffects.ErrorMessage);
			// show error popup
			MenuGUIManager.instance.ShowUnlockErrorPopop(itemsScrolling.SelectedItem.price);
		}
	}
}
