using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A villain pet on the farm: a Character whose model, animations and sound come from its
/// T_VillainPet row. It stands where it appears; tapping its icon hits it (Character.CheckTouchEvent).
/// </summary>
public class Villain : Character
{
	public T_VillainPet villainData;

	public void SetVillainData(T_VillainPet data)
	{
		Free();

		villainData		= data;
		petModel		= GameManager.instance.LoadPrefap( "Character/" + villainData.Prefab );
		AddCharacterCollider(petModel.transform);
		ViewCharacterShadow();

		T_PetAnimations animationData = villainData.Animations_Ref.linkT_PetAnimations;
		for( int i = 0; animationData != null && i < EVENT_ANIMATION_COUNT; ++i )
		{
			System.Reflection.FieldInfo currField	= animationData.GetType().GetField("Animation_Ref" + i);
			T_EventAnimationLink link				= (T_EventAnimationLink)currField.GetValue(animationData);
			if( link.linkT_EventAnimation == null || animationDictionary.ContainsKey(link.linkT_EventAnimation.NickAnimation) )
			{
				continue;
			}
			animationDictionary.Add(link.linkT_EventAnimation.NickAnimation, link.linkT_EventAnimation);
		}

		SetCharacterParent(petModel.transform);
	}

	// A villain has no pet AI: it only shows the appear effect where it stands.
	public override void ShowCreateEffect()
	{
		Vector3 pos = petModel.transform.position;
		GameManager.instance.LoadPrefap( "Effect/Chappear_EFT_Prefab", Variable.GetVector3(pos.x, pos.y, pos.z - 1.0f), Quaternion.Euler(0,0,0) );
	}
}
