/*
 * Popup for buying extra bombs with gold. The slider and the plus and minus buttons pick a target
 * count between the current stock and maxItem. updateUI redraws the bars and prices 100 gold for
 * each bomb above the stock. OK writes the count, takes the gold and refreshes the select screen.
 * Only BOMB mode sets the icon, title, limit and counts in open; MAGNET keeps whatever values they
 * already held.
 */
using UnityEngine;

public class UICharge : MonoBehaviour 
{
    public enum CHARGEMODE
    {
        BOMB,
        MAGNET
    };

    public CHARGEMODE mode = CHARGEMODE.BOMB;
    public UISelect uiSelect;

    public UISprite icon;
    public UILabel  labelTitle;
    public UILabel  labelCount;
    public UILabel  labelPrice;
    public UISlider slider;
    public UISlider progressBar;

    int maxItem = 0;
    int cntItem = 0;
    /// <summary>
    /// Stock at the moment of opening; it is both the lowest count allowed and the base of the
    /// price.
    /// </summary>
    int cntItemBackup = 0;
    int price = 0;

    /// <summary>
    /// updateUI writes the slider value, which can call OnSliderChange; this flag makes that call
    /// return without recomputing the count.
    /// </summary>
    bool bDontCallOnSliderChange = false; // ignore 1 time

    public void open(CHARGEMODE mode)
    {
        this.mode = mode;

        switch( mode )
        {
            case CHARGEMODE.BOMB:
                icon.spriteName = "play_bomb_down";
                labelTitle.text = Strings.s.would_you_like_to_charge_bombs;
                maxItem = 30;
                // Count and floor both start at the stored bombs, so the price starts at 0.
                cntItemBackup = cntItem = SaveData.bomb;
                break;
            case CHARGEMODE.MAGNET:
                break;
        }

        this.gameObject.SetActiveRecursively(true);

        updateUI();

        UIMsgBox.closeWindow();
    }

    public void OnBtnMinus()
    {
        cntItem--;
        // The count can never drop below the starting stock, so owned bombs cannot be sold back.
        if( cntItem < cntItemBackup )
            cntItem = cntItemBackup;

        updateUI();
    }

    public void OnBtnPlus()
    {
        cntItem++;
        if( cntItem > maxItem )
            cntItem = maxItem;

        updateUI();
    }

    public void OnSliderChange()
    {
        if( bDontCallOnSliderChange )
        {
            bDontCallOnSliderChange = false;
            return;
        }

        // Example: slider 0.5 with maxItem 30 gives 15; the cast truncates, so 0.49 gives 14. A
        // value below the stock snaps back up to it.
        cntItem = (int)(slider.sliderValue * maxItem);

        if( cntItem < cntItemBackup )
            cntItem = cntItemBackup;

        updateUI();
    }

    void updateUI()
    {
        bDontCallOnSliderChange = true;
        slider.sliderValue = progressBar.sliderValue = (float)cntItem / (float)maxItem;
      
        labelCount.text = cntItem + " / " + maxItem;

        // Example: stock 12 and count 20 gives 8 × 100 = 800 gold.
        price = (cntItem - cntItemBackup) * 100;

        labelPrice.text = string.Format("{0} {1:n0}", Strings.s.icon_gold, price );
    }

    public void OnBtnOK()
    {
        // With too little gold, the select screen's callback handles the message box; the popup
        // still closes below and the count is not stored.
        if( SaveData.money < price )
        {
            UIMsgBox.show(Strings.s.ALERT_NOT_ENOUGH_GOLD, UIMsgBox.TYPE.OK_CANCEL, UIManager.s.uiSelect.cbNotEnoughMoney, 1, 0,true);            
        }
        else
        {
            switch( mode )
            {
                case CHARGEMODE.BOMB:
                    SaveData.bomb = cntItem;
                    break;
                case CHARGEMODE.MAGNET:
                    break;
            }

            if( cntItem != cntItemBackup )
                SaveData.money -= price;
        }

        uiSelect.updateUI();
        close();
    }

    public void OnBtnCancel()
    {
        close();
    }

    void close()
    {
        this.gameObject.SetActiveRecursively(false);
    }

    public void OnCheckBox()
    {
    }
}
