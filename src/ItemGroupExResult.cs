/// <summary>
/// One reward slot of a T_ItemGroupEx row: reward type (SkillInfo.REWARD_TYPE), code, count, and
/// the running total of the slot chances up to this slot.
/// </summary>
public class ItemGroupExResult
{
	public int type;
	public int code;
	public int cnt;
	public float chance;
}
