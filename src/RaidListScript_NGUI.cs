using UnityEngine;
using System.Collections;

/// <summary>
/// The raid list (RAIDLIST_PANEL, on the object "RaidList_NGUI Controller"), shown while the player's
/// raid is closed or open: one row per T_Raid; a row opens that raid (RaidManager.RaidOpenReq). A solo
/// raid (type 3) first asks for its pet (PETLIST RAID_SOLO), which comes back in ShowSoloRaidOpenPanel
/// and is handed to the raid panel once the open has shown it (RaidScript_NGUI.SetMySoloJoinInfo).
/// </summary>
public class RaidListScript_NGUI : MonoBehaviour
{
	public UIGrid		grid;
	public GameObject	raidListItemPref;

	private int			soloRaidCD;

	void Start()
	{
		foreach (T_Raid raid in DB.instance.T_RaidDictionary.Values)
		{
			GameObject item = NGUITools.AddChild(grid.gameObject, raidListItemPref);
			item.name = raid.KeyIndex;
			item.transform.FindChild("Label").GetComponent<UILabel>().text = StringManager.instance.GetString(raid.DisplayName);
			item.GetComponent<UIButtonMessage>().target = gameObject;
		}
		grid.Reposition();
	}

	void SelectRaidListItem(GameObject item)
	{
		T_Raid raid = DB.instance.GetT_Raid(item.name);
		if (raid.Type == 3)
		{
			soloRaidCD = int.Parse(raid.KeyIndex);
			NetworkManager.instance.WorkingPetListNewReq(PetListScript_NGUI.PETLIST_STATUS.RAID_SOLO);
			return;
		}
		RaidManager.instance.RaidOpenReq(int.Parse(raid.KeyIndex));
	}

	void ShowSoloRaidOpenPanel(PET_INFO pet)
	{
		RaidManager.instance.RaidOpenReq(soloRaidCD);
		// This panel closes when the open succeeds; the raid manager waits for the raid panel.
		RaidManager.instance.StartCoroutine(SendSoloPet(pet.seqno));
	}

	static IEnumerator SendSoloPet(int petSeq)
	{
		GameObject raidPanel;
		while ((raidPanel = GameObject.Find("RaidPanel_NGUI Controller")) == null)
			yield return null;
		raidPanel.SendMessage("SetMySoloJoinInfo", petSeq);
	}

	void SelectClose()
	{
		UIManagerScript.instance.HidePanel(UI_PANEL.RAIDLIST_PANEL);
	}
}
