/*
 * Popup for one tile of the grid. Setup fills the title, price, texts and image: column 0 shows
 * the facility itself, and other columns show the power-up. Until the power-up is bought, its name
 * reads "? ? ? ? ?" and its image takes the "B" suffix; in state 0 the button is locked.
 * OnClickBuy pays in cookies or crystals, marks the item as 3, runs Main's recalculation and
 * completion check, notifies onBuyFinished, refreshes itself and rebuilds facilities. For column 0
 * and for items already bought, the button just closes the window.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PowerupItemWinController : MonoBehaviour {
    public delegate void OnBuyFinished();
    public  Text                     titleText;
    public  Text                     priceText;
    public  Text                     buttonText;
    public  Decimal                   price;
    public  GameObject               lockImg;
    public  bool                     buttonLock;
    public  Text                     crystalPriceText;
    public  Text                     currenCrystalText;
    public  Text                     descriptionText;
    public  Image                    itemImage;
    public  GameObject               crystalArea;

    public  FacilityData             facilityData;
    public  int                      itemLevel;
    public  PowerupItemData          powerupItemData;

    /// <summary>
    /// Raised after each purchase; PowerupItem subscribes to refresh its tile.
    /// </summary>
    public  event OnBuyFinished      onBuyFinished;

    void Start () {
    }

    public void Setup(int level, int facilityId, PowerupItemData data){
        Debug.Log(level);
        itemLevel = level;
        string bBlock = string.Empty;
        // normanl facility buy
        if(itemLevel == 0){
            facilityData = FacilityData.MasterByID(facilityId);
            titleText.text = facilityData.name;
            // Shown with group separators and the 円 suffix, so 1500000 becomes "1,500,000円".
            priceText.text = string.Format("{0:#,0}円", facilityData.price);
            buttonText.text = TextData.MasterByID(31).text;
            descriptionText.text = facilityData.text;
            buttonLock = false;
            crystalArea.SetActive(false);
        }
        // powerup item buy
        else{
            powerupItemData = data;
            price = powerupItemData.price;
            titleText.text = "? ? ? ? ?";
            priceText.text = string.Format("{0:#,0}円", price);
            descriptionText.text = powerupItemData.text;
            currenCrystalText.text = TextData.MasterByID(27).text + UserData.instance.data.currentCrystal.ToString();
            crystalPriceText.text = powerupItemData.crystal.ToString();

            // Hides the crystal option when any later column of this facility is bought; the loop
            // stops once itemLevel + i passes 3, so itemLevel 2 checks only column 3.
            for(int i = 1; i <=3 ; i ++){
                if(itemLevel + i > 3){
                    break;
                }
                if(UserData.instance.data.powerupItemLevel[facilityId - 1][itemLevel+i] == 3){
                    crystalArea.SetActive(false);
                }
            }

            if(UserData.instance.data.powerupItemLevel[powerupItemData.facilityId - 1][itemLevel] == 3){
                buttonText.text = TextData.MasterByID(31).text;
                titleText.text = powerupItemData.name;
                crystalArea.SetActive(false);
            }else{
                bBlock = "B";
                buttonText.text = TextData.MasterByID(30).text;
            }

            // State 0 overrides the text set above: the description becomes unlockText, the button
            // locks and the image keeps the "B" suffix.
            if(UserData.instance.data.powerupItemLevel[powerupItemData.facilityId - 1][itemLevel] == 0){
                buttonLock = true;
                descriptionText.text = powerupItemData.unlockText;
                crystalArea.SetActive(false);
                bBlock = "B";
            }else{
                buttonLock = false;
            }
        }

        // Example: facilityId 5 with itemLevel 2 not yet bought gives
        // "Facility/Money_IF_Item_05_03B"; column 0 and bought items get no suffix.
        string bBlockPath = "Facility/Money_IF_Item_" + facilityId.ToString().PadLeft(2, '0') + "_" + (itemLevel + 1).ToString().PadLeft(2, '0') + bBlock;
        Debug.Log(bBlockPath);
        itemImage.sprite = Resources.Load<Sprite>(bBlockPath);

        lockImg.SetActive(buttonLock);
    }

    void Update () {
    }

    /// <summary>
    /// buttonId 0 pays in cookies; any other id pays in crystals.
    /// </summary>
    public void OnClickBuy(int buttonId){
        // after buy
        if(itemLevel == 0){
            Destroy(this.gameObject);
            return;
        }
        if(UserData.instance.data.powerupItemLevel[powerupItemData.facilityId - 1][itemLevel] == 3){
            Destroy(this.gameObject);
            return;
        }

        // A locked item ignores the press but keeps the window open.
        if(UserData.instance.data.powerupItemLevel[powerupItemData.facilityId - 1][itemLevel] == 0){
            return;
        }

        // Both balance checks come before any deduction, so a failed press changes nothing but the
        // flash and the error sound.
        if(buttonId == 0 && price > UserData.instance.data.currentCookieCount){
            priceText.GetComponent<TextFlasher>().Flash(Color.red, 0.2f, 2);
            SoundEffect.Play("se_error");

            return;
        }
        if(buttonId == 1 && powerupItemData.crystal > UserData.instance.data.currentCrystal){
            currenCrystalText.GetComponent<TextFlasher>().Flash(Color.red, 0.2f, 2);
            SoundEffect.Play("se_error");
            return;
        }
        if(buttonId == 0){
            UserData.instance.data.currentCookieCount -= price;
        }else{
            UserData.instance.data.currentCrystal -= powerupItemData.crystal;
        }
        SoundEffect.Play("se_buy");
        // Marked bought before Main.instance.Calc runs, so the recalculation already has the item
        // at state 3.
        UserData.instance.data.powerupItemLevel[powerupItemData.facilityId - 1][itemLevel] = 3;
        itemImage.color = Color.white;

        Main.instance.Calc();
        Main.instance.CheckComplete();
        onBuyFinished();
        // Re-running Setup switches the window to its bought layout, so the next press closes it.
        Setup(itemLevel, powerupItemData.facilityId, powerupItemData);
        FacilityController.instance.buildFacilities();
    }

    public void OnCloseButton(){
        Destroy(this.gameObject);
    }

}
