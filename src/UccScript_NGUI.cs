/*
 * Drives a panel that shows the picture held in the slot numbered by UccManager.Instance.UccSeq.
 * Start scales the panel, fills its labels with localized strings, then loads either the cached
 * png for that slot or, if the player owns none, resets the slot to a bundled default image.
 * Camera and gallery pickers hand a local path back through CallbackGallery, which records the
 * pick with the world manager and reloads the texture. Every load goes through
 * NetworkManager.ImageDownload into the same picture texture.
 */
using UnityEngine;

public class UccScript_NGUI : MonoBehaviour
{
	public UIPanel uccPanel;
	public UITexture picture;

	private void Start()
	{
		GameManager.ConvertUIResolutionNGUI(uccPanel, Variable.GetVector3(0, 0, 2500));

		ShowUccPanel();

		if (MyPlayerInfo.IsHaveUCC(UccManager.Instance.UccSeq) == true)
		{
			// The dictionary entry keyed by the exact URL requested below is removed before the
			// download is issued.
			NetworkManager.instance.DeleteDicImageTexture((AssetBundleManager.GetDirectoryWWW() + "/cache/" + UccManager.Instance.UccSeq.ToString() + ".png"));

			IMAGE_DOWNLOAD data = new IMAGE_DOWNLOAD();
			data.tex = picture;
			data.url = AssetBundleManager.GetDirectoryWWW() + "/cache/" + UccManager.Instance.UccSeq.ToString() + ".png";
			NetworkManager.instance.ImageDownload(data);
		}
		else
		{
			// With no picture owned, the slot is reset through SelectDelete, which also calls
			// DeleteUccPicture on the world manager rather than only loading the default image.
			SelectDelete();
		}
	}

	private void ShowUccPanel()
	{
		// Labels are found by a fixed child path under the panel, so renaming any object in that
		// hierarchy breaks these lookups.
		UILabel btn_delete = uccPanel.transform.FindChild("TweenPanel").FindChild("Contents").FindChild("Button (Delete)").FindChild("Label").GetComponent<UILabel>();
		UILabel btn_gallery = uccPanel.transform.FindChild("TweenPanel").FindChild("Contents").FindChild("Button (Gallery)").FindChild("Label").GetComponent<UILabel>();
		UILabel title_label = uccPanel.transform.FindChild("TweenPanel").FindChild("Title").FindChild("Label").GetComponent<UILabel>();


		btn_delete.text = StringManager.instance.GetString("PopupDeleteButton0");
		btn_gallery.text = StringManager.instance.GetString("UCC_STR1");
		title_label.text = StringManager.instance.GetString("UCC_STR2");
	}


	private void SelectCamera()
	{
		// Camera and gallery share CallbackGallery as their completion handler and pass the same
		// slot number.
		AndroidManager.Instance.LoadCamera(CallbackGallery, 1, UccManager.Instance.UccSeq);
	}

	private void SelectGallery()
	{
		AndroidManager.Instance.LoadGallery(CallbackGallery, 1, UccManager.Instance.UccSeq);
	}

	public void CallbackGallery(string imageUrl)
	{
		SceneManager.instance.worldManager.PickUccPicture(imageUrl, UccManager.Instance.UccSeq);

		NetworkManager.instance.DeleteDicImageTexture("file://" + imageUrl);

		IMAGE_DOWNLOAD data = new IMAGE_DOWNLOAD();
		data.tex = picture;
		data.url = "file://" + imageUrl;
		NetworkManager.instance.ImageDownload(data);
	}


	private void SelectDelete()
	{
		string imageUrl = string.Empty;

		// Android reads the image from inside the package through a jar:file URL with "!/assets/",
		// while other platforms read the StreamingAssets folder under dataPath. The HONGKONG
		// country type picks the HK variant of the image.
		if (Application.platform == RuntimePlatform.Android)
		{
			if(PatchVersion.countryType == CountryType.HONGKONG)
				imageUrl = "jar:file://" + Application.dataPath + "!/assets/" + "ucc_defaultImageHK.png";
			else
				imageUrl = "jar:file://" + Application.dataPath + "!/assets/" + "ucc_defaultImage.png";
		}
		else
		{
			if(PatchVersion.countryType == CountryType.HONGKONG)
				imageUrl = "file://" + Application.dataPath + "/StreamingAssets/" + "ucc_defaultImageHK.png";
			else
				imageUrl = "file://" + Application.dataPath + "/StreamingAssets/" + "ucc_defaultImage.png";

		}
		SceneManager.instance.worldManager.DeleteUccPicture(UccManager.Instance.UccSeq);

		IMAGE_DOWNLOAD data = new IMAGE_DOWNLOAD();
		data.tex = picture;
		data.url = imageUrl;
		NetworkManager.instance.ImageDownload(data);
	}

	void SelectClose()
	{
		// Closing hides the panel through UIManagerScript instead of destroying it.
		UIManagerScript.instance.HidePanel(UI_PANEL.UCC_PANEL);
	}
}
