/// <summary>
/// One row of TUTORIAL_TABLE.tutorialTable: the step's callbacks (any may be null), the key
/// prefix of its dialogue strings, and whether the next step follows straight on.
/// </summary>
public class TUTORIAL_DATA
{
	public TUTORIAL_STEP step;
	public TutorialStartDelegate startDel;
	public TutorialUpdateDelegate updateDel;
	public TutorialEndDelegate endDel;
	public string stringKey;
	public bool isContinue;

	public TUTORIAL_DATA( TUTORIAL_STEP step, TutorialStartDelegate startDel, TutorialUpdateDelegate updateDel, TutorialEndDelegate endDel, string stringKey, bool isContinue )
	{
		this.step = step;
		this.startDel = startDel;
		this.updateDel = updateDel;
		this.endDel = endDel;
		this.stringKey = stringKey;
		this.isContinue = isContinue;
	}
}
