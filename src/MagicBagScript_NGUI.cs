/*
 * Shows the magic bag entries from the DB as a scrolling list of pockets and opens the matching UI
 * panel when a pocket is clicked. Start scales the panel, collects every magic bag key into
 * itemlist, sets the title and passes the key count and a row-fill delegate to the draggable
 * panel. Each filled row keeps its T_MagicBag record, which SelectScrollList reads back to choose
 * a panel. The chosen category goes into a static field, so all instances share it.
 */
using UnityEngine;
using System.Collections.Generic;

public class MagicBagScript_NGUI : MonoBehaviour
{

    public UIPanel mainPanel;

    public UIDraggablePanel2 dragPanel;
    public UIGrid grid;

    public GameObject magicBagUI;
    public GameObject magicBagPocketPref;

    UIDragPanelContents dpc;
    UIListItem item;
    List<string> itemlist = new List<string>();

    public enum MAGICBAG_CATEGORY
    {
        NONE = 0,
        MAIN,
        MAGICITEM,
        PROMOTE,
        SYNTHETIC,
        UPGRADE,
        MAGICUTIL
    }

    /// <summary>
    /// Static, so it keeps the last selected category after this object is gone.
    /// </summary>
    static MAGICBAG_CATEGORY eState = MAGICBAG_CATEGORY.MAIN;

    void Start()
    {
        GameManager.ConvertUIResolutionNGUI_ScrollList(mainPanel, Variable.GetVector3(0, 0, 2000));

        InitScrollList();
        ShowMagicBagMain();
    }

    void InitScrollList()
    {
        itemlist.Clear();
        Dictionary<string, T_MagicBag>.Enumerator e = DB.instance.T_MagicBagDictionary.GetEnumerator();
        // Runs the enumerator once per dictionary entry, so itemlist follows the dictionary's
        // enumeration order.
        for (int i = 0; i < DB.instance.T_MagicBagDictionary.Count; i++)
        {
            e.MoveNext();
            T_MagicBag tmb = e.Current.Value;
            itemlist.Add(tmb.KeyIndex);
        }
    }

    void ShowMagicBagMain()
    {
        magicBagUI.transform.FindChild("Title").FindChild("Title Label").GetComponent<UILabel>().text = StringManager.instance.GetString("MAGICBAG_TITLE");
        ShowScrollList();
    }

    void ShowScrollList()
    {
        UpdateScrollList();
    }

    void UpdateScrollList()
    {
        dragPanel.GetComponent<UIDraggablePanel2>().Init(itemlist.Count,
        delegate(UIListItem item, int index)
        {
            // The row index picks a key from itemlist, so rows appear in the order InitScrollList
            // collected them.
            T_MagicBag tmb = DB.instance.GetT_MagicBag(itemlist[item.Index]);

            item.Target.name = item.Index.ToString();
            item.Target.gameObject.SetActive(true);
            // Points the row's button message at this object so its click is handled by this
            // script.
            item.Target.transform.GetComponent<UIButtonMessage>().target = gameObject;

            // The shown number is one-based: row index 0 reads "POCKET1".
            item.Target.transform.FindChild("Pocket Static Text").GetComponent<UILabel>().text = "POCKET" + (item.Index + 1).ToString();
            
            item.Target.transform.FindChild("Pocket Number").GetComponent<UILabel>().text = string.Empty;
            item.Target.transform.FindChild("Pocket Name").GetComponent<UILabel>().text = StringManager.instance.GetString(tmb.DisplayName);
            item.Target.transform.FindChild("Pocket Desc").GetComponent<UILabel>().text = StringManager.instance.GetString(tmb.Desc);

            // Keeps the record on the row so a click can recover it without another lookup.
            item.Target.GetComponent<Object_Data>().data = tmb;
        });
        grid.Reposition();
        dragPanel.ResetPosition();
    }

    void SelectScrollList(GameObject go)
    {
        dpc = go.GetComponent<UIDragPanelContents>();
        T_MagicBag tmb = (T_MagicBag)dpc.GetComponent<Object_Data>().data;
        UI_PANEL ePanel = UI_PANEL.NONE_PANEL;
        // Categories with no case below, including MAIN and any value above MAGICUTIL, leave
        // ePanel as NONE_PANEL. Only MAGICITEM and PROMOTE open a panel.
        eState = (MAGICBAG_CATEGORY)tmb.Category;

        switch (eState)
        {
            case MAGICBAG_CATEGORY.NONE:        ePanel = UI_PANEL.NONE_PANEL; break;
            case MAGICBAG_CATEGORY.MAGICITEM:   ePanel = UI_PANEL.MIX_PANEL; break;
            case MAGICBAG_CATEGORY.PROMOTE:     ePanel = UI_PANEL.MAGICBAG_PROMOTE_PANEL; break;
            case MAGICBAG_CATEGORY.SYNTHETIC:      ePanel = UI_PANEL.NONE_PANEL; break;
            case MAGICBAG_CATEGORY.UPGRADE:        ePanel = UI_PANEL.NONE_PANEL; break;
            case MAGICBAG_CATEGORY.MAGICUTIL:      ePanel = UI_PANEL.NONE_PANEL; break;
        }

        // This check comes first, so the level is only checked for categories that have a panel.
        if (ePanel == UI_PANEL.NONE_PANEL)
        {
            PopupManager.instance.ShowPopup(POPUP.TYPE0, StringManager.instance.GetString("POPUP_CONFIRM"), StringManager.instance.GetString("COMING_SOON"));
            return;
        }
        else if (MyPlayerInfo.playerInfo.lvl < tmb.MinLevel)
        {
            // Shown only when the level is strictly below MinLevel. For example, level 4 against
            // MinLevel 5 is blocked, and 5 is passed into the message.
            PopupManager.instance.ShowPopup(POPUP.TYPE0, StringManager.instance.GetString("POPUP_CONFIRM"), StringManager.instance.GetString("MAGICBAG_MINLEVEL", tmb.MinLevel.ToString()));
            return;
        }

        UIManagerScript.instance.ShowPanel(ePanel);
    }

    void SelectClose()
    {
        // Closes this magic bag panel itself.
        UIManagerScript.instance.HidePanel(UI_PANEL.MAGICBAG_PANEL);
    }


}
