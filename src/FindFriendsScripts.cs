/*
 * Exposes a find-friends UIPanel field for assignment in the Unity inspector.
 */
using UnityEngine;

using JsonExSerializer;

public class FindFriendsScripts : MonoBehaviour 
{
	public UIPanel FindFriendsPanel;
}
