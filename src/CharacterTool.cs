using UnityEngine;

/// <summary>
/// Switches of the pet animation viewer. In the viewer a test pet only plays its animations
/// (isMultiple chains them); elsewhere both stay false, so an instance is made when the scene
/// has none, because Character reads it every frame.
/// </summary>
public class CharacterTool : MonoBehaviour
{
	private static CharacterTool s_instance;
	public static CharacterTool instance
	{
		get
		{
			if( null == s_instance )
			{
				s_instance = FindObjectOfType( typeof( CharacterTool ) ) as CharacterTool;

				if( null == s_instance )
				{
					s_instance = new GameObject( "CharacterTool" ).AddComponent<CharacterTool>();
				}
			}
			return s_instance;
		}
	}

	public bool isTestCharacter = false;
	public bool isMultiple = false;
}
