using UnityEngine;

/// <summary>
/// Game constants looked up by enum. The T_GAMEFLOATDATA and T_GAMEINTDATA values are not in src:
/// they are chosen here (visual ones from the defaults the callers' own fields start with, rules
/// from the examples in the callers' comments). Worlds come from T_World.arrayT_World.
/// </summary>
public class DataEnum
{
	static readonly float[] floatData = new float[(int)T_GAMEFLOATDATA.ENUM_SIZE]
	{
		10f,		// WORLD_BASE_Z
		-1000f,		// CAMERA_Z (in front of the pets, about -450, and the placing range, -500)
		0.01f,		// MOUSE_WORLD_SPEED
		0.9f,		// SCREEN_MOVE_RESISTANCE
		1f,			// SCREEN_MOVE_MAX_SPEED
		4f,			// CAMERA_SCALE_MAX
		1.5f,		// CAMERA_SCALE_MIN
		0.01f,		// CAMERA_SCALE_SPEED
		1f,			// CAMERA_WHEEL_SPEED
		0.1f,		// PLACE_CIRCLE_DOWN_VALUE
		0f, 0f, 0f, 0f, 0f,	// AI_PAINFUL_HP .. AI_WALK_RUN_PERCENT
		3f,			// CAMERA_SCALE_START
		5f,			// BLACK_FOG_Z
		1.5f,		// BUILD33_HEIGHT
		0.5f,		// UPGRADE_HIDE_HEIGHT
		3f,			// COMMANDER_VELOCITY
		0.2f,		// COMMANDER_ACCELERATION
		0.3f,		// COMMANDER_HEIGHT
		0.5f,		// PET_PICK_HEIGHT
		2f,			// PET_DOWN_SPEED
		50f,		// CAMERA_BORDER_MOVE_X
		50f,		// CAMERA_BORDER_MOVE_Y
		0.05f,		// CAMERA_BORDER_MOVE_SPEED
		1f,			// DROPICONSCALE
		0.06f,		// DROPSTARTHEIGHT
		0f,			// DROPSTARTWIDTH
		-0.07f,		// DROPENDHEIGHT
		0.3f,		// DROPENDWIDTH
		6f,			// DROPVELOCITY
		0.1f,		// DROPHEIGHT
		0.2f,		// BOUNCEVELOCITYX
		500f,		// BOUNCEVELOCITYY
		0.001f,		// BOUNCEACCX
		0.001f,		// BOUNCEACCY
		0.05f,		// BOUNCEHEIGHT
		360f,		// BOUNCEMAXANGLE
		1f,			// BOUNCESLOWDOWN
		3f,			// MOVEVELOCITY
		0.3f,		// MOVEHEIGHT
		3f,			// UI_HIDETIME
		2f,			// GAGEBARTIME
		0.1f,		// SCARECROWGAGEBARTIME
		1.1f,		// TOUCH_SCALE_1
		0.95f,		// TOUCH_SCALE_2
		1f,			// TOUCH_SCALE_3
		0.1f,		// TOUCH_SCALE_TIME
		0.5f,		// MODULATION_DARKEN
		0.5f,		// MODULATION_TRANSLUCENCE
		0.1f, 0.1f, 0.1f, 0.1f,	// PET_WORK_BONUS_N/B/A/S_CHANCE
		1.5f,		// MODULATION_BRIGHT
		10f,		// ICON_RESET_TIME
		30f,		// ICON_HEART_RESET_TIME
		0.1f,		// LOAD_INTERVAL
	};

	static readonly int[] intData = new int[(int)T_GAMEINTDATA.LEVEL2_EVENT_ITEMTYPE]
	{
		1280,		// RESOLUTIONX
		720,		// RESOLUTIONY
		10,			// CHEER_UP_VISIBLE_TIME (s)
		30,			// VILLAIN_CREATE_RATIO (%)
		3600,		// EXTRA_QUEST_TIME (s)
		60,			// CHEER_UP_DISABLE_TIME (s)
		100,		// MAX_LOVELY_POINT
		300,		// LOVELY_POINT_TIME (s per point)
		600,		// SPEEDUP_TIME_PER_TIME (s)
		10,			// PET_SELL_PRICE_FACTOR
		1,			// SPEEDUP_TIME_PER_POP
		50,			// MAX_PLAYER_LEVEL
		10,			// MAX_PET_LEVEL
		20012,		// PET_UPGRADE_QUEST_INDEX (T_Quest key)
		100,		// SCARECROW_HARVEST_PRICE
		100,		// SCARECROW_FARMSEED_PRICE
		100,		// SCARECROW_ROTCLEAR_PRICE
		70,			// ITEM_DROP_CHANCE_85000
		30,			// ITEM_DROP_CHANCE_85001
	};

	public static T_World GetData(T_WORLD world)
	{
		return T_World.arrayT_World[(int)world];
	}

	public static T_World GetData(WorldType world)
	{
		return GetData((T_WORLD)world);
	}

	public static float GetFloat(T_GAMEFLOATDATA data)
	{
		return floatData[(int)data];
	}

	public static int GetInt(T_GAMEINTDATA data)
	{
		if(data == T_GAMEINTDATA.RAID_OPEN_LEVEL)
			return 10;

		if(data >= T_GAMEINTDATA.LEVEL2_EVENT_ITEMTYPE)
		{
			// Every level-up event (levels 2 to 15) gives one item 85000: type, code, count.
			switch(((int)data - (int)T_GAMEINTDATA.LEVEL2_EVENT_ITEMTYPE) % 3)
			{
			case 0: return OBJECT_KIND.ITEM;
			case 1: return 85000;
			default: return 1;
			}
		}
		return intData[(int)data];
	}
}
