/*
 * Keeps a single global copy of a friend's data: player ID, villain creation state, player info,
 * deployed objects and pets keyed by seqno, and a raid management result. The Add, Get and Remove
 * methods wrap the two dictionaries, keying each entry by its own seqno field. They write
 * Debug.Log messages only when BuildVersion.ISVERSION(256) is true. Reset empties the player info
 * and both dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;

public static class FriendPlayerInfo
{
    public static int playerID = 0;

    public static VillainCreateState         villainCreateState;				        // 빌런 생성상태
    public static PLAYER_INFO                playerInfo         = new PLAYER_INFO();

    public static Dictionary<int, DEPLOY_INFO>  deploy = new Dictionary<int, DEPLOY_INFO>();     // 배치상태
    public static Dictionary<int, PET_INFO>     pet = new Dictionary<int, PET_INFO>();

    public static RAID_MANAGE_RES		raidManageRes = new RAID_MANAGE_RES();

    
    /// <summary>
    /// Clears playerInfo, deploy and pet; playerID, villainCreateState and raidManageRes keep their
    /// current values.
    /// </summary>
    public static void Reset()
    {
		playerInfo.Reset();
        deploy.Clear();
        pet.Clear();
    }

    /// <summary>
    /// Same as calling AddDeploy(deployInfo, false).
    /// </summary>
    public static void AddDeploy(DEPLOY_INFO deployInfo)
    {
        AddDeploy(deployInfo, false);
    }

    public static void AddDeploy(DEPLOY_INFO deployInfo, bool initial)
    {
        // Adds only when the seqno is new. If it already exists, the stored entry is kept and only
        // an update message is logged, so a later object with the same seqno never replaces the
        // first one.
        if (false == deploy.ContainsKey(deployInfo.seqno))
        {
            if (BuildVersion.ISVERSION(256))
            {
                Debug.Log("ALRARO:SBJ AddFriendDeploy = seqno(" + deployInfo.seqno.ToString() + ")   objCD(" + deployInfo.objCD + ")");
            }

            deploy.Add(deployInfo.seqno, deployInfo);
        }
        else
        {
            if (BuildVersion.ISVERSION(256))
            {
                Debug.Log("ALRARO:SBJ UpdateFriendDeploy = seqno(" + deployInfo.seqno.ToString() + ")   objCD(" + deployInfo.objCD + ")");
            }
        }
    }

    /// <summary>
    /// Returns null instead of throwing when seqno is absent, so callers must check for null.
    /// </summary>
    public static DEPLOY_INFO GetDeploy(int seqno)
    {
        if (deploy.ContainsKey(seqno))
        {
            return deploy[seqno];
        }
        else
        {
            if (BuildVersion.ISVERSION(256))
            {
                Debug.Log("ALRARO:SBJ Can not Found Deploy!   sdqno(" + seqno.ToString() + ")");
            }
        }

        return null;
    }

    /// <summary>
    /// A seqno that is not present is ignored without any log.
    /// </summary>
    public static void RemoveDeploy(int seqno)
    {
        if (deploy.ContainsKey(seqno))
        {
            if (BuildVersion.ISVERSION(256))
            {
                Debug.Log("ALRARO:SBJ RemoveFriendDeploy = seqno(" + deploy[seqno].seqno.ToString() + ")   objCD(" + deploy[seqno].objCD + ")");
            }

            deploy.Remove(seqno);
        }
    }

    /// <summary>
    /// Same as calling AddPet(petInfo, false).
    /// </summary>
    public static void AddPet(PET_INFO petInfo)
    {
        AddPet(petInfo, false);
    }

    public static void AddPet(PET_INFO petInfo, bool initial)
    {
        // Same rule as AddDeploy: a duplicate seqno leaves the stored pet in place and only logs.
        if (false == pet.ContainsKey(petInfo.seqno))
        {
            if (BuildVersion.ISVERSION(256))
            {
                Debug.Log("ALRARO:SBJ AddFriendPet = seqno(" + petInfo.seqno.ToString() + ")   petCD(" + petInfo.petCD.ToString() + ")");
            }

            pet.Add(petInfo.seqno, petInfo);
        }
        else
        {
            if (BuildVersion.ISVERSION(256))
            {
                Debug.Log("ALRARO:SBJ UpdateFriendPet = seqno(" + petInfo.seqno.ToString() + ")   petCD(" + petInfo.petCD + ")");
            }
        }
    }

    /// <summary>
    /// Returns null for an unknown seqno.
    /// </summary>
    public static PET_INFO GetPet(int seqno)
    {
        if (pet.ContainsKey(seqno))
        {
            return pet[seqno];
        }
        else
        {
            if (BuildVersion.ISVERSION(256))
            {
                Debug.Log("ALRARO:SBJ Can not Found Pet!   sdqno(" + seqno.ToString() + ")");
            }
        }

        return null;
    }

    public static void RemovePet(int seqno)
    {
        if (pet.ContainsKey(seqno))
        {
            if (BuildVersion.ISVERSION(256))
            {
                Debug.Log("ALRARO:SBJ RemoveFriendPet = seqno(" + pet[seqno].seqno.ToString() + ")   petCD(" + pet[seqno].petCD.ToString() + ")");
            }

            pet.Remove(seqno);
        }
    }
}
