/*
 * Hands out shared, colour-modulated copies of materials, keyed by material name and
 * reference-counted. A caller gets a copy from GetMaterialInstance, which either bumps the count
 * on an existing entry or builds a new one. ReleaseInstance lowers the count and destroys the copy
 * at zero. The caller gets back the source material.
 */
using UnityEngine;
using System.Collections.Generic;

public class MaterialManager : MonoBehaviour
{	
	static private MaterialManager s_instance;
	
	public Dictionary<string, MaterialInstance> materialInstanceDictionary = new Dictionary<string, MaterialInstance>();

	/// <summary>
	/// Caches the first MaterialManager found in the scene. If none exists, it returns null and
	/// only logs on Android builds.
	/// </summary>
	public static MaterialManager instance
	{
		get
		{				
			if (null == s_instance)
			{
				s_instance = FindObjectOfType(typeof(MaterialManager)) as MaterialManager;

				if (null == s_instance)
				{					
					if (BuildVersion.ISVERSION(BuildVersion.VersionEnum.ANDROID))
					{
						Debug.Log("Fail to get MaterialManager Instance");
					}
				}
			}

			return s_instance;
		}
	}
	
	public Material GetMaterialInstance(Material material, ModulationColor modulationColor)
	{	
		// Entries are keyed by name alone, so a later request for the same name gets the first
		// copy even if it asks for a different modulationColor.
		if (materialInstanceDictionary.ContainsKey(material.name))
		{
			materialInstanceDictionary[material.name].referenceCount++;
			return materialInstanceDictionary[material.name].instance;
		}

		MaterialInstance materialInstance       = new MaterialInstance();
		materialInstance.material = material;
		materialInstance.modulationColor = modulationColor;
		// Copying into a new Material keeps the shared source asset's colour unchanged.
		materialInstance.instance               = new Material(material.shader);
		materialInstance.instance.CopyPropertiesFromMaterial(material);
		materialInstance.name = material.name;
		Color c;
		// Materials without a "_Color" property are assumed to use "_TintColor".
		if (material.HasProperty("_Color"))
		{
			c = material.GetColor("_Color");
		}
		else
		{
			c = material.GetColor("_TintColor");
		}

		// For example, DARKEN with a factor of 0.5 turns (1,1,1,1) into (0.5,0.5,0.5,1).
		// TRANSLUCENCE scales only alpha.
		switch (modulationColor)
		{
		case ModulationColor.TRANSLUCENCE:
			c.a *= DataEnum.GetFloat(T_GAMEFLOATDATA.MODULATION_TRANSLUCENCE);
			break;
		case ModulationColor.DARKEN:
			c.r *= DataEnum.GetFloat(T_GAMEFLOATDATA.MODULATION_DARKEN);
			c.g *= DataEnum.GetFloat(T_GAMEFLOATDATA.MODULATION_DARKEN);
			c.b *= DataEnum.GetFloat(T_GAMEFLOATDATA.MODULATION_DARKEN);
			break;
		case ModulationColor.BRIGHT:
			c.r *= DataEnum.GetFloat(T_GAMEFLOATDATA.MODULATION_BRIGHT);
			c.g *= DataEnum.GetFloat(T_GAMEFLOATDATA.MODULATION_BRIGHT);
			c.b *= DataEnum.GetFloat(T_GAMEFLOATDATA.MODULATION_BRIGHT);
			break;
		default:
			break;
		}

		if (material.HasProperty("_Color"))
		{
			materialInstance.instance.SetColor("_Color", c);			
		}
		else
		{
			materialInstance.instance.SetColor("_TintColor", c);
		}

		materialInstance.instance.name = material.name;
		materialInstance.referenceCount = 1;
		materialInstanceDictionary.Add(material.name, materialInstance);		
		
		return materialInstance.instance;
	}
	
	public Material ReleaseInstance(string materialName)
	{
		if (materialInstanceDictionary.ContainsKey(materialName))
		{
			MaterialInstance materialInstance = materialInstanceDictionary[materialName];
			
			materialInstance.referenceCount--;
			Material material = materialInstance.material;
			// Unknown names return null. Known names return the source material whether or not the
			// copy was destroyed.
			if (materialInstance.referenceCount <= 0)
			{								
				materialInstanceDictionary.Remove(materialName);
				Object.DestroyObject(materialInstance.instance);
				return material;
			}

			return material;			
		}
		
		return null;		
	}
}

public class MaterialInstance
{
	public ModulationColor modulationColor;
	public Material material;
	public Material instance;
	public string name;
	public int referenceCount;
}
