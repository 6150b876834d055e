/*
 * Runs the vehicle selection screen, where four slots, tracked as currentBus 1 to 4 and shown as
 * Bus5 to Bus8, are browsed with left and right buttons. Each slot's lock state comes from a
 * "BusNStatus" PlayerPrefs key. Locked slots are bought with "UserCash" through a confirm dialog,
 * or all unlocked by the Soomla lifetime item, which is checked at start, on store initialization
 * and on purchase. Selecting an unlocked slot saves "SelectedBus" and loads level selection.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using Soomla.Store;


public class BusSelectionScriptNew : MonoBehaviour {

	public Text cashText;
	public GameObject BuyButton , Locked;
	public int[] busPrices;
	public Text BusPriceText;
	public GameObject BuyDialog , NotEnoughCashDialog;
	public GameObject leftButton , rightButton;
	public GameObject VideoButton;

	public GameObject Bus5,Bus6,Bus7,Bus8;


	int currentBus;

	public GameObject unlockAll;
	

	void Awake(){
		
		
		// Subscribed in Awake so the handlers are in place before Start may initialize the store.
		StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
		StoreEvents.OnItemPurchased += onItemPurchased;
	}
	
	
	
	// Use this for initialization
	void Start () {
		
		currentBus = 1; 
		
		
		// The static flag keeps the store from being initialized twice across scene reloads.
		if (!GameConstant.soomlaInit) {
			GameConstant.soomlaInit = true;
			
			
			SoomlaStore.Initialize(new SoomlaIAPScript());
		}
		
		
		// A balance above zero means the lifetime item is owned.
		if(StoreInventory.GetItemBalance(SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID) > 0 && SoomlaStore.Initialized){
			UnLockEveryThing();
		}
		
		Time.timeScale = 1f;
		HideAllBuses();
		HideAllInfo();
		Bus5.SetActive(true);

		cashText.text = " " + PlayerPrefs.GetInt("UserCash");


	}
	
	
	public void unlockAllButtonClicked(){
		
		
		StoreInventory.BuyItem(SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID);
		
		
	}
	
	
	/// <summary>
	/// Slot 1 needs no key, so unlocking sets only slots 2 to 4, then refreshes the lock display
	/// for the current slot.
	/// </summary>
	public void UnLockEveryThing(){
		
		PlayerPrefs.SetInt ("Bus2Status", 1);
		PlayerPrefs.SetInt ("Bus3Status", 1);
		PlayerPrefs.SetInt ("Bus4Status", 1);

		BusStatus (currentBus);
		if (unlockAll) {
			unlockAll.SetActive(false);

		}else if (unlockAll != null) {
			GameObject.Find("Unlock").SetActive(false);
		}
		
		
	}
	
	public void onItemPurchased(PurchasableVirtualItem pvi, string payload)
	{
		if (pvi.ItemId.Equals(SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID))
		{
			
			UnLockEveryThing();
		}
		
		
		
	}
	
	
	
	public void onSoomlaStoreInitialized()
	{
		
		
		
		if(StoreInventory.GetItemBalance(SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID) > 0){
			UnLockEveryThing();
		}
		
		
		
		
	}
	
	
	void HideAllInfo(){
		
		
	}
	
	
	// Update is called once per frame
	void Update () {
		
		// Recomputed each frame: left is hidden on slot 1, right on slot 4.
		if(currentBus == 1){
			
			leftButton.SetActive(false);
			
		}else {
			leftButton.SetActive(true);
		}
		
		
		
		if(currentBus == 4){
			
			rightButton.SetActive(false);
			
		}else {
			
			rightButton.SetActive(true);
		}
		
		if(Advertisement.IsReady()){
			VideoButton.SetActive(true);
		}else {
			
			VideoButton.SetActive(false);
		}
		
	}
	
	public void BackButtonClicked(){
		
		Application.LoadLevel("MainMenu");
		
	}
	
	
	/// <summary>
	/// Shows the object one slot lower before decrementing, e.g. currentBus 3 shows Bus6 and
	/// becomes 2.
	/// </summary>
	public void LeftButtonClicked(){
		
		
		if(currentBus == 1){
			
        }
        else if (currentBus == 2)
        {
            HideAllBuses();
            Bus5.SetActive(true);
            HideAllInfo();
        }
        else if (currentBus == 3)
        {
            HideAllBuses();
            Bus6.SetActive(true);
            HideAllInfo();
        }
        else if (currentBus == 4)
        {
            HideAllBuses();
            Bus7.SetActive(true);
            HideAllInfo();
        }
		
		
		if(currentBus == 1){
			currentBus = 4;
			
		}else {
			currentBus--;
		}
		
		BusStatus (currentBus);
		
	}
	
	void HideAllBuses(){
		
		Bus5.SetActive(false);
		Bus6.SetActive(false);
		Bus7.SetActive(false);
		Bus8.SetActive(false);
		
		
	}
	
	/// <summary>
	/// Mirrors LeftButtonClicked upward, e.g. currentBus 2 shows Bus7 and becomes 3.
	/// </summary>
	public void RightButtonClicked()
    {
		if(currentBus == 1){
			HideAllBuses();
			Bus6.SetActive(true);
			HideAllInfo();
		}else if(currentBus == 2){
			HideAllBuses();
			Bus7.SetActive(true);
			HideAllInfo();
		}
		else if(currentBus == 3){
			HideAllBuses();
			Bus8.SetActive(true);
			HideAllInfo();
		}
		
	
		if(currentBus == 4){
			currentBus = 1;
		}else {
			currentBus++;
		}
		
		
		
		BusStatus (currentBus);
		
	}
	
	void Cheat(){
		
		for(int i = 1 ; i <= 4 ; i++){
			
			
			PlayerPrefs.SetInt ("Bus"+i+"Status", 1);
			
		}
		
		
	}
	
	/// <summary>
	/// Slot 1 is always free; for others a missing key reads 0, meaning locked, and 1 means
	/// unlocked. Prices are indexed from slot 2, so with busPrices {500, 800, 1200} a locked slot 3
	/// shows "800 XPs".
	/// </summary>
	void BusStatus(int busNumber){
		
		if(busNumber != 1){
			int busStatus = PlayerPrefs.GetInt("Bus" +busNumber + "Status");
			
			if(busStatus == 0){
				
				Locked.SetActive(true);
				BuyButton.SetActive(true);
				BusPriceText.text = busPrices[busNumber - 2] + " XPs";
				
			}else if(busStatus == 1){
				
				HideLockAndResetPriceAfterInApp();
				BusPriceText.text = "";
				
			}
			
		}
		else if(busNumber == 1){
				
				HideLockAndResetPriceAfterInApp();
			
		}
		
		
	}
	/// <summary>
	/// When Locked tests false, the object named "locked" is found and hidden instead.
	/// </summary>
	void HideLockAndResetPriceAfterInApp()
	{
		if (Locked) {
						Locked.SetActive (false);
		} else {
			GameObject.Find("locked").SetActive(false);
		}

		if (BuyButton) {
			BuyButton.SetActive (false);
		}else if (BuyButton != null) {
			GameObject.Find("Buy").SetActive(false);
		}

		if (BusPriceText) {
			BusPriceText.text = "";
		}else if (BusPriceText != null) {
			GameObject.Find("BusPrice").GetComponent<Text>().text = "";
		}
	}
	
	/// <summary>
	/// Only reached for slots 2 to 4, since prices start at slot 2; either dialog hides the lock
	/// and arrows until it is dismissed.
	/// </summary>
	public void BuyButtonClicked(){
		
		int myCash = PlayerPrefs.GetInt ("UserCash");
		
		if(myCash >= busPrices[currentBus - 2]){
			
			
			BuyDialog.SetActive(true);
			HideLockedButtons();
			
		}else {
			
			
			NotEnoughCashDialog.SetActive(true);
			HideLockedButtons();
		}
		
		
	}
	
	void HideLockedButtons(){
		
		BuyButton.SetActive(false);
		Locked.SetActive(false);
		
		leftButton.SetActive(false);
		rightButton.SetActive(false);
		
		
	}
	
	void ShowLockedButtons(){
		
		BuyButton.SetActive(true);
		Locked.SetActive(true);
		
		leftButton.SetActive(true);
		rightButton.SetActive(true);
		
		
		
	}
	
	
	public void OkButtonNotEnoughCash(){
		
		NotEnoughCashDialog.SetActive(false);
		
		ShowLockedButtons();
		
	}
	
	public void NoButtonClickedBuyDialog(){
			
		BuyDialog.SetActive(false);
		ShowLockedButtons();
		
	}
	
	/// <summary>
	/// Unlocks the slot, then rereads cash and deducts the slot's price, e.g. 3000 minus 800 leaves
	/// 2200.
	/// </summary>
	public void YesButtonClickedBuyDialog(){
		
		
		BuyDialog.SetActive(false);
		leftButton.SetActive(true);
		rightButton.SetActive(true);
		
	
		PlayerPrefs.SetInt("Bus" +currentBus + "Status" , 1);
		
		int myCash = PlayerPrefs.GetInt ("UserCash");
		
		
		
		myCash -= busPrices[currentBus - 2];
		
		PlayerPrefs.SetInt ("UserCash" , myCash);
		
		cashText.text = myCash + "";
		
		BusPriceText.text = "";
	
		
	
		
		
	}
	
	public void nextButtonClicked(){
		
		
	}
 
	/// <summary>
	/// Slot 1 needs no status key; a locked slot opens the purchase flow instead.
	/// </summary>
	public void SelectButtonClicked(){
		
			
		
		int busStatus = PlayerPrefs.GetInt("Bus" +currentBus + "Status");
		
		
		
		if(busStatus == 1 || currentBus == 1){
			
			PlayerPrefs.SetInt("SelectedBus" , currentBus );
			
		  	Application.LoadLevel("LevelSelection");
		}else {
			
			BuyButtonClicked();
			
		}
		
		
	}
	
	/// <summary>
	/// Credits 500 before Show is called, so the reward does not depend on the ad being watched.
	/// </summary>
	public void VideoButtonClicked(){
		
		
		if(Advertisement.IsReady()){
			
			int myCash = PlayerPrefs.GetInt ("UserCash");
			
			
			
			myCash += 500;
			
			PlayerPrefs.SetInt ("UserCash" , myCash);
			
			
			cashText.text = myCash + "";
			Advertisement.Show();

			
		}
		
		
	}
}
