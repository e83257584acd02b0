using UnityEngine;

/// <summary>
/// Calls its function once every interval seconds of game time, counted in Update; without
/// IsLoop it calls only once.
/// </summary>
public class TimerAction
{
	public bool IsLoop = false;

	private float interval;
	private float elapsed = 0.0f;
	private bool isDone = false;
	private FunctionPointer function;

	public TimerAction( int interval, FunctionPointer function )
	{
		this.interval = interval;
		this.function = function;
	}

	public void Update()
	{
		if( isDone )
			return;

		elapsed += Time.deltaTime;
		if( elapsed < interval )
			return;

		elapsed = 0.0f;
		isDone = !IsLoop;
		function();
	}
}
