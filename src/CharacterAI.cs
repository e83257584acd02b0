using UnityEngine;

/// <summary>
/// A pet's behaviour state. Character sets states from events and calls ChangeAnimation when a
/// free pet reaches its tile or another state's clip ends; a state just set is kept for that
/// first call. Free pets (RUN, IDLE, PLAY) take turns running one tile at a time and standing;
/// LEVEL_UP, HIT and STUN go back to the state they interrupted; a dropped pet lands free, or
/// stunned first when it was dropped where it could not stay.
/// </summary>
public class CharacterAI
{
	// Chosen: seconds a free pet keeps running, standing or playing before it chooses again.
	private const float FREE_TIME_MIN = 2.0f;
	private const float FREE_TIME_MAX = 5.0f;

	public AI_STATE currentState = AI_STATE.IDLE;
	public WALK_DIRECTION direction = WALK_DIRECTION.END;
	public T_Pet petData;
	public bool isNoMove = false;
	public bool isStun = false;

	private AI_STATE returnState = AI_STATE.IDLE;
	private bool isNewState = true;
	private float freeEndTime = 0.0f;

	public void SetAIState( AI_STATE state )
	{
		if( IsPassingState( state ) && !IsPassingState( currentState ) )
		{
			returnState = currentState;
		}
		EnterState( state );
		isNewState = true;
	}

	public bool IsFreeAI()
	{
		return currentState < AI_STATE.MOVE_IDLE;
	}

	public void ResetFreedomAI()
	{
		SetAIState( AI_STATE.IDLE );
	}

	public void ChangeAnimation()
	{
		if( isNewState )
		{
			isNewState = false;
			return;
		}

		switch( currentState )
		{
		case AI_STATE.RUN:
		case AI_STATE.IDLE:
		case AI_STATE.PLAY:
			if( Time.time >= freeEndTime )
			{
				EnterState( ( isNoMove || Random.Range( 0, 2 ) == 0 ) ? AI_STATE.IDLE : AI_STATE.RUN );
			}
			else
			{
				SetDirection();
			}
			break;
		case AI_STATE.MOVE_DOWN:
			if( isStun )
			{
				isStun = false;
				returnState = AI_STATE.IDLE;
				EnterState( AI_STATE.STUN );
			}
			else
			{
				EnterState( AI_STATE.IDLE );
			}
			break;
		case AI_STATE.LEVEL_UP:
		case AI_STATE.HIT:
		case AI_STATE.STUN:
			EnterState( returnState );
			break;
		}
	}

	private void EnterState( AI_STATE state )
	{
		currentState = state;
		if( IsFreeAI() )
		{
			freeEndTime = Time.time + Random.Range( FREE_TIME_MIN, FREE_TIME_MAX );
		}
		SetDirection();
	}

	// Character walks one tile toward direction while a free state holds; END stands still.
	private void SetDirection()
	{
		if( currentState == AI_STATE.RUN && !isNoMove )
		{
			direction = (WALK_DIRECTION)Random.Range( 0, (int)WALK_DIRECTION.END );
		}
		else
		{
			direction = WALK_DIRECTION.END;
		}
	}

	private bool IsPassingState( AI_STATE state )
	{
		return state == AI_STATE.LEVEL_UP || state == AI_STATE.HIT || state == AI_STATE.STUN;
	}
}
