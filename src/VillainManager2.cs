using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the villain characters of the current farm, one per VILLAIN_INFO in MyPlayerInfo.villain,
/// keyed by its seqno. Rewards and removal of the record are VillainManager's.
/// </summary>
public class VillainManager2 : MonoBehaviour
{
	public WorldManager		worldManager;
	public CharacterManager	characterManager;
	public Dictionary<int, Villain> villainDictionary = new Dictionary<int, Villain>();

	// 튜토리얼 0-3 에서 GetVillain(1) 로 찾는다
	const int TUTORIAL_VILLAIN_SEQNO = 1;

	public Villain CreateVillain(int seqno, bool showEffect)
	{
		VILLAIN_INFO info = MyPlayerInfo.GetVillain(seqno);
		DeleteVillain(seqno);

		Villain villain = new Villain();
		villain.SetSequentialNo(seqno);
		villain.SetVillainData(DB.instance.GetT_VillainPet(info.VillainCD));
		villainDictionary.Add(seqno, villain);

		// Same placement as a pet: random free tile, else around (10,10).
		characterManager.CreateCameraPositionCharacter(villain, showEffect);
		return villain;
	}

	public Villain GetVillain(int seqno)
	{
		Villain villain;
		villainDictionary.TryGetValue(seqno, out villain);
		return villain;
	}

	public void HitVillain(int seqno)
	{
		VILLAIN_INFO info = MyPlayerInfo.GetVillain(seqno);
		Villain villain = GetVillain(seqno);
		if (info == null || villain == null)
			return;

		info.VillainHP--;
		if (info.VillainHP > 0)
			MyPlayerInfo.AddVillain(info);

		GameManager.instance.PlayEffectSound(villain.villainData.VillainSound);
		VillainManager.instance.VillainPetHit(seqno, villain.petModel.transform.position);

		if (info.VillainHP <= 0)
			villain.ChangeIcon(CharacterIconStatus.VILLAIN_GHOST);
	}

	public void DeleteVillainGhost(int seqno)
	{
		DeleteVillain(seqno);
		// Driving the tutorial villain off ends tutorial step 0_3.
		if (seqno == TUTORIAL_VILLAIN_SEQNO)
			TUTORIAL_TABLE.TutorialFinishCheck(TUTORIAL_STEP.STEP_0_3);
	}

	public void DeleteVillainAll()
	{
		foreach (Villain villain in villainDictionary.Values)
			villain.Free();
		villainDictionary.Clear();
	}

	public void CreateTutorialVillain()
	{
		Dictionary<string, T_VillainCreate>.Enumerator enumerator = DB.instance.T_VillainCreateDictionary.GetEnumerator();
		enumerator.MoveNext();
		VILLAIN_INFO info = new VILLAIN_INFO(enumerator.Current.Value.VillainPet1.linkT_VillainPet, TUTORIAL_VILLAIN_SEQNO);
		MyPlayerInfo.AddVillain(info, 5);
		CreateVillain(info.seqno, true).ChangeIcon(CharacterIconStatus.VILLAIN);
	}

	// 집에 돌아왔을 때 아직 농장에 없는 빌런을 보여준다
	public void ShowHuntList()
	{
		if (SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE)
			return;

		foreach (VILLAIN_INFO info in new List<VILLAIN_INFO>(MyPlayerInfo.villain.Values))
		{
			if (!villainDictionary.ContainsKey(info.seqno))
				CreateVillain(info.seqno, false).ChangeIcon(CharacterIconStatus.VILLAIN);
		}
	}

	// Loads each villain prefab once so the first spawn does not wait for it.
	public void VillainCaching()
	{
		foreach (T_VillainPet villainPet in DB.instance.T_VillainPetDictionary.Values)
			GameManager.instance.ResourcesLoad("Character/" + villainPet.Prefab);
	}

	void DeleteVillain(int seqno)
	{
		Villain villain = GetVillain(seqno);
		if (villain == null)
			return;
		villain.Free();
		villainDictionary.Remove(seqno);
	}
}
