/// <summary>
/// Lazily created singleton that stores the sequence passed to LoadUccMenu in UccSeq, then shows
/// UI_PANEL.UCC_PANEL.
/// </summary>
public class UccManager
{
	private static UccManager _instance = null;
	public static UccManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new UccManager();
			}
			return _instance;
		}
	}
	
	public int UccSeq;
	public void LoadUccMenu(int seq)
	{
		this.UccSeq = seq;
		
		UIManagerScript.instance.ShowPanel(UI_PANEL.UCC_PANEL);
	}
}
